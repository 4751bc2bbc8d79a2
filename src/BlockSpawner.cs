using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the lines that enter the board, from the pool: random ones in Endless mode, the lines of
/// the selected level in Level mode.
/// </summary>
public class BlockSpawner : Singleton<BlockSpawner>
{
    /// <summary>
    /// Block.OnEnable multiplies its scale by this.
    /// </summary>
    public float scaleRatio = 1;
    public GameMode gameMode;
    public LevelDesign levelDesign;
    /// <summary>
    /// Lines spawned so far; in Endless mode, the turn number.
    /// </summary>
    public int lineCount;

    public Level GetLevel()
    {
        return levelDesign.levels[gameMode.levelSelected - 1];
    }

    public bool isSpawnAllLineInLevel()
    {
        return lineCount >= GetLevel().lines.Count;
    }

    public List<GameObject> SpawnNextLine()
    {
        if (gameMode.mode == Mode.Level)
        {
            if (isSpawnAllLineInLevel())
            {
                return new List<GameObject>();
            }
            lineCount++;
            return SpawnLine(GetLevel().lines[lineCount - 1].points);
        }
        lineCount++;
        // Each position holds a block worth the turn number with a chance of one half, and one
        // empty position an extra ball.
        int[] points = new int[BlockManager.LINE_WIDTH];
        while (System.Array.IndexOf(points, lineCount) < 0)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Random.Range(0, 2) * lineCount;
            }
        }
        List<int> empty = new List<int>();
        for (int i = 0; i < points.Length; i++)
        {
            if (points[i] == 0)
            {
                empty.Add(i);
            }
        }
        if (empty.Count > 0)
        {
            points[empty[Random.Range(0, empty.Count)]] = LevelDesign.EXTRA_BALL;
        }
        return SpawnLine(points);
    }

    public List<GameObject> SpawnLine(int[] points)
    {
        List<GameObject> line = new List<GameObject>();
        for (int i = 0; i < points.Length; i++)
        {
            if (points[i] == LevelDesign.EXTRA_BALL)
            {
                GameObject extraBall = Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.ExtraBall);
                extraBall.GetComponent<ExtraBall>().positionInLine = i;
                line.Add(extraBall);
            }
            else if (points[i] > 0)
            {
                GameObject block = Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.Block);
                block.GetComponent<Block>().positionInLine = i;
                block.GetComponent<Block>().SetPoint(points[i]);
                line.Add(block);
            }
        }
        return line;
    }
}
