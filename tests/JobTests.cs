/*
 * Drives the game's menu, fight, AI, HUD, billing, store and small scene scripts through the
 * Program setup helpers and through frames stepped by hand. Each test builds its scene with
 * Program.Menu, Store, GameLevel or Fight, or from bare objects made by Add and Hidden. It then
 * advances time with Engine.Frame or Frames and asserts on component state, PlayerPrefs and
 * console text captured by Log. Tests run one at a time because Console.Out and the engine's state
 * are shared process-wide.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, numbered as there, with scenes laid out as the start lays them
// out. The engine stand-in keeps static state, so each test starts from a clean slate.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one; billing
    /// starts answering unpaid, and only Job12 switches it to paid.
    /// </summary>
    public JobTests()
    {
        Engine.Reset();
        BillingManagerLoader.ManagerInstance = null;
        BillingService.AnswerPaid(false);
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs and returns what was written. The
    /// finally block puts the old writer back even if the action throws, so later tests and the
    /// runner still print normally. Analytics lines are checked against this text.
    /// </summary>
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// Makes a fresh GameObject with the given name, or "Object" by default, and returns the
    /// component added to it.
    /// </summary>
    static T Add<T>(string name = "Object") where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Objects start inactive so a test can tell whether the code under test turned them on, as in
    /// Job18 and Job20.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>
    /// Each step passes a delta of 0.1 to Engine.Frame, so Frames(10) covers one second of frame
    /// time.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(0.1f);
    }

    [Fact]
    public void Job01_MenuBackdropFight()
    {
        string log = Log(Program.Menu);
        UFEConfig config = UFE.config;
        Assert.True(config.trainingMode);
        Assert.NotSame(config.player1Character, config.player2Character);
        Assert.Same(config.stages[0], config.selectedStage);
        // The menu backdrop timer stays at 9999 even after a 9000 tick, so it never counts down
        // there.
        Assert.Equal(9999, UFE.timer);
        UFE.TimerTick(9000);
        Assert.Equal(9999, UFE.timer);
        // The camera is aimed only after a frame, so the direction check below follows it.
        Engine.Frame(0.1f);
        Transform camera = GameObject.FindGameObjectWithTag("MenuCamera").transform;
        Assert.Equal(Vector3.Normalize(GameObject.Find("Player1").transform.position - camera.position), camera.forward);
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Same(config.stages[0].music, music.clip);
        Assert.Contains("Analytics Level_start.", log);
        Assert.Contains("Analytics Stage.Menu", log);
    }

    [Fact]
    public void Job02_FightSetup()
    {
        Program.Store();
        Program.GameLevel(2, 1);
        // An object tagged "Stage" combined with clearUFEStage is expected to be deactivated by
        // the next frame.
        GameObject arena = new GameObject("Arena");
        arena.tag = "Stage";
        GameController.Instance.clearUFEStage = true;
        string log = Log(() => Engine.Frame(0.1f));
        UFEConfig config = UFE.config;
        CharacterInfoUFE p1 = config.player1Character;
        Assert.Same(config.characters[2], p1);
        Assert.NotSame(p1, config.player2Character);
        Assert.Same(config.stages[2], config.selectedStage);
        Assert.False(arena.activeSelf);
        Assert.Contains("Analytics Character.2", log);

        CharacterScript stats = p1.characterPrefab.GetComponent<CharacterScript>();
        MoveInfo kick = p1.moves[0].attackMoves[1];
        // Kick speed is 1.5 × speed × 2, so a speed of 0.5 gives 1.5.
        Assert.Equal(1.5f * stats.speed * 2, kick.animationSpeed);
        Assert.Equal(40 * stats.power, kick.hits[0].damageOnHit);
        Assert.Equal(60 * stats.power, kick.hits[1].damageOnHit);
        // lifePoints is truncated to int while currentLifePoints keeps the fraction; health 1.2345
        // gives 1234 and 1234.5.
        Assert.Equal((int)(1000 * stats.health), p1.lifePoints);
        Assert.Equal(1000 * stats.health, p1.currentLifePoints);
        // Each AI start delay is 1 minus that fighter's speed, so a speed of 0.25 waits 0.75.
        Assert.Equal(1 - stats.speed, SimpleAI.Instance.p1StartAttackDelay);
        Assert.Equal(1 - config.player2Character.characterPrefab.GetComponent<CharacterScript>().speed, SimpleAI.Instance.p2StartAttackDelay);

        // With the store instance cleared before the frame, setup still runs, and level 0 selects
        // stages[1].
        Program.GameLevel(0, 1);
        StoreInterface.Instance = null;
        Engine.Frame(0.1f);
        Assert.Same(UFE.config.stages[1], UFE.config.selectedStage);
    }

    [Fact]
    public void Job03_FightEndWinOrLose()
    {
        Program.Store();
        Program.Fight(0, 0);
        // A player 1 win raises Score from 0 to 1, shows the win panel and disables
        // GameController.
        string log = Log(() => UFE.EndGame(UFE.config.player1Character, UFE.config.player2Character));
        Assert.Equal(1, PlayerPrefs.GetInt("Score"));
        Assert.True(NGameMenu.Instance.winPanel.activeSelf);
        Assert.False(GameController.Instance.enabled);
        Assert.Contains("Analytics Level_win.", log);

        // A new fight clears the win panel, and a loss leaves Score unchanged.
        Program.Fight(0, 0);
        log = Log(() => UFE.EndGame(UFE.config.player2Character, UFE.config.player1Character));
        Assert.Equal(1, PlayerPrefs.GetInt("Score"));
        Assert.True(NGameMenu.Instance.losePanel.activeSelf);
        Assert.False(NGameMenu.Instance.winPanel.activeSelf);
        Assert.Contains("Analytics Level_lose.", log);

        Program.Fight(0, 0);
        UFE.EndGame(UFE.config.player1Character, UFE.config.player2Character);
        // The second win brings Score to 2, so the count carries across fights in PlayerPrefs.
        Assert.Equal(2, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void Job04_SoundSettingsMidFight()
    {
        Program.Store();
        Program.Fight(0, 0);
        UserSettings.MusicEnabled = false;
        UserSettings.SoundEnabled = false;
        // The new settings are checked only after a frame has run.
        Engine.Frame(0.1f);
        Assert.False(UFE.config.music);
        Assert.False(UFE.config.soundfx);
        UserSettings.MusicEnabled = true;
        UserSettings.SoundEnabled = true;
        Engine.Frame(0.1f);
        Assert.True(UFE.config.music);
        Assert.True(UFE.config.soundfx);
    }

    [Fact]
    public void Job05_AdPausesTheFight()
    {
        Program.Store();
        Program.Fight(0, 0);
        // Showing the interstitial pauses at once: the pause panel opens and timeScale drops to 0
        // with no frame in between.
        AMEvents.Ad.Interstitial.Show();
        Assert.True(NGameMenu.Instance.pausePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Job06_AIFighter()
    {
        Program.Store();
        Program.Fight(0, 0);
        // A block chance of 0 makes the AI walk rather than block.
        SimpleAI.Instance.blockChance = 0;
        Transform p2 = GameObject.Find("Player2").transform;
        ControlsScript controls = UFE.GetPlayer2ControlsScript();
        float x = p2.position.x;
        // Until the timer has ticked, the AI leaves Player2 where it is.
        Engine.Frame(0.1f);
        Assert.Equal(x, p2.position.x);
        UFE.TimerTick(1);
        Engine.Frame(0.1f);
        Assert.True(p2.position.x < x);

        // After ten frames the AI holds some button, but never P2Start.
        Frames(10);
        AbstractInputController input = UFE.GetPlayer2Controller();
        Assert.Contains(input.inputs, pair => pair.Value.button);
        Assert.False(input.inputs.First(pair => pair.Key.inputButtonName == "P2Start").Value.button);
        // Raising the block chance to 100 makes Player2 block within ten frames, and thirty more
        // frames see it jump.
        SimpleAI.Instance.blockChance = 100;
        Frames(10);
        Assert.True(controls.isBlocking);
        Frames(30);
        Assert.True(controls.GetComponent<PhysicsScript>().IsJumping());

        // In the Down state the AI does not move the fighter, even after a frame.
        p2.position = new Vector3(10, 0, 0);
        controls.currentState = PossibleStates.Down;
        Engine.Frame(0.1f);
        Assert.Equal(10, p2.position.x);
        controls.currentState = PossibleStates.Stand;
        UFE.TimerTick(1);
        Engine.Frame(0.1f);
        x = p2.position.x;
        Assert.True(x < 10);
        // Ticking away the whole remaining time leaves Player2 still from then on.
        UFE.TimerTick(UFE.timer);
        Engine.Frame(0.1f);
        Assert.Equal(x, p2.position.x);
    }

    [Fact]
    public void Job07_FightHud()
    {
        Program.Store();
        Program.Fight(0, 0);
        UIController ui = UIController.Instance;
        Engine.Frame(0.1f);
        Assert.Equal(1, ui.p1HealthBar.value);
        UFE.config.player1Character.currentLifePoints -= 100;
        Engine.Frame(0.1f);
        Assert.Equal(995f / 1000, ui.p1HealthBar.value);
        UFE.TimerTick(0.5f);
        Assert.Equal("98", ui.roundTimer.text);
        // Player 2 winning round one marks p2Round1 "round_win" and leaves p1Round1 "round_empty".
        UFE.EndRound(UFE.config.player2Character, UFE.config.player1Character);
        Assert.Equal("round_win", RoundCounter.Instance.p2Round1.spriteName);
        Assert.Equal("round_empty", RoundCounter.Instance.p1Round1.spriteName);

        // After a fresh fight, player 1's first win does not touch p1Round2, so each sprite
        // follows its own round index.
        Program.Fight(0, 0);
        UFE.EndRound(UFE.config.player1Character, UFE.config.player2Character);
        Assert.Equal("round_empty", RoundCounter.Instance.p1Round2.spriteName);
    }

    [Fact]
    public void Job08_StoreButton()
    {
        GameController controller = Add<GameController>();
        controller.storeButton = new GameObject("StoreButton");
        // HideStore and ShowStore toggle the button directly, with no frame needed.
        controller.HideStore();
        Assert.False(controller.storeButton.activeSelf);
        controller.ShowStore();
        Assert.True(controller.storeButton.activeSelf);
    }

    [Fact]
    public void Job09_BillingSetup()
    {
        // Adding the loader creates the BillingManager at once, and bronze then reads 100.
        BillingManagerLoader loader = Add<BillingManagerLoader>();
        Assert.IsType<BillingManager>(BillingManagerLoader.ManagerInstance);
        Assert.Equal(100, IngameBilling.GetBronze());
        // A second loader is destroyed, so Unity's bool conversion gives false, while the first
        // one survives a level load.
        Assert.False(Add<BillingManagerLoader>());
        LevelLoader.LoadLevel(0);
        Assert.True(loader);

        // A saved "False" under "item2" unlocks item 2; item 10 has no key and stays locked.
        PlayerPrefs.SetString("item2", "False");
        BillingItem two = Add<BillingItem>();
        BillingItem ten = Add<BillingItem>();
        two.Type = ten.Type = BillingItemType.item;
        two.Number = 2;
        ten.Number = 10;
        Engine.Frame(0.1f);
        Assert.False(two.Locked);
        Assert.True(ten.Locked);
        BillingItem[] items = { two, ten };
        // Sorting places ten before two, so the comparison puts the higher Number first.
        Array.Sort(items);
        Assert.Same(ten, items[0]);
    }

    [Fact]
    public void Job10_CurrencyAndUnlocks()
    {
        // The negative add is ignored: 0 + 50 stays 50 after AddBronze(-20).
        IngameBilling.AddBronze(50);
        IngameBilling.AddBronze(-20);
        Assert.Equal(50, IngameBilling.GetBronze());
        // Consuming more than the balance fails and keeps it; consuming exactly 50 succeeds and
        // leaves 0.
        Assert.False(IngameBilling.ConsumeBronze(60));
        Assert.True(IngameBilling.ConsumeBronze(50));
        Assert.Equal(0, IngameBilling.GetBronze());

        BillingItem sword = Add<BillingItem>();
        sword.overrideName = "sword";
        // An item with no saved status reads as locked; the key comes from overrideName.
        Assert.True(IngameBilling.GetStatus(sword));
        IngameBilling.SetStatus(sword, false);
        Assert.False(sword.Locked);
        Assert.False(IngameBilling.GetStatus("sword"));
        // A saved value other than "False", such as "maybe", reads as locked.
        PlayerPrefs.SetString("sword", "maybe");
        Assert.True(IngameBilling.GetStatus("sword"));
    }

    [Fact]
    public void Job11_GoldPackBrowsing()
    {
        StoreInterface store = Program.Store();
        Engine.Frame(0.1f);
        GoldBuyWidget widget = store.goldPanel.GetComponent<GoldBuyWidget>();
        // Entering the gold state shows the arrows and starts on the first pack, "100".
        store.StoreState = StoreInterface.State.gold;
        Assert.True(widget.gwLRbuttons[0].activeSelf);
        Assert.Equal("100", widget.goldBuyLabel.text);
        // Left from the first pack wraps to the last, "1200", and right wraps back.
        widget.OnGoldLeftButton_click();
        Assert.Equal("1200", widget.goldBuyLabel.text);
        widget.OnGoldRightButton_click();
        Assert.Equal("100", widget.goldBuyLabel.text);
        widget.OnGoldBackButton_click();
        Assert.True(store.marketPanel.activeSelf);
        Assert.False(store.goldPanel.activeSelf);

        // Once only the first gold id is left, re-entering the gold state hides both arrows.
        foreach (string id in StoreInterface.goldKeys.Skip(1)) StoreInterface.manager.GoldIds.Remove(id);
        store.StoreState = StoreInterface.State.gold;
        Assert.False(widget.gwLRbuttons[0].activeSelf);
        Assert.False(widget.gwLRbuttons[1].activeSelf);
    }

    [Fact]
    public void Job12_BuyGoldUnpaidThenPaid()
    {
        StoreInterface store = Program.Store();
        Engine.Frame(0.1f);
        store.StoreState = StoreInterface.State.gold;
        GoldBuyWidget widget = store.goldPanel.GetComponent<GoldBuyWidget>();
        // While billing answers unpaid, buying adds no gold and the purchase state returns to
        // none.
        widget.OnBuyGold_click();
        Engine.Frame(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt(IngameBilling.DonateMoney));
        Assert.Equal(PurchaseState.none, StoreInterface.manager.GetPurchaseState());

        // Once payments go through, right selects the second pack, and 500 gold is saved and shown
        // while bronze stays 100.
        BillingService.AnswerPaid(true);
        widget.OnGoldRightButton_click();
        widget.OnBuyGold_click();
        Engine.Frame(0.1f);
        Assert.Equal(500, PlayerPrefs.GetInt(IngameBilling.DonateMoney));
        Assert.Equal("500", store.goldLabel.text);
        Assert.Equal("100", store.bronzeLabel.text);
        Assert.Equal(PurchaseState.none, StoreInterface.manager.GetPurchaseState());
    }

    [Fact]
    public void Job13_MenuScore()
    {
        PlayerPrefs.SetInt("Score", 7);
        MenuScores scores = Add<MenuScores>();
        scores.label = Add<UILabel>();
        // After one frame the label shows "Scores:" followed by the saved Score.
        Engine.Frame(0.1f);
        Assert.Equal("Scores:7", scores.label.text);
    }

    [Fact]
    public void Job14_ScoresAndLevelButtons()
    {
        GameScores scores = Add<GameScores>();
        // Setting MaxScore writes Score to PlayerPrefs at once.
        scores.MaxScore = 3;
        Assert.Equal(3, PlayerPrefs.GetInt("Score"));
        scores.nextlevelnumber = 4;
        scores.NextLevelButton();
        Assert.Equal(4, Application.loadedLevel);
        scores.ForGoToChoiceMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("FromGame"));
    }

    [Fact]
    public void Job15_LevelLoading()
    {
        // Loading index 2 ends at level 3, so LevelLoader shifts the index by one.
        LevelLoader.LoadLevel(2);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void Job16_StoreLink()
    {
        StoreInterface store = Program.Store();
        GameObject link = Add<PrefabStoreLink>().gameObject;
        store.StoreState = StoreInterface.State.gold;
        // Clicking the link moves the store from gold back to market.
        link.SendMessage("OnMouseDown");
        Assert.True(store.marketPanel.activeSelf);

        Collider rock = Add<Collider>("Rock");
        store.StoreState = StoreInterface.State.gold;
        // A trigger from an untagged collider is ignored; only the "Player" tag opens the market.
        link.SendMessage("OnTriggerEnter", rock);
        Assert.Equal(StoreInterface.State.gold, store.StoreState);
        rock.gameObject.tag = "Player";
        link.SendMessage("OnTriggerEnter", rock);
        Assert.Equal(StoreInterface.State.market, store.StoreState);
        store.StoreState = StoreInterface.State.gold;
        // A collision with the tagged object also opens the market.
        link.SendMessage("OnCollisionEnter", new Collision { transform = rock.transform });
        Assert.Equal(StoreInterface.State.market, store.StoreState);
    }

    [Fact]
    public void Job17_ToggleButton()
    {
        UISprite sprite = Add<UISprite>();
        sprite.spriteName = "buy";
        sprite.gameObject.AddComponent<ButtonState>();
        // One frame lets ButtonState start before the first click; each click then adds or removes
        // the "_on" suffix.
        Engine.Frame(0.1f);
        sprite.gameObject.SendMessage("OnMouseDown");
        Assert.Equal("buy_on", sprite.spriteName);
        sprite.gameObject.SendMessage("OnMouseDown");
        Assert.Equal("buy", sprite.spriteName);
    }

    [Fact]
    public void Job18_SkinChoice()
    {
        // Selected character 1 should turn on chars[1] only.
        Program.Store().selectedCharacter = 1;
        SkinChanger changer = Add<SkinChanger>();
        changer.chars = new[] { Hidden("Skin0"), Hidden("Skin1") };
        Engine.Frame(0.1f);
        Assert.False(changer.chars[0].activeSelf);
        Assert.True(changer.chars[1].activeSelf);
    }

    [Fact]
    public void Job19_SpinsWhileTimeIsStopped()
    {
        Rotate rotate = Add<Rotate>();
        rotate.rotationSpeed = 90;
        // Rotation ignores timeScale: at 90 degrees per second, a one-second frame with time
        // stopped turns forward from +z to +x.
        Time.timeScale = 0;
        Engine.Frame(1);
        Assert.Equal(1, rotate.transform.forward.x, 3);
        Assert.Equal(0, rotate.transform.forward.z, 3);
    }

    [Fact]
    public void Job20_FullBanner()
    {
        activerek banner = Add<activerek>();
        banner.fullbaner = new GameObject("Banner");
        banner.gameui = Hidden("GameUI");
        // The first frame hides the banner and shows the game UI, but the script stays enabled.
        Engine.Frame(0.1f);
        Assert.False(banner.fullbaner.activeSelf);
        Assert.True(banner.gameui.activeSelf);
        Assert.True(banner.enabled);

        // Pressing Space while stopped shows the game UI, restores timeScale to 1 and disables the
        // script.
        banner.gameui.SetActive(false);
        Time.timeScale = 0;
        Input.pressed = KeyCode.Space;
        Engine.Frame(0.1f);
        Assert.True(banner.gameui.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(banner.enabled);
    }
}
