/*
 * Builds the game's world in code. Start registers a builder for each scene name with Engine and
 * creates the shared assets and the AdsManager and SoundManager inside Engine.Build. It then loads
 * MainMenu. Each scene builder creates GameObjects through Make, Add and AddButton, wires button
 * clicks to the scripts' methods, and fills private serialized fields by reflection through Set.
 * The static asset fields are filled in Start and read by every scene built afterwards, so Start
 * has to run before any scene loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The editor's part: the assets, and the scenes built in code with the objects, children and field
/// values that the scripts expect. Art is blank placeholders. No game rule is here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One frame is 1/60 s; every RunFrame advances by it, and Commands' wait divides by it.
    /// </summary>
    public const float Frame = 1f / 60;
    public static GameMode gameMode;
    public static PlayerList playerList;
    public static LevelDesign levelDesign;
    /// <summary>
    /// Set only when MainGame is built; Commands.Show reads its renderer colour only while a board
    /// exists.
    /// </summary>
    public static GameObject ballPrefab;
    static ShotDirection shotDirection;
    static DiamondPriceList diamondPriceList;
    static BlockSpriteList blockSpriteList;
    static ThingRuntimeSet thingSet;
    static Sprite starOn, starOff, soundOn, soundMute, levelUnlock, levelLock;

    /// <summary>
    /// From nothing: the assets, AdsManager and SoundManager, kept across scenes, then MainMenu.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        // These names are the ones SceneManager.LoadScene and the load command's HasScene check
        // accept.
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("LevelSelected", LevelSelected);
        Engine.AddScene("MainGame", MainGame);
        Engine.AddScene("Things", Things);
        // Assets made here are kept in static fields and reused by every later scene build.
        Engine.Build(() =>
        {
            gameMode = ScriptableObject.CreateInstance<GameMode>();
            shotDirection = ScriptableObject.CreateInstance<ShotDirection>();
            levelDesign = ScriptableObject.CreateInstance<LevelDesign>();
            thingSet = ScriptableObject.CreateInstance<ThingRuntimeSet>();
            starOn = Placeholder("starOn");
            starOff = Placeholder("starOff");
            soundOn = Placeholder("soundOn");
            soundMute = Placeholder("soundMute");
            levelUnlock = Placeholder("levelUnlock");
            levelLock = Placeholder("levelLock");
            playerList = ScriptableObject.CreateInstance<PlayerList>();
            // Skin 0 costs nothing; skins 1 and 2 cost 100 and 2000 gems, have red and blue balls,
            // ballBonus 1 and 2, and ballSpeedBonus 0.2 and 0.5.
            playerList.list.Add(new PlayerSetting { GemValue = 0, prefab = Character(0), ballColor = new Color(1, 1, 1), ballBonus = 0, ballSpeedBonus = 0 });
            playerList.list.Add(new PlayerSetting { GemValue = 100, prefab = Character(1), ballColor = new Color(1, 0, 0), ballBonus = 1, ballSpeedBonus = 0.2f });
            playerList.list.Add(new PlayerSetting { GemValue = 2000, prefab = Character(2), ballColor = new Color(0, 0, 1), ballBonus = 2, ballSpeedBonus = 0.5f });
            diamondPriceList = ScriptableObject.CreateInstance<DiamondPriceList>();
            foreach (int diamond in new[] { 10, 50, 200 })
            {
                // The cost is a tenth of the gem count: 10, 50 and 200 gems cost 1, 5 and 20.
                diamondPriceList.list.Add(new DiamondCost { diamond = diamond, cost = diamond / 10f });
            }
            blockSpriteList = ScriptableObject.CreateInstance<BlockSpriteList>();
            // BlockManager.GetSpriteByPoint picks the largest of these points not above a block's
            // point. For example, 37 takes block10's sprite, and 0 falls back to block1's.
            foreach (int point in new[] { 1, 10, 50 })
            {
                blockSpriteList.list.Add(new BlockSprite { point = point, sprite = Placeholder("block" + point) });
            }
            AdsManager ads = Add<AdsManager>("AdsManager");
            ads.adsLimition = ScriptableObject.CreateInstance<AdsLimition>();
            ads.adsLimition.timeLimitAds = 30;
            ads.RewardIDAndroid = "rewarded-android";
            ads.RewardIDIOS = "rewarded-ios";
            ads.InterstitialAndroidAdUnityID = "interstitial-android";
            ads.InterstitialIOSAdUnityID = "interstitial-ios";
            ads.BannerAndroidAdUnityID = "banner-android";
            ads.BannerIOSAdUnityID = "banner-ios";
            SoundManager sound = Add<SoundManager>("SoundManager");
            sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
            sound.musicSource.clip = new AudioClip { name = "Music" };
            sound.effectSource = sound.gameObject.AddComponent<AudioSource>();
            // Clips are empty AudioClips that carry only a name, one per sound.
            sound.clips = new[] { "BlockCollisionSound2", "ting", "ButtonClick" }.Select(name => new AudioClip { name = name }).ToList();
        });
        // The load is followed by two frames, as Run does after a scene load, so MainMenu has
        // started before the first command is read.
        SceneManager.LoadScene("MainMenu");
        Engine.RunFrame(Frame);
        Engine.RunFrame(Frame);
    }

    static void MainMenu()
    {
        UIMainMenu menu = Add<UIMainMenu>("Menu");
        menu.gameMode = gameMode;
        // Button names such as Play and Levels are what the press command takes.
        AddButton("Play", menu.GotoMainGame);
        AddButton("Levels", menu.GotoLevelSelect);
        // A null parent puts the sound button at the scene root.
        AddSoundButton(null);
        Add<AutoAddSoundButton>("ButtonSounds");
    }

    static void LevelSelected()
    {
        UILevel levels = Add<UILevel>("LevelSelect");
        levels.gameMode = gameMode;
        // levelDesign is set through Set rather than assigned directly.
        Set(levels, "levelDesign", levelDesign);
        levels.starOn = starOn;
        levels.levelUnlock = levelUnlock;
        levels.levelLock = levelLock;
        levels.levelTextLockColor = new Color(0.5f, 0.5f, 0.5f);
        levels.parentList = Make("LevelList");
        Transform row = null;
        // One button per level in levelDesign, three to a row. When i % 3 == 0 a new row opens, so
        // Level1 to Level3 sit in Row1 and Level4 starts Row2.
        for (int i = 0; i < levelDesign.levels.Count; i++)
        {
            string name = "Level" + (i + 1);
            row = i % 3 == 0 ? Make("Row" + (i / 3 + 1), levels.parentList.transform).transform : row;
            Button button = Add<Button>(name, row);
            button.gameObject.AddComponent<Image>();
            Add<Text>(name + "Text", button.transform);
            Transform starHolder = Make(name + "Stars", button.transform).transform;
            for (int j = 1; j <= 3; j++)
            {
                // Every level starts with three starOff stars under its Stars holder.
                Add<Image>(name + "Star" + j, starHolder).sprite = starOff;
            }
        }
        AddButton("Back", levels.Back);
        Add<AutoAddSoundButton>("ButtonSounds");
    }

    static void MainGame()
    {
        // Created first, so that its Start restores a saved game before the others read it.
        BlockManager blockManager = Add<BlockManager>("BlockManager");
        blockManager.gameMode = gameMode;
        blockManager.blockSpriteList = blockSpriteList;
        BlockSpawner blockSpawner = Add<BlockSpawner>("BlockSpawner");
        blockSpawner.gameMode = gameMode;
        blockSpawner.levelDesign = levelDesign;

        // The Block object is built fully, then handed to Engine.Prefab as the pool's template for
        // blocks.
        Block block = Add<Block>("Block");
        block._renderer = block.gameObject.AddComponent<SpriteRenderer>();
        block.gameObject.AddComponent<BoxCollider2D>();
        block._animation = block.gameObject.AddComponent<DOTweenAnimation>();
        block.text = Add<TextMeshPro>("Point", block.transform);
        ExtraBall extraBall = Add<ExtraBall>("ExtraBall");
        extraBall.gameObject.AddComponent<CircleCollider2D>();
        PoolingSystem pool = Add<PoolingSystem>("PoolingSystem");
        // The pool starts with 14 blocks and 3 extra balls; BlockSpawner.SpawnLine takes its
        // objects from here.
        pool._poolObjects = new List<PoolObject>
        {
            new PoolObject { ID = PoolID.Block, _prefabGameObject = Engine.Prefab(block.gameObject), _startValue = 14 },
            new PoolObject { ID = PoolID.ExtraBall, _prefabGameObject = Engine.Prefab(extraBall.gameObject), _startValue = 3 }
        };

        Ball ball = Add<Ball>("Ball");
        ball.speed = 10;
        // The same ShotDirection asset is given to the ball and to the Aiming object below.
        Set(ball, "shotDirection", shotDirection);
        ball.gameObject.AddComponent<SpriteRenderer>();
        ball.gameObject.AddComponent<Rigidbody2D>();
        ball.gameObject.AddComponent<CircleCollider2D>();
        ballPrefab = Engine.Prefab(ball.gameObject);
        Add<BallList>("BallList");
        BallSpawner ballSpawner = Add<BallSpawner>("BallSpawner");
        ballSpawner.spawnPosition = Make("SpawnPoint", ballSpawner.transform).transform;
        // Balls spawn at y = -4 and the collector sits half a unit lower at -4.5. Board rows sit
        // at y = 3.5 - 0.75 × index, so deadline row 9 (index 8) is at -2.5.
        ballSpawner.spawnPosition.position = new Vector3(0, -4, 0);
        ballSpawner.ballCountText = Add<Text>("BallCount");
        // ball and playerList are filled through Set, like the other private fields.
        Set(ballSpawner, "ball", ballPrefab);
        Set(ballSpawner, "playerList", playerList);
        BallCollector collector = Add<BallCollector>("BallCollector");
        collector.transform.position = new Vector3(0, -4.5f, 0);
        Set(Add<ShotAiming>("Aiming"), "shotDirection", shotDirection);
        Add<Camera>("Main Camera");

        UIManager ui = Add<UIManager>("UIManager");
        Set(ui, "playerList", playerList);
        ui.scoreText = Add<Text>("Score");
        ui.bestScoreText = Add<Text>("Best");
        ui.ballInfoText = Add<Text>("BallBonus");
        ui.speedText = Add<Text>("Speed");
        ui.gemText = Add<Text>("Gem");
        ui._deadLineEffect = Add<DOTweenAnimation>("DeadlineWarning");
        AddButton("Fast", ui.Fast);
        // FastCollect and Remove3Rows start hidden; UIManager keeps their GameObjects.
        ui.fastCollectButton = AddButton("FastCollect", collector.FastCollectBall).gameObject;
        ui.fastCollectButton.SetActive(false);
        ui.delete3RowButton = AddButton("Remove3Rows", ui.Remove3Row).gameObject;
        ui.delete3RowButton.SetActive(false);
        AddButton("AdBall", ui.ShowAdsGetBall);
        AddButton("AdGem", ui.ShowAdsGetGem);
        // This button calls the AdsManager singleton directly rather than a UIManager method.
        AddButton("AdRemoveRows", () => Singleton<AdsManager>.Instance.ShowRewardedRemoveRowAd());

        // The pause panel starts inactive. Pause sets the time scale to 0 and shows it; Resume
        // sets 1 and hides it.
        GameObject pausePanel = Make("PausePanel", null, false);
        AddButton("Pause", () =>
        {
            ui.SetTimeScale(0);
            pausePanel.SetActive(true);
            ui.EnablePausePanel();
        });
        AddButton("Resume", () =>
        {
            ui.SetTimeScale(1);
            pausePanel.SetActive(false);
        }, pausePanel.transform);
        AddButton("Replay", ui.Replay, pausePanel.transform);
        AddButton("Home", ui.GoHome, pausePanel.transform);
        AddSoundButton(pausePanel.transform);
        // The shop is built inside the pause panel.
        AddShop(pausePanel.transform);

        // The GameOver, FinishLevel and Notify panels all start inactive and are held by
        // UIManager.
        ui.GameOverUI = Make("GameOver", null, false);
        ui.scoreGameOverText = Add<Text>("GameOverScore", ui.GameOverUI.transform);
        ui.bestScoreGameOverText = Add<Text>("GameOverBest", ui.GameOverUI.transform);
        AddButton("GameOverReplay", ui.Replay, ui.GameOverUI.transform);

        ui.finishLevelPopup = Make("FinishLevel", null, false);
        // UIFInishLevel sits on the FinishLevel panel itself; its three stars start as starOff.
        UIFInishLevel finish = ui.finishLevelPopup.AddComponent<UIFInishLevel>();
        finish.starOn = starOn;
        finish.starOff = starOff;
        finish.stars = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            Image star = Add<Image>("FinishStar" + i, finish.transform);
            star.sprite = starOff;
            finish.stars.Add(star.gameObject);
        }
        finish.levelText = Add<Text>("FinishLevelText", finish.transform);
        AddButton("Next", finish.NextLevel, finish.transform);

        ui.notifyPopup = Make("Notify", null, false);
        Add<Text>("NotifyText", ui.notifyPopup.transform);
        AddButton("NotifyClose", () => ui.notifyPopup.SetActive(false), ui.notifyPopup.transform);

        // The hint has a timeToDestroy of 3, and its Close button calls Deactive.
        AutoDestroy hint = Add<AutoDestroy>("Hint");
        hint.timeToDestroy = 3;
        hint.gameObject.AddComponent<Text>().text = "Release above the balls to shoot";
        AddButton("Close", hint.Deactive, hint.transform);
        Add<AutoAddSoundButton>("ButtonSounds");
    }

    static void AddShop(Transform parent)
    {
        UIShop shop = Add<UIShop>("Shop", parent);
        shop.playerList = playerList;
        shop.diamondPriceList = diamondPriceList;
        shop.gemText = Add<Text>("ShopGem", shop.transform);
        shop.itemTab = Make("SkinList", shop.transform);
        shop.accessoriesTab = Make("AccessoryList", shop.transform, false);
        shop.diamondTab = Make("GemList", shop.transform, false);
        // tabs and tabNames run in step: index i is both a tab panel and its button's name.
        GameObject[] tabs = { shop.itemTab, shop.accessoriesTab, shop.diamondTab };
        string[] tabNames = { "Skins", "Accessories", "Gems" };
        shop.listButton = new List<Button>();
        for (int i = 0; i < tabs.Length; i++)
        {
            // tab is a fresh local on each pass. The lambda must capture it, not i, which the for
            // loop shares across passes.
            GameObject tab = tabs[i];
            // tabButton is declared before AddButton so the click lambda can capture it. The
            // lambda reads it at click time, after the assignment, so ClickButton gets the tab's
            // own button.
            Button tabButton = null;
            tabButton = AddButton(tabNames[i], () =>
            {
                shop.ClickButton(tabButton);
                // A click shows only its own tab; Skins starts active, Accessories and Gems
                // inactive.
                Array.ForEach(tabs, each => each.SetActive(each == tab));
            }, shop.transform);
            shop.listButton.Add(tabButton);
        }

        shop.itemsPanel = new List<GameObject>();
        for (int i = 0; i < playerList.list.Count; i++)
        {
            // id copies i for the same reason tab does above.
            int id = i;
            string name = "Skin" + i;
            GameObject panel = Make(name, shop.itemTab.transform);
            Add<Text>(name + "Name", panel.transform).text = "Skin " + i;
            // Prices come from playerList: 0, 100 and 2000 gems.
            Add<Text>(name + "Price", panel.transform).text = playerList.list[i].GemValue + " gems";
            AddButton(name + "Unlock", () => shop.UnlockItem(id), panel.transform);
            // Each skin panel has Unlock shown and Select hidden.
            AddButton(name + "Select", () => shop.SelectedCharacter(id), panel.transform).gameObject.SetActive(false);
            shop.itemsPanel.Add(panel);
        }

        shop.accessoriesPanel = new List<GameObject>();
        // One panel per AccessoriesType value. The foreach variable is fresh on each pass, so each
        // lambda keeps its own accessory and passes its int value.
        foreach (AccessoriesType accessory in Enum.GetValues(typeof(AccessoriesType)))
        {
            string name = accessory.ToString();
            GameObject panel = Make(name + "Item", shop.accessoriesTab.transform);
            Add<Text>(name + "Name", panel.transform).text = name;
            AddButton(name + "Buy", () => shop.UnlockAccessories((int)accessory), panel.transform);
            Button equip = AddButton(name + "Equip", () => shop.EquipAccessories((int)accessory), panel.transform);
            equip.gameObject.SetActive(false);
            // EquipText is a child of the hidden Equip button.
            Add<Text>(name + "EquipText", equip.transform);
            shop.accessoriesPanel.Add(panel);
        }

        // One Pack button per price entry: Pack0 to Pack2 for 10, 50 and 200 gems.
        for (int i = 0; i < diamondPriceList.list.Count; i++)
        {
            int id = i;
            AddButton("Pack" + i, () => shop.PurchaseForGem(id), shop.diamondTab.transform);
        }
        AddButton("ShopAdGem", shop.ShowAdsGetGem, shop.diamondTab.transform);
    }

    static void Things()
    {
        for (int i = 1; i <= 4; i++)
        {
            // Three Things, then a TestThing as the fourth, all joined to one ThingRuntimeSet.
            Thing thing = i < 4 ? Add<Thing>("Thing" + i) : Add<TestThing>("TestThing");
            thing.RuntimeSet = thingSet;
        }
        ThingMonitor monitor = Add<ThingMonitor>("Monitor");
        // Monitor and Disabler read the same set the things joined.
        monitor.Set = thingSet;
        monitor.Text = monitor.gameObject.AddComponent<Text>();
        ThingDisabler disabler = Add<ThingDisabler>("Disabler");
        disabler.Set = thingSet;
        AddButton("DisableAll", disabler.DisableAll);
        AddButton("DisableRandom", disabler.DisableRandom);
        Add<AutoAddSoundButton>("ButtonSounds");
    }

    /// <summary>
    /// A skin's character, with its seven accessory children.
    /// </summary>
    static GameObject Character(int skin)
    {
        SpineEdit spine = Add<SpineEdit>("Character" + skin);
        // Set fills the SpineEdit field of each part name with a child of that name. A name with
        // no such field makes GetField return null and SetValue throw.
        foreach (string part in new[] { "Mu", "No", "Rau", "Gay", "TayTrai", "TayPhai", "Kinh" })
        {
            Set(spine, part, Make(part, spine.transform));
        }
        // Each skin's character becomes a prefab held by its PlayerSetting.
        return Engine.Prefab(spine.gameObject);
    }

    static void AddSoundButton(Transform parent)
    {
        UISoundButton sound = Add<UISoundButton>("Sound", parent);
        sound.soundOn = soundOn;
        sound.soundMute = soundMute;
        sound.soundButtonImage = sound.gameObject.AddComponent<Image>();
        // The Button is added on the sound object itself, and its click calls SetSound.
        sound.gameObject.AddComponent<Button>().onClick.AddListener(sound.SetSound);
    }

    static Sprite Placeholder(string name)
    {
        // Blank named sprites; Show prints these names in brackets.
        return new Sprite { name = name };
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        go.transform.SetParent(parent);
        // Panels made with active false stay hidden until a script or button shows them.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        // Each Add makes a new GameObject holding just that component.
        return Make(name, parent).AddComponent<T>();
    }

    static Button AddButton(string name, UnityAction onClick, Transform parent = null)
    {
        Button button = Add<Button>(name, parent);
        // The listener is added to the button's onClick, so press runs it.
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Sets a serialized field, private ones included, as the editor does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // Looks up instance fields of any access; static fields are not searched.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
