using System.Collections.Generic;

/// <summary>
/// A saved game: BlockManager.Save writes it and the next start of the same mode and level reads
/// it back. lines[0] is the top row.
/// </summary>
public class LevelData
{
    public Mode mode;
    public int level;
    public int score;
    public int ballCount;
    public int lineCount;
    public List<LevelLine> lines = new List<LevelLine>();
}
