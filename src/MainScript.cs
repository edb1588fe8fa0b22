/*
 * Runs one play session of a flick-to-shoot football game. Start reads the board name from
 * PlayerPrefs, sets either a ball count or a countdown, and plays an intro; input is ignored until
 * the intro ends. Update turns a drag from the lower third of the screen into a shot through
 * Shoot. While the ball flies, further drags move the aim point hedef, and FixedUpdate steers the
 * rigidbody toward it and picks a keeper animation. Invoke timers then end the shot, ShootEnd
 * turns its sec argument into score, and ResetBall places the next ball. Score, level, timer and
 * ball count are also held as Base64 text in the sec* fields, and in-play updates start from that
 * decoded text.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using System.Collections;
using System;

public class MainScript : MonoBehaviour
{
	public GameObject mainContainer;
	public GameObject container;
	public GameObject ball;
	public GameObject camContainer;
	public GameObject goalKeeper;
	public GameObject ballWall;
	public UILabel timeLeft;
	public GameObject goalPost;
	
	public TournamentScreen tournamentScreen;

	public Transform containerTarget;
	public Transform ballTarget;
	public Transform ballStart;
	public Transform camTarget;
	public GameObject target;
	
	public GameObject leftPanel;
	public GameObject rightPanel;
	
	public GameObject messagePanel;
	public GameObject levelUp;
	public GameObject upgraded;
	public GameObject gameOverObj;
	public GameObject gamePauseObj;
	public GameObject gameBoardObj;
	public GameObject hedef;
	public GameObject hedef2;
	public GameObject x2;
	public GameObject saniye;
	public GameObject parmak;

	/// <summary>
	/// Set true by ShootEnd on every scored goal; nothing in this class clears it.
	/// </summary>
	public bool cosku = false;
	/// <summary>
	/// ResetBall skips the ball-count decrement while this is true, then clears it for the next
	/// shot.
	/// </summary>
	public bool isGoal = false;
	
	/// <summary>
	/// Update ignores all input while this or gamePaused is set; a tournament game over sets only
	/// gamePaused.
	/// </summary>
	public bool gameEnded = false;
	public bool gamePaused = false;
	
	public GameObject messageText;
	
	public GameObject duelRoot;
	public GameObject labelDuelScore;
	public GameObject duelSaving;
	public GameObject duelSuccess;
	public GameObject labelduelSuccess;
	public GameObject duelAnchor;
	public GameObject duelFirstPlayer;
	public GameObject duelSecondPlayer;
	public GameObject duelSecondPlayerSaving;
	public GameObject duelSecondPlayerSaved;
	public GameObject duelEarnedCoins;
	public GameObject labelFirstScore;
	public GameObject labelSecondScore;
	public GameObject labelWinner;
	
	public AudioClip shotSound;
	public AudioClip missSound;
	public AudioClip dudukSon;
	public Texture goalkeeperBlue;
	public Texture goalkeeperRed;
	public Texture goalkeeperBlack;
	
	public GameObject iconPlus;
	public GameObject iconCross;

	/// <summary>
	/// Board name read from PlayerPrefs "CurrentBoard", defaulting to "TARGET". It is
	/// string-compared everywhere to choose rules, and it is also the timed-event name and the
	/// prefix of the high-score key.
	/// </summary>
	private string currentBoard;
	/// <summary>
	/// Set by Shoot so one drag fires only one shot; cleared on touch end and in ResetBall.
	/// </summary>
	private bool isFlicked = false;
	/// <summary>
	/// True from Shoot until ResetBall. While set, drags steer hedef instead of arming a flick, and
	/// Timer will not end the game.
	/// </summary>
	private bool isOnAir = false;
	/// <summary>
	/// True only when the touch began in the lower third of the screen with the ball on the ground.
	/// </summary>
	private bool ballReady = false;
	/// <summary>
	/// True when a touch began outside the lower third with the ball grounded; Update then drops
	/// that touch's movement.
	/// </summary>
	private bool viewMode = false;
	/// <summary>
	/// Guards ShootEnd so only one result is applied per shot; it starts true and ResetBall clears
	/// it.
	/// </summary>
	public bool shootEnded = true;
	
	/// <summary>
	/// Seconds before the ball reaches the hedef plane at which the keeper animation is chosen.
	/// Shoot recomputes it each shot within 0.3 to 0.5.
	/// </summary>
	private float tepkiSuresi = 0.5f;
	/// <summary>
	/// False on the TARGET board, where the keeper object is deactivated.
	/// </summary>
	private bool goalkeeperEnabled = true;
	
	private Vector3 falso;

	/// <summary>
	/// Captured once in Start; later resolution changes are not picked up.
	/// </summary>
	private Vector2 screenSize;
	
	/// <summary>
	/// Plain copy of the level; increments start from secLevel, while comparisons and the
	/// difficulty formula read this field.
	/// </summary>
	public int level = 1;

	/// <summary>
	/// Records which keeper texture was applied, so the level 4 and level 7 swaps happen once;
	/// Replay clears it.
	/// </summary>
	private string goalkeeperUpgraded;

	/// <summary>
	/// Random yaw between -50 and 50 degrees around the up axis, used to place the shooting spot
	/// around containerTarget.
	/// </summary>
	private Quaternion goalAngle;

	/// <summary>
	/// Set by calculateShoot. It makes later calls no-ops and enables vertical steering in Update.
	/// </summary>
	private bool shootCalculated = false;

	/// <summary>
	/// Makes FixedUpdate pick the keeper animation at most once per shot.
	/// </summary>
	private bool keeperCalculated = false;

	/// <summary>
	/// The last three touch deltas of the current flick; Shoot sums them and empties the queue.
	/// </summary>
	private Queue<Dictionary<string,float>> lastMoves = new Queue<Dictionary<string, float>>();
	/// <summary>
	/// Screen y of the latest drag point; calculateShoot maps it to the aim height.
	/// </summary>
	private float lastTouchY = 0;
	/// <summary>
	/// Flick direction in degrees from Shoot, measured from horizontal and negated for leftward
	/// flicks; in-flight steering measures drags against it.
	/// </summary>
	private float firstAngle;

	/// <summary>
	/// While true, Update ignores input and ResetBall does not reload the timer. introTamamlandi is
	/// where this class clears it.
	/// </summary>
	public bool introOn = true;

	/// <summary>
	/// Set by calculateShoot; FixedUpdate steers the ball only after this is true.
	/// </summary>
	public bool yonBaslat = false;
	
	/// <summary>
	/// Absolute Time.time at which the countdown reaches zero, not a remaining duration.
	/// </summary>
	private float timer;

	private int ballCounter = 0;

	/// <summary>
	/// Goals since the last level-up. ResetBall raises the level once this passes 9, that is after
	/// ten goals.
	/// </summary>
	private int goalCounter = 0;
	
	public int score = 0;

	/// <summary>
	/// Wall players spawned on the WALL KICK board; ResetBall destroys and rebuilds them for every
	/// ball.
	/// </summary>
	public List<GameObject> footballers = new List<GameObject>();

	/// <summary>
	/// Per-goal log, with each entry ending in '-'. GameOver posts it with duel scores.
	/// </summary>
	public string scoreData = string.Empty;
	
	public float startTime;
	
	public GameObject introPanel;
	/// <summary>
	/// Last remaining time drawn on the label. The value 1000 forces the next Timer call to redraw.
	/// </summary>
	private float lastTimeLeft = 1000;
	
	/// <summary>
	/// These hold the Base64 of the decimal text of timer, ballCounter, score and level; unSecInt
	/// and unSecFloat read them back.
	/// </summary>
	private string secTimer;
	private string secBallCounter;
	private string secScore;
	private string secLevel;
	
	private Vector2 lastMouse = Vector2.zero;
	
	/// <summary>
	/// Either 1 or 0, persisted under the same PlayerPrefs key. When it is 1, returntoDuelMenu
	/// sends a share_win request before leaving.
	/// </summary>
	private int shareOnFacebook;
	public UICheckbox checkboxShareOnFacebook;
	
	private Transform _hedefTransform;
	private Transform _hedef2Transform;
	private Rigidbody _ballRigidBody;

	/// <summary>
	/// Closes the timed event that Start opened under the same board name.
	/// </summary>
	void OnDestroy()
	{
		FlurryAndroid.endTimedEvent(currentBoard);
	}

    void Start()
	{
		_hedefTransform = hedef.transform;
		_hedef2Transform = hedef2.transform;
		_ballRigidBody = ball.rigidbody;

		// Origin for the event times written into scoreData.
		startTime = Time.time;
		scoreData = string.Empty;

		// A missing key counts as 1, so the checkbox starts ticked.
		shareOnFacebook = PlayerPrefs.GetInt("shareOnFacebook", 1);
		checkboxShareOnFacebook.isChecked = shareOnFacebook == 1;
		
		goalCounter = 0;
		
		secScore = secInt(score);
		secLevel = secInt(level);
		
		
		Application.targetFrameRate = 0;
		Time.timeScale = 1;
		
		// The crowd is spawned only on screens taller than 480 pixels.
		if(Screen.height > 480)
		{
			GameObject seyirciler = (GameObject)Instantiate(Resources.Load("Seyirciler"), new Vector3(0, 0, 50), Quaternion.identity);
			seyirciler.AddComponent<CombineChildren>();
		}

		if(!Settings.proVersion) Instantiate(Resources.Load("AdMobBanner"));
		
		currentBoard = PlayerPrefs.GetString("CurrentBoard", "TARGET");
		
		FlurryAndroid.logEvent (currentBoard, true);
		
		if(currentBoard == "TIME ATTACK")
		{
			rightPanel.transform.Find("time_label").GetComponent<UILabel>().text = "Time Left";
			target.GetComponent<MeshRenderer>().enabled = true;
			// Duel games ignore Settings: "timeattack10" gives 10 seconds, and every other duel
			// mode gives 60.
			if(DuelInfo.game_id > 0)
			{
				if(DuelInfo.game_mode == "timeattack10")
				{
					timer = Time.time + 10;
				}
				else
				{
					timer = Time.time + 60;	
				}
			}
			else
			{
				timer = Time.time + Settings.time_attack_timer;
			}
			// Draws the clock once. introTamamlandi sets timer afresh when the intro finishes, so
			// this value only feeds that first label.
			Timer();
		}
		else if(currentBoard == "TOURNAMENT")
		{
			rightPanel.transform.Find("time_label").GetComponent<UILabel>().text = "Time Left";
			target.GetComponent<MeshRenderer>().enabled = true;
			timer = Time.time + Settings.tournament_timer;
			Timer();
		}
		else
		{
			// Counts are one above the number of playable balls, because the ResetBall call at the
			// end of Start decrements them (isGoal is false). For example, ONE BALL starts at 2
			// and shows 1.
			if(DuelInfo.game_id > 0)
			{
				if(DuelInfo.game_mode == "arcade1")
				{
					ballCounter = 2;
				}
				else
				{
					ballCounter = 11;
				}
			}
			else
			{
				if(currentBoard == "ONE BALL")
				{
					ballCounter = 2;
				}
				else if(currentBoard == "TARGET")
				{
					ballCounter = 4;
				}
				else
				{
					ballCounter = 13;
				}
			}
			secBallCounter = secInt(ballCounter);
			timeLeft.text = string.Format("{0:00}", ballCounter);
			rightPanel.transform.Find("time_label").transform.GetComponent<UILabel>().text = "Ball Left";
			target.GetComponent<MeshRenderer>().enabled = false;
		}
		
		// TARGET has no keeper, so FixedUpdate never plays keeper animations on that board.
		if(currentBoard == "TARGET")
		{
			goalKeeper.SetActiveRecursively(false);
			TargetManager.init();
			goalkeeperEnabled = false;
		}
		
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		
		// The panels sit at ±960 * ratio / 2. For example, a 1920x1080 screen gives a ratio of
		// 1.778 and offsets of about ±853.
		float ratio = screenSize.x / screenSize.y;

		if(Settings.proVersion)
		{
			leftPanel.transform.parent.localPosition = new Vector3(0, 94f, 177);
		}
		else
		{
			leftPanel.transform.parent.localPosition = new Vector3(0, 0, 177);
		}
		
		leftPanel.transform.localPosition = new Vector3(-960 * ratio / 2, leftPanel.transform.localPosition.y,leftPanel.transform.localPosition.z);
		rightPanel.transform.localPosition = new Vector3(960 * ratio / 2, rightPanel.transform.localPosition.y, rightPanel.transform.localPosition.z);
		
		// A second duel player sees both names and the opponent's score instead of a high score.
		if(DuelInfo.game_id > 0 && DuelInfo.player_type == DuelInfo.Player_Type.secondPlayer)
		{
			leftPanel.transform.Find("score_label").GetComponent<UILabel>().text = DuelInfo.user_name;
			leftPanel.transform.Find("hscore_label").GetComponent<UILabel>().text = DuelInfo.opponent_name;
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = DuelInfo.opponent_score.ToString();
		}
		else if(currentBoard == "TOURNAMENT")
		{
			leftPanel.transform.Find("hscore_label").GetComponent<UILabel>().text = "Target";
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = currentTarget().ToString();
		}
		else
		{
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = string.Format("{0:00000}", PlayerPrefs.GetInt(currentBoard + "_HighScore", 0));
		}
		
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}", level);
		
		// introOn is still true here, so ResetBall skips reloading timer from secTimer, which has
		// not been set yet.
		ResetBall();
		introAnim();
	}
	
	/// <summary>
	/// Cumulative tournament target. Each level x adds 400 plus min((x-1)*50, 400), so level 1
	/// gives 400, level 2 gives 850 and level 3 gives 1350. From level 9 on, each level adds 800.
	/// Zero or a negative level returns 0.
	/// </summary>
	public int levelTarget(int forLevel)
	{
		int toReturn = 0;
		int plus = 0;

		for(int x=1;x<=forLevel;x++)
		{
			toReturn+=400;
			plus = (x-1) * 50;
			if(plus > 400) plus = 400;
			toReturn+=plus;
		}
		
		return toReturn;
	}
	
	public int currentTarget()
	{
		return levelTarget(level);
	}

	
	/// <summary>
	/// Ends the intro and starts the real countdown from now, with the same duel and board rules as
	/// Start. It runs on every board, but on ball-count boards Update never calls Timer, so the
	/// value is unused there.
	/// </summary>
	public void introTamamlandi()
	{
		introOn = false;
		
		if(DuelInfo.game_id > 0)
		{
			if(DuelInfo.game_mode == "timeattack10")
			{
				timer = Time.time + 10;
			}
			else
			{
				timer = Time.time + 60;	
			}
		}
		else
		{
			if(currentBoard == "TOURNAMENT")
			{
				timer = Time.time + Settings.tournament_timer;
			}
			else
			{
				timer = Time.time + Settings.time_attack_timer;
			}
		}
		
		secTimer = secFloat(timer);
	}
	
	/// <summary>
	/// Kills earlier camera tweens so repeated intros do not stack. The camera then tweens from
	/// height 5 to its current position over 4 / 1.5 ≈ 2.67 seconds, in step with the intro clip
	/// played at 1.5x speed.
	/// </summary>
	private void introAnim()
	{
		float timeScale = 1.5f;
		introOn = true;
		HOTween.Kill(Camera.mainCamera.transform);
		HOTween.From(Camera.mainCamera.transform, 4 / timeScale, new TweenParms().Prop("position",new PlugVector3Y(5, EaseType.EaseOutSine,false)));
		introPanel.animation.Stop();
		introPanel.animation["intro"].speed = timeScale;
		introPanel.animation.Play("intro");
	}
	
	/// <summary>
	/// Maps the last touch height to the aim height. Touches at one third of the screen give 0, and
	/// the top of the screen gives about 4. For example, with a height of 960 and a touch at y=960:
	/// (960-320)/633.6 ≈ 1.01, times 4 ≈ 4.04. It then enables steering in FixedUpdate.
	/// </summary>
	private void calculateShoot()
	{
		if(shootCalculated) return;
		float oran = (lastTouchY - (screenSize.y / 3)) / (screenSize.y * 0.66f);
		hedef.transform.position = new Vector3(hedef.transform.position.x, oran * 4,hedef.transform.position.z);
		shootCalculated = true;
		yonBaslat = true;
	}
	
	/// <summary>
	/// Both ends are inclusive.
	/// </summary>
	private bool Range(float rValue, float rMin, float rMax)
	{
		if (rValue >= rMin && rValue <= rMax) {
			return true;
		}
		else {
			return false;
		}
	}
	
	/// <summary>
	/// Pause toggles, so it is only called when the game is not already paused or over; otherwise
	/// going to the background would unpause it.
	/// </summary>
	void OnApplicationPause(bool kapandi)
	{
		if(kapandi == true && gamePaused == false && gameEnded == false)
		{
			Pause();
		}
	}
	
	void ShareFacebookChanged(bool selected)
	{
		shareOnFacebook = selected ? 1 : 0;
		PlayerPrefs.SetInt("shareOnFacebook", shareOnFacebook);
	}

	/// <summary>
	/// Chooses a keeper clip from the point where the ball is predicted to cross the hedef plane.
	/// Negative x selects the "sag" clips and positive x the "sol" clips. Bands are tested in order
	/// with inclusive ends, so x=0.5 falls in the centre band. For example, (-2.0, 0.4) lands in
	/// the -10..-1.7 band, is not above 0.65 and is greater than -2.3, so it gives "orta_sag". An x
	/// beyond ±300 returns an empty string.
	/// </summary>
	private string calculateKeeperAnimation(Vector2 konum)
	{
		string animation = string.Empty;
		
		if(Range(konum.x,-0.5f,0.5f))
		{
			if(konum.y > 1.5f)
			{
				animation = "yukari";
			}
			else if(konum.y > 0.65f)
			{
				animation = "one";
			}
			else
			{
				animation = "asagi";
			}
		}
		else if(Range(konum.x,-1.7f,-0.5f))
		{
			if(konum.y < 1)
			{
				animation = "yakin_sag";
			}
			else
			{
				animation = "yakin_90_sag";
			}
		}
		else if(Range(konum.x,0.5f,1.7f))
		{
			if(konum.y < 1)
			{
				animation = "yakin_sol";
			}
			else
			{
				animation = "yakin_90_sol";
			}
		}
		else if(Range(konum.x,-10f,-1.7f))
		{
			if(konum.y > 1.5f)
			{
				animation = "uzak_90_sag";
			}
			else if(konum.y > 0.65f)
			{
				animation = "uzak_sag";
			}
			else if(konum.x > -2.3)
			{
				animation = "orta_sag";
			}
			else
			{
				animation = "uzak_sag";
			}
		}
		else if(Range(konum.x,1.7f,10f))
		{
			if(konum.y > 1.5f)
			{
				animation = "uzak_90_sol";
			}
			else if(konum.y > 0.65f)
			{
				animation = "uzak_sol";
			}
			else if(konum.x < 2.3)
			{
				animation = "orta_sol";
			}
			else
			{
				animation = "uzak_sol";
			}
		}
		else if(Range(konum.x,-300,-10))
		{
			animation = "bakis_sag";
		}
		else if(Range(konum.x,10,300))
		{
			animation = "bakis_sol";
		}

		return animation;
	}

    /// <summary>
    /// Handles only the first touch. A stationary touch counts as moved and gives a zero delta.
    /// </summary>
    void Update()
	{
		if(gameEnded == false && gamePaused == false && introOn == false)
		{
			if(currentBoard == "TIME ATTACK" || currentBoard == "TOURNAMENT")
			{
				Timer();
			}
			
			bool touch_start = false;
			bool touch_ended = false;
			bool touch_moved = false;
			Vector2 touchPosition = Vector2.zero;
			Vector2 touchDelta = Vector2.zero;

			if(Input.touchCount > 0)
			{
				touch_start = Input.GetTouch(0).phase == TouchPhase.Began;
				touch_ended = Input.GetTouch(0).phase == TouchPhase.Ended;
				touch_moved = Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved;
				touchPosition = Input.GetTouch(0).position;
			}
			
			if(touch_start)
			{
				// Resets the reference point so the first delta of a new touch is not measured
				// from the previous touch.
				lastMouse = touchPosition;
			}
			
			if(touch_moved)
			{
				touchDelta = touchPosition - lastMouse;
				lastMouse = touchPosition;
			}
			
			if(touch_start)
			{
				// A touch starting in the lower third on a grounded ball arms a flick. Any other
				// touch is view mode while the ball is grounded, or steering while it flies.
				if(touchPosition.y < screenSize.y / 3 && isOnAir == false)
				{
					ballReady = true;
					viewMode = false;
				}
				else
				{
					ballReady = false;
					if(isOnAir == false)
					{
						viewMode = true;
					}
					else
					{
						viewMode = false;
					}
				}
			}
			
			if(touch_moved)
			{
				if(viewMode == true)
				{
					return;
				}
				
				lastTouchY = touchPosition.y;
				
				if(isFlicked == false && ballReady == true)
				{
					Dictionary <string,float> lastMove = new Dictionary<string, float>();
					lastMove.Add("x",touchDelta.x);
					lastMove.Add("y",touchDelta.y);
					lastMoves.Enqueue(lastMove);
					if(lastMoves.Count > 3)
					{
						lastMoves.Dequeue();
					}
					// The shot fires as soon as the finger crosses one third of the screen height,
					// not on release.
					if(lastTouchY > screenSize.y / 3)
					{
						Shoot();
					}
				}
				else if(isOnAir == true)
				{
					Vector3 hedefPoz = hedef.transform.position;
					float dirR =  Mathf.Sqrt(Mathf.Pow(touchDelta.x,2) + Mathf.Pow(touchDelta.y,2));
					
					if(touchDelta.x < 0)
					{
						dirR *= -1;
					}
					float newDir = 90 - Vector2.Angle(new Vector2(0,touchDelta.y),new Vector2(touchDelta.x,touchDelta.y));
						
					if(touchDelta.x < 0)
					{
						newDir = -newDir;
					}
						
					float yol = dirR * Mathf.Sin((firstAngle - newDir) * Mathf.Deg2Rad) / Mathf.Sin(Mathf.Deg2Rad * (180 - firstAngle));
					
					// Vertical steering is allowed only after calculateShoot has set the base
					// height.
					if(shootCalculated == true)
					{
						hedef.transform.position = new Vector3(hedefPoz.x + (yol / Screen.width * 5),hedefPoz.y + (touchDelta.y / Screen.height * 1.25f),hedefPoz.z);
					}
					else
					{
						hedef.transform.position = new Vector3(hedefPoz.x + (yol / Screen.width * 5),hedefPoz.y,hedefPoz.z);		
					}
				}
			}
			
			if(touch_ended)
			{
				// On release after a flick, the release height sets the aim at once. The Invoke
				// 0.1 seconds after Shoot then finds shootCalculated set and does nothing.
				if(ballReady == true)
				{
					if(isFlicked == true)
					{
						lastTouchY = touchPosition.y;
						calculateShoot();
					}
				}
				isFlicked = false;
				ballReady = false;
				viewMode = false;
				lastMoves.Clear();
			}
		}
	}
	
	/// <summary>
	/// Extends the deadline starting from the stored secTimer value rather than the plain field.
	/// </summary>
	public void addTime(int added)
	{
		timer = unSecFloat(secTimer) + added;
		secTimer = secFloat(timer);
	}
	
	/// <summary>
	/// Shows the remaining time as mm:ss in red below 10 seconds, yellow below 30 and green
	/// otherwise, using the UILabel colour codes. For example, 75.4 seconds shows 01:15. When time
	/// runs out, the game ends only once the ball is not in the air, so a shot in flight is
	/// finished. GameOver sets gameEnded or gamePaused, so Update stops calling this.
	/// </summary>
	void Timer()
	{
		float timeLeftTemp = timer - Time.time;
		string timeLeftColor = "[FFFFFF]";
		
		if(timeLeftTemp <= 0)
		{
			if(isOnAir == false)
			{
				GameOver();
			}
		}
		else if(timeLeftTemp < 10)
		{
			timeLeftColor = "[CC0000]";	
		}
		else if(timeLeftTemp < 30)
		{
			timeLeftColor = "[BBAA00]";	
		}
		else
		{
			timeLeftColor = "[22FF00]";
		}
		
		if(timeLeftTemp >= 0)
		{
			// Redraws only when the value has moved by at least 0.5 seconds, which skips most
			// frames.
			if(Mathf.Abs(lastTimeLeft - timeLeftTemp) >= 0.5f)
			{
				lastTimeLeft = timeLeftTemp;
				float minutes = Mathf.Floor(timeLeftTemp / 60);
				float seconds = (Mathf.Floor(timeLeftTemp)) - (minutes * 60);
				timeLeft.text = timeLeftColor + string.Format("{0:00}:{1:00}", minutes, seconds) + "[-]";
			}
		}
	}
	
	/// <summary>
	/// Predicts where the ball will cross hedef's z plane using projectile motion: t = diff / vz
	/// and y = y0 + vy·t + g·t²/2. hedef2 marks that point, and a force proportional to the miss,
	/// ×7 sideways and ×10 vertically, pulls the ball toward hedef each physics step.
	/// </summary>
	void FixedUpdate()
	{
		if(isOnAir == true && yonBaslat == true)
		{
			float diff = _hedefTransform.position.z - _ballRigidBody.position.z;
			
			if(diff > 0)
			{
				if(_ballRigidBody.velocity.z > 0)
				{					
					float t = diff / _ballRigidBody.velocity.z;
					
					float vy = (_ballRigidBody.velocity.y) + t*Physics.gravity.y/2;
					float yy = _ballRigidBody.position.y + vy * t;
					float xx = _ballRigidBody.position.x + _ballRigidBody.velocity.x * t;
					
					_hedef2Transform.position = new Vector3(xx,yy,_hedefTransform.position.z);
					
					_ballRigidBody.AddForce(new Vector3((hedef.transform.position.x - xx) * 7,(_hedefTransform.position.y - yy) * 10,0));
					
					// Once the predicted arrival is closer than tepkiSuresi, the keeper commits.
					// Above level 7 he aims at the midpoint between hedef and the prediction;
					// otherwise he aims at the prediction alone.
					if(goalkeeperEnabled == true && t < tepkiSuresi && keeperCalculated == false)
					{
						string animation;
						
						if(level > 7)
						{
							animation = calculateKeeperAnimation(new Vector2((_hedefTransform.position.x + _hedef2Transform.position.x) / 2,(_hedefTransform.position.y + _hedef2Transform.position.y) / 2));
						}
						else
						{
							animation = calculateKeeperAnimation(_hedef2Transform.position);
						}
						
						keeperCalculated = true;

						goalKeeper.animation.Play(animation);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sums up to three recent deltas into one flick vector, and its slope sets the aim. For
	/// example, byX=30 and byY=300 give egim 0.1 and an aim at x=0.7, y=4. The force scales with
	/// the distance to hedef and the ball's mass, and is applied along the ball's forward axis
	/// after LookAt.
	/// </summary>
	private void Shoot()
	{
		float byX = 0f;
		float byY = 0f;
			
		int sayi = lastMoves.Count;
		
		for(int i=0;i<sayi;i++) {
			float degerX = 0;
			float degerY = 0;
			
			Dictionary <string,float> lastMove = lastMoves.Dequeue();
			
			lastMove.TryGetValue("x",out degerX);
			lastMove.TryGetValue("y",out degerY);
			
			byX += degerX;
			byY += degerY;
		}
		
		float egim = byX / byY;
		egim = Mathf.Clamp(egim,-10,10);
	
		firstAngle = 90 - Vector2.Angle(new Vector2(0,byY),new Vector2(byX,byY));
		
		if(byX < 0)
		{
			firstAngle = -firstAngle;
		}
		
		float x = egim * 7;
		
		hedef.transform.position = new Vector3(x,4,hedef.transform.position.z);
		
		float force = Vector3.Distance(hedef.transform.position,ballStart.position) * 60 * ball.rigidbody.mass;
		
		ball.GetComponent<PhysicFix>().status = true;
		ball.rigidbody.isKinematic = false;
		ball.transform.LookAt(hedef.transform);
		ball.rigidbody.AddRelativeForce(Vector3.forward * force);
		ball.transform.GetComponent<TrailRenderer>().time = 1f;
		audio.PlayOneShot(shotSound);
		isOnAir = true;
		isFlicked = true;
		// Per-shot sequence: the aim height is set at 0.1 seconds, a miss is reported at 1.1
		// seconds unless ShootEnd already ran for this shot, and the next ball is placed at 1.7
		// seconds.
		Invoke("calculateShoot",0.1f);
		Invoke("ResetBall", 1.7f);
		Invoke("ShootEndOutside",1.1f);
		Camera.mainCamera.GetComponent<CamFollow>().FollowBall(true);
		
		if(currentBoard == "WALL KICK")
		{
			for(int i=0;i<footballers.Count;i++)
			{
				// Integer Random.Range excludes 100, so each wall player jumps on 51 of 100
				// outcomes.
				if(UnityEngine.Random.Range(0,100) > 50)
				{
					footballers[i].animation.Play("zipla");
				}
			}
		}
		
		// Random slack that shrinks from up to 0.3 at level 1 to none at level 10. For example, at
		// level 5 the reaction time is 0.45 minus up to 0.167, clamped to 0.3..0.45. At level 10,
		// 0.65 clamps to 0.5, so the keeper commits earliest.
		float kararsizlik = UnityEngine.Random.Range(0, 0.3f - (getLevel() -1) * 0.3f / 9);

		tepkiSuresi = 0.25f + (level * 0.04f) - kararsizlik;
		tepkiSuresi = Mathf.Clamp(tepkiSuresi, 0.3f, 0.5f);
	}

	/// <summary>
	/// Places the next ball and clears all per-shot state. It is called from Start, Replay and
	/// IncreaseTournamentLevel, and by Invoke 1.7 seconds after each shot.
	/// </summary>
	public void ResetBall()
	{
		if(introOn == false)
		{
			// Restores the plain timer from the stored text once the intro is over.
			if(currentBoard == "TIME ATTACK" || currentBoard == "TOURNAMENT")
			{
				timer = unSecFloat(secTimer);
			}
		}
		
		goalAngle = Quaternion.AngleAxis(UnityEngine.Random.Range(-50f,50f),Vector3.up);
		
		float MesafeBAG;

		if(Screen.height <= 320)
		{
			MesafeBAG = -15f;
		}
		else
		{
			// The distance from containerTarget ranges from -15 to -24, because -14 minus a value
			// from 1 to 10 is clamped to -25..-15. Screens 320 pixels tall or less always use -15.
			MesafeBAG = Mathf.Clamp(-14f - UnityEngine.Random.Range(1f,10f), -25, -15);
		}
		
		mainContainer.transform.position = containerTarget.position + (goalAngle * containerTarget.forward * MesafeBAG);
		mainContainer.transform.LookAt(containerTarget);
		container.transform.localEulerAngles = new Vector3(0, 0, 0);
		
		ball.GetComponent<PhysicFix>().status = false;
		ballTarget.position = new Vector3(containerTarget.position.x, ballTarget.position.y, containerTarget.position.z);
		ball.rigidbody.isKinematic = true;
		ball.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		ball.transform.GetComponent<TrailRenderer>().time = 0f;
		ball.transform.localEulerAngles = new Vector3(0, 0, 0);

		ball.rigidbody.transform.rotation = Quaternion.Euler(0f,0f,0f);
		ball.rigidbody.transform.position = ballStart.position;
		ball.rigidbody.transform.LookAt(ballTarget.transform);
		
		ball.transform.Find("ball").transform.eulerAngles = new Vector3(0, 0, 0);
		camContainer.transform.localEulerAngles = new Vector3(0, 0, 0);
		Camera.mainCamera.GetComponent<CamFollow>().FollowBall(false);
		goalKeeper.animation.Play("hazir");

		target.GetComponent<GoalTarget>().TargetReset();
		
		iconPlus.GetComponent<MeshRenderer>().enabled = false;
		iconCross.GetComponent<MeshRenderer>().enabled = false;
		
		// Wall players stand halfway between the ball and the target, with random offsets: one at
		// level 1, two at level 2, and three from level 3. Each gets a lateral band so they spread
		// across the path.
		if(currentBoard == "WALL KICK")
		{
			while(footballers.Count > 0)
			{
				Destroy(footballers[0]);
				footballers.RemoveAt(0);
			}
			
			if(level > 2)
			{
				Vector3 poz1 = new Vector3(((ballStart.position.x + target.transform.position.x) / 2) + UnityEngine.Random.Range(-2,-0.8f),(ballStart.position.y + target.transform.position.y) / 2,((ballStart.position.z + target.transform.position.z) / 2) + UnityEngine.Random.Range(-1f,1f));
				Vector3 poz2 = new Vector3(((ballStart.position.x + target.transform.position.x) / 2) + UnityEngine.Random.Range(0.8f,2),(ballStart.position.y + target.transform.position.y) / 2,((ballStart.position.z + target.transform.position.z) / 2) + UnityEngine.Random.Range(-1f,1f));
				Vector3 poz3 = new Vector3(((ballStart.position.x + target.transform.position.x) / 2) + UnityEngine.Random.Range(-0.6f,0.6f),(ballStart.position.y + target.transform.position.y) / 2,((ballStart.position.z + target.transform.position.z) / 2) + UnityEngine.Random.Range(-1f,1f));
				CreateFootballer(poz3);
				CreateFootballer(poz1);
				CreateFootballer(poz2);
			}
			else if(level > 1)
			{
				Vector3 poz1 = new Vector3(((ballStart.position.x + target.transform.position.x) / 2) + UnityEngine.Random.Range(-2,-0.3f),(ballStart.position.y + target.transform.position.y) / 2,((ballStart.position.z + target.transform.position.z) / 2) + UnityEngine.Random.Range(-1f,1f));
				Vector3 poz2 = new Vector3(((ballStart.position.x + target.transform.position.x) / 2) + UnityEngine.Random.Range(0.3f,2),(ballStart.position.y + target.transform.position.y) / 2,((ballStart.position.z + target.transform.position.z) / 2) + UnityEngine.Random.Range(-1f,1f));
				CreateFootballer(poz1);
				CreateFootballer(poz2);
			}
			else
			{
				Vector3 poz1 = new Vector3(((ballStart.position.x + target.transform.position.x) / 2) + UnityEngine.Random.Range(-2f,2f),(ballStart.position.y + target.transform.position.y) / 2,((ballStart.position.z + target.transform.position.z) / 2) + UnityEngine.Random.Range(-1f,1f));
				CreateFootballer(poz1);
			}
		}
		
		// Outside tournaments, the tenth goal since the last level-up raises the level, up to 10.
		// The target's hiz grows by 0.001 while it is below 0.007, and its boyut shrinks by 0.12
		// while it is above 0.9.
		if(currentBoard != "TOURNAMENT" && level < 10 && goalCounter > 9)
		{
			increaseLevel();
			goalCounter = 0;
			levelUp.animation.Play();
			
			if(level > 1)
			{
				if(target.GetComponent<GoalTarget>().hiz < 0.007f)
				{
					target.GetComponent<GoalTarget>().hiz += 0.001f;
				}
				
				target.GetComponent<GoalTarget>().changePos = true;
				
				if(target.GetComponent<GoalTarget>().boyut > 0.9f)
				{
					target.GetComponent<GoalTarget>().boyut -= 0.12f;
				} 
			}
			
			if(level == 4 && goalkeeperUpgraded != "goalkeeperRed")
			{
				goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex", goalkeeperRed);
				upgraded.animation.Play();
				goalkeeperUpgraded = "goalkeeperRed";
			}
			
			if(level == 7 && goalkeeperUpgraded != "goalkeeperBlack")
			{
				goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex", goalkeeperBlack);
				upgraded.animation.Play();
				goalkeeperUpgraded = "goalkeeperBlack";
			}
		}

		if(level > 1)
		{
			target.GetComponent<GoalTarget>().changePos = true;
		}

		x2.active = false;
		x2.GetComponent<x2Script>().Sifirla();
		
		saniye.active = false;
		saniye.GetComponent<saniyeScript>().Sifirla();
		
		// x2 activates on 19 of 100 outcomes. On timed boards, when it does not activate, saniye
		// gets its own 19-in-100 roll, so it appears on about 15% of balls.
		if(currentBoard == "TIME ATTACK" || currentBoard == "ARCADE" || currentBoard == "ONE BALL" || currentBoard == "TOURNAMENT")
		{
			if(UnityEngine.Random.Range(0,100) > 80)
			{
				x2.active = true;
				x2.GetComponent<x2Script>().Baslat();
			}
			else if(currentBoard == "TIME ATTACK" || currentBoard == "TOURNAMENT")
			{
				if(UnityEngine.Random.Range(0,100) > 80)
				{
					saniye.active = true;
					saniye.GetComponent<saniyeScript>().Baslat();
				}
			}
		}
		
		// Ball-count boards lose a ball only when the last shot was not a goal, so scoring keeps
		// the count. Reaching zero ends the game.
		if(currentBoard == "ARCADE" || currentBoard == "ONE BALL" || currentBoard == "TARGET" || currentBoard == "WALL KICK" || currentBoard == "GOAL POST")
		{
			if(isGoal == false)
			{
				ballCounter = unSecInt(secBallCounter) - 1;
				secBallCounter = secInt(ballCounter);
				timeLeft.text = string.Format("{0:00}", ballCounter);
				if(ballCounter == 0)
				{
					GameOver();
				}
			}
		}
		
		if(currentBoard == "TARGET")
		{
			TargetManager.yeniTop();
		}
		
		goalPost.GetComponent<GoalPostScript>().Reset();
		
		// Clears the per-shot flags so the next touch can arm a new flick and ShootEnd can act
		// again.
		shootEnded = false;
		keeperCalculated = false;
		isGoal = false;
		isOnAir = false;
		isFlicked = false;
		ballReady = false;
		viewMode = false;
		shootCalculated = false;
		yonBaslat = false;
	}

	public int getLevel() {
		return unSecInt(secLevel);
	}

	/// <summary>
	/// Increments from the stored text, so the plain level field is overwritten with the decoded
	/// value plus one.
	/// </summary>
	public void increaseLevel()
	{
		level = unSecInt(secLevel) + 1;
		secLevel = secInt(level);
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}", level);
	}
	
	/// <summary>
	/// Starts the next tournament round with the same target hardening and keeper texture swaps as
	/// the level-up in ResetBall, but without their animations. Score is kept, and the new target
	/// is cumulative, for example 850 at level 2.
	/// </summary>
	public void IncreaseTournamentLevel()
	{
		increaseLevel();
		goalCounter = 0;
		
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}", level);
		leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = currentTarget().ToString();
		
		if(level > 1)
		{
			if(target.GetComponent<GoalTarget>().hiz < 0.007f)
			{
				target.GetComponent<GoalTarget>().hiz += 0.001f;
			}
			
			target.GetComponent<GoalTarget>().changePos = true;
			
			if(target.GetComponent<GoalTarget>().boyut > 0.9f)
			{
				target.GetComponent<GoalTarget>().boyut -= 0.12f;
			} 
		}
		
		if(level == 4 && goalkeeperUpgraded != "goalkeeperRed")
		{
			goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex", goalkeeperRed);
			goalkeeperUpgraded = "goalkeeperRed";
		}
			
		if(level == 7 && goalkeeperUpgraded != "goalkeeperBlack")
		{
			goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex", goalkeeperBlack);
			goalkeeperUpgraded = "goalkeeperBlack";
		}
		
		Time.timeScale = 1;
		startTime = Time.time;
		scoreData = string.Empty;

		gamePaused = false;
		timer = Time.time + Settings.tournament_timer;
		lastTimeLeft = 1000;
		Timer();
		// secTimer must be written before ResetBall, which reloads timer from it when introOn is
		// already false.
		secTimer = secFloat(timer);
		
		gameBoardObj.SetActiveRecursively(true);
		ResetBall();
		introAnim();
	}

    /// <summary>
    /// Loads the prefab, stands it at y=0 facing the ball, and records it so ResetBall can destroy
    /// it.
    /// </summary>
    void CreateFootballer(Vector3 pos)
	{
        GameObject temp = (GameObject)Instantiate(Resources.Load("Footballer"));
        temp.name = "Footballer";
        temp.transform.position = new Vector3(pos.x, 0, pos.z);
        temp.transform.LookAt(ball.transform);
        footballers.Add(temp);
    }
	
	/// <summary>
	/// Called by Invoke 1.1 seconds after a shot; -1 means a miss.
	/// </summary>
	public void ShootEndOutside()
	{
		ShootEnd(-1);
	}

    /// <summary>
    /// The sec argument is -1 for a miss; otherwise it is the goal value. Only the first call per
    /// shot counts. On TIME ATTACK a goal scores 10 at sec 0, or sec·30·level, for example 2·30·3 =
    /// 180. This is multiplied by carpan when x2 was hit, and timer grows by sec.
    /// </summary>
    public void ShootEnd(int sec)
	{
		string text = string.Empty;
		
		if(shootEnded == true)
		{
			return;
		}
		
		shootEnded = true;
		Color color;
		
		if(currentBoard == "TIME ATTACK")
		{
			if(sec > -1)
			{
				int addedSeconds = sec;
				
				// The extra 3 for a saniye hit changes only the message text and colour here.
				if(saniye.GetComponent<saniyeScript>().hit == true)
				{
					addedSeconds = addedSeconds + 3;
				}
				
				if(addedSeconds == 0)
				{
					text = "GOAL!";
				}
				if(addedSeconds == 1)
				{
					text = "+1 SEC";
				}
				if(addedSeconds == 2)
				{
					text = "+2 SECS";
				}
				if(addedSeconds >= 3)
				{
					text = "+" + addedSeconds + " SECS";
				}
				
				int skor = 10;
				if(sec > 0)
				{
					skor = Mathf.RoundToInt((float)sec * 30 * getLevel());
				}
				
				if(x2.GetComponent<x2Script>().hit == true)
				{
					skor = skor * x2.GetComponent<x2Script>().carpan;	
				}

				AddScore(skor);
				goalCounter++;
				
				isGoal = true;
				cosku = true;
				timer = unSecFloat(secTimer) + sec;
				secTimer = secFloat(timer);
				
				if(addedSeconds >= 3)
				{
					color = new Color(0f, 0.95f, 0f, 1f);
				}
				else
				{
					color = new Color(1f, 1f, 1f, 1f);
				}
				
				int eventTime = (int)(Time.time - startTime);
				int secondsLeft = (int)(timer - Time.time);
				int totalScore = getScore();
				
				// A log entry reads elapsed:remaining:total, for example "12:47:380-".
				scoreData = scoreData + eventTime + ":" + secondsLeft + ":" + totalScore + "-";
			}
			else
			{
				text = "MISS!!";
				audio.PlayOneShot(missSound);
				color = new Color(0.95f, 0f, 0f, 1f);
			}
		}
		else if(currentBoard == "TOURNAMENT")
		{
			if(sec > -1)
			{
				int skor = 10;
				if(sec > 0)
				{
					// Tournament goals have no level factor: sec·30, or 10 at sec 0.
					skor = Mathf.RoundToInt((float)sec * 30);
				}
				
				if(x2.GetComponent<x2Script>().hit == true)
				{
					skor = skor * x2.GetComponent<x2Script>().carpan;	
				}

				text = skor.ToString();

				AddScore(skor);
				goalCounter++;
				
				isGoal = true;
				cosku = true;

				if(sec > 0)
				{
					color = new Color(0f, 0.95f, 0f, 1f);
				}
				else
				{
					color = new Color(1f, 1f, 1f, 1f);
				}

				int eventTime = (int)(Time.time - startTime);
				int secondsLeft = (int)(timer - Time.time);
				int totalScore = getScore();
				
				scoreData = scoreData + eventTime + ":" + secondsLeft + ":" + totalScore + "-";
			}
			else
			{
				text = "MISS!!";
				audio.PlayOneShot(missSound);
				color = new Color(0.95f, 0f, 0f, 1f);
			}
		}
		else if(currentBoard == "TARGET")
		{
			// On TARGET, sec is the points themselves and 0 counts as a miss. goalCounter is
			// untouched, so this board never levels up.
			if(sec > 0)
			{
				text = sec.ToString();

				AddScore(sec);

				isGoal = true;
				cosku = true;

				color = new Color(0f, 0.95f, 0f, 1f);
				
				int eventTime = (int)(Time.time - startTime);
				int secondsLeft = (int)(timer - Time.time);
				int totalScore = getScore();
				
				scoreData = scoreData + eventTime + ":" + secondsLeft + ":" + totalScore + "-";
			}
			else
			{
				text = "MISS!!";
				audio.PlayOneShot(missSound);
				color = new Color(0.95f, 0f, 0f, 1f);
			}
		}
		else
		{
			if(sec > -1)
			{
				// The message shows the formula, for example "60x3" for sec 2 at level 3.
				if(sec == 0)
				{
					text = "10";
				}
				
				if(sec == 1)
				{
					text = "30x" + level;
				}
				
				if(sec == 2)
				{
					text = "60x" + level;
				}
				
				if(sec == 3)
				{
					text = "90x" + level;
				}
				
				int skor = 10;
				if(sec > 0)
				{
					skor = Mathf.RoundToInt((float)sec * 30 * getLevel());
				}
				
				if(x2.GetComponent<x2Script>().hit == true)
				{
					skor = skor * x2.GetComponent<x2Script>().carpan;	
					text = text + "x" + x2.GetComponent<x2Script>().carpan.ToString();
				}
				
				AddScore(skor);
				goalCounter++;
				
				isGoal = true;
				cosku = true;
				// Integer division: a 10-point goal at any level stays white, and sec 1 or more
				// turns green.
				if((skor / level) >= 30)
				{
					color = new Color(0f, 0.95f, 0f, 1f);
				}
				else
				{
					color = new Color(1f, 1f, 1f, 1f);
				}
				
				// Entries here log balls left and total score instead of times.
				scoreData = scoreData + ballCounter + ":" + getScore() + "-";
			}
			else
			{
				text = "MISS!!";
				color = new Color(0.95f, 0f, 0f, 1f);
				audio.PlayOneShot(missSound);
			}
		}
		
		// The message animation plays only when text was set.
		if(text != string.Empty)
		{
			messageText.GetComponent<TextMesh>().text = text;
			messageText.animation.Play("message_anim");
			messageText.renderer.material.color = color;
		}
	}

	public int getScore() {
		return unSecInt(secScore);
	}

	/// <summary>
	/// Stores the Base64 of the UTF-8 decimal text; unSecInt reverses it.
	/// </summary>
	public string secInt(int val) {
		byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(val.ToString());
		return Convert.ToBase64String(encbuff);
	}
	
	/// <summary>
	/// Uses the current culture's number format, which unSecFloat parses with the same culture.
	/// </summary>
	public string secFloat(float val) {
		byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(val.ToString());
		return Convert.ToBase64String(encbuff);
	}
	
	/// <summary>
	/// Convert.FromBase64String throws on null, so each sec field must be written before its first
	/// read. Start writes secScore and secLevel first for that reason.
	/// </summary>
	public int unSecInt(string sec) {
		byte[] decbuff = Convert.FromBase64String(sec);
		return int.Parse(System.Text.Encoding.UTF8.GetString(decbuff));
	}
	
	public float unSecFloat(string sec) {
		byte[] decbuff = Convert.FromBase64String(sec);
		return float.Parse(System.Text.Encoding.UTF8.GetString(decbuff));
	}
	
	/// <summary>
	/// Adds to the decoded stored score and rewrites both copies. It updates the per-board high
	/// score except in tournaments and for a second duel player.
	/// </summary>
	void AddScore(int newScore) {
		score = unSecInt(secScore);
		
		score += newScore;
		
		secScore = secInt(score);
		
		leftPanel.transform.Find("score").GetComponent<UILabel>().text = string.Format("{0:00000}", score);
		
		if(currentBoard != "TOURNAMENT")
		{
			if(DuelInfo.game_id == 0 || DuelInfo.player_type != DuelInfo.Player_Type.secondPlayer)
			{
				if(score > PlayerPrefs.GetInt(currentBoard + "_HighScore", 0))
				{
					PlayerPrefs.SetInt(currentBoard + "_HighScore", score);
					leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = string.Format("{0:00000}", score);
				}
			}
		}
	}
	
	/// <summary>
	/// Duel games post the score with scoreData. A second player's tie counts as a loss (&lt;=).
	/// game_id is then zeroed, so later code treats the session as a normal game. A tournament only
	/// pauses, and the round is won when the score reaches the cumulative target.
	/// </summary>
	void GameOver()
	{
		gameBoardObj.SetActiveRecursively(false);
		audio.PlayOneShot(dudukSon);
		
		if(DuelInfo.game_id > 0)
		{
			gameEnded = true;
			duelRoot.SetActiveRecursively(true);
			
			if(DuelInfo.player_type == DuelInfo.Player_Type.firstPlayer)
			{
				duelFirstPlayer.transform.localPosition = Vector3.zero;
				duelSecondPlayer.transform.localPosition = new Vector3(-900,0,0);
				labelDuelScore.GetComponent<UILabel>().text = getScore().ToString();
				WWWForm formData = new WWWForm();
				formData.AddField ("data", scoreData);
				WWW www = new WWW(DuelMainScript.generateDuelURL("cmd=save_score&score=" + getScore().ToString()), formData);
				StartCoroutine(WaitForDuelScoreSubmit(www));
			}
			else
			{
				duelFirstPlayer.transform.localPosition = new Vector3(-900,0,0);
				duelSecondPlayer.transform.localPosition = Vector3.zero;
				
				labelFirstScore.GetComponent<UILabel>().text = getScore().ToString();
				labelSecondScore.GetComponent<UILabel>().text = DuelInfo.opponent_score.ToString();
				
				if(getScore() <= DuelInfo.opponent_score)
				{
					labelWinner.GetComponent<UILabel>().color = new Color(0.9f,0,0);
					duelEarnedCoins.GetComponent<UILabel>().text = "-" + DuelInfo.last_bet + " coins";
					labelWinner.GetComponent<UILabel>().text = "YOU LOST!";
				}
				else
				{
					duelEarnedCoins.GetComponent<UILabel>().text = "+" + DuelInfo.last_bet + " coins";
				}
				
				WWWForm formData = new WWWForm();
				formData.AddField ("data", scoreData);
				WWW www = new WWW(DuelMainScript.generateDuelURL("cmd=save_join_score&score=" + getScore().ToString()), formData);
				StartCoroutine( WaitForJoinScoreSubmit(www));
			}
			
			DuelInfo.game_id = 0;
		}
		else if(currentBoard == "TOURNAMENT")
		{
			gamePaused = true;
			
			if(getScore() >= currentTarget())
			{
				// Passes the next level's cumulative target so the win screen can show it.
				tournamentScreen.showWin(level, getScore(), levelTarget(level+1));
			}
			else
			{
				int bestScore = PlayerPrefs.GetInt(currentBoard + "_HighScore",0);
				bool yeniOlcum = false;
				
				if(bestScore < getScore())
				{
					yeniOlcum = true;
					bestScore = getScore();
					PlayerPrefs.SetInt(currentBoard + "_HighScore", bestScore);
				}
				
				tournamentScreen.showLose(level,getScore(),bestScore,yeniOlcum);
			}
		}
		else
		{
			gameEnded = true;
			gameOverObj.SetActiveRecursively(true);
			GameObject.Find("player_score").GetComponent<UILabel>().text = "" + score;
			GameObject.Find("high_score").GetComponent<UILabel>().text = "" + PlayerPrefs.GetInt(currentBoard + "_HighScore", 0);
			
			if(!Settings.proVersion) Interstitials.showAd();
		}
	}

	/// <summary>
	/// Runs when the message box closes and unsubscribes itself so it fires once. When sharing is
	/// on, the Duel scene loads only after the share request completes.
	/// </summary>
	private void returntoDuelMenu()
	{
		Loading.goster(duelAnchor);		
		MesajKutusu.mesajKapandi -= returntoDuelMenu;
		
		if(shareOnFacebook == 1)
		{
			WWW www = new WWW(DuelMainScript.generateDuelURL("cmd=share_win"));
			StartCoroutine(WaitForShareWin(www));
		}
		else
		{
			Application.LoadLevelAsync("Duel");
		}
	}
	
	/// <summary>
	/// Loads the scene whatever the request's outcome.
	/// </summary>
	IEnumerator WaitForShareWin(WWW www)
	{
		yield return www;
		Application.LoadLevelAsync("Duel");
	}
			
	/// <summary>
	/// Resends the same score and log, and unsubscribes so each dialog close triggers one retry.
	/// </summary>
	private void retryJoinScoreSubmit() 
	{
		WWWForm formData = new WWWForm();
		formData.AddField ("data", scoreData);
		WWW www = new WWW(DuelMainScript.generateDuelURL("cmd=save_join_score&score=" + getScore().ToString()), formData);
		StartCoroutine(WaitForJoinScoreSubmit(www));
		MesajKutusu.mesajKapandi -= retryJoinScoreSubmit;
	}
	
	private void retryDuelScoreSubmit() 
	{
		WWWForm formData = new WWWForm();
		formData.AddField ("data", scoreData);
		WWW www = new WWW(DuelMainScript.generateDuelURL("cmd=save_score&score=" + getScore().ToString()), formData);
		StartCoroutine(WaitForDuelScoreSubmit(www));
		MesajKutusu.mesajKapandi -= retryDuelScoreSubmit;
	}
	
	/// <summary>
	/// A JSON object with "error" shows it and returns to the duel menu when closed. "success"
	/// reveals the saved panel and takes the new coin total from the "new_coins" string. Any other
	/// reply, or a transport error, offers a retry.
	/// </summary>
	IEnumerator WaitForJoinScoreSubmit(WWW www)
	{
		yield return www;
		
		object sonuc = OldPrime31.Json.jsonDecode(www.text);
		
		if (www.error == null && sonuc is Hashtable)
		{
			if(((Hashtable)sonuc).ContainsKey("error"))
			{
				MesajKutusu.mesajKapandi += returntoDuelMenu;
				MesajKutusu.olustur("Error", (string)(((Hashtable)sonuc)["error"]), duelAnchor, "OK");
	        }
			else if(((Hashtable)sonuc).ContainsKey("success"))
			{
				duelSecondPlayerSaved.transform.localPosition = Vector3.zero;
				duelSecondPlayerSaving.transform.localPosition = new Vector3(-900,0,0);
				DuelInfo.coins = double.Parse((string)(((Hashtable)sonuc)["new_coins"]));
			}
			else
			{
				MesajKutusu.mesajKapandi += retryJoinScoreSubmit;
				MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection", duelAnchor, "TRY AGAIN");
			}
    	}
		else
		{
			MesajKutusu.mesajKapandi += retryJoinScoreSubmit;
			MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection", duelAnchor, "TRY AGAIN");
		}
	}
	
	/// <summary>
	/// Same handling as the join submission, except that the success text from the reply is shown
	/// in labelduelSuccess.
	/// </summary>
	IEnumerator WaitForDuelScoreSubmit(WWW www)
	{
		yield return www;
		
		object sonuc = OldPrime31.Json.jsonDecode(www.text);
		
		if (www.error == null && sonuc is Hashtable)
		{
	        if(((Hashtable)sonuc).ContainsKey("error"))
			{
				MesajKutusu.mesajKapandi += returntoDuelMenu;
				MesajKutusu.olustur("Error", (string)(((Hashtable)sonuc)["error"]), duelAnchor);
	        }
			else if(((Hashtable)sonuc).ContainsKey("success"))
			{
				duelSuccess.transform.localPosition = Vector3.zero;
				labelduelSuccess.GetComponent<UILabel>().text = (string)(((Hashtable)sonuc)["success"]);
				duelSaving.transform.localPosition = new Vector3(-1800,0,0);
				DuelInfo.coins = double.Parse((string)(((Hashtable)sonuc)["new_coins"]));	
			}
			else
			{
				MesajKutusu.mesajKapandi += retryDuelScoreSubmit;
				MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection", duelAnchor, "TRY AGAIN");
			}
    	}
		else
		{
			MesajKutusu.mesajKapandi += retryDuelScoreSubmit;
			MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection", duelAnchor, "TRY AGAIN");
		}
	}
	
	/// <summary>
	/// Shows the loading indicator and then loads the Duel scene synchronously.
	/// </summary>
	private void duel_ok_clicked()
	{
		Loading.goster(duelAnchor);
		Application.LoadLevel("Duel");
	}
	
	/// <summary>
	/// Pending Invokes from an interrupted shot are cancelled first, so they cannot fire into the
	/// new game.
	/// </summary>
	public void Replay()
	{
		CancelInvoke("calculateShoot");
		CancelInvoke("ResetBall");
		CancelInvoke("ShootEndOutside");
		
		Time.timeScale = 1;
		startTime = Time.time;
		scoreData = string.Empty;
		
		level = 1;
		score = 0;
		goalCounter = 0;
		
		// Both copies must be reset together, because later increments start from the stored text.
		secLevel = secInt(level);
		secScore = secInt(score);
		
		gameEnded = false;
		gamePaused = false;
		leftPanel.transform.Find("score").GetComponent<UILabel>().text = string.Format("{0:00000}", 0);
		
		if(currentBoard == "TOURNAMENT")
		{
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = currentTarget().ToString();
		}
		else
		{
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = string.Format("{0:00000}", PlayerPrefs.GetInt(currentBoard + "_HighScore", 0));
		}
		
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}", level);
		
		gamePauseObj.SetActiveRecursively(false);
		gameOverObj.SetActiveRecursively(false);
		gameBoardObj.SetActiveRecursively(true);
		goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex", goalkeeperBlue);
		goalkeeperUpgraded = string.Empty;
		
		// Timed boards restart the clock and return the moving target to its base hiz of 0.002 and
		// boyut of 2. secTimer is written before ResetBall reads it.
		if(currentBoard == "TIME ATTACK")
		{
			timer = Time.time + Settings.time_attack_timer;
			lastTimeLeft = 1000;
			Timer();
			
			secTimer = secFloat(timer);
			target.GetComponent<GoalTarget>().hiz = 0.002f;
			target.GetComponent<GoalTarget>().changePos = false;
			target.GetComponent<GoalTarget>().boyut = 2;
		}
		else if(currentBoard == "TOURNAMENT")
		{
			timer = Time.time + Settings.tournament_timer;
			lastTimeLeft = 1000;
			Timer();
			
			secTimer = secFloat(timer);
			target.GetComponent<GoalTarget>().hiz = 0.002f;
			target.GetComponent<GoalTarget>().changePos = false;
			target.GetComponent<GoalTarget>().boyut = 2;
		}
		else if(currentBoard == "ONE BALL")
		{
			ballCounter = 2;
			
			secBallCounter = secInt(ballCounter);
			
			timeLeft.text = string.Format("{0:00}", ballCounter);
		}
		else if(currentBoard == "TARGET")
		{
			TargetManager.init();
			ballCounter = 4;
			
			secBallCounter = secInt(ballCounter);
			timeLeft.text = string.Format("{0:00}", ballCounter);
		}
		else
		{
			ballCounter = 13;
			
			secBallCounter = secInt(ballCounter);
			timeLeft.text = string.Format("{0:00}", ballCounter);
		}
		
		ResetBall();
		introAnim();
	}
	
	/// <summary>
	/// Toggles pause. A timeScale of 0 stops Time.time, so the countdown freezes with the game.
	/// </summary>
	public void Pause()
	{
		gamePaused = !gamePaused;

		if(gamePaused == true)
		{
			Time.timeScale = 0;
			gamePauseObj.SetActiveRecursively(true);
			gameBoardObj.SetActiveRecursively(false);
		}
		else
		{
			gamePauseObj.SetActiveRecursively(false);
			gameBoardObj.SetActiveRecursively(true);
			Time.timeScale = 1f;
		}
	}
	
	/// <summary>
	/// An empty name leaves any stored name unchanged.
	/// </summary>
	public void EnterPlayerName(string name)
	{
		if(name != string.Empty)
		{
			PlayerPrefs.SetString("PlayerName", name);
		}
	}
}
