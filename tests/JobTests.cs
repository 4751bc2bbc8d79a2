/*
 * Plays the game through host commands and checks what it shows, stores and prints. GameTest
 * captures the console, where sounds, ads and errors are printed, and its helpers find scene
 * objects by name or type and read their texts, sprites and board points. Tests set up state
 * either through SaveData and other game statics or through commands, then assert on the board,
 * texts, saved values and Time.timeScale. Parallel tests are off for the assembly because the
 * console, data folder, time scale and other engine statics are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program from nothing, with its own persistent-data folder, and plays it
/// with the host's commands. An exception that the engine logged fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Everything written to the console during the test, read through Printed.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        // Redirected before Scenes.Start so that what the first scene prints, such as the banner
        // ad, is captured too.
        Console.SetOut(output);
        // A fresh folder each time, so files saved by one test are not seen by the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("tests").FullName;
        Scenes.Start();
    }

    public void Dispose()
    {
        // The folder goes first, so it is removed even when the next line fails the test.
        Directory.Delete(Application.persistentDataPath, true);
        Assert.DoesNotContain("Error: ", Printed);
    }

    protected string Printed => output.ToString();

    /// <summary>
    /// Index 0 is the newest line: after a turn the former Board[0] sits at Board[1], as the
    /// step-down test checks.
    /// </summary>
    protected static List<List<GameObject>> Board => Find<BlockManager>().lines;

    protected static void Run(params string[] commands)
    {
        Array.ForEach(commands, Commands.Run);
    }

    /// <summary>
    /// Shoots, lets the volley out, brings every ball back and lets the new turn happen.
    /// </summary>
    protected static void Turn()
    {
        // The 1.1 seconds cover the volley, which the shooting test sees grow from one ball by one
        // every 0.1 seconds until it holds ten.
        Run("shoot 0 5", "wait 1.1", "land", "wait 0.1");
    }

    protected static T Find<T>() where T : Object
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    protected static GameObject Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    /// <summary>
    /// Named gives null for an unknown name, so Text and Sprite then fail with an exception rather
    /// than an assertion.
    /// </summary>
    protected static string Text(string name)
    {
        return Named(name).GetComponent<Text>().text;
    }

    protected static string Sprite(string name)
    {
        return Named(name).GetComponent<Image>().sprite.name;
    }

    protected static int Point(GameObject item)
    {
        Block block = item.GetComponent<Block>();
        // Items without a Block, such as extra balls, report LevelDesign.EXTRA_BALL, so a whole
        // line reads as one list of numbers.
        return block != null ? block.point : LevelDesign.EXTRA_BALL;
    }

    protected static void PlayLevel(int level)
    {
        // Sets the mode and level that the menus would set, then loads MainGame directly.
        Scenes.gameMode.mode = Mode.Level;
        Scenes.gameMode.levelSelected = level;
        Run("load MainGame");
    }

    /// <summary>
    /// Seven turns bring the first line one row above the deadline.
    /// </summary>
    protected static void ReachDanger()
    {
        Run("press Play");
        // Endless play starts with one line and each turn adds one, so eight lines are left, the
        // count the remove-rows test starts from.
        for (int i = 0; i < 7; i++)
        {
            Turn();
        }
    }
}

/// <summary>
/// One test a job of shared/JOBS.md, in its order.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void MainMenuGivesGemsPlaysMusicByTheSettingAndOpensBothModes()
    {
        // A fresh start holds 1000 gems, and the banner uses the Android id because
        // Application.platform starts as Android.
        Assert.Equal(1000, SaveData.GetGem());
        Assert.Contains("Ad: banner shown (banner-android)", Printed);
        Assert.False(Find<SoundManager>().musicSource.mute);
        // The setting is saved first and MainMenu reloaded, so the mute check sees the music as
        // the scene sets it on start.
        SaveData.TurnOffSound();
        Run("load MainMenu");
        Assert.True(Find<SoundManager>().musicSource.mute);
        Run("press Play");
        Assert.Equal(("MainGame", Mode.Endless), (Engine.sceneName, Scenes.gameMode.mode));
        Run("load MainMenu", "press Levels");
        Assert.Equal(("LevelSelected", Mode.Level), (Engine.sceneName, Scenes.gameMode.mode));
    }

    [Fact]
    public void LevelSelectLocksLaterLevelsShowsStarsAndPlays()
    {
        // One unlock opens level 2 beside level 1, so level 3 stays locked; level 1 is given two
        // stars of three.
        SaveData.UnlockNewLevel();
        SaveData.SetStarLevel(1, 2);
        Run("press Levels");
        Assert.Equal(("1", "levelUnlock"), (Text("Level1Text"), Sprite("Level1")));
        Assert.Equal(new[] { "starOn", "starOn", "starOff" }, new[] { 1, 2, 3 }.Select(j => Sprite("Level1Star" + j)));
        Assert.False(Named("Level3").GetComponent<Button>().interactable);
        Assert.Equal(("3", "levelLock"), (Text("Level3Text"), Sprite("Level3")));
        Run("press Level2");
        Assert.Equal(("MainGame", 2, 2), (Engine.sceneName, Scenes.gameMode.levelSelected, SaveData.GetCurrentLevel()));
        Run("load LevelSelected", "press Back");
        Assert.Equal("MainMenu", Engine.sceneName);
    }

    [Fact]
    public void ReleaseAboveTheSpawnPointFiresOneVolleyAtTheSkinSpeed()
    {
        SaveData.SetCurrentItem(1);
        Run("press Play", "shoot 0 -5");
        List<Ball> balls = Find<BallList>().activeBalls;
        Assert.Empty(balls);
        Run("shoot 0 5");
        Assert.Single(balls);
        // A second release while the volley is out neither adds balls nor turns them: the count
        // grows at the volley's own pace and every ball keeps the first direction.
        Run("shoot 5 5", "wait 0.1");
        Assert.Equal(2, balls.Count);
        Run("wait 1");
        Assert.Equal(10, balls.Count);
        // Skin 1 is listed with Speed +20%; x is truncated and y rounded because the scaled speed
        // may fall just under 12 in float.
        Assert.All(balls, ball => Assert.Equal((0, 12), ((int)ball.GetComponent<Rigidbody2D>().velocity.x, (int)Math.Round(ball.GetComponent<Rigidbody2D>().velocity.y))));
        Run("shoot 5 5", "wait 0.2");
        Assert.Equal(10, balls.Count);
    }

    [Fact]
    public void HitTakesAPointScoresAndLeavesAtZero()
    {
        PlayLevel(2);
        Block block = Board[0][0].GetComponent<Block>();
        // Positions are slots in the line as GetPositionInLine counts them, not list indices:
        // Board[0][0] of level 2 sits in slot 1.
        Run("hit 1 1");
        // The block started at 2, so one hit leaves 1 on it and adds 1 to the score.
        Assert.Equal((1, "1", "1"), (block.point, block.text.text, Text("Score")));
        Assert.True(block.gameObject.activeSelf);
        Assert.Contains("Sound: BlockCollisionSound2", Printed);
        // Muted before the second hit, so exactly one collision sound line is printed over both
        // hits.
        SaveData.TurnOffSound();
        Run("hit 1 1");
        Assert.False(block.gameObject.activeSelf);
        Assert.DoesNotContain(block.gameObject, Board[0]);
        Assert.Equal("2", Text("Score"));
        Assert.Single(Printed.Split('\n'), line => line.Contains("BlockCollisionSound2"));
    }

    [Fact]
    public void ExtraBallAddsOnePlusTheSkinBonus()
    {
        SaveData.SetCurrentItem(2);
        PlayLevel(2);
        // 13 counts the level's starting balls, one for the pickup and skin 2's ball bonus.
        Run("hit 1 3");
        Assert.Equal("Total Balls : 13", Text("BallCount"));
        Assert.Contains("Sound: ting", Printed);
        // The picked-up ball leaves the line, so level 2's first line drops from three items to
        // two.
        Assert.Equal(2, Board[0].Count);
    }

    [Fact]
    public void LastBallBackStepsTheBoardDownAndAddsALine()
    {
        // A fixed seed makes the added line repeatable, so it is sure to hold blocks and exactly
        // one extra ball.
        Random.InitState(3);
        Run("press Play", "press Fast");
        List<GameObject> firstLine = Board[0].ToList();
        Turn();
        Assert.Equal(firstLine, Board[1]);
        Assert.All(Board[0].Where(item => item.GetComponent<Block>() != null), item => Assert.Equal(2, Point(item)));
        Assert.Single(Board[0], item => item.GetComponent<ExtraBall>() != null);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FastCollectBringsEveryBallBackAndEndsTheTurn()
    {
        Run("press Play", "press Fast");
        Assert.Equal(3, Time.timeScale);
        // FastCollect must leave the same state as a normal landing: no ball out, all ten pooled,
        // the board stepped down to two lines and normal speed.
        Run("shoot 0 5", "wait 0.4", "press FastCollect", "press FastCollect", "wait 0.2");
        Assert.Empty(Find<BallList>().activeBalls);
        Assert.Equal(10, Find<BallList>().pool.Count);
        Assert.Equal(2, Board.Count);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DangerWarnsAndTheDeadlineEndsTheGame()
    {
        // Best score starts at 0, so game over must raise it to this game's score.
        SaveData.SetBestScore(0);
        Run("press Play");
        Turn();
        // Taking one point off a block worth 2 leaves it standing and is the game's only score,
        // which is why both final texts read 1.
        Run("hit 1 " + BlockManager.GetPositionInLine(Board[0].First(item => Point(item) == 2)));
        for (int i = 0; i < 6; i++)
        {
            Turn();
        }
        UIManager ui = Find<UIManager>();
        // Seven turns reach the danger state: the remove-rows offer and the deadline effect show,
        // but play goes on.
        Assert.True(ui.delete3RowButton.activeSelf);
        Assert.True(ui._deadLineEffect.isPlaying);
        Assert.False(ui.GameOverUI.activeSelf);
        Turn();
        Assert.True(ui.GameOverUI.activeSelf);
        Assert.Equal(("1", "1", 1, 0f), (Text("GameOverScore"), Text("GameOverBest"), SaveData.GetBestScore(), Time.timeScale));
    }

    [Fact]
    public void RemoveThreeRowsSpendsFiveGemsOrSaysThereAreTooFew()
    {
        ReachDanger();
        // 1000 − 996 leaves 4 gems, one short of the cost of 5, so nothing is removed; one more
        // gem makes 5, spent to take 8 lines down to 5.
        SaveData.SpendGem(996);
        Run("press Remove3Rows");
        Assert.Equal("Not Enough Gem !", Text("NotifyText"));
        Assert.Equal(8, Board.Count);
        SaveData.AddGem(1);
        Run("press Remove3Rows");
        Assert.Equal((0, 5), (SaveData.GetGem(), Board.Count));
        Assert.Equal("0", Text("Gem"));
    }

    [Fact]
    public void ClearedLevelShowsStarsUnlocksTheNextAndNextStoresUnderItsOwnNumber()
    {
        // Hitting the two blocks in slots 0 and 6, one point each, before landing clears level 1,
        // which earns all three stars and unlocks level 2.
        Run("press Levels", "press Level1", "shoot 0 5", "wait 1.1", "hit 1 0", "hit 1 6", "land", "wait 0.1");
        Assert.Equal("Level 1", Text("FinishLevelText"));
        Assert.All(new[] { 1, 2, 3 }, j => Assert.Equal("starOn", Sprite("FinishStar" + j)));
        Assert.Equal((3, 2), (SaveData.GetStarLevel(1), SaveData.GETMAXLEVELUNLOCK()));
        Run("press Next", "hit 1 1 2", "hit 1 5 2");
        Assert.Equal(2, Scenes.gameMode.levelSelected);
        Turn();
        // The rewarded row removal empties the board, so the next turn ends the level without more
        // hits.
        Run("press AdRemoveRows");
        Assert.Empty(Board);
        Turn();
        Assert.Equal("Level 2", Text("FinishLevelText"));
        // Two stars fit a level 2 score of 3 to 5, by the thresholds RuleTests checks.
        Assert.Equal(new[] { "starOn", "starOn", "starOff" }, new[] { 1, 2, 3 }.Select(j => Sprite("FinishStar" + j)));
        Assert.Equal((3, 2, 3), (SaveData.GetStarLevel(1), SaveData.GetStarLevel(2), SaveData.GETMAXLEVELUNLOCK()));
    }

    [Fact]
    public void PauseResumeHomeContinuesTheSavedGameAndReplayRestarts()
    {
        Run("press Play");
        Turn();
        Run("hit 1 " + BlockManager.GetPositionInLine(Board[0].First(item => Point(item) == 2)), "press AdBall");
        // Points per item, lines joined by '|' and items by ',', so the board can be compared
        // after leaving and returning.
        string board = string.Join("|", Board.Select(line => string.Join(",", line.Select(Point))));
        // Only later output is searched, so the banner printed at start does not count.
        int before = Printed.Length;
        Run("press Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Ad: banner shown", Printed.Substring(before));
        Run("press Resume");
        Assert.Equal(1, Time.timeScale);
        Run("press Pause", "press Home");
        Assert.Equal("MainMenu", Engine.sceneName);
        Run("press Play");
        Assert.Equal(board, string.Join("|", Board.Select(line => string.Join(",", line.Select(Point)))));
        Assert.Equal(("1", "Total Balls : 11"), (Text("Score"), Text("BallCount")));
        Run("press Pause", "press Replay");
        Assert.Equal(("0", 1), (Text("Score"), Board.Count));
        Assert.False(SaveData.isHaveSaveLevel());
    }

    [Fact]
    public void SkinUnlocksForItsPriceAndIsEquippedAtOnce()
    {
        // Skin2Unlock takes no gems here, while Skin1Unlock costs 100 and equips skin 1 at once.
        Run("press Play", "press Pause", "press Skin2Unlock");
        Assert.Equal(1000, SaveData.GetGem());
        Run("press Skin1Unlock");
        Assert.Equal(900, SaveData.GetGem());
        Assert.Equal("Character1(Clone)", Find<SpineEdit>().gameObject.name);
        Assert.Equal(new Color(1, 0, 0), Scenes.ballPrefab.GetComponent<SpriteRenderer>().color);
        Assert.Equal(("Ball +1", "Speed +20%"), (Text("BallBonus"), Text("Speed")));
        Run("press Skin0Select");
        Assert.Equal("Character0(Clone)", Find<SpineEdit>().gameObject.name);
        Assert.Equal("Ball +0", Text("BallBonus"));
    }

    [Fact]
    public void AccessoryIsBoughtWornAndToggled()
    {
        Run("press Play", "press Pause", "press Accessories", "press KinhBuy", "wait 0.1");
        string[] Worn() => Enumerable.Range(0, 7).Select(Find<SpineEdit>().transform.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name).ToArray();
        Assert.Equal(994, SaveData.GetGem());
        Assert.Equal(new[] { "Kinh" }, Worn());
        Assert.Equal("Unequip", Text("KinhEquipText"));
        Run("press KinhEquip", "wait 0.1");
        Assert.Empty(Worn());
        Assert.Equal("Equip", Text("KinhEquipText"));
    }

    [Fact]
    public void GemPackAddsItsDiamondsToEveryGemText()
    {
        Run("press Play", "press Pause", "press Gems", "press Pack2");
        Assert.Equal(("1200", "1200"), (Text("ShopGem"), Text("Gem")));
    }

    [Fact]
    public void RewardedAdsGiveTheirRewardThenWaitForTheCooldown()
    {
        Run("press Play", "press AdBall");
        Assert.Equal("Total Balls : 11", Text("BallCount"));
        Assert.Contains("Ad: rewarded video (rewarded-android)", Printed);
        Run("press AdGem");
        Assert.Equal("Ads Not Ready !", Text("NotifyText"));
        Run("wait 31", "press AdGem");
        Assert.Equal(1000, SaveData.GetGem());
        Run("press AdGem");
        Assert.Equal(1005, SaveData.GetGem());
        // With the internet set off, the ball ad is refused with the no-connection notice.
        Run("set internet off", "press AdBall");
        Assert.Equal("No Internet Connection !", Text("NotifyText"));
        Run("press AdRemoveRows", "press AdRemoveRows");
        Assert.Empty(Board);
    }

    [Fact]
    public void InterstitialsShowAtGameStartAndLevelFinish()
    {
        Run("press Play");
        Assert.Contains("Ad: interstitial (interstitial-android)", Printed);
        // On iOS the log names the default placement; starting level 1 and finishing it give the
        // two lines counted below.
        Run("set platform ios", "press Pause", "press Home", "press Levels", "press Level1");
        Run("shoot 0 5", "wait 1.1", "hit 1 0", "hit 1 6", "land", "wait 0.1");
        Assert.Equal(2, Printed.Split('\n').Count(line => line.Contains("Ad: default placement")));
    }

    [Fact]
    public void SoundButtonTogglesTheSavedSettingMusicAndIcon()
    {
        // Disabling and enabling the button before the press checks that it still plays one
        // ButtonClick, not one per time it was enabled.
        GameObject sound = Named("Sound");
        sound.SetActive(false);
        sound.SetActive(true);
        Run("press Sound");
        Assert.Equal((false, true, "soundMute"), (SaveData.IsSoundOn(), Find<SoundManager>().musicSource.mute, Sprite("Sound")));
        Assert.Single(Printed.Split('\n'), line => line.Contains("Sound: ButtonClick"));
        Run("press Sound");
        Assert.Equal((true, false, "soundOn"), (SaveData.IsSoundOn(), Find<SoundManager>().musicSource.mute, Sprite("Sound")));
    }

    [Fact]
    public void DataHandleWritesAndReadsXmlAndCopiesTheBundledFileOnce()
    {
        DataHandle data = Singleton<DataHandle>.Instance;
        // Saved with .xml but loaded by bare name, so LoadData adds the extension.
        data.SaveData("Game.xml", new LevelData { score = 7 });
        Assert.Equal(7, data.LoadData<LevelData>("Game").score);
        Assert.Equal(5, data.LoadDataFromResources<List<Level>>("LevelDesign").Count);
        Assert.False(data.isFileExist("LevelDesign"));
        data.GenerateFileFromBase("LevelDesign");
        Assert.True(data.isFileExist("LevelDesign"));
        string path = Path.Combine(Application.persistentDataPath, "LevelDesign.xml");
        // Generating again over a file with other text leaves it untouched.
        File.WriteAllText(path, "kept");
        data.GenerateFileFromBase("LevelDesign");
        Assert.Equal("kept", File.ReadAllText(path));
    }

    [Fact]
    public void PoolTakesHiddenObjectsBackAndReusesThem()
    {
        PlayLevel(1);
        GameObject block = Board[0][0];
        Run("hit 1 0");
        PoolingSystem pool = Find<PoolingSystem>();
        // The hidden block turns up in pool 0, the block pool.
        List<GameObject> inactive = pool._poolObjects[0]._inActiveList;
        Assert.Equal(block, inactive.Last());
        Assert.DoesNotContain(block, pool.GetListActiveObject(PoolID.Block));
        int objects = pool.transform.childCount;
        // Each call reuses a hidden block, so with three hidden, two calls take the two older ones
        // and the third must return the block hidden last.
        for (int i = inactive.Count; i > 1; i--)
        {
            pool.CreateNewObjectInPool(PoolID.Block);
        }
        Assert.Equal(block, pool.CreateNewObjectInPool(PoolID.Block));
        Assert.True(block.activeSelf);
        Assert.Equal(objects, pool.transform.childCount);
    }

    [Fact]
    public void ThingsJoinTheirSetWhileEnabled()
    {
        Run("load Things");
        Assert.Equal("There are 4 things.", Text("Monitor"));
        Run("press DisableRandom");
        Assert.Equal("There are 3 things.", Text("Monitor"));
        Run("press DisableAll", "press DisableRandom");
        Assert.Equal("There are 0 things.", Text("Monitor"));
        Assert.Null(Find<Thing>());
    }

    [Fact]
    public void AutoDestroyDestroysOrHidesAfterGameTime()
    {
        Run("press Play");
        GameObject hint = Named("Hint");
        // Time stops while paused, so the 4 seconds there do not use up the hint's lifetime.
        Run("press Pause", "wait 4", "press Resume");
        Assert.True(hint.activeSelf);
        Run("wait 3");
        // Tested with ==, which Unity's Object overloads so that a destroyed object equals null.
        Assert.True(hint == null);
        AutoDestroy hidden = new GameObject().AddComponent<AutoDestroy>();
        // With isDeactive set, the object is hidden after timeToDestroy seconds instead of
        // destroyed.
        hidden.isDeactive = true;
        hidden.timeToDestroy = 1;
        Run("wait 1.1");
        Assert.False(hidden.gameObject.activeSelf);
        Assert.True(hidden.gameObject != null);
    }
}
