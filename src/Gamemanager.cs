/*
 * Runs the play loop and its result screen. While Ships.start is true, Update keeps SpawnWave
 * queued, and each wave puts status×5 pieces, at most 50, on every screen edge, one in twenty a
 * square. At round end Resultcall shows an interstitial on every fourth call, formats the round
 * time and stored best, and ReCall reveals them, saves a new best and the play count to
 * PlayerPrefs, then reports achievements. The rest handles Play Games sign-in, leaderboard
 * submission, the Escape quit panels and the sound and vibration toggles.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;


public class Gamemanager : MonoBehaviour {

	public GameObject player;

	public GameObject ads;

	public GameObject dot;

	public GameObject square;

	public AudioSource eff;

	public AudioClip booom;

	public AudioClip shi;

	public AudioClip re1;

	public AudioClip newre;

	public AudioSource bgsound;

	public AudioClip bg;

	public GameObject totalre;

	public GameObject resultani;

	public GameObject newrec;

	public GameObject a1;

	public GameObject a2;

	public GameObject t1;

	public GameObject t2;

	public GameObject bts;

	public GameObject uimanager;

	public GameObject quit;

	public GameObject quit2;

	/// <summary>
	/// True while the quit panels are shown; Escape and QuitNo change it together with them.
	/// </summary>
	public bool quits;

	private int m;

	private int s;

	private int ms;

	private float gettime;

	private int totalplay;

	private int adcount;

	private GameObject act;

	/// <summary>
	/// Best time in the packed form minutes×100 + seconds + hundredths/100, read from the BestRe
	/// key.
	/// </summary>
	private float best;

	private float thistime;

	public GameObject q1;

	public GameObject q2;

	private string rank_board_str = "YOUR_LEADERBOARD_ID";

	/// <summary>
	/// Multiplies the wave size in SpawnWave; ResultExit sets it back to 1.
	/// </summary>
	public int status = 1;

	/// <summary>
	/// Indices 0 and 1 are the vibration on and off sprites, 2 and 3 the sound on and off sprites.
	/// </summary>
	public Sprite[] infos = new Sprite[4];

	private int[] asd = new int[4];

	private float repeattime = 3f;

	private bool vibe = true;

	private bool sound = true;

	public static bool acting = false;
	
	/// <summary>
	/// Awake runs before Start, so totalplay is read and Login is called twice, the first time
	/// before PlayGamesPlatform.Activate.
	/// </summary>
	private void Start(){
		PlayGamesPlatform.Activate ();
		totalplay=PlayerPrefs.GetInt("Total");
		Login();
	}

	private void Awake(){
		totalplay=PlayerPrefs.GetInt("Total");
		Login();
	}

	private void Update()
	{

		if (Ships.start) {
			// A call is queued every frame. When SpawnWave fires, its CancelInvoke drops the copies
			// queued since, so waves come about every repeattime (3 s).
			Invoke ("SpawnWave", this.repeattime);
		} else {
			CancelInvoke ();
		}

		// Escape shows both quit panels, or hides them if quits says they are open.
		if (Input.GetKeyDown(KeyCode.Escape)){

			if(quits){
				quit.SetActive(false);
				quit2.SetActive(false);
				quits=false;
			}else{
				quits=true;
				quit.SetActive(true);
				quit2.SetActive(true);
			}
		}
	}

	public void QuitNo()
	{
		quits = false;
		quit.SetActive(false);
		quit2.SetActive(false);
	}

	private void SpawnWave()
	{
		// For example status 3 gives 15 pieces per edge, 60 in all; from status 10 on, each edge
		// gets the cap of 50.
		int count = this.status * 5;
		if (count > 50) {
			count = 50;
		}
		this.UpCall (count);
		this.downCall (count);
		this.LeftCall (count);
		this.rightCall (count);
		CancelInvoke();
	}

	private void UpCall(int a)
	{
		for (int i = 0; i < a; i++) {
			// Range with int bounds excludes 20, so 1 comes up with chance 1 in 20 and that spawn
			// is a square.
			if(UnityEngine.Random.Range (0, 20) == 1)
			{
				// Top edge at y 5.54; this and the other edge coordinates match the exact values
				// Spawndots and Explosion test in Start to choose a push direction.
				this.act = UnityEngine.Object.Instantiate (this.square, 
					new Vector3 (UnityEngine.Random.Range (-7.47f, 10.4f), 5.54f), 
					Quaternion.identity);
			}else
			{
				this.act = UnityEngine.Object.Instantiate (this.dot, 
					new Vector3 (UnityEngine.Random.Range (-7.47f, 10.4f), 5.54f), 
					Quaternion.identity);
			}
		}
	}

	private void downCall(int a)
	{
		for (int i = 0; i < a; i++) {
			if(UnityEngine.Random.Range (0, 20) == 1)
			{
				// Bottom edge at y -6.42, a value Spawndots and Explosion don't test, so these
				// pieces take their final, upward branch.
				this.act = UnityEngine.Object.Instantiate (this.square, 
					new Vector3 (UnityEngine.Random.Range (-7.47f, 10.4f), -6.42f), 
					Quaternion.identity);
			}else
			{
				this.act = UnityEngine.Object.Instantiate (this.dot, 
					new Vector3 (UnityEngine.Random.Range (-7.47f, 10.4f), -6.42f), 
					Quaternion.identity);
			}
		}
	}

	private void LeftCall(int a)
	{
		for (int i = 0; i < a; i++) {
			if(UnityEngine.Random.Range (0, 20) == 1)
			{
				this.act = UnityEngine.Object.Instantiate (this.square, 
					new Vector3 (-7.46f, UnityEngine.Random.Range (-6.42f, 5.54f)), 
					Quaternion.identity);
			}else
			{
				this.act = UnityEngine.Object.Instantiate (this.dot, 
					new Vector3 (-7.46f, UnityEngine.Random.Range (-6.42f, 5.54f)), 
					Quaternion.identity);
			}
		}
	}

	private void rightCall(int a)
	{
		for (int i = 0; i < a; i++) {
			if(UnityEngine.Random.Range (0, 20) == 1)
			{
				this.act = UnityEngine.Object.Instantiate (this.square,
					new Vector3 (10.4f, UnityEngine.Random.Range (-6.42f, 5.54f)), 
					Quaternion.identity);
			}else
			{
				this.act = UnityEngine.Object.Instantiate (this.dot,
					new Vector3 (10.4f, UnityEngine.Random.Range (-6.42f, 5.54f)), 
					Quaternion.identity);
			}
		}
	}

	public void ShieldSound()
	{
		this.eff.PlayOneShot(this.shi, 1f);
	}

	public void BooomSound()
	{
		this.eff.PlayOneShot(this.booom, 1f);
	}

	public void Resultcall(float score)
	{
		// Counts 1, 2 and 3 do nothing; the fourth call exceeds 3, shows the interstitial and
		// resets the count to 0.
		this.adcount++;
		if(adcount>3){
			ads.GetComponent<AdmobAds>().CallInter();
			this.adcount=0;
		}
		// Reset to unit scale so the 0.8 s tween to 2.4 starts from the same size each round;
		// ReCall's first wait matches that 0.8 s.
		this.resultani.transform.localScale = new Vector3(1f, 1f, 1f);
		this.totalre.SetActive(true);
		this.gettime = score;
		// calcul sets thistime and bestWrite loads best. ReCall compares the two, so both must run
		// before it starts.
		this.calcul();
		this.bestWrite();
		iTween.ScaleTo(this.resultani, new Vector3(2.4f, 2.4f, 1f), 0.8f);
		base.StartCoroutine(this.ReCall());
	}

	private void bestWrite()
	{
		string minuteText = string.Empty;
		string secondText = string.Empty;
		string hundredthText = string.Empty;
		float savedBest = PlayerPrefs.GetFloat("BestRe");
		this.best = savedBest;
		// Decodes the packed best: 123.47 gives minutes 1, seconds 23 and hundredths 47, shown as
		// "01:23.47"; a missing key reads 0 and shows "00:00.00".
		int minutes = (int)(savedBest / 100f);
		int seconds = (int)(savedBest - minutes * 100);
		int hundredths = (int)Math.Round((savedBest - (int)savedBest) * 100f);
		if (minutes < 10) {
			minuteText = "0" + minutes;
		} else {
			minuteText = minutes.ToString();
		}
		if (seconds < 10) {
			secondText = "0" + seconds;
		} else {
			secondText = seconds.ToString();
		}
		if (hundredths < 10) {
			hundredthText = "0" + hundredths;
		} else {
			hundredthText = hundredths.ToString();
		}
		this.a2.GetComponent<UnityEngine.UI.Text>().text = minuteText + ":" + secondText + "." + hundredthText;
	}

	private void calcul()
	{
		// Adding 0.005 rounds to the nearest hundredth before truncating: 83.4699 s becomes 83
		// whole seconds and ms 47.
		int totalSeconds = (int)(this.gettime + 0.005f);
		this.ms = (int)((this.gettime + 0.005f - totalSeconds) * 100f);
		this.m = totalSeconds / 60;
		this.s = totalSeconds - this.m * 60;
		// Packs the time so it orders like a clock: 83.47 s gives m 1, s 23 and thistime 123.47.
		this.thistime = this.m * 100 + this.s + this.ms * 0.01f;

		int minutes = (int)(this.thistime /100f);
		int seconds = (int)this.thistime - minutes * 100;
		int hundredths = (int)Math.Round((this.thistime - (int)this.thistime) * 100f);
		
		uimanager.GetComponent<UIManager>().TotalPlaytime (minutes, seconds, hundredths);
		
		string minuteText = string.Empty;
		string secondText = string.Empty;
		string hundredthText = string.Empty;
		if (minutes < 10) {
			minuteText = "0" + minutes;
		} else {
			minuteText = minutes.ToString();
		}
		if (seconds < 10) {
			secondText = "0" + seconds;
		} else {
			secondText = seconds.ToString();
		}
		if (hundredths < 10) {
			hundredthText = "0" + hundredths;
		} else {
			hundredthText = hundredths.ToString();
		}
		this.t2.GetComponent<UnityEngine.UI.Text>().text = minuteText + ":" + secondText + "." + hundredthText;
	}

	private IEnumerator ReCall()
	{
		yield return new WaitForSeconds(0.8f);
		this.eff.PlayOneShot(this.re1, 3f);
		this.a1.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		this.eff.PlayOneShot(this.re1, 3f);
		this.a2.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		this.eff.PlayOneShot(this.re1, 3f);
		this.t1.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		this.eff.PlayOneShot(this.re1, 3f);
		this.t2.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		// Packed values compare correctly because seconds stay below 60 and minutes weigh 100, so
		// a longer round is the larger number.
		if (this.best < this.thistime) {
			PlayerPrefs.SetFloat ("BestRe", this.thistime);
			PlayerPrefs.Save ();
			this.best = this.thistime;
			this.newrec.SetActive (true);
			this.eff.PlayOneShot (this.newre, 2f);
			yield return new WaitForSeconds (0.5f);
		}
		this.bts.SetActive(true);
		// The play count rises only after the whole reveal has run, and is saved right away.
		totalplay++;
		PlayerPrefs.SetInt ("Total", this.totalplay);
		PlayerPrefs.Save ();
		if(totalplay>0){
			Achieve ();
		}
	}
	
	/// <summary>
	/// Each threshold reports its achievement as fully complete, ignoring the result; best is
	/// packed, so 100, 300, 500 and 1000 mean more than 1, 3, 5 and 10 minutes.
	/// </summary>
	private void Achieve(){
		if(totalplay>0){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				
			});
		}
		if(totalplay>100){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				
			});
		}
		if(totalplay>1000){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				
			});
		}
		if(totalplay>5000){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				
			});
		}
		if(totalplay>10000){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				
			});
		}
		if(best>100){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_6", 100.0, (bool success) => {
				
			});
		}
		if(best>300){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_7", 100.0, (bool success) => {
				
			});
		}
		if(best>500){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_8", 100.0, (bool success) => {
				
			});
		}
		if(best>1000){
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_9", 100.0, (bool success) => {
				
			});
		}
	}

	/// <summary>
	/// Prepares the next round: wave size back to status 1, every result element hidden and reset,
	/// and each object tagged Dot destroyed.
	/// </summary>
	public void ResultExit()
	{
		this.status = 1;
		this.totalre.SetActive(false);
		this.newrec.SetActive(false);
		this.a1.SetActive(false);
		this.a2.SetActive(false);
		this.t1.SetActive(false);
		this.t2.SetActive(false);
		this.bts.SetActive(false);
		this.resultani.transform.localScale = new Vector3(1f, 1f, 1f);
		this.t2.GetComponent<UnityEngine.UI.Text>().text = "00:00.00";
		this.thistime=0f;
		UnityEngine.GameObject[] remainingDots = GameObject.FindGameObjectsWithTag("Dot");
		for (int i = 0; i < remainingDots.Length; i++) {
			UnityEngine.Object.Destroy(remainingDots[i]);
		}
	}

	public void OpUrl()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.BraleTec.survive");
	}
	
	/// <summary>
	/// Signs in, and on success submits the stored best and then opens the leaderboard.
	/// </summary>
	public void RankGo(){
		Logins();
	}
	
	private void Logins(){
		Social.localUser.Authenticate ((bool success) => {	
			if(success){
				SendBoardScore();
			}else{
				Debug.Log ("Login Fail !!");
			}
        });
	}
	
	/// <summary>
	/// Scales the packed best to a whole number for the leaderboard: 123.47 becomes about 123470,
	/// the cast dropping any fraction.
	/// </summary>
	private long Recalcul(){
		float score = PlayerPrefs.GetFloat ("BestRe");
		score *= 1000;
		return (long)score;
	}
	
	public void SendBoardScore(){
         Social.ReportScore (Recalcul(), rank_board_str, (bool success) => {
            if(success){
				ShowLeaderBoard();
			}else{
				Debug.Log ("Score Send Fail");
            }
        });
    }
	
	   public void ShowLeaderBoard(){
        Social.ShowLeaderboardUI();
    }
	
	public void ShowAchieve(){
		Social.ShowAchievementsUI();
	}

	private void Login(){
		Social.localUser.Authenticate ((bool success) => {
			
			if (success) {
			}else{
				Debug.Log ("Login Fail !!");
			}	

		});	
	}

	/// <summary>
	/// Flips the flag, swaps q1's sprite, and copies the new value to the Ships component on
	/// player.
	/// </summary>
	public void VibeOnoff(){
		if(vibe){
			vibe = false;
			q1.GetComponent<SpriteRenderer>().sprite = 
				this.infos[1];
			player.GetComponent<Ships>().vibe = false;
		}else{
			vibe = true;
			q1.GetComponent<SpriteRenderer>().sprite = 
				this.infos[0];
			player.GetComponent<Ships>().vibe = true;
		}
	}
	
	/// <summary>
	/// Muting sets both audio sources to volume 0 and unmuting back to 1; q2 shows infos[3] when
	/// off and infos[2] when on.
	/// </summary>
	public void SoundOnoff(){
		if(sound){
			sound = false;
			q2.GetComponent<SpriteRenderer>().sprite = 
				this.infos[3];
			eff.volume = 0f;
			bgsound.volume = 0f;
		}else{
			sound = true;
			q2.GetComponent<SpriteRenderer>().sprite = 
				this.infos[2];
			eff.volume = 1f;
			bgsound.volume = 1f;
		}
	}
}
