/*
 * Plays one or both fighters by writing to UFE's controls, physics and input objects. Each frame
 * while running, SimpleAILogic walks an AI fighter toward its opponent, or once in range arms an
 * attack when its delay runs out, and it also jumps on a separate timer. GenerateRandomAttack then
 * turns an armed attack into a block or a random button press. OnGameBegin fetches the players'
 * scripts and button names and starts the loop, OnGameEnds stops it, and OnTimer decides on each
 * tick whether fighters may move.
 */
using UnityEngine;
using System.Collections.Generic;
using MilaTix;


public class SimpleAI : MonoBehaviour {
	public static SimpleAI Instance;
	
	/// <summary>
	/// Which fighters are driven; Both drives both.
	/// </summary>
	public Players AIPlayers = Players.Player2;
	public float p1StartAttackDelay = 0.5f;
	public float p2StartAttackDelay = 0.5f;
	public float jumpDelay = 5f;
	public float startFightDelay = 3f;
	public float attackDistance = 4f;
	/// <summary>
	/// A chance out of 100, so 5 means a block on about 5 of every 100 armed attacks where blocking
	/// is allowed.
	/// </summary>
	public float blockChance = 5;
	
	private ControlsScript p1Controls;
	private ControlsScript p2Controls;
	
	private PhysicsScript p1PhysicsScript;
	private PhysicsScript p2PhysicsScript;
	
	private List<string> p1AttackButtonNames = new List<string>();
	private List<string> p2AttackButtonNames = new List<string>();
	
	private float p1JumpDelay;
	private float p2JumpDelay;
	
	private float p1AttackDelay;
	private float p2AttackDelay;
	
	private bool p1CanMove;
	private bool p2CanMove;
	
	private bool p1CanAttack;
	private bool p2CanAttack;
	
	private bool isRunning;
	
	private AbstractInputController p1InputController;
	private AbstractInputController p2InputController;

	private float startRoundTimer;

	private LookatTarget menuCameraScript;
	
	private int p1BlockRnd;
	private int p2BlockRnd;

	void Awake() {
		Instance = this;
	}

	void Start () {
		SimpleAIInit();
	}
	
	void Update () {
		if(isRunning) {
			SimpleAILogic();
			GenerateRandomAttack();
		}
	}
	
	void OnDestroy() {
		UFE.OnRoundEnds -= OnRoundEnds;
		UFE.OnGameBegin -= OnGameBegin;
		UFE.OnGameEnds -= OnGameEnds;
		UFE.OnTimer -= OnTimer;
	}
	
	private void SimpleAIInit() {
		UFE.OnRoundEnds += OnRoundEnds;
		UFE.OnGameBegin += OnGameBegin;
		UFE.OnGameEnds += OnGameEnds;
		UFE.OnTimer += OnTimer;
		
		// Both fighters wait the full jumpDelay before their first jump; later jumps use a random
		// delay.
		p1JumpDelay = p2JumpDelay = jumpDelay;
		
		// Copied once here. After each attack the delay is reset from p1StartAttackDelay and
		// p2StartAttackDelay, which GameController writes through Instance, so later changes to
		// those fields apply from the next attack.
		p1AttackDelay = p1StartAttackDelay;
		p2AttackDelay = p2StartAttackDelay;

		// Kept so OnTimer can recognise the round's first timer tick.
		startRoundTimer = UFE.config.roundOptions.timer;

		if(NMenu.Instance)
			UFE.FireGameBegins();
	}
	
	private void FillMoves() {
		// Every button except the start button is a candidate attack. GenerateRandomAttack matches
		// these names against the input references.
		for(int i = 0; i < p1InputController.buttons.Length; i++) {
			if(p1InputController.buttons[i].inputButtonName != "P1Start") {
				p1AttackButtonNames.Add(p1InputController.buttons[i].inputButtonName);
			}
		}
		
		for(int i = 0; i < p2InputController.buttons.Length; i++) {
			if(p2InputController.buttons[i].inputButtonName != "P2Start") {
				p2AttackButtonNames.Add(p2InputController.buttons[i].inputButtonName);
			}
		}
	}
	
	private void SimpleAILogic() {
		if(AIPlayers == Players.Player1 || AIPlayers == Players.Both) {
			// A knocked-down or stunned fighter stops moving until OnTimer allows movement again
			// on its next tick.
			if(p1Controls.currentState == PossibleStates.Down || p1Controls.currentState == PossibleStates.HitStun) {
				p1CanMove = false;
			}

			// Both delays count down only while the fighter may move.
			if(p1CanMove) {

				p1AttackDelay -= Time.deltaTime;
				p1JumpDelay -= Time.deltaTime;
				
				// Out of range, the fighter steps toward the opponent and does not attack. In
				// range, it arms an attack when the delay reaches zero and restarts the delay, so
				// a 0.4 delay gives about one attack every 0.4 seconds.
				if(PlayersDistance() > attackDistance) {
					Move(Players.Player1);
					p1CanAttack = false;
				} else {
					if(p1AttackDelay <= 0) {
						p1CanAttack = true;
						p1AttackDelay = p1StartAttackDelay;
					} else {
						p1CanAttack = false;
					}
				}
				
				if(p1JumpDelay <= 0) {
					Jump(Players.Player1);
					// Integer Random.Range excludes 20, so the next jump comes 10 to 19 seconds
					// later.
					p1JumpDelay = Random.Range(10, 20);
				}
			}
		}
		
		if(AIPlayers == Players.Player2 || AIPlayers == Players.Both) {
			if(p2Controls.currentState == PossibleStates.Down || p2Controls.currentState == PossibleStates.HitStun) {
				p2CanMove = false;
			}
			
			if(p2CanMove) {
				p2AttackDelay -= Time.deltaTime;
				p2JumpDelay -= Time.deltaTime;
				
				if(PlayersDistance() > attackDistance) {
					Move(Players.Player2);
					p2CanAttack = false;
				} else {
					if(p2AttackDelay <= 0) {
						p2CanAttack = true;
						p2AttackDelay = p2StartAttackDelay;
					} else {
						p2CanAttack = false;
					}
				}
				
				if(p2JumpDelay <= 0) {
					Jump(Players.Player2);
					p2JumpDelay = Random.Range(10, 20);
				}
			}
		}
	}
	
	/// <summary>
	/// Called every frame after SimpleAILogic; it uses the p1CanAttack and p2CanAttack flags that
	/// SimpleAILogic sets.
	/// </summary>
	public void GenerateRandomAttack() {
		if(AIPlayers == Players.Player1 || AIPlayers == Players.Both) {
			// A number from 0 to 99 is drawn every frame but only used when an attack is armed.
			p1BlockRnd = Random.Range (0,100);
			if(p1CanAttack) {

				// Blocking is cleared on every armed attack, so a block lasts until the next one.
				// No block starts in mid-jump.
				p1Controls.isBlocking = false;
				if(p1BlockRnd < blockChance && !p1PhysicsScript.IsJumping()) {
					p1Controls.isBlocking = true;
				} else {
					// Sets the button flag on every input whose name matches the chosen button.
					string rndMoveNames = p1AttackButtonNames[Random.Range(0, p1AttackButtonNames.Count)];
					
					foreach(KeyValuePair<InputReferences, InputEvents> reference in p1InputController.inputs) {
						if(reference.Key.inputButtonName == rndMoveNames) {
							reference.Value.button = true;
						}
					}
				}
			}
		}
		
		if(AIPlayers == Players.Player2 || AIPlayers == Players.Both) {
			p2BlockRnd = Random.Range (0,100);
			if(p2CanAttack) {
				p2Controls.isBlocking = false;
				// Player 2 also does not block while player 1 is blocking.
				if(p2BlockRnd < blockChance && !p2PhysicsScript.IsJumping() && !p1Controls.isBlocking) {
					p2Controls.isBlocking = true;
				} else {
					string rndMoveNames = p2AttackButtonNames[Random.Range(0, p2AttackButtonNames.Count)];
					
					foreach(KeyValuePair<InputReferences, InputEvents> reference in p2InputController.inputs) {
						if(reference.Key.inputButtonName == rndMoveNames) {
							reference.Value.button = true;
						}
					}
				}
			}
		}
	}
	
	private void Move(Players player) {
		if(player == Players.Player1) {
			p1PhysicsScript.Move(-1, MoveDirection(player));
		} else {
			p2PhysicsScript.Move(-1, MoveDirection(player));
		}
	}
	
	private void Jump(Players player) {
		if(player == Players.Player1) {
			p1PhysicsScript.Jump();
		} else {
			p2PhysicsScript.Jump();
		}
	}
	
	private int MoveDirection(Players player) {
		if(player == Players.Player1) {
			// The sign of the x part of the direction to the opponent: 1 when the opponent has a
			// larger x, -1 when it is smaller, 0 when they are equal.
			return System.Math.Sign(Vector3.Normalize(p2Controls.gameObject.transform.position - p1Controls.gameObject.transform.position).x);
		} else {
			return System.Math.Sign(Vector3.Normalize(p1Controls.gameObject.transform.position - p2Controls.gameObject.transform.position).x);
		}
	}
	
	private float PlayersDistance() {
		return Vector3.Distance(p1Controls.gameObject.transform.position, p2Controls.gameObject.transform.position);
	}

	#region Events
	
	private void OnGameBegin(CharacterInfoUFE player1, CharacterInfoUFE player2, StageOptions stage) {
		// These references stay null until this event fires, and Update does nothing until
		// isRunning is set below.
		p1Controls = UFE.GetPlayer1ControlsScript();
		p2Controls = UFE.GetPlayer2ControlsScript();
		
		p1InputController = UFE.GetPlayer1Controller();
		p2InputController = UFE.GetPlayer2Controller();
		
		p1PhysicsScript = p1Controls.GetComponent<PhysicsScript>();
		p2PhysicsScript = p2Controls.GetComponent<PhysicsScript>();
		
		FillMoves();
		isRunning = true;
	}

	private void OnGameEnds(CharacterInfoUFE winner, CharacterInfoUFE loser) {
		isRunning = false;
	}

	private void OnRoundEnds(CharacterInfoUFE winner, CharacterInfoUFE loser) {

	}
	
	private void OnTimer(float timer) {
		// An exact float compare with the round's starting value freezes fighters on the first
		// tick, and so does a timer at or below zero. Every other tick lets both move.
		if (timer == startRoundTimer || timer <=0) {
			p1CanMove = p2CanMove = false;
		} else {
			p1CanMove = p2CanMove = true;
		}
	}

	#endregion
}
