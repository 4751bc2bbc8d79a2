using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: 7 positions a line, rows counted from 1 at the top, lines[0] being row 1. A block on
/// the deadline row ends the game.
/// </summary>
public class BlockManager : Singleton<BlockManager>
{
    public const int LINE_WIDTH = 7;
    public const int DEADLINE_ROW = 9;
    public GameMode gameMode;
    public int score;
    public BlockSpriteList blockSpriteList;
    public List<List<GameObject>> lines = new List<List<GameObject>>();

    void Start()
    {
        Singleton<EventManager>.Instance.AddListener<NewTurnEvent>(NextTurn);
        if (SaveData.isHaveSaveLevel() && Singleton<DataHandle>.Instance.isFileExist("SavedLevel"))
        {
            LevelData data = Singleton<DataHandle>.Instance.LoadData<LevelData>("SavedLevel");
            if (data.mode == gameMode.mode && data.level == gameMode.levelSelected)
            {
                Restore(data);
                SaveData.RemoveSaveLevel();
                return;
            }
        }
        // The first line enters as on any new turn.
        NextTurn(new NewTurnEvent());
    }

    /// <summary>
    /// Every line steps down one row and the next line enters at the top. An extra ball on the
    /// deadline leaves the board; a block there ends the game, one row above it warns.
    /// </summary>
    public void NextTurn(NewTurnEvent _event)
    {
        lines.Insert(0, Singleton<BlockSpawner>.Instance.SpawnNextLine());
        for (int i = DEADLINE_ROW - 1; i < lines.Count; i++)
        {
            foreach (GameObject extraBall in lines[i].FindAll(item => item.GetComponent<ExtraBall>() != null))
            {
                lines[i].Remove(extraBall);
                extraBall.SetActive(false);
            }
        }
        UpdateLines();
        int lowestRow = GetLowestBlockRow();
        if (lowestRow >= DEADLINE_ROW)
        {
            Singleton<EventManager>.Instance.QueueEvent(new GameOverEvent());
        }
        else if (lowestRow == DEADLINE_ROW - 1)
        {
            Singleton<EventManager>.Instance.QueueEvent(new CloseGameOverEvent());
        }
    }

    /// <summary>
    /// Drops the empty lines at the bottom and puts every object at the place of its row.
    /// </summary>
    void UpdateLines()
    {
        while (lines.Count > 0 && lines[lines.Count - 1].Count == 0)
        {
            lines.RemoveAt(lines.Count - 1);
        }
        for (int i = 0; i < lines.Count; i++)
        {
            foreach (GameObject item in lines[i])
            {
                item.transform.position = new Vector3((GetPositionInLine(item) - 3) * 0.75f, 3.5f - i * 0.75f, 0);
            }
        }
    }

    public static int GetPositionInLine(GameObject item)
    {
        Block block = item.GetComponent<Block>();
        return block != null ? block.positionInLine : item.GetComponent<ExtraBall>().positionInLine;
    }

    /// <summary>
    /// The lowest row that holds a block, 0 when none does.
    /// </summary>
    int GetLowestBlockRow()
    {
        for (int i = lines.Count - 1; i >= 0; i--)
        {
            if (lines[i].Exists(item => item.GetComponent<Block>() != null))
            {
                return i + 1;
            }
        }
        return 0;
    }

    public void RemoveBlock(GameObject block)
    {
        foreach (List<GameObject> line in lines)
        {
            line.Remove(block);
        }
    }

    /// <summary>
    /// Empties the given number of lowest lines that still hold anything; their objects go back
    /// to the pool.
    /// </summary>
    public void RemoveLastLines(int count)
    {
        for (int i = lines.Count - 1; i >= 0 && count > 0; i--)
        {
            if (lines[i].Count > 0)
            {
                lines[i].ForEach(item => item.SetActive(false));
                lines[i].Clear();
                count--;
            }
        }
        UpdateLines();
    }

    public bool isClearAllBlock()
    {
        return GetLowestBlockRow() == 0;
    }

    /// <summary>
    /// 3 stars when the score reached the level's block points, 2 for half of them, else 1: rows
    /// removed with gems or ads score nothing.
    /// </summary>
    public int GetStarFinishLevel()
    {
        int total = Singleton<BlockSpawner>.Instance.GetLevel().GetTotalPoint();
        if (score >= total)
        {
            return 3;
        }
        if (score * 2 >= total)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// The sprite of the largest point not above the given one, else the first.
    /// </summary>
    public Sprite GetSpriteByPoint(int point)
    {
        BlockSprite chosen = blockSpriteList.list[0];
        foreach (BlockSprite blockSprite in blockSpriteList.list)
        {
            if (blockSprite.point <= point && (chosen.point > point || blockSprite.point > chosen.point))
            {
                chosen = blockSprite;
            }
        }
        return chosen.sprite;
    }

    public void Save()
    {
        LevelData data = new LevelData();
        data.mode = gameMode.mode;
        data.level = gameMode.levelSelected;
        data.score = score;
        data.ballCount = Singleton<BallSpawner>.Instance.numberOfBalls;
        data.lineCount = Singleton<BlockSpawner>.Instance.lineCount;
        foreach (List<GameObject> line in lines)
        {
            LevelLine savedLine = new LevelLine();
            foreach (GameObject item in line)
            {
                Block block = item.GetComponent<Block>();
                savedLine.points[GetPositionInLine(item)] = block != null ? block.point : LevelDesign.EXTRA_BALL;
            }
            data.lines.Add(savedLine);
        }
        SaveData.SaveLevel(data);
        SaveData.AddSaveLevel();
    }

    void Restore(LevelData data)
    {
        score = data.score;
        Singleton<BallSpawner>.Instance.numberOfBalls = data.ballCount;
        Singleton<BallSpawner>.Instance.UpdateBallText();
        Singleton<BlockSpawner>.Instance.lineCount = data.lineCount;
        foreach (LevelLine line in data.lines)
        {
            lines.Add(Singleton<BlockSpawner>.Instance.SpawnLine(line.points));
        }
        UpdateLines();
    }
}
