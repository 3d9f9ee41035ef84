// Stand-in for the UFE fighting engine: its config, events and fighter scripts as the game's scripts
// call them. The engine's own part (a timer tick, a round end, the game end) is raised on a call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UFE
{
    public static UFEConfig config;
    public static float timer;
    public static event Action<int> OnRoundBegins;
    public static event Action<CharacterInfoUFE, CharacterInfoUFE> OnRoundEnds, OnGameEnds;
    public static event Action<CharacterInfoUFE, CharacterInfoUFE, StageOptions> OnGameBegin;
    public static event Action<float> OnTimer;
    static ControlsScript p1, p2;

    // Stand-in only: a new scene's engine with this config. The static events keep their listeners.
    public static void Init(UFEConfig newConfig)
    {
        config = newConfig;
        timer = config.roundOptions.timer;
    }

    public static void SetPlayer1(CharacterInfoUFE character) { config.player1Character = character; }
    public static void SetPlayer2(CharacterInfoUFE character) { config.player2Character = character; }
    public static void SetStage(string name) { config.selectedStage = Array.Find(config.stages, s => s.stageName == name); }
    public static void SetTimer(float time) { timer = time; }
    public static void SetMusic(bool on) { config.music = on; }
    public static void SetSoundFX(bool on) { config.soundfx = on; }

    // Spawns the two fighters once, then raises OnGameBegin and the round's first timer tick.
    public static void FireGameBegins()
    {
        if (!p1)
        {
            p1 = Spawn("Player1", config.player1Buttons, -3);
            p2 = Spawn("Player2", config.player2Buttons, 3);
        }
        OnGameBegin?.Invoke(config.player1Character, config.player2Character, config.selectedStage);
        OnTimer?.Invoke(timer);
    }

    static ControlsScript Spawn(string name, InputReferences[] buttons, float x)
    {
        GameObject fighter = new GameObject(name);
        fighter.transform.position = new Vector3(x, 0, 0);
        fighter.AddComponent<PhysicsScript>();
        AbstractInputController input = fighter.AddComponent<AbstractInputController>();
        input.buttons = buttons;
        foreach (InputReferences button in buttons) input.inputs[button] = new InputEvents();
        return fighter.AddComponent<ControlsScript>();
    }

    public static ControlsScript GetPlayer1ControlsScript() { return p1; }
    public static ControlsScript GetPlayer2ControlsScript() { return p2; }
    public static AbstractInputController GetPlayer1Controller() { return p1.GetComponent<AbstractInputController>(); }
    public static AbstractInputController GetPlayer2Controller() { return p2.GetComponent<AbstractInputController>(); }

    // Stand-in only: the engine's part of a fight.
    public static void TimerTick(float seconds)
    {
        timer -= seconds;
        OnTimer?.Invoke(timer);
    }

    // The next round starts with the full round time.
    public static void EndRound(CharacterInfoUFE winner, CharacterInfoUFE loser)
    {
        OnRoundEnds?.Invoke(winner, loser);
        timer = config.roundOptions.timer;
        OnTimer?.Invoke(timer);
    }

    public static void EndGame(CharacterInfoUFE winner, CharacterInfoUFE loser) { OnGameEnds?.Invoke(winner, loser); }
}

public class UFEConfig
{
    public CharacterInfoUFE[] characters;
    public StageOptions[] stages;
    public StageOptions selectedStage;
    public bool trainingMode, music = true, soundfx = true;
    public RoundOptions roundOptions = new RoundOptions();
    public CharacterInfoUFE player1Character, player2Character;
    public InputReferences[] player1Buttons, player2Buttons;
}

public class RoundOptions { public float timer = 99; }
public class StageOptions { public string stageName; public AudioClip music; }
public class MoveSet { public MoveInfo[] attackMoves; }
public class Hit { public float damageOnHit; }

public class CharacterInfoUFE
{
    public string characterName;
    public GameObject characterPrefab;
    public MoveSet[] moves;
    public int lifePoints;
    public float currentLifePoints;
}

public class MoveInfo
{
    public float animationSpeed = 1;
    public bool overrideBlendingIn = true;
    public Hit[] hits;
}

public enum PossibleStates { Stand, Down, HitStun }

public class ControlsScript : MonoBehaviour
{
    public PossibleStates currentState;
    public bool isBlocking;
}

public class PhysicsScript : MonoBehaviour
{
    public float moveSpeed = 4, jumpTime = 0.8f;
    float airTime;

    // Walks along x in the direction given (-1, 0 or 1).
    public void Move(int mirror, int direction)
    {
        transform.position = transform.position + new Vector3(direction * moveSpeed * Time.deltaTime, 0, 0);
    }

    public void Jump() { airTime = jumpTime; }
    public bool IsJumping() { return airTime > 0; }
    void Update() { airTime -= Time.deltaTime; }
}

public class AbstractInputController : MonoBehaviour
{
    public InputReferences[] buttons;
    public Dictionary<InputReferences, InputEvents> inputs = new Dictionary<InputReferences, InputEvents>();
}

public class InputReferences { public string inputButtonName; }
public class InputEvents { public bool button; }
