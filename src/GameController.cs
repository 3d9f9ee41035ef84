/*
 * Sets up and runs one fight scene on top of UFE. GameInit, called from Start, subscribes to UFE
 * events, picks both characters, rescales their moves and health from each prefab's
 * CharacterScript, and chooses the stage. A scene with NMenu gets an endless training fight on
 * stage 0 as a menu backdrop, while a scene with NGameMenu gets the store's chosen level. Update
 * keeps UFE's music and sound flags matched to UserSettings every frame. OnGameEnds records a win
 * or loss in analytics, raises the saved score on a win and tells NGameMenu the result.
 */
using UnityEngine;
using System.Collections.Generic;
using MilaTix;
using Prime31;

public class GameController : MonoBehaviour {
	public static GameController Instance = null;
	
	public int p1CharacterIndex = 0;
	public bool p1RandomCharacter = false;
	
	public int p2CharacterIndex = 1;
	public bool p2RandomCharacter = true;

    public bool clearUFEStage = false;
	
	public float defaultHealthAmount = 1000;
	public MoveInfo[] defaultAttackMoves;
    //=============vzaimodeistvie s ap magazinom==============
    public GameObject storeButton;
	
	private CharacterInfoUFE p1;
	private CharacterInfoUFE p2;
	
	private LookatTarget menuCameraScript;
	
	void Awake() {
		// Set in Awake so that other components can reach it from their own Start.
		Instance = this;
        
	}
	
	void Start () {
        // OnDestroy removes this same handler, and both lines use NGameMenu.Instance, so it must
        // exist at both times.
        AMEvents.Ad.Interstitial.Impression += NGameMenu.Instance.OnPauseButton_Click;
        GameInit();
        Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
        FlurryParams.Add("data", "some_data");
        AnalytiAll.EventManager.Custom("Level_start." + Application.loadedLevelName, FlurryParams);
        print("" + Application.loadedLevelName);
	}
	
	void OnDestroy() {
        AMEvents.Ad.Interstitial.Impression -= NGameMenu.Instance.OnPauseButton_Click;
		UFE.OnRoundBegins -= OnRoundBegins;
		UFE.OnGameEnds -= OnGameEnds;
		UFE.OnTimer -= OnTimer;
	}
	
	void Update () {
		SoundChecker();
        // This is written every frame, so the flag stays false for as long as this component is
        // enabled. OnGameEnds disables the component after a win.
        AMEvents.AMEvents.ccAutoInterstitial = false;
	}
    //=============vzaimodeistvie s ap magazinom==============
    public void HideStore()
    {
        storeButton.SetActive(false);
    }
    public void ShowStore()
    {
        storeButton.SetActive(true);
    }
	
	private void GameInit() {
		UFE.OnRoundBegins += OnRoundBegins;
		UFE.OnGameEnds += OnGameEnds;
		UFE.OnTimer += OnTimer;

		// The menu backdrop always gets a random player 1. Otherwise a store selection, if one
		// exists, overrides the inspector index. Integer Random.Range excludes its upper bound, so
		// the index stays inside the characters array.
		if(p1RandomCharacter || NMenu.Instance)
			p1CharacterIndex = Random.Range(0, UFE.config.characters.Length);
        //=============vzaimodeistvie s ap magazinom==============
        else if (StoreInterface.Instance)
        {
            p1CharacterIndex= StoreInterface.Instance.selectedCharacter;
            Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
            FlurryParams.Add("data", "some_data");
            AnalytiAll.EventManager.Custom("Character." + p1CharacterIndex, FlurryParams);
            print("Character." + p1CharacterIndex);
        }
		
		// Rerolls until player 2 differs from player 1, so the config needs at least two
		// characters or the loop does not end. With p2RandomCharacter off, the inspector index is
		// used as is.
		if(p2RandomCharacter) {
			p2CharacterIndex = Random.Range(0, UFE.config.characters.Length);
			while(p2CharacterIndex == p1CharacterIndex)
				p2CharacterIndex = Random.Range(0, UFE.config.characters.Length);
		}
		
		p1 = UFE.config.characters[p1CharacterIndex];
		p2 = UFE.config.characters[p2CharacterIndex];
		
		UFE.SetPlayer1(p1);
		UFE.SetPlayer2(p2);
		
		// Both calls come after p1 is assigned, because ApplyCharacteristics tells the players
		// apart by comparing against p1.
		ApplyCharacteristics(p1);
		ApplyCharacteristics(p2);

        if (clearUFEStage)
        {
            UFEStageClearer();
        }
		
		if(NMenu.Instance) {
			UFE.config.trainingMode = true;

			// The clock starts at 9999 seconds and OnTimer refills it whenever it drops below
			// 1000, so the backdrop fight never runs out of time.
			UFE.SetTimer(9999);
			UFE.FireGameBegins();
			
			// The scene needs an object tagged MenuCamera that carries a LookatTarget, and an
			// object named Player1.
			menuCameraScript = GameObject.FindGameObjectWithTag("MenuCamera").GetComponent<LookatTarget>();
			menuCameraScript.SetTarget(GameObject.Find("Player1").transform);
			UFE.SetStage(UFE.config.stages[0].stageName);
            Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
            FlurryParams.Add("data", "some_data");
            AnalytiAll.EventManager.Custom("Stage." + UFE.config.stages[0].stageName, FlurryParams);
            print("Stage." + UFE.config.stages[0].stageName);
			
		} else if(NGameMenu.Instance) {
            
			UFE.config.trainingMode = false;
			// Stage 0 is kept for the menu, so game levels are offset by one; selectedLevel 0 maps
			// to stages[1], and so does a scene with no store.
			int selectedLevel = StoreInterface.Instance ? StoreInterface.Instance.selectedLevel : 0;
			UFE.SetStage(UFE.config.stages[selectedLevel + 1].stageName);
            Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
            FlurryParams.Add("data", "some_data");
            AnalytiAll.EventManager.Custom("Stage." + UFE.config.stages[selectedLevel + 1].stageName, FlurryParams);
            print("Stage." + UFE.config.stages[selectedLevel + 1].stageName);

		}
		
		if(UserSettings.MusicEnabled) {
			// Runs after SetStage, so selectedStage holds the stage just chosen.
			Camera.main.GetComponent<AudioSource>().clip = UFE.config.selectedStage.music;
			Camera.main.GetComponent<AudioSource>().Play();
		}
	}

    private void UFEStageClearer()
    {
        GameObject ufeStage = GameObject.FindGameObjectWithTag("Stage");
        ufeStage.SetActive(false);
    }

    private void SoundChecker()
    {
        // UFE is only called when the setting and UFE's flag differ, so this per-frame check
        // switches music or sound once per change.
        if (! UserSettings.MusicEnabled)
        {
            if (UFE.config.music)
            {
                UFE.SetMusic(false);
                UFE.config.music = false;
            }
        }
        else if (! UFE.config.music)
        {
            UFE.SetMusic(true);
            UFE.config.music = true;
        }

        if (! UserSettings.SoundEnabled)
        {
            if (UFE.config.soundfx)
            {
                UFE.SetSoundFX(false);
                UFE.config.soundfx = false;
            }
        }
        else if (! UFE.config.soundfx)
        {
            UFE.SetSoundFX(true);
            UFE.config.soundfx = true;
        }
    }

	private void ApplyCharacteristics(CharacterInfoUFE player) {
		CharacterScript characterSettings = player.characterPrefab.GetComponent<CharacterScript>();
		
		// A prefab without a CharacterScript is left unchanged.
		if(characterSettings) {
			int i = 0;
			
			float health = characterSettings.GetHealth();
			float speed = characterSettings.GetSpeed();
			float power = characterSettings.GetPower();
			// Values are always computed from defaultAttackMoves rather than the current move
			// data, so calling this again on the same character does not compound the scaling.
			// Attack i reads defaultAttackMoves[i] and hit j reads its hits[j], so the defaults
			// need at least as many attacks and hits as the character has.
			MoveInfo[] attacks = player.moves[0].attackMoves;
			
			foreach(MoveInfo attack in attacks) {
				// Example: default animation speed 1 with speed 0.6 gives 1 * 0.6 * 2 = 1.2, and
				// default damage 50 with power 1.5 gives 75.
				attack.animationSpeed = defaultAttackMoves[i].animationSpeed * speed * 2;
				attack.overrideBlendingIn = false;
				
				int j = 0;
				foreach(Hit hit in attack.hits) {
					hit.damageOnHit = defaultAttackMoves[i].hits[j].damageOnHit * power;
					j++;
				}


				i++;
			}

			// Example: defaultHealthAmount 1000 with health 0.8 gives 800 life points.
			player.lifePoints = (int) (defaultHealthAmount * health); //current lifepoints
			player.currentLifePoints = (int) defaultHealthAmount * health; //current lifepoints of this game session
			
			
			// The AI start delay shrinks as speed grows, so speed 0.6 gives SimpleAI a 0.4 second
			// delay.
			if(player == p1) {
				SimpleAI.Instance.p1StartAttackDelay = 1 - speed;
			} else {
				SimpleAI.Instance.p2StartAttackDelay = 1 - speed;
			}
		}
	}
	
	#region Events
	private void OnRoundBegins(int roundNumber) {
	}
	
	private void OnGameEnds(CharacterInfoUFE winner, CharacterInfoUFE loser) {
		// The winner is matched to player 1 by characterName, and any other result counts as a
		// loss.
		if(winner.characterName == p1.characterName) {
            // Adds one to the Score stored in PlayerPrefs, then disables this component, which
            // stops Update.
            GameScores.Instance.MaxScore++;
            enabled = false;
            print("" + Application.loadedLevelName + "_WIN_" + Time.timeSinceLevelLoad);
            Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
            FlurryParams.Add("Time", "" + Time.timeSinceLevelLoad);
            AnalytiAll.EventManager.Custom("Level_win." + Application.loadedLevelName, FlurryParams);
            NGameMenu.Instance.OnWon();
            AMEvents.AMEvents.OnApplicationInactive();
		} else {
            print("" + Application.loadedLevelName + "_LOSS_" + Time.timeSinceLevelLoad);
            Dictionary<string, string> FlurryParams = new Dictionary<string, string>();
            FlurryParams.Add("Time", "" + Time.timeSinceLevelLoad);
            AnalytiAll.EventManager.Custom("Level_lose." + Application.loadedLevelName, FlurryParams);
            NGameMenu.Instance.OnLost();
            AMEvents.AMEvents.OnApplicationInactive();
            
        }
	}
	
	private void OnTimer(float timer) {
		// Only the menu backdrop refills the timer.
		if(NMenu.Instance) {
			if(timer < 1000) {
				UFE.SetTimer(9999);
			}
		}
	}
	#endregion
}
