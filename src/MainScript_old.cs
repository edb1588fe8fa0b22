/*
 * Runs a flick-to-shoot football round as a Unity component. Start reads the board name saved in
 * PlayerPrefs and sets either a countdown (TIME ATTACK, TOURNAMENT) or a ball allowance; ResetBall
 * then places the ball, and introAnim plays the intro until introTamamlandi clears introOn. Update
 * reads the first touch: a swipe that starts in the bottom third of the screen and crosses above
 * it calls Shoot, which launches the rigidbody and uses Invoke to schedule calculateShoot,
 * ShootEndOutside and ResetBall. Later drags move hedef, which FixedUpdate pulls the ball toward
 * and uses to pick a goalkeeper clip. ShootEnd scores once per ball, and GameOver then either
 * posts a duel score, shows the tournament result or shows the game-over panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using Prime31;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MainScript_old : MonoBehaviour 
{
	//objeler
	public GameObject mainContainer,container,ball, camContainer, goalKeeper, ballWall;
	/// <summary>
	/// Shows the countdown as mm:ss on the timed boards, or the two-digit balls-left count on the
	/// other boards.
	/// </summary>
	public UILabel timeLeft;
	public GameObject goalPost;
	public TournamentScreen tournamentScreen;
	
	//hedef noktası
	public Transform containerTarget, ballTarget, ballStart, camTarget;
	
	public GameObject target ;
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
	public Texture goalkeeperBlue,goalkeeperRed,goalkeeperBlack;
	public GameObject iconPlus;
	public GameObject iconCross;	
	
	//kontrol işlemleri için kullanılacak
	public bool cosku = false;
	/// <summary>
	/// Set by ShootEnd on a scoring shot. ResetBall reads it before clearing it, so a scored ball
	/// does not use up the ball allowance.
	/// </summary>
	public bool isGoal = false;
	/// <summary>
	/// Starts true, so ShootEnd does nothing until ResetBall (called from Start) sets it to false.
	/// ShootEnd sets it back to true, so only the first ShootEnd or ShootEndOutside call for each
	/// ball has any effect.
	/// </summary>
	public bool shootEnded = true;
	public bool gameEnded = false;
	public bool gamePaused = false;
	
	/// <summary>
	/// Read once in Start from the PlayerPrefs key CurrentBoard, defaulting to TARGET. Every mode
	/// branch in this class compares against these literal strings.
	/// </summary>
	string currentBoard;
	
	/// <summary>
	/// Set by Shoot and cleared when the touch ends or the ball resets. It stops a second Shoot
	/// during the same swipe.
	/// </summary>
	private bool isFlicked = false;
	/// <summary>
	/// True from Shoot until ResetBall. While it is set, drags steer hedef instead of arming a new
	/// flick, and Timer postpones GameOver.
	/// </summary>
	private bool isOnAir = false;
	/// <summary>
	/// Armed only when a touch begins in the bottom third of the screen while the ball is on the
	/// ground.
	/// </summary>
	private bool ballReady = false;
	
	/// <summary>
	/// Set when a touch starts above the bottom third while the ball is grounded. Update ignores
	/// all moves of such a touch.
	/// </summary>
	private bool viewMode = false;
	
	private Vector3 falso;
	
	private Vector2 screenSize;
	
    /// <summary>
    /// Predicted seconds-to-arrival below which FixedUpdate starts the keeper clip. Shoot
    /// recomputes it for each shot and clamps it to 0.3..0.5.
    /// </summary>
    private float tepkiSuresi = 0.5f;
	
	private string goalkeeperUpgraded;
	
	private bool goalkeeperEnabled = true;
	
	private Quaternion goalAngle;
	
	/// <summary>
	/// Makes calculateShoot run once per ball, even though both the delayed Invoke and the touch
	/// release call it.
	/// </summary>
	private bool shootCalculated = false;
	
	/// <summary>
	/// Enables FixedUpdate's steering and keeper logic. Only calculateShoot sets it, and ResetBall
	/// clears it.
	/// </summary>
	public bool yonBaslat = false;
	
	private float lastTouchY = 0f;
	/// <summary>
	/// Signed angle of the whole flick from the horizontal, set in Shoot. In-air steering measures
	/// later drags against it.
	/// </summary>
	private float firstAngle;
	/// <summary>
	/// Absolute Time.time at which a timed board runs out.
	/// </summary>
	private float timer;
	
	/// <summary>
	/// Ensures the keeper plays at most one dive clip per ball.
	/// </summary>
	private bool keeperCalculated;
	
	/// <summary>
	/// goalCounter counts goals since the last level-up. ResetBall raises the level once it exceeds
	/// 9.
	/// </summary>
	private int ballCounter , goalCounter;
	public int level = 1;	
	public int score = 0;	

	public	List<GameObject> footballers;
	
	/// <summary>
	/// Holds at most the three most recent touch deltas of the current swipe. Shoot sums and drains
	/// them.
	/// </summary>
	private Queue<Dictionary<string,float>> lastMoves = new Queue<Dictionary<string, float>>();
	
	/// <summary>
	/// Each goal appends a record ending in "-", either "elapsed:secondsLeft:total" or
	/// "ballCounter:total" depending on the board. The whole string is posted as the form field
	/// "data" with a duel score.
	/// </summary>
	public string scoreData;
	
	/// <summary>
	/// Starts true, so Update ignores input, and ResetBall skips restoring the timer, until
	/// introTamamlandi runs.
	/// </summary>
	public bool introOn = true;
	public float startTime;
	public GameObject introPanel;
	/// <summary>
	/// Starts at 1000 so the first Timer call always redraws the label. Replay and
	/// IncreaseTournamentLevel reset it for the same reason.
	/// </summary>
	private float lastTimeLeft = 1000f;

	public Camera screenshotCamera;
	public RenderTexture screenshotTexture;
	public GameObject facebookShareButton;

	private Vector2 lastMouse;
	/// <summary>
	/// 1 or 0, persisted under the key shareOnFacebook. Defaults to 1 when nothing is saved.
	/// </summary>
	private int shareOnFacebook;
	public UICheckbox checkboxShareOnFacebook;

	/// <summary>
	/// Called at the end of every shot from ShootEnd. It renders one frame with the screenshot
	/// camera and shows the share button.
	/// </summary>
	void TakeScreenShot()
	{
		StartCoroutine(TakeScreenshotRoutine());
		facebookShareButton.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// The camera is enabled for exactly one frame, so it renders once and then stays idle.
	/// </summary>
	IEnumerator TakeScreenshotRoutine()
	{
		screenshotCamera.enabled = true;
		yield return 0;
		screenshotCamera.enabled = false;
		yield return 0;
	}

	/// <summary>
	/// Each call moves one step forward: log in if there is no session, then ask for publish
	/// permissions if "user_photos" is missing, and only then upload the image.
	/// </summary>
	public void ShareScreenshot()
	{
		Debug.Log("save");
		if( !FacebookCombo.isSessionValid() )
		{
			FacebookCombo.loginWithReadPermissions( Settings.facebookPermissions );
		}
		else if( !FacebookCombo.getSessionPermissions().Contains( "user_photos" ) )
		{
			FacebookCombo.reauthorizeWithPublishPermissions( Settings.facebookPermissions, FacebookSessionDefaultAudience.Everyone );
		}
		else
		{
			StartCoroutine( SaveScreenshotRoutine() );
		}
	}
	
	/// <summary>
	/// ReadPixels copies from RenderTexture.active, so screenshotTexture must be made active first.
	/// The active texture is set back to null afterwards.
	/// </summary>
	IEnumerator SaveScreenshotRoutine()
	{
		Loading.goster(duelAnchor);
		int width = screenshotTexture.width;
		int height = screenshotTexture.height;
		RenderTexture.active = screenshotTexture;

		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		// The upload runs asynchronously. screenShareCompleted hides the loading indicator shown
		// above and reports the outcome.
		Facebook.instance.postImage( bytes, "Download Flick Shoot:\n http://short-link.example/app", screenShareCompleted );
		
		RenderTexture.active = null; // added to avoid errors 
		yield return 0;
	}
	
	void screenShareCompleted( string error, object result )
	{
		Loading.gizle();
		if( error != null )
		{
			MesajKutusu.olustur("Error",error,null,"OK");
		}
		else
		{
			MesajKutusu.olustur("Facebook Share","Goal screenshot has been shared on facebook!",null,"OK");
		}

	}

	private Transform _hedefTransform;
	private Transform _hedef2Transform;

	private Rigidbody _ballRigidBody;

	// Use this for initialization
	void Start () 
	{
		// Caches the transforms and rigidbody that FixedUpdate reads on every physics step.
		_hedefTransform = hedef.transform;
		_hedef2Transform = hedef2.transform;
		_ballRigidBody = ball.rigidbody;

		startTime = Time.time;
		scoreData = string.Empty;

		// The checkbox starts ticked unless the player has turned sharing off before.
		shareOnFacebook = PlayerPrefs.GetInt( "shareOnFacebook", 1 );
		checkboxShareOnFacebook.isChecked = shareOnFacebook == 1;

		goalCounter = 0;

		// Seeds the Base64 mirrors. Every later read of score or level goes through unSecInt,
		// which fails on a null string, so this must come before any AddScore or getLevel.
		secScore = secInt(score);
		secLevel = secInt(level);
		
		Application.targetFrameRate = 0;
		// Undoes a zero time scale that Pause may have left behind.
		Time.timeScale = 1f;
		
		// The crowd is only loaded on screens taller than 480 pixels.
		if(Screen.height > 480){
			GameObject seyirciler = (GameObject)Instantiate(Resources.Load("Seyirciler"), new Vector3(0,0,50.0f), Quaternion.identity);
			seyirciler.AddComponent<CombineChildren>();
		}
		
		if(!Settings.proVersion){
			Instantiate(Resources.Load("AdMobBanner"));
			Interstitials.cacheAd();
		}
		
		
		currentBoard = PlayerPrefs.GetString("CurrentBoard","TARGET");

		// The Timer call here draws the label at once. introTamamlandi later restarts the timer
		// when the intro ends, so intro time is not counted.
		if (currentBoard == "TIME ATTACK") {
			rightPanel.transform.Find("time_label").GetComponent<UILabel> ().text = "Time Left";
			target.GetComponent<MeshRenderer> ().enabled = true;
			if (DuelInfo.game_id > 0) {
				if(DuelInfo.game_mode=="timeattack10"){
					timer = Time.time + 10;
				}else{//timeattack 60
					timer = Time.time + 60;
				}
			} else {
				timer = Time.time + Settings.time_attack_timer;
			}
			Timer();
		} else if (currentBoard == "TOURNAMENT") {
			rightPanel.transform.Find("time_label").GetComponent<UILabel> ().text = "Time Left";
			target.GetComponent<MeshRenderer> ().enabled = true;
			timer = Time.time + Settings.tournament_timer;
			Timer();
		} else {//arcade, one ball, target, wall, gp
			// Every count is one higher than the balls actually played, because the ResetBall at
			// the end of Start already subtracts one on the ball-counting boards. For example, ONE
			// BALL's 2 shows as 01.
			if(DuelInfo.game_id>0){
				if(DuelInfo.game_mode=="arcade1"){
					ballCounter = 2;
				}else{
					ballCounter = 11;
				}
			}else{
			if (currentBoard == "ONE BALL") {//only one ball
				ballCounter = 2;
			} else if(currentBoard == "TARGET"){
				ballCounter = 4;
			} else {//arcade mode
				ballCounter = 13;
			}}
			
			secBallCounter = secInt(ballCounter);
			timeLeft.text = string.Format ("{0:00}", ballCounter);
			
			rightPanel.transform.Find("time_label").transform.GetComponent<UILabel> ().text = "Ball Left";
			target.GetComponent<MeshRenderer> ().enabled = false;
		}
		
		// The TARGET board plays without a keeper, and FixedUpdate skips the dive logic for it.
		if(currentBoard == "TARGET"){
			goalKeeper.SetActiveRecursively(false);
			TargetManager.init();
			goalkeeperEnabled = false;
		}
		
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		
		// Side panels are placed at ±960·ratio/2. On a 16:9 screen this puts them at about ±853.3.
		float screenRatio = screenSize.x/screenSize.y;
		if(Settings.proVersion){
			leftPanel.transform.parent.localPosition = new Vector3(0,94.0f,177.0f);
		}else{
			leftPanel.transform.parent.localPosition = new Vector3(0,0,177.0f);
		}
		
		leftPanel.transform.localPosition = new Vector3(-(960.0f*screenRatio)/2.0f,leftPanel.transform.localPosition.y , leftPanel.transform.localPosition.z);
		rightPanel.transform.localPosition = new Vector3((960.0f*screenRatio)/2.0f,rightPanel.transform.localPosition.y , rightPanel.transform.localPosition.z);
		
		// A duel's second player sees their own name and the opponent's score to beat, instead of
		// the high score.
		if (DuelInfo.game_id > 0 && DuelInfo.player_type == DuelInfo.Player_Type.secondPlayer)
		{
			leftPanel.transform.Find("score_label").GetComponent<UILabel>().text = DuelInfo.user_name;
			leftPanel.transform.Find("hscore_label").GetComponent<UILabel>().text = DuelInfo.opponent_name;
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = DuelInfo.opponent_score.ToString();
		}else if(currentBoard == "TOURNAMENT"){
			leftPanel.transform.Find("hscore_label").GetComponent<UILabel>().text = "Target";
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = currentTarget().ToString();
		}else{
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text =  string.Format("{0:00000}", PlayerPrefs.GetInt(currentBoard+"_HighScore",0));
		}
		
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}", level);
		
		
		// ResetBall runs while introOn is still true, so it does not read secTimer, which
		// introTamamlandi has not yet set.
		ResetBall();
		
		introAnim();
	}
	
	/// <summary>
	/// Sums, for each level i from 1 to forLevel, 400 plus (i-1)*50 capped at 400. Level 1 gives
	/// 400, level 2 gives 850 and level 3 gives 1350. From level 9 onward each level adds 800. The
	/// total is cumulative, matching a score that carries over between tournament levels.
	/// </summary>
	public int levelTarget(int forLevel)
	{
		int toReturn = 0;
		int stepTarget=0;
		for(int i=1;i<=forLevel ; i++)
		{
			toReturn +=400;
			stepTarget = (i-1)*50;
			if(stepTarget > 400){
				stepTarget = 400;
			}
			toReturn +=stepTarget;
		}
		return toReturn;
	}
	public int currentTarget(){
		return levelTarget(level);
	}
	
	/// <summary>
	/// Restarts the countdown from the end of the intro and stores it in secTimer. In a duel, any
	/// game mode other than timeattack10 gets 60 seconds.
	/// </summary>
	public void introTamamlandi(){
		introOn = false;
		if (DuelInfo.game_id>0) {
			if(DuelInfo.game_mode=="timeattack10"){
				timer = Time.time + 10;
			}else{//timeattack 60
				timer = Time.time + 60;
			}
		} else if(currentBoard=="TOURNAMENT"){
			timer = Time.time + Settings.tournament_timer;
		}else{
			timer = Time.time + Settings.time_attack_timer;
		}
		secTimer = secFloat(timer);
	}
	
	/// <summary>
	/// The camera tween and the intro clip use the same speed factor, so the 4-second camera move
	/// takes about 2.67 s.
	/// </summary>
	private void introAnim(){
		introOn = true;
		
		const float speed = 1.5f;
		
		// Kills any camera tween still running, so a replay does not stack two intro moves.
		HOTween.Kill(Camera.mainCamera.transform);
		
		
		HOTween.From(Camera.mainCamera.transform,(4.0f)/speed,new TweenParms().Prop("position",new PlugVector3Y(5,EaseType.EaseOutSine,false)));
		
		introPanel.animation.Stop();
		introPanel.animation["intro"].speed = speed;
		introPanel.animation.Play("intro");
	}
	
	
	
	
	/// <summary>
	/// Maps the release height to hedef's y. A release at one third of the screen gives 0, and one
	/// at the top gives about 4.04. For example, with a 960-pixel screen, a touch at 640 gives
	/// (640-320)/633.6 ≈ 0.505, so y ≈ 2.02.
	/// </summary>
	private void calculateShoot()
	{
		if(shootCalculated){return;}
		
		float oran = (lastTouchY - screenSize.y/3.0f)/(screenSize.y*0.66f);
		
		hedef.transform.position = new Vector3(hedef.transform.position.x, oran*4.0f, hedef.transform.position.z);
		
		shootCalculated = true;
		yonBaslat = true;
	}
	
	/// <summary>
	/// Both bounds are inclusive. That is why values on a shared edge in calculateKeeperAnimation
	/// fall into the band checked first.
	/// </summary>
	private bool Range(float rValue, float rMin, float rMax){
		if(rValue>=rMin && rValue <= rMax){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Pause toggles its state, so it is only called when the game is not already paused or over.
	/// </summary>
	private void OnApplicationPause(bool kapandi){
		if(kapandi && !gamePaused && !gameEnded){
			Pause();
		}
	}

	void ShareFacebookChanged( bool selected )
	{
		shareOnFacebook = selected ? 1 : 0;
		PlayerPrefs.SetInt( "shareOnFacebook", shareOnFacebook );
	}

	/// <summary>
	/// Chooses a clip name from the predicted crossing point. |x| ≤ 0.5 is the centre, up to 1.7 is
	/// near, up to 10 is far and up to 300 is the look clip. Negative x selects the _sag names and
	/// positive x the _sol names. Beyond ±300 the result is an empty string. For example, (-1.0,
	/// 1.2) gives yakin_90_sag.
	/// </summary>
	private string calculateKeeperAnimation(Vector2 konum){
		string toReturn = string.Empty;
		if(Range(konum.x,-0.5f,0.5f)){
			if(konum.y > 1.5f){
				toReturn  = "yukari";
			}else if(konum.y > 0.65f){
				toReturn  = "one";
			}else {
				toReturn  = "asagi";
			}
		}else if(Range(konum.x,-1.7f,-0.5f)){
			if(konum.y < 1.0f){
				toReturn  = "yakin_sag";
			}else{
				toReturn  = "yakin_90_sag";
			}
		}else if(Range(konum.x,0.5f,1.7f)){
			if(konum.y < 1.0f){
				toReturn  = "yakin_sol";
			}else{
				toReturn  = "yakin_90_sol";
			}
		}else if(Range(konum.x,-10.0f,-1.7f)){
			if(konum.y > 1.5f){
				toReturn  = "uzak_90_sag";
			}else if(konum.y > 0.65f){
				toReturn  = "uzak_sag";
			}else if(konum.x > -2.3f){
				toReturn  = "orta_sag";
			}else{
				toReturn  = "uzak_sag";
			}
		}else if(Range(konum.x,1.7f,10.0f)){
			if(konum.y > 1.5f){
				toReturn  = "uzak_90_sol";
			}else if(konum.y > 0.65f){
				toReturn  = "uzak_sol";
			}else if(konum.x < 2.3f){
				toReturn  = "orta_sol";
			}else{
				toReturn  = "uzak_sol";
			}
		}else if(Range(konum.x,-300.0f,-10.0f)){
			toReturn  = "bakis_sag";
		}else if(Range(konum.x,10.0f,300.0f)){
			toReturn  = "bakis_sol";
		}
		return toReturn;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Nothing moves while the game is over, paused or in the intro. On timed boards, the clock
		// is also not checked during these periods.
		if(gameEnded || gamePaused || introOn){return;}
		
		
		if(currentBoard == "TIME ATTACK" || currentBoard == "TOURNAMENT"){
			Timer();
		}
		
		bool touchStarted = false;
		bool touchEnded = false; 
		bool touchMoved = false;
		
		Vector2 currentMouse = Vector2.zero;
		Vector2 currentMouseDelta = Vector2.zero;
		
		// Only touch 0 is read, and with no touch every flag stays false. Stationary counts as
		// moved, which yields a zero delta.
		if(Input.touchCount>0){
			touchStarted = Input.GetTouch(0).phase == TouchPhase.Began;
			touchEnded 	 = Input.GetTouch(0).phase == TouchPhase.Ended;
			touchMoved 	 = Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary;
			
			currentMouse = Input.GetTouch(0).position;
		}
		
		
		
		// Resetting lastMouse on Began makes the first delta measure from where the touch started.
		if(touchStarted){
			lastMouse = currentMouse;
		}
		
		if(touchMoved)
		{
			currentMouseDelta = currentMouse - lastMouse;
			lastMouse = currentMouse;
		}
		
		if(touchStarted)
		{
			// Unity's screen y runs up from the bottom, so this tests whether the touch is in the
			// bottom third.
			if(currentMouse.y < screenSize.y/3.0f && !isOnAir){
				ballReady = true; viewMode = false;
			}else{
				ballReady = false;
				if (!isOnAir) {
					viewMode = true;
				}else{
					viewMode = false;
				}
			}
		}
		
		if(touchMoved)
		{
			if (!viewMode) {
				lastTouchY = currentMouse.y;
				if (!isFlicked && ballReady) {
						
					// Keeps a rolling window of the last three deltas, so Shoot uses only the
					// final part of the swipe's direction.
					Dictionary<string, float> lastMove = new Dictionary<string, float> ();
					lastMove.Add ("x", currentMouseDelta.x);
					lastMove.Add ("y", currentMouseDelta.y);
					lastMoves.Enqueue (lastMove);
					
					if (lastMoves.Count > 3) {
						lastMoves.Dequeue ();
					}
					
					
					// The shot fires as soon as the finger crosses above the bottom third, not
					// when it is lifted.
					if (lastTouchY > screenSize.y / 3.0f) {
						Shoot ();
					}
				} else if (isOnAir) {
					
					// While the ball flies, each drag delta nudges hedef, and FixedUpdate pushes
					// the ball toward it.
					Vector3 oldHedefPos = hedef.transform.position;
					// hipo is the length of the delta, made negative for leftward drags.
					float hipo = Mathf.Sqrt (Mathf.Pow (currentMouseDelta.x, 2) + Mathf.Pow (currentMouseDelta.y, 2));
					if (currentMouseDelta.x < 0) {
						hipo *= -1;
					}
					// Angle of the delta from the horizontal, mirrored for leftward moves. For
					// example, (10, 10) gives 45 and (-10, 10) gives -45.
					float angle = 90.0f - Vector2.Angle (new Vector2 (0.0f, currentMouseDelta.y), new Vector2 (currentMouseDelta.x, currentMouseDelta.y));
					if (currentMouseDelta.x < 0) {
						angle = -angle;
					}
					// Law-of-sines projection of the drag onto the flick direction. With
					// firstAngle 90 (a straight-up flick), it reduces to hipo·cos(angle), which
					// equals the raw dx.
					float aciSonuc = hipo * Mathf.Sin ((firstAngle - angle) * Mathf.Deg2Rad) / Mathf.Sin (Mathf.Deg2Rad * (180.0f - firstAngle));
					
					if (shootCalculated) {
						// A drag across the full screen width moves the aim 5 units sideways, and
						// one across the full height moves it 1.25 units up. Vertical steering
						// only applies once calculateShoot has fixed the height.
						hedef.transform.position = new Vector3 (oldHedefPos.x + aciSonuc/Screen.width*5.0f, oldHedefPos.y + currentMouseDelta.y / Screen.height*1.25f, oldHedefPos.z);
					} else {
						hedef.transform.position = new Vector3 (oldHedefPos.x + aciSonuc/Screen.width*5.0f, oldHedefPos.y, oldHedefPos.z);
					}
				}
			}
		}
		if(touchEnded)
		{
			// Releasing after a flick sets the height from the release point, unless the 0.1 s
			// Invoke of calculateShoot got there first.
			if (ballReady && isFlicked) {
				lastTouchY = currentMouse.y;
				calculateShoot ();
			}
			isFlicked = false;
			ballReady = false;
			viewMode = false;
			lastMoves.Clear ();
		}
	}
	
	/// <summary>
	/// Reads the mirror rather than timer, so secTimer must already be set by introTamamlandi.
	/// </summary>
	public void addTime(int added){
		timer = unSecFloat(secTimer) + added;
		secTimer = secFloat(timer);
	}
	
	/// <summary>
	/// Below 10 s the label is red, below 30 s it is yellow, and otherwise green. At zero, GameOver
	/// waits until the ball is no longer in the air, so a shot in flight is scored first.
	/// </summary>
	private void Timer(){
		float timeLeftTemp = timer  - Time.time;
		string renk = "[FFFFFF]";
		
		if(timeLeftTemp<=0){
			if(!isOnAir){GameOver();}
		}else if(timeLeftTemp<10){
			renk = "[CC0000]";			
		}else if(timeLeftTemp<30){
			renk = "[BBAA00]";			
		}else{
			renk = "[22FF00]";			
		}
		
		if(timeLeftTemp>=0){
			// The label is redrawn only after the time has changed by at least 0.5 s. For example,
			// 75.4 s shows as 01:15.
			if(Mathf.Abs(lastTimeLeft-timeLeftTemp) >= 0.5f){
				lastTimeLeft = timeLeftTemp;
				float minutes = Mathf.Floor(timeLeftTemp/60);
				float seconds = Mathf.Floor(timeLeftTemp) - minutes * 60;
				timeLeft.text = renk + string.Format("{0:00}:{1:00}",minutes,seconds)+"[-]"; 
			}
		}
	}
	
	/// <summary>
	/// Predicts where the ball will cross hedef's z plane, from t = dz/vz and y + vy·t + g·t²/2. It
	/// stores that point in hedef2, then applies a force proportional to the miss: 7 per unit in x
	/// and 10 per unit in y.
	/// </summary>
	private void FixedUpdate(){
		if(isOnAir && yonBaslat){
			
			float deltaZ = _hedefTransform.position.z - _ballRigidBody.position.z;
			
			if(deltaZ>0)
			{
				if(_ballRigidBody.velocity.z>0)
				{
					float t = deltaZ/_ballRigidBody.velocity.z;
					float verticalVelocity = _ballRigidBody.velocity.y+ t*Physics.gravity.y/2;
					float posY = _ballRigidBody.position.y+verticalVelocity*t;
					float posX = _ballRigidBody.position.x+_ballRigidBody.velocity.x*t;
					_hedef2Transform.position = new Vector3(posX,posY,_hedefTransform.position.z);
					_ballRigidBody.AddForce(new Vector3((hedef.transform.position.x-posX)*7.0f,(_hedefTransform.position.y-posY)*10.0f,0));
					
					// Triggers once per ball, when the predicted arrival time drops under
					// tepkiSuresi. Above level 7 the keeper aims at the midpoint between hedef and
					// the predicted point, not at the prediction alone.
					if(goalkeeperEnabled && t<tepkiSuresi && !keeperCalculated){
						string animation;
						if(level>7){
							animation = calculateKeeperAnimation(new Vector2((_hedefTransform.position.x+_hedef2Transform.position.x)/2.0f,(_hedefTransform.position.y+_hedef2Transform.position.y)/2.0f));
						}else{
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
	/// Drains lastMoves and turns the summed swipe into an aim. The slope dx/dy is clamped to ±10
	/// and multiplied by 7, so x stays within ±70. For example, a sum of (30, 150) gives slope 0.2
	/// and x = 1.4. The height of 4 is replaced by calculateShoot 0.1 s later.
	/// </summary>
	private void Shoot(){
		
		float toplamDegerX, toplamDegerY;
		
		toplamDegerX = 0;
		toplamDegerY = 0;
		
		for(int i=0,c=lastMoves.Count;i<c;i++)
		{
			float degerX, degerY;
			degerX = 0;
			degerY = 0;
			
			Dictionary<string, float> eleman = lastMoves.Dequeue();
			
			eleman.TryGetValue("x",out degerX);
			eleman.TryGetValue("y",out degerY);
			
			toplamDegerX +=degerX;
			toplamDegerY +=degerY;
		}
		
		float x = 0,egim = 0;
		egim = toplamDegerX/toplamDegerY;//atan
		
		if(egim > 10){egim=10;}
		if(egim < -10){egim=-10;}
		
		firstAngle = 90.0f - Vector2.Angle (new Vector2 (0.0f, toplamDegerY), new Vector2 (toplamDegerX, toplamDegerY));
		
		if(toplamDegerX < 0){
			firstAngle = -firstAngle;
		}
		
		x = egim * 7;//yatay
		
		hedef.transform.position = new Vector3(x, 4.0f , hedef.transform.position.z);
		
		// The force grows with the distance to the aim point and with the ball's mass. LookAt
		// comes first, so the relative forward force points at hedef.
		float ballGucu = Vector3.Distance(hedef.transform.position, ballStart.position)*60.0f*ball.rigidbody.mass;
	
		ball.GetComponent<PhysicFix>().status = true;
		ball.rigidbody.isKinematic = false;
		ball.transform.LookAt(hedef.transform);
		ball.rigidbody.AddRelativeForce(Vector3.forward * ballGucu);
		ball.transform.GetComponent<TrailRenderer>().time = 1;
		audio.PlayOneShot(shotSound,1.0f);
		
		isOnAir = true;
		isFlicked = true;
		
		// The 0.1 s delay gives the rigidbody a first step before steering starts. ShootEndOutside
		// at 1.1 s records a miss unless a goal already ended the shot. ResetBall at 1.7 s starts
		// the next ball. Replay cancels all three.
		Invoke("calculateShoot",0.1f);//biraz geciktirilmesi lazım ilk hareketi yapamıyor
		
		Invoke("ResetBall",1.7f);
		Invoke("ShootEndOutside",1.1f);
		
		Camera.mainCamera.GetComponent<CamFollow>().FollowBall(true);

		if(currentBoard == "WALL KICK")
		{
			for(int i=0;i<footballers.Count;i++)
			{
				// Random.Range on ints excludes the upper bound, so 49 of its 100 values jump.
				int kimKacsa = UnityEngine.Random.Range(0,100);
				
				//0-50 sinir
				if(kimKacsa > 50)
				{
					footballers[i].animation.Play("zipla");
				}
			}
		}
		
		// The random spread shrinks linearly from 0.3 at level 1 to 0 at level 10. At level 5,
		// 0.45 minus up to 0.167 gives 0.283 to 0.45, and the clamp lifts this to at least 0.3.
		// Level 10 gives 0.65, clamped to 0.5.
		float kararsizlik = UnityEngine.Random.Range(0.0f, 0.3f - ((getLevel() - 1.0f) *0.3f / 9.0f));
		
		tepkiSuresi = 0.25f + (level*0.04f) - kararsizlik;
		if(tepkiSuresi<0.3f){
			tepkiSuresi=0.3f;
		}else if(tepkiSuresi>0.5f){
			tepkiSuresi = 0.5f;
		}

	}
	
	public void ResetBall()
	{
		if(!introOn){
			if (currentBoard == "TIME ATTACK" || currentBoard == "TOURNAMENT") {
				// Restores the plain timer from its mirror on every new ball, once the intro is
				// over.
				timer = unSecFloat(secTimer);
			}
		}
		
		
		// Places the shooter at a random angle of ±50° around the goal. The distance is -14 minus
		// 1..10, which lies in -24..-15 after the clamp, or a fixed -15 on screens 320 pixels high
		// or less.
		goalAngle = Quaternion.AngleAxis(UnityEngine.Random.Range(-50.0f,50.0f), Vector3.up);
			
		float calculatedDistance;
		if(Screen.height > 320){
			calculatedDistance = Mathf.Clamp (-14.0f - UnityEngine.Random.Range (1.0f, 10.0f), -25.0f, -15.0f);
		}else{
			calculatedDistance = -15;
		}
			
		mainContainer.transform.position = containerTarget.position + goalAngle*containerTarget.forward * calculatedDistance;
		mainContainer.transform.LookAt(containerTarget);

		container.transform.localEulerAngles = new Vector3(0,0,0);

		// The ball stays kinematic, with no trail, until Shoot releases it.
		ball.GetComponent<PhysicFix>().status = false;
		ballTarget.position = new Vector3(containerTarget.position.x,ballTarget.position.y,containerTarget.position.z);
		ball.rigidbody.isKinematic = true;
		ball.GetComponent<TrailRenderer>().time = 0;
		
		ball.transform.localEulerAngles = new Vector3(0,0,0);
		ball.rigidbody.transform.rotation = Quaternion.Euler(0,0,0);
		ball.rigidbody.transform.position = ballStart.position;
		ball.rigidbody.transform.LookAt(ballTarget.transform);
		
		ball.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		ball.transform.Find("ball").transform.eulerAngles = new Vector3(0,0,0);
		
		camContainer.transform.localEulerAngles = new Vector3(0,0,0);
		
		Camera.mainCamera.GetComponent<CamFollow>().FollowBall(false);
		
		goalKeeper.animation.Play("hazir");
		
		target.GetComponent<GoalTarget>().TargetReset();
		
		iconPlus.GetComponent<MeshRenderer>().enabled = false;
		iconCross.GetComponent<MeshRenderer>().enabled = false;
		
		
		if(currentBoard == "WALL KICK")
		{	
			// Rebuilds the wall on each ball: 1 player at level 1, 2 at level 2 and 3 from level
			// 3. They stand around the midpoint between the ball and the target, with random
			// sideways and depth offsets.
			while(footballers.Count > 0){
				Destroy(footballers[0]);
				footballers.RemoveAt(0);
			}
			
			if(level > 2) 
			{
				Vector3 pos1 = new Vector3((ballStart.position.x + target.transform.position.x)/2.0f+UnityEngine.Random.Range(-2.0f,-0.8f),(ballStart.position.y + target.transform.position.y)/2.0f,(ballStart.position.z + target.transform.position.z)/2.0f+UnityEngine.Random.Range(-1.0f,1.0f));
				Vector3 pos2 = new Vector3((ballStart.position.x + target.transform.position.x)/2.0f+UnityEngine.Random.Range(0.8f,2.0f),(ballStart.position.y + target.transform.position.y)/2.0f,(ballStart.position.z + target.transform.position.z)/2.0f+UnityEngine.Random.Range(-1.0f,1.0f));
				Vector3 pos3 = new Vector3((ballStart.position.x + target.transform.position.x)/2.0f+UnityEngine.Random.Range(-0.6f,0.6f),(ballStart.position.y + target.transform.position.y)/2.0f,(ballStart.position.z + target.transform.position.z)/2.0f+UnityEngine.Random.Range(-1.0f,1.0f));
				
				CreateFootballer(pos3);
				CreateFootballer(pos1);
				CreateFootballer(pos2);
			}
			else if(level > 1)
			{
				Vector3 pos1 = new Vector3((ballStart.position.x + target.transform.position.x)/2.0f+UnityEngine.Random.Range(-2.0f,-0.3f),(ballStart.position.y + target.transform.position.y)/2.0f,(ballStart.position.z + target.transform.position.z)/2.0f+UnityEngine.Random.Range(-1.0f,1.0f));
				Vector3 pos2 = new Vector3((ballStart.position.x + target.transform.position.x)/2.0f+UnityEngine.Random.Range(0.3f,2.0f),(ballStart.position.y + target.transform.position.y)/2.0f,(ballStart.position.z + target.transform.position.z)/2.0f+UnityEngine.Random.Range(-1.0f,1.0f));
				
				CreateFootballer(pos1);
				CreateFootballer(pos2);
			}else{
				Vector3 pos1 = new Vector3((ballStart.position.x + target.transform.position.x)/2.0f+UnityEngine.Random.Range(-2.0f,2.0f),(ballStart.position.y + target.transform.position.y)/2.0f,(ballStart.position.z + target.transform.position.z)/2.0f+UnityEngine.Random.Range(-1.0f,1.0f));
				CreateFootballer(pos1);
			}
		}
		
		
		// After ten goals on any board except TOURNAMENT, and below level 10, the level rises. The
		// target's hiz grows by 0.001 while below 0.007, and its boyut shrinks by 0.12 while above
		// 0.9. The keeper texture changes at levels 4 and 7.
		if(currentBoard != "TOURNAMENT" && level < 10 && goalCounter > 9){
			increaseLevel();
			goalCounter=0;
			levelUp.animation.Play();
			
			if(level>1){
				if(target.GetComponent<GoalTarget>().hiz<0.007f){
					target.GetComponent<GoalTarget>().hiz+=0.001f;
				}
				target.GetComponent<GoalTarget>().changePos = true;
				if(target.GetComponent<GoalTarget>().boyut > 0.9f){
					target.GetComponent<GoalTarget>().boyut -= 0.12f;
				}
			}
			if(level==4 && goalkeeperUpgraded != "goalkeeperRed"){
				goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex",goalkeeperRed);
				upgraded.animation.Play();
				goalkeeperUpgraded = "goalkeeperRed";
			}else if(level==7 && goalkeeperUpgraded != "goalkeeperBlack"){
				goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex",goalkeeperBlack);
				upgraded.animation.Play();
				goalkeeperUpgraded = "goalkeeperBlack";
			}
		}
		
		// Once past level 1, the target keeps repositioning on every ball.
		if(level > 1){
			target.GetComponent<GoalTarget>().changePos = true;
		}
		
		x2.active = false;
		x2.GetComponent<x2Script>().Sifirla();
		
		saniye.active = false;
		saniye.GetComponent<saniyeScript>().Sifirla();
		
		if(currentBoard == "TIME ATTACK" || currentBoard == "ARCADE" || currentBoard == "ONE BALL" || currentBoard == "TOURNAMENT")
		{
			// Each roll passes on 19 of 100 values. saniye is only rolled when x2 was not chosen,
			// so it appears on about 15% of balls.
			if(UnityEngine.Random.Range(0,100)>80){
				x2.active = true;
				x2.GetComponent<x2Script>().Baslat();
			}
			else if(currentBoard == "TIME ATTACK" || currentBoard == "TOURNAMENT")
			{
				if(UnityEngine.Random.Range(0,100)>80){
					saniye.active = true;
					saniye.GetComponent<saniyeScript>().Baslat();
				}
			}
		}
		
		
		if(currentBoard == "ARCADE" || currentBoard == "ONE BALL" || currentBoard == "TARGET" || currentBoard == "WALL KICK" || currentBoard == "GOAL POST")
		{
			// Only a ball that did not score uses up the allowance. For example, on TARGET the
			// count shows 3 after Start, and the third non-scoring ball brings it to 0 and ends
			// the game.
			if(!isGoal){
				ballCounter = unSecInt (secBallCounter) - 1;
				secBallCounter = secInt(ballCounter);
				timeLeft.text = string.Format ("{0:00}", ballCounter);
				if(ballCounter == 0){
					GameOver();
				}	
			}
		}
		
		
		if(currentBoard == "TARGET")
		{
			TargetManager.yeniTop();
		}
		
		goalPost.GetComponent<GoalPostScript>().Reset();
		
		// Re-arms ShootEnd and clears every per-ball flag, so the next touch can arm a flick.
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
	
	public int getLevel(){
		return unSecInt (secLevel);
	}
	
	public void increaseLevel(){
		// Works from the mirror, then writes both the plain and mirrored values and the label.
		level = unSecInt (secLevel) + 1;
		secLevel = secInt(level);
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}",level);
	}
	
	/// <summary>
	/// Starts the next tournament level. The score is left as it is, and it is compared later with
	/// the cumulative levelTarget. The method clears the paused state that GameOver set, restarts
	/// the full tournament timer and replays the intro. Unlike ResetBall, it swaps keeper textures
	/// without playing the upgraded animation.
	/// </summary>
	public void IncreaseTournamentLevel(){
		increaseLevel();
		goalCounter = 0;
		
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}",level);
		leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = currentTarget().ToString();
		
		
		if(level>1){
			if(target.GetComponent<GoalTarget>().hiz<0.007f){
				target.GetComponent<GoalTarget>().hiz+=0.001f;
			}
			target.GetComponent<GoalTarget>().changePos = true;
			if(target.GetComponent<GoalTarget>().boyut > 0.9f){
				target.GetComponent<GoalTarget>().boyut -= 0.12f;
			}
		}
		if(level==4 && goalkeeperUpgraded != "goalkeeperRed"){
			goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex",goalkeeperRed);
			goalkeeperUpgraded = "goalkeeperRed";
		}else if(level==7 && goalkeeperUpgraded != "goalkeeperBlack"){
			goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex",goalkeeperBlack);
			goalkeeperUpgraded = "goalkeeperBlack";
		}
		
		Time.timeScale = 1f;
		startTime = Time.time;
		scoreData = string.Empty;
		gamePaused = false;
		
		timer = Time.time + Settings.tournament_timer; 
		lastTimeLeft = 1000f;
		Timer();
		
		secTimer = secFloat(timer);
		
		
		gameBoardObj.SetActiveRecursively(true);
		ResetBall();
		introAnim();
	}
	
	private void CreateFootballer(Vector3 pos)
	{		
		GameObject thePlayer = Instantiate(Resources.Load("Footballer")) as GameObject;
		thePlayer.name = "Footballer";
		// Players stand on the ground at y = 0, face the ball, and are tracked so ResetBall can
		// destroy them.
		thePlayer.transform.position = new Vector3(pos.x,0,pos.z);
		
		thePlayer.transform.LookAt(ball.transform);
		footballers.Add(thePlayer);
	}
	
	public void ShootEndOutside()
	{
		// -1 selects the miss branch on every board.
		ShootEnd(-1);
	}
	
	/// <summary>
	/// A sec of -1 means a miss; 0 and above are goal values, but on TARGET only values above 0
	/// score. A goal scores 10 for sec 0 and round(sec·30·level) otherwise, so sec 2 at level 3
	/// gives 180. The result is multiplied by carpan when x2 reports a hit. TOURNAMENT leaves out
	/// the level factor.
	/// </summary>
	public void ShootEnd(int sec)
	{
		string tempmsg = string.Empty;
		
		if(shootEnded){return;}
		
		TakeScreenShot();
		
		shootEnded = true;
		
		Color color;
		
		if(currentBoard == "TIME ATTACK")
		{
			if(sec>-1){
				int addedSeconds = sec;
				
				// The message counts 3 more seconds when saniye reports a hit. The timer itself
				// gains sec below.
				if(saniye.GetComponent<saniyeScript>().hit){
					addedSeconds+=3;
				}
				
				if(addedSeconds == 0){
					tempmsg = "GOAL!";
				}
				if(addedSeconds == 1){
					tempmsg = "+1 SEC";
				}
				if(addedSeconds == 2){
					tempmsg = "+2 SECS";
				}
				if(addedSeconds >= 3){
					tempmsg = "+"+addedSeconds+" SECS";
				}
				
				int addScore = 10;
				
				if(sec>0){
					addScore = Mathf.RoundToInt(sec*30.0f*getLevel());
				}
				
				if(x2.GetComponent<x2Script>().hit){
					addScore = addScore*x2.GetComponent<x2Script>().carpan;
				}
				
				AddScore(addScore);
				goalCounter ++;
				isGoal = true;
				cosku =true;
				
				// Adds sec to the mirrored timer, so the next Timer and ResetBall calls see the
				// extension.
				timer = unSecFloat(secTimer) + sec;
				secTimer = secFloat(timer);
		
				if(addedSeconds >= 3)
				{
					color = new Color(0,0.95f,0,1);	
				}
				else
				{
					color = new Color(1,1,1,1);
				}
				
				int eventTime = (int)(Time.time - startTime);
				int secondsLeft = (int)(timer - Time.time);
				int totalScore = getScore();
				scoreData+=eventTime+":"+secondsLeft+":"+totalScore+"-";
			}else{
				tempmsg = "MISS!!";
				audio.PlayOneShot(missSound,1.0f);
				color = new Color(0.95f,0,0,1);
			}
		}
		else if(currentBoard == "TOURNAMENT")
		{
			
			if(sec>-1){
				int addScore = 10;
				
				if(sec>0){
					addScore = Mathf.RoundToInt(sec*30.0f);
				}
				
				if(x2.GetComponent<x2Script>().hit){
					addScore = addScore*x2.GetComponent<x2Script>().carpan;
				}
				
				tempmsg = addScore.ToString();
				
				AddScore(addScore);
				goalCounter ++;
				isGoal = true;
				cosku = true;
		
				if(sec >0)
				{
					color = new Color(0,0.95f,0,1);	
				}
				else
				{
					color = new Color(1,1,1,1);
				}
				
				int eventTime = (int)(Time.time - startTime);
				int secondsLeft = (int)(timer - Time.time);
				int totalScore = getScore();
				scoreData+=eventTime+":"+secondsLeft+":"+totalScore+"-";
			}else{
				tempmsg = "MISS!!";
				audio.PlayOneShot(missSound,1.0f);
				color = new Color(0.95f,0,0,1);
			}
		}
		else if(currentBoard=="TARGET")
		{
			
			if(sec>0){
				tempmsg = sec.ToString();
				
				AddScore(sec);
				isGoal = true;
				cosku =true;
		
				color = new Color(0,0.95f,0,1);	
				int eventTime = (int)(Time.time - startTime);
				int secondsLeft = (int)(timer - Time.time);
				int totalScore = getScore();
				scoreData+=eventTime+":"+secondsLeft+":"+totalScore+"-";
			}else{
				
				tempmsg = "MISS!!";
				audio.PlayOneShot(missSound,1.0f);
				color = new Color(0.95f,0,0,1);
			}
		}
		else{
			if(sec>-1){
				
				if (sec == 0)
				{tempmsg = "10";}
				if (sec == 1)
				{tempmsg = "30x"+level;}
				if (sec == 2)
				{tempmsg = "60x"+level;}
				if (sec == 3)
				{tempmsg = "90x"+level;}
				
				int addScore = 10;
				
				if(sec>0){
					addScore = Mathf.RoundToInt(sec*30.0f*getLevel());
				}
				if(x2.GetComponent<x2Script>().hit){
					addScore = addScore*x2.GetComponent<x2Script>().carpan;
					tempmsg = tempmsg + "x"+x2.GetComponent<x2Script>().carpan.ToString();
				}
				
				AddScore(addScore);
				goalCounter ++;
				isGoal = true;
				cosku = true;
		
				// Integer division, so any sec above 0 turns the text green, while a plain 10 at
				// level 1 stays white.
				if((addScore/level)>= 30)
				{
					color = new Color(0,0.95f,0,1);	
				}
				else
				{
					color = new Color(1,1,1,1);
				}
				
				scoreData+=ballCounter+":"+getScore()+"-"; 
			}else{
				
				tempmsg = "MISS!!";
				color = new Color(0.95f,0,0,1);
				
				audio.PlayOneShot(missSound,1.0f);
			}
		}
		
		// No message appears when no branch set one, for example sec 4 on an arcade board without
		// an x2 hit.
		if(tempmsg != string.Empty)
		{
			messageText.GetComponent<TextMesh>().text = tempmsg;
			messageText.animation.Play("message_anim");
			messageText.renderer.material.color = color;
		}		
	}
	
	public int getScore() 
	{
		return unSecInt(secScore);
	}
	
	//string şifrele
	public string secInt(int val)
	{
		// Stores the decimal text of the value as UTF-8 bytes in Base64. unSecInt reverses it
		// exactly.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(val.ToString());
		return System.Convert.ToBase64String(bytes);
	}
	
	public string secFloat(float val)
	{
		// The default ToString and float.Parse both use the current culture, so the decimal
		// separator matches when they run on the same device.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(val.ToString());
		return System.Convert.ToBase64String(bytes);
	}
	
	public int unSecInt(string sec)
	{
		// Throws on a null or non-Base64 input, so every mirror must be written before it is read.
		byte[] data = System.Convert.FromBase64String(sec);
		return int.Parse(System.Text.Encoding.UTF8.GetString(data));
	}
	
	public float unSecFloat(string sec)
	{
		byte[] data = System.Convert.FromBase64String(sec);
		return float.Parse(System.Text.Encoding.UTF8.GetString(data));
	}
	
	/// <summary>
	/// Mirrors of score, timer, ball count and level. Gameplay reads these rather than the plain
	/// fields.
	/// </summary>
	private string secScore;
	private string secTimer;
	private string secBallCounter;
	private string secLevel;

	private void AddScore(int newScore)
	{
		// The plain score field is overwritten from the mirror before adding, so a change made
		// only to score is lost.
		score = unSecInt(secScore);
		
		score += newScore;
		
		secScore = secInt(score);
		
		leftPanel.transform.Find("score").GetComponent<UILabel>().text =  string.Format("{0:00000}", score);
		
		
		// The high score is saved right away under "<board>_HighScore", except in TOURNAMENT and
		// for a duel's second player.
		if(currentBoard != "TOURNAMENT"){
			if(DuelInfo.game_id == 0 || DuelInfo.player_type != DuelInfo.Player_Type.secondPlayer){
				if (score > PlayerPrefs.GetInt(currentBoard + "_HighScore",0))
				{
					PlayerPrefs.SetInt(currentBoard + "_HighScore",score);
					leftPanel.transform.Find("hscore").GetComponent<UILabel>().text =  string.Format("{0:00000}", score);
				}
			}
		}
	}
	
	private void GameOver()
	{	
		// Ends the round in one of three ways: duel submit, tournament result, or the ordinary
		// game-over panel.
		gameBoardObj.SetActiveRecursively(false);
		
		audio.PlayOneShot(dudukSon);
		
		if(DuelInfo.game_id>0){
			gameEnded = true;
			duelRoot.SetActiveRecursively(true);
			
			// The first player posts "save_score" with scoreData. The second player posts
			// "save_join_score" and sees the result at once.
			if (DuelInfo.player_type == DuelInfo.Player_Type.firstPlayer) {
				duelFirstPlayer.transform.localPosition = Vector3.zero;
				duelSecondPlayer.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
				labelDuelScore.GetComponent<UILabel> ().text = getScore ().ToString ();
				WWWForm formData = new WWWForm ();
				formData.AddField ("data", scoreData);
				WWW www = new WWW (DuelMainScript.generateDuelURL ("cmd=save_score&score=" + getScore ().ToString ()), formData);
				StartCoroutine (WaitForDuelScoreSubmit (www));
				
			} else {
				
				duelFirstPlayer.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
				duelSecondPlayer.transform.localPosition = Vector3.zero;
				
				labelFirstScore.GetComponent<UILabel> ().text = getScore ().ToString ();
				labelSecondScore.GetComponent<UILabel> ().text = DuelInfo.opponent_score.ToString ();
				
				// A tie counts as a loss for the second player.
				if(getScore() <= DuelInfo.opponent_score)
				{
					labelWinner.GetComponent<UILabel> ().color = new Color(0.9f,0.0f,0.0f);
					duelEarnedCoins.GetComponent<UILabel>().text = "-"+DuelInfo.last_bet.ToString() + " coins";
					labelWinner.GetComponent<UILabel>().text = "YOU LOST!"; 
				}else{
					duelEarnedCoins.GetComponent<UILabel>().text = "+"+DuelInfo.last_bet.ToString() + " coins";
				}
				
				WWWForm formData = new WWWForm ();
				formData.AddField ("data", scoreData);
				
				WWW www = new WWW (DuelMainScript.generateDuelURL ("cmd=save_join_score&score=" + getScore ().ToString ()), formData);
				
				StartCoroutine (WaitForJoinScoreSubmit (www));
				
			}
			// Cleared once the submit has started, so the next round does not take the duel
			// branch.
			DuelInfo.game_id = 0;
		}
		else if(currentBoard == "TOURNAMENT")
		{
			// TOURNAMENT sets gamePaused instead of gameEnded, so IncreaseTournamentLevel can
			// resume the same scene. A win requires the running score to reach the current level's
			// target.
			gamePaused = true;
			if(getScore() >= currentTarget())
			{
				tournamentScreen.showWin(level,getScore(),levelTarget(level+1));
			}else{
				int highScore = PlayerPrefs.GetInt(currentBoard+"_HighScore",0);
				
				bool newRecord = false;
				
				if(highScore<getScore()){
					newRecord = true;
					highScore = getScore();
					PlayerPrefs.SetInt(currentBoard+"_HighScore",highScore);
				}
				
				tournamentScreen.showLose(level,getScore(),highScore,newRecord);
			}
		}
		else
		{
			gameEnded = true;
			gameOverObj.SetActiveRecursively(true);
			// Uses the plain score, which AddScore keeps equal to the mirror.
			GameObject.Find("player_score").GetComponent<UILabel>().text =  "" + score;
			GameObject.Find("high_score").GetComponent<UILabel>().text =  "" + PlayerPrefs.GetInt(currentBoard+"_HighScore",0);
			if(!Settings.proVersion){
				Interstitials.showAd();
			}
		}
		
	}
	
	void returntoDuelMenu(){
		Loading.goster(duelAnchor);
		// Unsubscribes itself so that one closed message box triggers it only once.
		MesajKutusu.mesajKapandi -= returntoDuelMenu;
		if(shareOnFacebook == 1){
			WWW www = new WWW (DuelMainScript.generateDuelURL ("cmd=share_win"));
			StartCoroutine(WaitForShareWin(www));
		}else{
			Application.LoadLevelAsync("Duel");
		}
	}
	
	IEnumerator WaitForShareWin(WWW www){
		yield return www;
		Application.LoadLevelAsync("Duel");
	}
	
	/// <summary>
	/// Rebuilds the same request from scoreData and the current score, then detaches itself so one
	/// retry is made per click.
	/// </summary>
	void retryJoinScoreSubmit(){
		WWWForm formData = new WWWForm ();
		formData.AddField ("data", scoreData);
		WWW www = new WWW (DuelMainScript.generateDuelURL ("cmd=save_join_score&score=" + getScore ().ToString ()), formData);
		StartCoroutine (WaitForJoinScoreSubmit (www));
		MesajKutusu.mesajKapandi -= retryJoinScoreSubmit;
	}

	void retryDuelScoreSubmit(){
		WWWForm formData = new WWWForm ();
		formData.AddField ("data", scoreData);
		WWW www = new WWW (DuelMainScript.generateDuelURL ("cmd=save_score&score=" + getScore ().ToString ()), formData);
		StartCoroutine (WaitForDuelScoreSubmit (www));
		MesajKutusu.mesajKapandi -= retryDuelScoreSubmit;
	}

	/// <summary>
	/// Parses the reply as JSON. An "error" key shows the message, then returns to the Duel scene
	/// when it is closed. A "success" key swaps the saving panel for the saved panel and updates
	/// coins from "new_coins". Any other reply, or a transport error, offers a retry.
	/// </summary>
	IEnumerator WaitForJoinScoreSubmit(WWW www){
		yield return www;
		object sonuc = OldPrime31.Json.jsonDecode (www.text);
		if(www.error == null && sonuc is Hashtable) {
			if (((Hashtable)sonuc).ContainsKey ("error")) {
				MesajKutusu.mesajKapandi += returntoDuelMenu;
				MesajKutusu.olustur ("Error", (string)((Hashtable)sonuc)["error"], duelAnchor, "OK");
			} else if (((Hashtable)sonuc).ContainsKey ("success")) {
				duelSecondPlayerSaved.transform.localPosition = Vector3.zero;
				duelSecondPlayerSaving.transform.localPosition = new Vector3(-900.0f, 0.0f, 0.0f);
				DuelInfo.coins = double.Parse((string)((Hashtable)sonuc)["new_coins"]);
			} else {
				MesajKutusu.mesajKapandi += retryJoinScoreSubmit;
				MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection",duelAnchor,"TRY AGAIN");
			}
		} else {
			MesajKutusu.mesajKapandi += retryJoinScoreSubmit;
			MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection",duelAnchor,"TRY AGAIN");
		}
	}
	
	IEnumerator WaitForDuelScoreSubmit(WWW www){
		yield return www;
		object sonuc = OldPrime31.Json.jsonDecode (www.text);
		if(www.error == null && sonuc is Hashtable) {
			if (((Hashtable)sonuc).ContainsKey ("error")) {
				MesajKutusu.mesajKapandi += returntoDuelMenu;
				// Unlike the join path, this error box gets null as its button label.
				MesajKutusu.olustur ("Error", (string)((Hashtable)sonuc)["error"], duelAnchor, null);
			} else if (((Hashtable)sonuc).ContainsKey ("success")) {
				duelSuccess.transform.localPosition = Vector3.zero;
				labelduelSuccess.GetComponent<UILabel>().text = (string)((Hashtable)sonuc)["success"];
				duelSaving.transform.localPosition = new Vector3(-1800.0f, 0.0f, 0.0f);
				DuelInfo.coins = double.Parse((string)((Hashtable)sonuc)["new_coins"]);
			} else {
				MesajKutusu.mesajKapandi += retryDuelScoreSubmit;
				MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection",duelAnchor, "TRY AGAIN");
			}
		} else {
			MesajKutusu.mesajKapandi += retryDuelScoreSubmit;
			MesajKutusu.olustur("Connection Error", "Your Score could not be saved. Check your internet connection",duelAnchor, "TRY AGAIN");
		}
	}
	
	/// <summary>
	/// Loads the Duel scene directly, after showing the loading indicator.
	/// </summary>
	void duel_ok_clicked(){
		Loading.goster(duelAnchor);
		Application.LoadLevel("Duel");
	}
	
	public void Replay()
	{
		// Cancels the timed calls of a shot still in flight, so they cannot score or reset inside
		// the new round.
		CancelInvoke("calculateShoot");
		CancelInvoke("ResetBall");
		CancelInvoke("ShootEndOutside");
		
		Time.timeScale = 1f;
		startTime = Time.time;
		scoreData = string.Empty;
		
		level = 1;
		score = 0;
		
		goalCounter=0;
		secLevel = secInt(level);
		secScore = secInt(score);
		
		gameEnded = false;
		gamePaused = false;
		
		leftPanel.transform.Find("score").GetComponent<UILabel>().text = string.Format("{0:00000}", 0);
		
		
		if(currentBoard == "TOURNAMENT"){
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text = currentTarget().ToString();
		}else{
			leftPanel.transform.Find("hscore").GetComponent<UILabel>().text =  string.Format("{0:00000}", PlayerPrefs.GetInt(currentBoard+"_HighScore",0));
		}
		
		rightPanel.transform.Find("level").GetComponent<UILabel>().text = string.Format("{0:00}", level);
		
		gamePauseObj.SetActiveRecursively(false);
		gameOverObj.SetActiveRecursively(false);
		gameBoardObj.SetActiveRecursively(true);
		
		// Returns the keeper to the blue texture. Clearing goalkeeperUpgraded lets the upgrades at
		// levels 4 and 7 happen again.
		goalKeeper.transform.FindChild("goalkeeper_b").renderer.material.SetTexture("_MainTex",goalkeeperBlue);
		goalkeeperUpgraded = string.Empty;
		
		if(currentBoard == "TIME ATTACK"){
			timer = Time.time + Settings.time_attack_timer; 
			
			// Forces Timer to redraw the new full countdown at once.
			lastTimeLeft = 1000f;
			Timer();
			
			secTimer = secFloat(timer);
			
			
			target.GetComponent<GoalTarget>().hiz = 0.002f;
			target.GetComponent<GoalTarget>().changePos = false;
			target.GetComponent<GoalTarget>().boyut = 2.0f;
			
		}else if(currentBoard == "TOURNAMENT"){
			timer = Time.time + Settings.tournament_timer; 
			
			lastTimeLeft = 1000f;
			Timer();
			
			secTimer = secFloat(timer);
			
			
			target.GetComponent<GoalTarget>().hiz = 0.002f;
			target.GetComponent<GoalTarget>().changePos = false;
			target.GetComponent<GoalTarget>().boyut = 2.0f;
			
		} else if(currentBoard == "ONE BALL"){
			ballCounter = 2;
			
			secBallCounter = secInt(ballCounter);
			
			timeLeft.text = string.Format ("{0:00}", ballCounter);
		} else if(currentBoard == "TARGET"){
			TargetManager.init();
			ballCounter = 4;
			
			secBallCounter = secInt(ballCounter);
			
			timeLeft.text = string.Format ("{0:00}", ballCounter);
		}else{
			// Every other board, WALL KICK and GOAL POST included, gets 13, one more than the
			// balls played, as in Start.
			ballCounter = 13;
			
			secBallCounter = secInt(ballCounter);
			
			timeLeft.text = string.Format ("{0:00}", ballCounter);
		}
		
		ResetBall();
		introAnim();
	}
	
	/// <summary>
	/// Toggles the pause. A time scale of 0 stops physics and the Invoke timers of a shot in
	/// flight, and Update returns early while paused.
	/// </summary>
	public void Pause(){
		gamePaused = !gamePaused;
		
		if(gamePaused)
		{
			Time.timeScale = 0f;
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
	
	public void EnterPlayerName(string name){
		// An empty name keeps any name already saved.
		if(name != string.Empty){
			PlayerPrefs.SetString("PlayerName",name);
		}
	}
}
