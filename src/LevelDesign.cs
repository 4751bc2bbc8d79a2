using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The levels, read from the Resources text asset "LevelDesign" when the asset loads.
/// </summary>
[CreateAssetMenu]
public class LevelDesign : ScriptableObject
{
    /// <summary>
    /// The point that marks an extra ball in a line; 0 is an empty position.
    /// </summary>
    public const int EXTRA_BALL = -1;
    public List<Level> levels = new List<Level>();

    void OnEnable()
    {
        levels = Singleton<DataHandle>.Instance.LoadDataFromResources<List<Level>>("LevelDesign");
    }
}

[System.Serializable]
public class Level
{
    /// <summary>
    /// The lines in the order they enter the board.
    /// </summary>
    [XmlElement("Line")]
    public List<LevelLine> lines = new List<LevelLine>();

    public int GetTotalPoint()
    {
        int total = 0;
        foreach (LevelLine line in lines)
        {
            foreach (int point in line.points)
            {
                if (point > 0)
                {
                    total += point;
                }
            }
        }
        return total;
    }
}

/// <summary>
/// The points at the 7 positions of a line.
/// </summary>
[System.Serializable]
public class LevelLine
{
    [XmlAttribute]
    public int[] points = new int[BlockManager.LINE_WIDTH];
}
