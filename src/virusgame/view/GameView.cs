/*
 * Runs a round-based tap-and-link game. Viruses and antibodies are spawned as physics bodies with
 * shared prefab ids, and the player links same-id viruses by touch. Closing a chain with an
 * antibody destroys the chain and scores it, while a wrong id ends the round. Two shared lists
 * drive play: items holds the cells touches can still hit, and linkedItems holds the current
 * chain. Rounds flow CompletedRound → StartLevel → Spawn. Timer, sound, save, inventory and page
 * changes go out only as dispatcher events. SetLevelInfo must run before Start for a saved game to
 * resume at the save-me menu.
 */
using System;
using UnityEngine;
using DG.Tweening;
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using fenlaro.virusgame.vo;
using System.Linq;
using UnityEngine.UI;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.extensions.chartboost.api;
using fenlaro.extensions.sound.api.events;
using fenlaro.virusgame.events;
using dorlavan.extensions.pagecontroller.api;
using fenlaro.extensions.sound.api.view;
using DG.Tweening.Core;
using robotlegs.bender.extensions.eventDispatcher.api;

namespace fenlaro.virusgame.view
{
    public class GameView : EventView, IChartboostView, ISoundView, IVirusGameInventoryView, IPageView, IEventView
    {
        /// <summary>
        /// Uniform scale given to ordinary viruses, antibodies, the warrior and micro viruses; a
        /// mother virus uses 1.2 times this.
        /// </summary>
        private const float CELL_SIZE = 0.6f;

        /// <summary>
        /// The array index of each pair is the cell id: a virus of id i is matched by the antibody
        /// built from the same entry.
        /// </summary>
        [Serializable]
        public struct VirusAntibodyPrefab
        {
            public GameObject virus;
            public GameObject antibody;
        }

        /// <summary>
        /// Prefab ids chosen for one round by GenerateRandomCellIndexes, one array entry per cell
        /// to spawn.
        /// </summary>
        private struct CellIndexes
        {
            public int[] virusIndexes;
            public int[] antibodiesIndexes;

            public CellIndexes(int[] virusIndexes, int[] antibodiesIndexes)
            {
                this.virusIndexes = virusIndexes;
                this.antibodiesIndexes = antibodiesIndexes;
            }
        }

        /// <summary>
        /// Micro viruses tapped in the current bonus round; GameOver pays 20 points for each, and
        /// CompletedRound resets it.
        /// </summary>
        private int bonusSplat = 0;

        public VirusAntibodyPrefab[] prefabs;
		public GameObject warriorAntibodyPrefab;
		public GameObject virusXPrefab;
		public GameObject newHighscorePrefab;
        public GameObject tapToKillPrefab;
        public Sprite glowSprite;

        public int Morphine { get; set; }

		/// <summary>
		/// Limits morphine to one use per level; ResetMorphine clears it and restores normal time.
		/// </summary>
		private bool hasUsedMorphine = false;


        public int Life { get; set; }

		private bool hasUsedWarrior = false;
		/// <summary>
		/// Retries taken this game; once it reaches 3, GameOver skips the save-me menu and goes
		/// straight to NextScreen.
		/// </summary>
		private int saveMeCount = 0;


        /// <summary>
        /// Inventory count of virus X; MakeVirus only spawns one while this is above zero.
        /// </summary>
        public int VirusX { get; set; }

        public int Warrior { get; set; }

		private int _score;
        //scores
        private int Score {
			get { return _score; }
			set {
				_score = value;
				String txt = "Score: " + (_score == 0 ? "0" : _score.ToString());
				scoreText.text = txt;
				pauseMenu.SetScore (txt);
				if (value > highscore) {
					if (!beatHighscore && highscore > 0) {
						beatHighscore = true;
						pauseMenu.highscoreText.color = Color.green;
						pauseMenu.highscoreText.fontSize = 50;
						float maxRandom = 1.5f;
						Instantiate (newHighscorePrefab, new Vector3 (UnityEngine.Random.Range (-maxRandom, maxRandom), UnityEngine.Random.Range (-maxRandom, maxRandom), -maxRandom), Quaternion.identity);

						dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_SOUND_EFFECT, "highscore"));
					}
					pauseMenu.SetHighscore ("NEW HIGHSCORE: " + value);
				}
			}
		}

        public Transform parentSpawn;
		public Transform[] spawnPoints;
		public Animation[] tubes;

		/// <summary>
		/// Points for each ordinary virus and each virus X in a chain, before the combo multiplier
		/// that DestroyList applies.
		/// </summary>
		private static int CELL_SCORE = 10;
		private static int VIRUS_X_SCORE = 50;

		private bool isGameOver = false;
		public Text scoreText;

		private int roundNumber = 0;

		private int highscore = 0;
		private bool beatHighscore = false;

		private bool bonusRound = false;
		private bool spawningMicroViruses = false;

		private GameObject tapToKillGO;

		public AudioClip cellPopSound;


		/// <summary>
		/// Seconds handed to the timer at each StartLevel; CompletedRound shrinks it in later
		/// phases.
		/// </summary>
		private float gameTime = 10;
		/// <summary>
		/// Cells still on the field that touches can hit. Linked cells are taken out, except the
		/// warrior.
		/// </summary>
		private List<Cell> items = new List<Cell> ();
		public float exitSpeed = 5f;
		private int numberOfViruses = 3;
		private int numberOfAntibodies = 3;
		/// <summary>
		/// The current chain in tap order. The first entry's id decides which viruses may join.
		/// </summary>
		private List<Cell> linkedItems = new List<Cell> ();
        private GameObject explosionPrefab;

        [SerializeField]
        private PauseMenuView pauseMenu;

        [SerializeField]
        private FirstAidMenuView firstAidView;

        [SerializeField]
        private SaveMeMenuView saveMeMenuView;


		/// <summary>
		/// With a restored state, `Score = Score` pushes the loaded value into the texts. The game
		/// is then held over with the save-me menu open, and no level starts until Retry.
		/// </summary>
		protected override void Start ()
		{
            Debug.Log("init game view");
            GlowSprite.sprite = glowSprite;
            explosionPrefab = Resources.Load<GameObject> ("ExplosionSpriteSheet");

			firstAidView.UsedItem += OnUsedItem;
			saveMeMenuView.OnEndGame += NextScreen;
			saveMeMenuView.OnSaveMe += Retry;

			base.Start ();
			dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_MUSIC_TRACK, "game"));
			dispatcher.Dispatch (new ChartboostEvent (ChartboostEvent.Type.CACHE_INTERSTITIAL, ChartboostSDK.CBLocation.GameOver));

			// Replaces the inspector array with the children of parentSpawn. MakeVirus plays tubes
			// at the same index it picks here, so tubes needs at least as many entries.
			if (parentSpawn != null) {
				spawnPoints = new Transform[parentSpawn.childCount];
				for (int a = 0; a < parentSpawn.childCount; a++) {
					spawnPoints [a] = parentSpawn.GetChild (a);
				}
			}
			if (loadedState) {
				Score = Score;
				isGameOver = true;
				saveMeMenuView.gameObject.SetActive (true);
			} else {
				Score = 0;
				StartLevel ();
			}
		}

        
		private bool loadedState = false;
		/// <summary>
		/// A null argument means a fresh game. Any other value sets loadedState, which Start reads,
		/// so this only matters if called before Start.
		/// </summary>
		public void SetLevelInfo (LevelInfoVO lastLevelInfo)
		{
			if (lastLevelInfo == null)
				return;
			loadedState = true;
			roundNumber = lastLevelInfo.roundNumber;
			bonusRound = lastLevelInfo.bonusRound;
			numberOfViruses = lastLevelInfo.numberOfViruses;
			numberOfAntibodies = lastLevelInfo.numberOfAntibodies;
			gameTime = lastLevelInfo.gameTime;
			Score = lastLevelInfo.score;
			saveMeCount = lastLevelInfo.saveMeCount;
		}

		/// <summary>
		/// A touch that begins can start a chain or kill a micro virus. A moving touch passes
		/// false, so dragging across cells extends a chain but never kills micro viruses. The mouse
		/// only reports button-down, so it cannot drag a chain.
		/// </summary>
		void Update ()
		{
			if (isGameOver) {
				return;
			}
			if (pauseMenu.Paused) {
				return;
			}
			if (Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					if (touch.phase == TouchPhase.Began) {
						ProcessTouch (touch.position, true);
					} else if (touch.phase == TouchPhase.Moved) {
						ProcessTouch (touch.position, false);
					}
				}
			} else if (Input.GetMouseButtonDown (0)) {
				ProcessTouch (Input.mousePosition, true);
			}
		}

        
		void OnApplicationPause (bool pauseStatus)
		{
			// Opens the pause menu when the application pause callback fires, unless it is already
			// paused or the save-me menu is showing.
			if (pauseMenu != null && !pauseMenu.Paused && !saveMeMenuView.gameObject.activeSelf) {
				TogglePause ();
			}
		}

        //collect touched items
        void ProcessTouch (Vector2 position, bool downTouch)
		{
			// Hit-tests against each collider's bounds and acts on the first cell found only, so
			// overlapping cells yield one hit per touch.
			Vector2 touch = Camera.main.ScreenToWorldPoint (position);
			for (int a = 0; a < items.Count; a++) {
				if (items [a].GetComponent<Collider2D> ().bounds.Contains (touch)) {
					AddItem (items [a], downTouch);
					break;
				}
			}
		}

        //collect items that are pushed down
        void AddItem (Cell cell, bool downTouch)
		{

			// Micro viruses never join chains. Tapping one counts a bonus kill and unsubscribes it
			// so it can't also report floating away.
			if (cell is MicroVirus) {
				if (downTouch) {
                    bonusSplat++;
					(cell as MicroVirus).OnFloatDeath -= this.OnMicroVirusFloat;
					StartCoroutine (SplatCell (0, cell));
					// With no delay SplatCell has already removed the tapped cell, so this fires
					// on the last micro virus, once they have all spawned.
					if (items.Count == 0 && !spawningMicroViruses) {
						StartCoroutine (GameOver (0));
					}
				}
				return;
			}

			// A cell joins when the chain is empty, its id matches the first cell's, or it is the
			// warrior. An antibody may not start a chain.
			if (linkedItems.Count == 0 || linkedItems [0].id == cell.id || cell is WarriorAntibody) {
				if (linkedItems.Count == 0 && cell is Antibody)
					return;
				LinkItem (cell);
				linkedItems.Add (cell);
				// Ordinary cells leave items so they can't be hit again, and grow to mark the
				// selection; the warrior stays in items.
				if (!(cell is WarriorAntibody)) {
					items.Remove (cell);
					cell.transform.localScale *= 1.2f;
				}
				cell.GetComponent<Animator> ().SetBool ("Selected", true);
				// An antibody closes the chain. Otherwise the tap sound rises with chain length,
				// e.g. the third virus gives 0.65 + 3 × 0.1 = 0.95.
				if (cell is Antibody) {
					StartCoroutine (DestroyList ());
				} else {
					PlaySound (linkedItems.Count);
				}
			} else {
				// A mismatched id is still linked, so its line can be drawn thick and red. Then
				// the low tap (0.55) plays and the round ends after 0.2 s.
				LinkItem (cell);
                Debug.Log(linkedItems[linkedItems.Count - 1].gameObject.name);
				LineConnect lineConnect = linkedItems [linkedItems.Count - 1].GetComponent<LineConnect> ();
				lineConnect.maxWidth = 0.7f;
				lineConnect.Colour = Color.red;
				PlaySound (-1);
				StartCoroutine (GameOver (0.2f));
			}
		}

        //make electric line
		void LinkItem (Cell cell)
		{
			if (linkedItems.Count > 0) {
				linkedItems [linkedItems.Count - 1].gameObject.AddComponent<LineConnect> ().target = cell.transform;
			}
		}

        //kill viruses and remove the electric lines
		IEnumerator DestroyList ()
		{
			Cell[] cells = linkedItems.ToArray ();
			linkedItems.Clear ();

			// Not a win if the chain held a mother virus, which leads to micro viruses, or if any
			// Virus is still in items.
			bool hasWon = true;
			foreach (Cell item in cells) {
				if (item is MotherVirus) {
					hasWon = false;
				}
			}
			foreach (Cell item in items) {
				if (item is Virus) {
                    
					hasWon = false;
					break;
				}
			}
			// The timer is paused before the staggered destruction, so it can't run out during the
			// 0.2 + 0.1 s-per-cell animation.
			if (hasWon) {
				dispatcher.Dispatch (new TimerEvent (TimerEvent.Type.PAUSE));
			}

			int cellsLength = cells.Length;

			// An antibody can't start a chain, so a chain closed by one has at least two entries.
			// The combo text sits midway between the last two.
			Vector3 lastCellPosition = cells [cellsLength - 1].transform.position;
			Vector3 secondLastCellPosition = cells [cellsLength - 2].transform.position;
			Vector3 bonusTextPosition = secondLastCellPosition + (lastCellPosition - secondLastCellPosition) * 0.5f;
			int comboScore = 0;

			yield return new WaitForSeconds (0.2f);
			foreach (Cell item in cells) {
				// A warrior anywhere in the chain stops the loop, and ExplodeAll clears the field
				// instead. hasWon is cleared because ExplodeAll calls CompletedRound itself.
				if (item is WarriorAntibody) {
					if (!isGameOver)
						StartCoroutine (ExplodeAll ());
					hasWon = false;
					break;
				}

				item.GetComponent<Collider2D> ().isTrigger = true;
				MakeExplosion (item.gameObject.transform.position);
				Destroy (item.gameObject);
				int itemScore = 0;
				if (item is MotherVirus) {
					// Destroy takes effect at the end of the frame, and the coroutine reads the
					// mother's id and position before its first yield.
					StartCoroutine (SpawnMicroViruses (item));
				} else if (item is VirusX) {
					itemScore = VIRUS_X_SCORE;
					comboScore += itemScore;
				} else if (item is Virus) {
					itemScore = CELL_SCORE;
					comboScore += itemScore;
				} else {
					// The closing antibody replaces the per-virus points with the combo. For 3
					// viruses plus an antibody: +30 along the way, then −30 and +30 × 3 = 90, a
					// net 90. The combo hint appears from two viruses up.
					Score -= comboScore;
					itemScore = comboScore * (cellsLength - 1);
					Debug.Log ("Comboscore: " + comboScore);
					Debug.Log ("Itemscore: " + itemScore);
					if (cellsLength > 2) {
						TextHint th = TextHint.ShowHint ((cellsLength - 1) + " Virus\nCombo", bonusTextPosition);
						th.GetComponent<TextMesh> ().lineSpacing = 0.5f;
					}
				}
				if (itemScore > 0) {
					TextHint.ShowHint ("+" + itemScore, item.transform.position + Vector3.back);
					Score += itemScore;
				}
				yield return new WaitForSeconds (0.1f);
			}
			if (hasWon) {
				Debug.Log ("Complete");
				CompletedRound ();
			}
		}

		private void PlaySound (int level)
		{
			// The third argument rises by 0.1 for each level above zero.
			dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_SOUND_EFFECT, "tap", 0.65f + level * 0.1f));
		}

        /// <summary>
        /// Tunes the next round in phases. Antibodies and viruses grow together on even rounds
        /// until there is one antibody per prefab. Then viruses rise toward 20 over a four-round
        /// cycle with some time cuts. Then time cuts alternate with antibody removals down to 4.
        /// After that, time alone shrinks 2% each round.
        /// </summary>
        private void CompletedRound ()
		{
			//Create next round
			if (numberOfAntibodies < prefabs.Length) {
				if (roundNumber % 2 == 0) {
					numberOfViruses++;
					numberOfAntibodies++;
				}
			} else if (numberOfViruses < 20) {
				switch (roundNumber % 4) {
				case 0:
					numberOfViruses++;
					break;
				case 1:
					numberOfAntibodies++;
					break;
				case 2:
					numberOfViruses++;
					break;
				case 3:
					gameTime *= 0.95f;
					break;
				}
			} else if (numberOfAntibodies > 4) {
				switch (roundNumber % 2) {
				case 0:
					gameTime *= 0.97f;
					break;
				case 1:
					numberOfAntibodies--;
					break;
				}
			} else {
				gameTime *= 0.98f;
			}
			// The test uses roundNumber before the increment below. Finishing round 10 makes round
			// 11 a bonus round, and finishing that switches it off again.
			if (roundNumber != 0 && roundNumber % 10 == 0) {
				bonusRound = true;
			} else {
				bonusRound = false;
			}
            bonusSplat = 0;
			roundNumber++;
			StartLevel ();
		}

        /// <summary>
        /// Per-level items reset before the timer is set and started, so morphine's slow time never
        /// carries into a new level.
        /// </summary>
        private void StartLevel ()
		{
			ResetMorphine ();
			ResetWarrior ();
			dispatcher.Dispatch (new TimerEvent (TimerEvent.Type.SET_TIME, gameTime));
			dispatcher.Dispatch (new TimerEvent (TimerEvent.Type.START));
			Spawn ();
		}

        /// <summary>
        /// Ending a bonus round is not a loss: 20 points per kill (15 kills → 300), a 2 s display,
        /// then the next round. Otherwise the state is saved so a reload resumes at the save-me
        /// menu, and the field is cleared.
        /// </summary>
        IEnumerator GameOver (float initialWait)
		{
			if (bonusRound) {
				dispatcher.Dispatch (new TimerEvent (TimerEvent.Type.PAUSE));
				int bonusScore = bonusSplat * 20;
				TextHint th = TextHint.ShowHint (bonusSplat + " Kills", Vector3.up * 1.5f, 2);
				th.GetComponent<TextMesh> ().characterSize *= 1.5f;
				th = TextHint.ShowHint (bonusScore + " Points", Vector3.up * 0.75f, 2);
				th.GetComponent<TextMesh> ().characterSize *= 1.5f;
				Score += bonusScore;
				yield return new WaitForSeconds (2);
				CompletedRound ();
			} else {
                dispatcher.Dispatch (new TimerEvent (TimerEvent.Type.PAUSE));

				isGameOver = true;

				yield return new WaitForSeconds (initialWait);
				yield return new WaitForSeconds (1);

				dispatcher.Dispatch (new LevelSaveEvent (LevelSaveEvent.Type.SAVE, new LevelInfoVO (gameTime, roundNumber, numberOfViruses, numberOfAntibodies, bonusRound, Score, saveMeCount)));

				ClearItems ();
				if (saveMeCount >= 3) {
					NextScreen ();
				} else {
					saveMeMenuView.gameObject.SetActive (true);
				}
            }
		}

		/// <summary>
		/// Clears leftovers first, so cells from a previous round or retry never stay in items.
		/// </summary>
		private void Spawn ()
		{
			ClearItems ();
			if (bonusRound) {
				SpawnMother ();
			} else {
				SpawnCells ();
			}
		}

		/// <summary>
		/// Antibodies appear at once; each virus appears after its own random delay of up to 0.5 s.
		/// </summary>
		private void SpawnCells ()
		{
			//Random virus and antibodies setup
			CellIndexes indexes = GenerateRandomCellIndexes (numberOfViruses, numberOfAntibodies);
			for (int a = 0; a < indexes.antibodiesIndexes.Length; a++) {
				SpawnAntibody (indexes.antibodiesIndexes [a]);
			}
			for (int a = 0; a < indexes.virusIndexes.Length; a++) {
				StartCoroutine (SpawnVirus (indexes.virusIndexes [a]));
			}
		}

		/// <summary>
		/// A bonus round has one antibody and one enlarged mother virus sharing a random id.
		/// </summary>
		private void SpawnMother ()
		{
			int id = UnityEngine.Random.Range (0, prefabs.Length);
			SpawnAntibody (id);
			MakeVirus (id, 1.2f, true);
		}

        /// <summary>
        /// Releases 20 micro viruses from the mother's position, one every 0.01 s. They have no
        /// gravity or drag, so they drift until OnFloatDeath. The flag holds off AddItem's
        /// end-of-round check until all are out.
        /// </summary>
        IEnumerator SpawnMicroViruses (Cell mother)
		{
            Instantiate (tapToKillPrefab, Vector3.zero, Quaternion.identity);
			spawningMicroViruses = true;

            float size = CELL_SIZE;

			int id = mother.id;
			Vector3 position = mother.transform.position;
			for (int a = 0; a < 20; a++) {
				yield return new WaitForSeconds (0.01f);
				float minHorizontalRandomForce = 30;
				float maxHorizontalRandomForce = 60;
				float minVerticalRandomForce = 100;
				float maxVerticalRandomForce = 100;

				GameObject gameObject = (GameObject)Instantiate (prefabs [id].virus, position, Quaternion.identity);
				gameObject.transform.localScale = size * Vector3.one;
				dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_SOUND_EFFECT, "tube"));

				MicroVirus virus = gameObject.AddComponent<MicroVirus> ();
				virus.id = id;
				virus.OnFloatDeath += OnMicroVirusFloat;
				items.Add (virus);

				Vector2 random = new Vector2 (UnityEngine.Random.Range (minHorizontalRandomForce, maxHorizontalRandomForce) * randomSign, UnityEngine.Random.Range (minVerticalRandomForce, maxVerticalRandomForce));

				Rigidbody2D rigidbody = gameObject.AddComponent<Rigidbody2D> ();
				rigidbody.gravityScale = 0;
				rigidbody.AddForce (random);
				rigidbody.drag = 0;
			}
			spawningMicroViruses = false;
		}

		/// <summary>
		/// Called when a micro virus floats away. The last cell leaving items ends the bonus round
		/// through GameOver's bonus branch.
		/// </summary>
		void OnMicroVirusFloat (MicroVirus cell)
		{
			cell.OnFloatDeath -= OnMicroVirusFloat;
			items.Remove (cell);
			Debug.Log (items.Count);
			if (items.Count == 0) {
				StartCoroutine (GameOver (0));
			}
		}

		//Spawn viruses functions
		private IEnumerator SpawnVirus (int id)
		{
			return SpawnVirus (id, CELL_SIZE);
		}

		/// <summary>
		/// Staggers appearance by a random 0–0.5 s delay.
		/// </summary>
		private IEnumerator SpawnVirus (int id, float size)
		{
			yield return new WaitForSeconds (UnityEngine.Random.Range (0, 0.5f));
			MakeVirus (id, size, false);
		}

		/// <summary>
		/// A virus X replaces an ordinary id-1 virus only when it is not a mother, a 10% roll
		/// passes, the round is past 3 and stock remains; one is consumed. It keeps id 1, so it
		/// links with id-1 viruses but scores 50. Slightly negative gravity makes viruses rise
		/// slowly, and the spawn tube at the same index animates.
		/// </summary>
		private GameObject MakeVirus (int id, float size, bool mother)
		{
			float minHorizontalRandomForce = 30;
			float maxHorizontalRandomForce = 60;
			float minVerticalRandomForce = 100;
			float maxVerticalRandomForce = 100;

			GameObject vPrefab = prefabs [id].virus;

			bool isVirusX = false;
			if (!mother && id == 1 && UnityEngine.Random.value < 0.1f && roundNumber > 3 && VirusX > 0) {
				dispatcher.Dispatch (new VirusGameInventoryEvent(VirusGameInventoryEvent.Type.USE, VirusGameInventoryEvent.ItemType.VIRUS_X, 1));
				isVirusX = true;
				size *= 1.2f;
				vPrefab = virusXPrefab;
			}
			int spawnPointIndex = UnityEngine.Random.Range (0, spawnPoints.Length);
			GameObject gameObject = (GameObject)Instantiate (vPrefab, spawnPoints [spawnPointIndex].transform.position, Quaternion.identity);
			gameObject.transform.localScale = size * Vector3.one;
			tubes [spawnPointIndex].Play ();


			dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_SOUND_EFFECT, "tube"));

			Virus virus = null;
			if (mother) {
				virus = gameObject.AddComponent<MotherVirus> ();
			} else if (isVirusX) {
				virus = gameObject.AddComponent<VirusX> ();
			} else {
				virus = gameObject.AddComponent<Virus> ();
			}
			virus.id = id;
			items.Add (virus);

			Vector2 random = new Vector2 (UnityEngine.Random.Range (minHorizontalRandomForce, maxHorizontalRandomForce) * randomSign, UnityEngine.Random.Range (minVerticalRandomForce, maxVerticalRandomForce));

			Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D> ();
			rb.gravityScale = -0.004f;
			rb.AddForce (random);
			rb.drag = 0.5f;

			//Animation on appearance
			virus.transform.localScale = Vector3.zero;
			DOTween.To (() => virus.transform.localScale, (x) => virus.transform.localScale = x, Vector3.one * size, 0.8f);
			return gameObject;
		}

		/// <summary>
		/// Antibodies drop in from y = 4.5 within ±2 on x, pushed down and sideways, with slight
		/// gravity and more drag than viruses.
		/// </summary>
		private void SpawnAntibody (int id)
		{
			float minHorizontalSpawn = 2;
			float minHorizontalRandomForce = 30;
			float maxHorizontalRandomForce = 60;
			float minVerticalRandomForce = 0;
			float maxVerticalRandomForce = 100;
			Vector2 random = new Vector2 (UnityEngine.Random.Range (minHorizontalRandomForce, maxHorizontalRandomForce) * randomSign, -UnityEngine.Random.Range (minVerticalRandomForce, maxVerticalRandomForce));
			GameObject gameObject = (GameObject)Instantiate (prefabs [id].antibody, new Vector3 (UnityEngine.Random.Range (-minHorizontalSpawn, minHorizontalSpawn), 4.5f, 0), Quaternion.identity);

			gameObject.transform.localScale = CELL_SIZE * Vector3.one;

			Antibody antibody = gameObject.AddComponent<Antibody> ();
			antibody.id = id;
			items.Add (antibody);

			Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D> ();
			rb.gravityScale = 0.005f;
			rb.drag = 1f;
			rb.AddForce (random);
		}

		private void SpawnWarrior ()
		{
			Debug.Log ("Spawning warrior");
			float minHorizontalSpawn = 2;
			float minHorizontalRandomForce = 30;
			float maxHorizontalRandomForce = 60;
			float minVerticalRandomForce = 100;
			float maxVerticalRandomForce = 200;
			Vector2 random = new Vector2 (UnityEngine.Random.Range (minHorizontalRandomForce, maxHorizontalRandomForce) * randomSign, -UnityEngine.Random.Range (minVerticalRandomForce, maxVerticalRandomForce));
			GameObject gameObject = (GameObject)Instantiate (warriorAntibodyPrefab, new Vector3 (UnityEngine.Random.Range (-minHorizontalSpawn, minHorizontalSpawn), 4.5f, 0), Quaternion.identity);

			gameObject.transform.localScale = CELL_SIZE * Vector3.one;

			WarriorAntibody antibody = gameObject.AddComponent<WarriorAntibody> ();
			// Id −1 matches no prefab, so the warrior joins chains only through AddItem's warrior
			// clause.
			antibody.id = -1;
			items.Add (antibody);

			Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D> ();
			rb.gravityScale = 0.005f;
			rb.drag = 1f;
			rb.AddForce (random);
		}

        /// <summary>
        /// Schedules antibody explosions by height: lowest at delay 0, highest at `time`. With
        /// heights 0 to 4 and time 1, an antibody at y = 2 goes after 0.5 s.
        /// </summary>
        private void KillAntibodies (float time)
		{
			float minPosition = float.PositiveInfinity;
			float maxPosition = float.NegativeInfinity;

			foreach (Cell item in items) {
				if (item is Antibody) {
					float yPosition = item.transform.localPosition.y;
					minPosition = yPosition < minPosition ? yPosition : minPosition;
					maxPosition = yPosition > maxPosition ? yPosition : maxPosition;
				}
			}
			Debug.Log ("minPosition: " + minPosition);
			Debug.Log ("maxPosition: " + maxPosition);
			float range = maxPosition - minPosition;

			foreach (Cell item in items) {
				if (item is Antibody) {
					StartCoroutine (SplatCell ((item.transform.localPosition.y - minPosition) / range * time, item));
				}
			}
		}

        /// <summary>
        /// With zero delay nothing is yielded, so the cell leaves items before the caller
        /// continues.
        /// </summary>
        IEnumerator SplatCell (float delay, Cell cell)
		{
			Debug.Log ("Delay: " + delay);
			if (delay > 0) {
				yield return new WaitForSeconds (delay);
			}
			items.Remove (cell);
			MakeExplosion (cell.gameObject.transform.position);
			Destroy (cell.gameObject);
		}

        /// <summary>
        /// Pauses the timer, splats every remaining cell at random delays under 0.3 s, then
        /// completes the round after 1 s whatever was left.
        /// </summary>
        private IEnumerator ExplodeAll()
		{
			dispatcher.Dispatch (new TimerEvent (TimerEvent.Type.PAUSE));
			foreach (Cell cell in items) {
				StartCoroutine (SplatCell (UnityEngine.Random.Range (0, 0.3f), cell));
			}
			items.Clear ();
			yield return new WaitForSeconds(1);
			CompletedRound ();
		}

		/// <summary>
		/// Unity's overloaded bool check skips cells whose objects were already destroyed. Morphine
		/// resets too, so slow time ends with the field.
		/// </summary>
		private void ClearItems ()
		{
			foreach (Cell item in items) {
				if (item && item.gameObject) {
					Destroy (item.gameObject);
				}
			}
			foreach (Cell item in linkedItems) {
				if (item && item.gameObject) {
					Destroy (item.gameObject);
				}
			}
			items.Clear ();
			linkedItems.Clear ();
			ResetMorphine ();
		}

		/// <summary>
		/// Gives +1 or −1 with equal odds to send spawn forces left or right.
		/// </summary>
		private static int randomSign {
			get {
				return UnityEngine.Random.value > 0.5 ? 1 : -1;
			}
		}

		/// <summary>
		/// The first entries get distinct ids 0, 1, 2… up to the prefab count; extra antibodies get
		/// random ids. Each extra virus copies a random antibody's id so it has a match. With 3
		/// prefabs, 3 antibodies and 5 viruses: antibodies [0,1,2], viruses [0,1,2,x,y] with x and
		/// y from the antibodies.
		/// </summary>
		private CellIndexes GenerateRandomCellIndexes (int virus, int antibodies)
		{
			int size = prefabs.Length;
			int[] antibodiesIndexes = new int[antibodies];
			for (int a = 0; a < antibodies; a++) {
				if (a < size) {
					antibodiesIndexes [a] = a;
				} else {
					antibodiesIndexes [a] = UnityEngine.Random.Range (0, size);
				}
			}

			int[] virusIndexes = new int[virus];
			for (int a = 0; a < virus; a++) {
				if (a < size) {
					virusIndexes [a] = a;
				} else {
					virusIndexes [a] = antibodiesIndexes [UnityEngine.Random.Range (0, antibodies)];
				}
			}
			return new CellIndexes (virusIndexes, antibodiesIndexes);
		}

		/// <summary>
		/// Ends the round the same way a wrong link does, including the bonus-round payout.
		/// </summary>
		public void Fail ()
		{
			StartCoroutine (GameOver (0));
		}

		/// <summary>
		/// Saving null clears the stored level, so the next start is fresh; the final score is then
		/// reported and the page advances.
		/// </summary>
		public void NextScreen ()
		{
			dispatcher.Dispatch (new LevelSaveEvent (LevelSaveEvent.Type.SAVE, null));
			dispatcher.Dispatch (new ScoreEvent (ScoreEvent.Type.SET_SCORE, Score));
			dispatcher.Dispatch (new PageEvent (PageEvent.Type.NEXT_PAGE));
			dispatcher.Dispatch (new SoundEvent(SoundEvent.Type.PLAY_SOUND_EFFECT, "gameover"));

		}

		/// <summary>
		/// Counts the retry, clears the saved level, consumes one life and restarts with the same
		/// round settings; roundNumber is unchanged.
		/// </summary>
		public void Retry ()
		{
			Debug.Log ("Retry");
			saveMeCount++;
			dispatcher.Dispatch (new LevelSaveEvent (LevelSaveEvent.Type.SAVE, null));
			dispatcher.Dispatch (new VirusGameInventoryEvent (VirusGameInventoryEvent.Type.USE, VirusGameInventoryEvent.ItemType.LIFE, 1));
			isGameOver = false;
			saveMeMenuView.gameObject.SetActive (false);
			StartLevel ();


		}

		/// <summary>
		/// Destroys remaining cells before the base teardown.
		/// </summary>
		protected override void OnDestroy ()
		{
			ClearItems ();

			firstAidView.UsedItem -= OnUsedItem;
			base.OnDestroy ();
		}

		public void TogglePause ()
		{
			Debug.Log ("Toggle pause");
			if (pauseMenu.gameObject.activeSelf) {
				pauseMenu.gameObject.SetActive (false);
			} else {
				pauseMenu.gameObject.SetActive (true);
			}
		}

		private void MakeExplosion (Vector3 position)
		{
            dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_SOUND_EFFECT, "pop"));
			Instantiate (explosionPrefab, position, Quaternion.identity);
		}


        /// <summary>
        /// Once per level. Halving Time.timeScale also slows every WaitForSeconds here, such as
        /// spawn delays and chain destruction.
        /// </summary>
        public void UseMorphine()
        {
            if (hasUsedMorphine)
                return;

            dispatcher.Dispatch (new VirusGameInventoryEvent (VirusGameInventoryEvent.Type.USE, VirusGameInventoryEvent.ItemType.MORPHINE, 1));
			dispatcher.Dispatch (new SoundEvent (SoundEvent.Type.PLAY_MUSIC_TRACK, "morphine"));
			Debug.Log ("Use morphine");
			hasUsedMorphine = true;
			Time.timeScale = 0.5f;
		}

        /// <summary>
        /// Once per level; the flag is cleared by the next StartLevel.
        /// </summary>
        public void UseWarrior()
        {
            if (hasUsedWarrior)
                return;
            hasUsedWarrior = true;

            dispatcher.Dispatch (new VirusGameInventoryEvent (VirusGameInventoryEvent.Type.USE, VirusGameInventoryEvent.ItemType.WARRIOR, 1));
			SpawnWarrior ();
		}

        public void ResetMorphine()
        {
            if (hasUsedMorphine)
            {
                hasUsedMorphine = false;
                Time.timeScale = 1;
                dispatcher.Dispatch(new SoundEvent(SoundEvent.Type.PLAY_MUSIC_TRACK, "game"));
            }
        }

        public void ResetWarrior()
        {
            if (hasUsedWarrior)
            {
                hasUsedWarrior = false;
            }
        }

        /// <summary>
        /// Item types other than morphine and warrior are ignored here.
        /// </summary>
        private void OnUsedItem (VirusGameInventoryEvent.ItemType itemType)
		{
			switch (itemType) {
			case VirusGameInventoryEvent.ItemType.MORPHINE:
				UseMorphine ();
				break;
            case VirusGameInventoryEvent.ItemType.WARRIOR:
				UseWarrior ();
				break;
			}
		}

		/// <summary>
		/// Clearing beatHighscore lets the Score setter celebrate again once the new value is
		/// passed.
		/// </summary>
		public void SetHighscore (int score)
		{
			beatHighscore = false;
			highscore = score;
			pauseMenu.SetHighscore ("HIGHSCORE: " + score);
		}

        /// <summary>
        /// Explicit interface members expose the inherited gameObject and dispatcher.
        /// </summary>
        GameObject IPageView.gameObject 
        {
            get { return gameObject; }
        }

        IEventDispatcher IEventView.dispatcher
        {
            get { return dispatcher; }
            set { dispatcher = value; }
        }
    }
}
