// The start: plays Unity's part for the game's scripts. It lays out the menu scene and runs its
// backdrop fight, then picks a hero and a level in the store, loads the game level and plays a fight.
using System;
using UnityEngine;
using MilaTix;

public static class Program
{
    /// <summary>
    /// Runs the menu scene and prints what it shows, then runs a fight in the game level that
    /// player 1 wins, and prints the result.
    /// </summary>
    public static void Main()
    {
        Menu();
        // Subtracts 9500 seconds from UFE.timer and raises OnTimer with the rest. From the 99
        // seconds that UFE.Init took from RoundOptions, that leaves -9401, unless a script changed
        // the timer first.
        UFE.TimerTick(9500);
        Engine.Frame(0.02f);
        // FindGameObjectWithTag and Find see only active objects. Player1 is the name
        // FireGameBegins gives the first fighter, which it places at x -3.
        Transform menuCamera = GameObject.FindGameObjectWithTag("MenuCamera").transform;
        Vector3 player1 = GameObject.Find("Player1").transform.position;
        Console.WriteLine("Menu: " + UFE.config.player1Character.characterName + " vs " + UFE.config.player2Character.characterName
            + " on " + UFE.config.selectedStage.stageName + ", timer " + UFE.timer);
        // forward is the unit vector that LookatTarget's LateUpdate last aimed at its target, or
        // the starting (0, 0, 1) if it has none.
        Console.WriteLine("Menu camera looks along (" + menuCamera.forward.x + ", " + menuCamera.forward.y + ", " + menuCamera.forward.z
            + ") toward Player1 at x " + player1.x);
        Console.WriteLine("Menu score label: " + GameObject.Find("MenuScores").GetComponent<MenuScores>().label.text);

        // Fight picks hero 2 and level 0 in the store, loads the level and starts the game.
        Fight(2, 0);
        // Five one-second ticks, each followed by a half-second frame, take 5 off UFE.timer and
        // add 2.5 to Time.timeSinceLevelLoad while timeScale is 1.
        for (int second = 0; second < 5; second++)
        {
            UFE.TimerTick(1);
            Engine.Frame(0.5f);
        }
        CharacterInfoUFE p1 = UFE.config.player1Character, p2 = UFE.config.player2Character;
        // Player 2 loses 300 life points directly, and the next frame lets the scripts read the
        // lower value before the rounds end.
        p2.currentLifePoints -= 300;
        Engine.Frame(0.02f);
        // Each EndRound raises OnRoundEnds with player 1 as winner, then resets UFE.timer to the
        // round time and raises OnTimer. Two of them give player 1 two rounds before EndGame.
        UFE.EndRound(p1, p2);
        UFE.EndRound(p1, p2);
        UFE.EndGame(p1, p2);
        Console.WriteLine("Fight: " + p1.characterName + " " + p1.currentLifePoints + "/" + p1.lifePoints + " vs " + p2.characterName
            + " " + p2.currentLifePoints + "/" + p2.lifePoints + " on " + UFE.config.selectedStage.stageName);
        RoundCounter rounds = RoundCounter.Instance;
        // Each sprite starts as round_empty from RoundSprite, so any other name comes from
        // RoundCounter's handling of the round ends.
        Console.WriteLine("Rounds: " + rounds.p1Round1.spriteName + " " + rounds.p1Round2.spriteName + " | "
            + rounds.p2Round1.spriteName + " " + rounds.p2Round2.spriteName);
        // Panel makes these panels inactive, so activeSelf is true only if NGameMenu's OnWon or
        // OnLost ran.
        Console.WriteLine("Score: " + GameScores.Instance.MaxScore + ", win panel shown: " + NGameMenu.Instance.winPanel.activeSelf
            + ", lose panel shown: " + NGameMenu.Instance.losePanel.activeSelf);
    }

    // The menu scene, after its first frame.
    public static void Menu()
    {
        // UFE.Init goes first because AddComponent sends Awake at once, and a script that reads
        // UFE.config in Awake needs it set.
        UFE.Init(Config());
        Store();
        MainCamera();
        GameObject menuCamera = new GameObject("MenuCamera");
        menuCamera.tag = "MenuCamera";
        menuCamera.transform.position = new Vector3(0, 3, -10);
        // LookatTarget starts without a target, so it leaves the camera's forward alone until
        // something calls SetTarget.
        menuCamera.AddComponent<LookatTarget>();
        Add<NMenu>("Menu");
        GameMenu();
        // In the menu, SimpleAI drives both fighters, so the backdrop fight runs without input.
        FightScripts(Players.Both);
        // The label is assigned after MenuScores' Awake has already run, so MenuScores can use it
        // only from Start, in the next frame.
        Add<MenuScores>("MenuScores").label = Add<UILabel>("ScoreLabel");
        // This frame sends Start to every behaviour added above, then Update and LateUpdate.
        Engine.Frame(0.02f);
    }

    // The game level after its first frame, once the game has begun.
    public static void Fight(int character, int level)
    {
        GameLevel(character, level);
        // One frame starts the new scene's behaviours before OnGameBegin is raised, so behaviours
        // that subscribe in Start hear it.
        Engine.Frame(0.02f);
        // New fighters are spawned only when the stored player 1 is null or destroyed.
        UFE.FireGameBegins();
    }

    // Chooses in the store, loads the level and lays out the game scene.
    public static void GameLevel(int character, int level)
    {
        // The choices go on StoreInterface.Instance, the first store. DontDestroyOnLoad keeps it
        // when the level loads, so the choices outlive the load.
        StoreInterface.Instance.selectedCharacter = character;
        StoreInterface.Instance.selectedLevel = level;
        LevelLoader.LoadLevel(level);
        // A fresh config for the new scene; UFE's static events keep the listeners added before
        // it.
        UFE.Init(Config());
        Add<BillingManagerLoader>("Billing");
        MainCamera();
        GameMenu();
        // Here SimpleAI drives only player 2.
        FightScripts(Players.Player2);
        Add<GameScores>("Scores");
    }

    public static StoreInterface Store()
    {
        Add<BillingManagerLoader>("Billing");
        // StoreInterface.Awake keeps only the first store. On a later call, this new copy destroys
        // itself, and the labels and panels below go to the destroyed copy.
        StoreInterface store = Add<StoreInterface>("Store");
        store.bronzeLabel = Add<UILabel>("BronzeLabel");
        store.goldLabel = Add<UILabel>("GoldLabel");
        // The market panel stays active while the gold panel starts inactive, which matches the
        // store's starting market state.
        store.marketPanel = new GameObject("Market");
        store.goldPanel = Panel("GoldPanel");
        GoldBuyWidget widget = store.goldPanel.AddComponent<GoldBuyWidget>();
        widget.goldBuyLabel = Add<UILabel>("GoldPackLabel");
        widget.gwLRbuttons = new[] { new GameObject("Left"), new GameObject("Right") };
        return store;
    }

    // Three heroes whose prefabs carry a CharacterScript, three stages and each player's buttons.
    static UFEConfig Config()
    {
        UFEConfig config = new UFEConfig();
        config.characters = new CharacterInfoUFE[3];
        for (int i = 0; i < 3; i++)
        {
            // Each prefab is inactive, so Find skips it and frames never run its CharacterScript.
            // DontDestroyOnLoad keeps it across level loads.
            GameObject prefab = Panel("Hero" + i);
            UnityEngine.Object.DontDestroyOnLoad(prefab);
            CharacterScript stats = prefab.AddComponent<CharacterScript>();
            // The factors grow with the index: hero 2 gets health 1.2, speed 0.6 and power 1.5.
            stats.health = 1 + i * 0.1f;
            stats.speed = 0.4f + i * 0.1f;
            stats.power = 1 + i * 0.25f;
            config.characters[i] = new CharacterInfoUFE { characterName = prefab.name, characterPrefab = prefab, moves = new[] { new MoveSet { attackMoves = Moves() } } };
        }
        // Each stage has a music clip named after it, such as DojoTheme.
        config.stages = Array.ConvertAll(new[] { "Menu", "Dojo", "Bridge" }, name => new StageOptions { stageName = name, music = new AudioClip { name = name + "Theme" } });
        config.player1Buttons = Array.ConvertAll(new[] { "P1Punch", "P1Kick", "P1Start" }, name => new InputReferences { inputButtonName = name });
        config.player2Buttons = Array.ConvertAll(new[] { "P2Punch", "P2Kick", "P2Start" }, name => new InputReferences { inputButtonName = name });
        return config;
    }

    // A one-hit punch and a two-hit kick.
    static MoveInfo[] Moves()
    {
        // Each call makes new arrays, so changing one copy of the moves leaves the others alone.
        // The kick deals 40 + 60 = 100 over its two hits.
        return new[]
        {
            new MoveInfo { animationSpeed = 1, hits = new[] { new Hit { damageOnHit = 50 } } },
            new MoveInfo { animationSpeed = 1.5f, hits = new[] { new Hit { damageOnHit = 40 }, new Hit { damageOnHit = 60 } } }
        };
    }

    static void FightScripts(Players aiPlayers)
    {
        GameController controller = Add<GameController>("GameController");
        controller.defaultAttackMoves = Moves();
        controller.storeButton = new GameObject("StoreButton");
        UIController ui = Add<UIController>("UI");
        ui.p1HealthBar = Add<UISlider>("P1Health");
        ui.p2HealthBar = Add<UISlider>("P2Health");
        ui.roundTimer = Add<UILabel>("RoundTimer");
        RoundCounter rounds = Add<RoundCounter>("RoundCounter");
        rounds.winSpriteName = "round_win";
        rounds.emptySpriteName = "round_empty";
        rounds.p1Round1 = RoundSprite("P1Round1");
        rounds.p1Round2 = RoundSprite("P1Round2");
        rounds.p2Round1 = RoundSprite("P2Round1");
        rounds.p2Round2 = RoundSprite("P2Round2");
        Add<SimpleAI>("AI").AIPlayers = aiPlayers;
    }

    static void GameMenu()
    {
        NGameMenu menu = Add<NGameMenu>("GameMenu");
        menu.pausePanel = Panel("PausePanel");
        menu.winPanel = Panel("WinPanel");
        menu.losePanel = Panel("LosePanel");
    }

    static void MainCamera()
    {
        GameObject camera = new GameObject("Camera");
        // The MainCamera tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
    }

    static UISprite RoundSprite(string name)
    {
        UISprite sprite = Add<UISprite>(name);
        sprite.spriteName = "round_empty";
        return sprite;
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        // Frames skip an inactive panel's behaviours and Find misses it until SetActive(true),
        // which sends OnEnable.
        panel.SetActive(false);
        return panel;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // AddComponent sends Awake before it returns, so any field the caller sets afterwards is
        // still unset during Awake.
        return new GameObject(name).AddComponent<T>();
    }
}
