/*
 * Runs one race scene. Start resets the run state, fills the shield, bullet and energy counts from
 * PlayerPrefs and, when online, requests a banner and an interstitial ad. StartGame must then be
 * called with the finish road: it spawns the chosen car and links the enemies and LevelSpawn to
 * it. Until then Update does nothing. Update runs the countdown, keeps the camera on the car,
 * times the race and ends the shield and refresh cooldowns. Buttons spend stored items, pause
 * through Time.timeScale, and Completed or Failed end the run by swapping which of the four
 * screens is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class Game : MonoBehaviour {

	public GameObject[] cars;
	public GameObject[] screens;
	public GameObject bullet;
	public GameObject finishRoad;
	public GameObject pauseScreen;
	public GameObject settingsScreen;
	/// <summary>
	/// Vertical gap between this object and the car, measured once in StartGame so Update can
	/// follow the car at that same distance.
	/// </summary>
	private float yOffset;
	/// <summary>
	/// Seconds of actual racing: it only grows while not paused, completed, failed or counting
	/// down, and Completed shows it as mm:ss.
	/// </summary>
	private float time;
	private Controller controller;
	private GameObject player;

	public Slider roadSlider;

	public Text nextLevelText;
	public Text failedTitle;
	public Text completedTitle;
	public Sprite starOn;
	/// <summary>
	/// Reset to 0 in Start; Completed turns it into the star rating.
	/// </summary>
	public int collideCount;
	public bool pause;
	public bool completed;
	public bool failed;
	/// <summary>
	/// True during the opening countdown; it blocks pausing, refreshing and the race timer.
	/// </summary>
	public bool startCounter;
	/// <summary>
	/// True while the refresh button is on its 10-second cooldown, counted in timeRefresh.
	/// </summary>
	private bool refreshAgain;

	/// <summary>
	/// Length of the current shield, set per car in ShieldBtn; shieldTimer counts up to it.
	/// </summary>
	private float shieldTime;
	private float shieldTimer;
	private float startTimer;

	public AudioClip startSound;

	private InterstitialAd interstitial;
	private BannerView bannerView;

	public Button tap;
	public Button tilt;
	public Image refreshBtn;
	private float timeRefresh;

	void Start(){
		// Time.timeScale outlives scene loads, so a scene left from the pause screen would
		// otherwise start frozen.
		Time.timeScale = 1;
		collideCount = 0;
		time = 0;
		pause = false;
		completed = false;
		failed = false;
		shieldTimer = 0;
		startTimer = 3;
		startCounter = true;
		refreshAgain = false;
		timeRefresh = 0;
		refreshBtn.GetComponent<Button> ().interactable = true;
		screens [0].SetActive (true);
		screens [1].SetActive (true);
		screens [2].SetActive (false);
		screens [3].SetActive (false);
		screens [1].transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("shield").ToString ();
		screens [1].transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("bullet").ToString ();
		screens [1].transform.GetChild (4).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("energy").ToString ();
		// Stored music level maps linearly to volume: a stored 81 gives (81 - 1) * 0.0125 = 1.0, a
		// stored 1 gives silence.
		GetComponent<AudioSource> ().volume = (PlayerPrefs.GetFloat ("music") - 1) * 0.0125f;
		GetComponent<AudioSource> ().PlayOneShot (startSound);
		// Counts scene starts; Completed and Failed offer the interstitial once this reaches 3 and
		// then reset it to 0.
		PlayerPrefs.SetInt ("gameCount", PlayerPrefs.GetInt ("gameCount") + 1);
		PlayerPrefs.Save ();
		// Offline, neither ad is requested and both fields stay null, which OnDisable and the
		// IsLoaded checks allow for.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			RequestBanner ();
			RequestInterstitial ();
		}
		CheckSound ();
	}

	/// <summary>
	/// Applies the stored sound level to every AudioSource except those on an object named "Main
	/// Camera". For example, a stored 9 gives (9 - 1) * 0.125 = 1.0.
	/// </summary>
	public void CheckSound(){
		AudioSource[] sources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource item in sources) {
			if (item.name != "Main Camera") {
				item.volume = (PlayerPrefs.GetFloat ("sound") - 1) * 0.125f;
			}
		}
	}

	private void RequestBanner(){
		string unitId = "YOUR_BANNER_AD_UNIT_ID";
		bannerView = new BannerView (unitId, AdSize.Banner, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd (request);
	}

	void OnDisable(){
		// The banner and the interstitial exist only when they were requested at Start, so each is
		// destroyed only when one was created.
		if (bannerView != null) {
			bannerView.Destroy ();
		}
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		// A recovery left within its 1.5 s loses its coroutine with the scene, so its ignored layer
		// pairs are turned back on here.
		Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer ("Player"), LayerMask.NameToLayer ("Enemy"), false);
		Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer ("Player"), LayerMask.NameToLayer ("Obstacle"), false);
	}

	private void RequestInterstitial(){
		string unitId = "YOUR_INTERSTITIAL_AD_UNIT_ID"; 
		interstitial = new InterstitialAd (unitId);

		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
	}

	/// <summary>
	/// Both control buttons make the same call, so the choice between tap and tilt is made inside
	/// Controller.
	/// </summary>
	public void TapBtnPress(){
		controller.CheckControl ();
	}

	public void TiltBtnPress(){
		controller.CheckControl ();
	}

	public void SettingsBtn(){
		pauseScreen.SetActive (false);
		settingsScreen.SetActive (true);
	}

	public void SettingsExitBtn(){
		pauseScreen.SetActive (true);
		settingsScreen.SetActive (false);
	}

	void Update () {
		if (player != null) {
			if (startCounter) {
				if (startTimer > 0) {
					startTimer -= 1 * Time.deltaTime;
					// The digit is hidden below 0.4 s; CeilToInt of 2.7 shows "3", so the count runs
					// 3, 2, 1.
					if (startTimer > 0.4f) {
						screens [1].transform.GetChild (3).GetComponent<Text> ().text = "" + Mathf.CeilToInt (startTimer);
					} else {
						screens [1].transform.GetChild (3).gameObject.SetActive (false);
					}
				} else {
					screens [1].transform.GetChild (3).gameObject.SetActive (false);
					// Setting startTimer above zero and clearing startCounter means the countdown
					// runs once per scene.
					startTimer = 4f;
					// Turning the source off and on with playOnAwake set restarts its clip, so the
					// music begins together with the race.
					GetComponent<AudioSource> ().playOnAwake = true;
					GetComponent<AudioSource> ().enabled = false;
					GetComponent<AudioSource> ().enabled = true;
					controller.YouCanStart ();
					startCounter = false;
				}
			}

			if (!completed) {
				// Stays at x 0 and z -10 and follows only the car's height; it stops moving once
				// the level is completed.
				transform.position = new Vector3 (0f, player.transform.position.y + yOffset, -10);
				// Only the y coordinates count, so the value is the vertical gap left between the
				// car and the finish road.
				float distance = Vector2.Distance (new Vector2 (0, player.transform.position.y), new Vector2 (0, finishRoad.transform.position.y));
				roadSlider.value = distance;
			}
			if (!pause && !completed && !failed && !startCounter) {
				time += 1 * Time.deltaTime;
				screens [0].transform.GetChild (6).GetComponent<Text> ().text = (int)controller.motorSpeed + " KMH";
			}
			// Shield time advances with deltaTime, which is 0 while paused. When it runs out, the
			// obstacle colliders and the car's box collider come back and child 1, the shield
			// visual, is hidden.
			if (controller.shield) {
				if (shieldTimer < shieldTime) {
					shieldTimer += 1 * Time.deltaTime;
				} else {
					shieldTimer = 0;
					Obstacles (true);
					controller.shield = false;
					player.GetComponent<BoxCollider2D> ().enabled = true;
					player.transform.GetChild (1).gameObject.SetActive (false);
				}
			}
			// The refresh button is usable again 10 seconds after RefreshBtn disabled it.
			if (refreshAgain) {
				if (timeRefresh < 10) {
					timeRefresh += 1 * Time.deltaTime;
				} else {
					timeRefresh = 0;
					refreshBtn.GetComponent<Button> ().interactable = true;
					refreshAgain = false;
				}
			}
		}
	}

	/// <summary>
	/// Only objects tagged "Obstacle" whose names contain "Obstacle1" (circle collider) or
	/// "Obstacle4" (polygon collider) are switched; other obstacles keep their colliders.
	/// </summary>
	private void Obstacles(bool state){
		GameObject[] obstacle = GameObject.FindGameObjectsWithTag ("Obstacle");
		foreach (GameObject item in obstacle) {
			if (item.transform.name.Contains ("Obstacle1")) {
				item.GetComponent<CircleCollider2D> ().enabled = state;
			} else if (item.transform.name.Contains ("Obstacle4")) {
				item.GetComponent<PolygonCollider2D> ().enabled = state;
			}
		}
	}

	public void PauseBtn(){
		if (!completed && !failed && !pause && !startCounter) {
			pause = true;
			// A timeScale of 0 makes deltaTime 0, which freezes the race, shield and refresh
			// timers and the start countdown.
			Time.timeScale = 0;
			pauseScreen.SetActive (true);
			AudioSource[] sources = FindObjectsOfType<AudioSource> ();
			foreach (AudioSource item in sources) {
				item.enabled = false;
			}
		}
	}

	/// <summary>
	/// Re-enables every AudioSource in the scene, including any that were disabled before the
	/// pause.
	/// </summary>
	public void ResumeBtn(){
		pauseScreen.SetActive (false);
		Time.timeScale = 1;
		pause = false;
		AudioSource[] sources = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource item in sources) {
			item.enabled = true;
		}
	}

	public void Completed(){
		completed = true;

		// Level 14 is the last, so the level index stops there and the next-level button is
		// disabled once it is completed.
		bool lastLevel = PlayerPrefs.GetInt ("currentLevel") >= 14;
		if (!lastLevel) {
			PlayerPrefs.SetInt ("currentLevel", PlayerPrefs.GetInt ("currentLevel") + 1);
			PlayerPrefs.SetInt ("level" + PlayerPrefs.GetInt ("currentLevel"), 1);
			PlayerPrefs.Save ();
		}
		screens [0].SetActive (false);
		screens [1].SetActive (false);
		screens [2].SetActive (true);
		screens [3].SetActive (false);
		// A time of 125.4 s gives Floor(2.09) = "02" and Floor(5.4) = "05", shown as "02:05".
		string minutes = Mathf.Floor (time / 60).ToString ("00");
		string seconds = Mathf.Floor (time % 60).ToString ("00");
		screens [2].transform.GetChild (6).GetChild (1).GetComponent<Text> ().text = minutes + ":" + seconds;
		screens [2].transform.GetChild (8).GetChild (1).GetComponent<Text> ().text = controller.coin.ToString ();
		if (lastLevel) {
			screens [2].transform.GetChild (11).GetComponent<Button> ().interactable = false;
		}
		// Collisions map to stars: 0 or 1 gives three, 2 or 3 gives two, 4 or 5 gives one, and 6
		// or more gives none. A negative count matches no branch.
		if (collideCount == 0 || collideCount == 1) {
			SetStars (true, true, true);
		} else if (collideCount >= 2 && collideCount < 4) {
			SetStars (true, true, false);
		} else if (collideCount >= 4 && collideCount < 6) {
			SetStars (true, false, false);
		} else if (collideCount >= 6) {
			SetStars (false, false, false);
		}
		// gameCount is reset whenever the threshold is met online, even if the ad has not loaded,
		// so the next chance comes three games later.
		if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt ("gameCount") >= 3) {
			PlayerPrefs.SetInt ("gameCount", 0);
			PlayerPrefs.Save ();
			if (interstitial != null && interstitial.IsLoaded ()) {
				interstitial.Show ();
			}
		}
	}

	/// <summary>
	/// Only sets stars to starOn; a false flag leaves that star's sprite as it was.
	/// </summary>
	private void SetStars(bool s1,bool s2,bool s3){
		if (s1) {
			screens [2].transform.GetChild (2).GetChild (0).GetComponent<Image> ().sprite = starOn;
		}
		if (s2) {
			screens [2].transform.GetChild (3).GetChild (0).GetComponent<Image> ().sprite = starOn;
		}
		if (s3) {
			screens [2].transform.GetChild (4).GetChild (0).GetComponent<Image> ().sprite = starOn;
		}
	}

	public void Failed(){
		failed = true;
		screens [0].SetActive (false);
		screens [1].SetActive (false);
		screens [2].SetActive (false);
		screens [3].SetActive (true);
		screens [3].transform.GetChild (2).GetChild (1).GetComponent<Text> ().text = controller.coin.ToString ();
		if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt ("gameCount") >= 3) {
			PlayerPrefs.SetInt ("gameCount", 0);
			PlayerPrefs.Save ();
			if (interstitial != null && interstitial.IsLoaded ()) {
				interstitial.Show ();
			}
		}
	}

	public void ShopBtn(){
		PlayerPrefs.SetInt ("shop", 1);
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("Menu");
	}

	public void GarageBtn(){
		PlayerPrefs.SetInt ("garage", 1);
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("Menu");
	}

	/// <summary>
	/// The car prefab is picked by the stored currentCar index and placed at (0, 0.7). Every object
	/// whose name contains "Enemy" must carry an Enemy component, or the GetComponent result is
	/// null and the assignment throws.
	/// </summary>
	public void StartGame(GameObject fRoad){
		finishRoad = fRoad;
		player = Instantiate (cars [PlayerPrefs.GetInt ("currentCar")], new Vector2 (0f, 0.7f), Quaternion.identity);
		controller = player.GetComponent<Controller> ();
		yOffset = transform.position.y - player.transform.position.y;
		// The slider's range runs from the car's start height to the finish road's height.
		roadSlider.minValue = player.transform.position.y;
		roadSlider.maxValue = finishRoad.transform.position.y;
		GameObject[] go = FindObjectsOfType<GameObject> ();
		foreach (GameObject item in go) {
			if (item.name.Contains ("Enemy")) {
				item.GetComponent<Enemy> ().player = player;
			}
		}
		GetComponent<LevelSpawn> ().SetPlayer (player);
	}

	public void ShieldBtn(){
		if (player != null && PlayerPrefs.GetInt ("shield") > 0 && !pause && !completed && !failed) {
			// Cars 0 and 1 get a 5-second shield; higher indexes get 8 seconds. Pressing again
			// while a shield is active restarts the timer and spends another shield.
			if (PlayerPrefs.GetInt ("currentCar") < 2) {
				shieldTime = 5f;
			} else {
				shieldTime = 8f;
			}
			Obstacles (false);
			shieldTimer = 0;
			controller.shield = true;
			player.GetComponent<BoxCollider2D> ().enabled = false;
			player.transform.GetChild (1).gameObject.SetActive (true);
			PlayerPrefs.SetInt ("shield", PlayerPrefs.GetInt ("shield") - 1);
			PlayerPrefs.Save ();
			screens [1].transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("shield").ToString ();
		}
	}

	public void ShootBtn(){
		if (!controller.force && player != null && PlayerPrefs.GetInt ("bullet") > 0 && !pause && !completed && !failed) {
			// The bullet spawns at the car's child 0 and is told which object fired it. It is
			// blocked while controller.force is set.
			GameObject tempBullet = Instantiate (bullet, player.transform.GetChild (0).position, Quaternion.identity);
			tempBullet.GetComponent<Bullet> ().player = player;
			PlayerPrefs.SetInt ("bullet", PlayerPrefs.GetInt ("bullet") - 1);
			PlayerPrefs.Save ();
			screens [1].transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("bullet").ToString ();
		}
	}

	public void EnergyBtn(){
		if (player != null && PlayerPrefs.GetInt ("energy") > 0 && !pause && !completed && !failed) {
			PlayerPrefs.SetInt ("energy", PlayerPrefs.GetInt ("energy") - 1);
			PlayerPrefs.Save ();
			// Spending one stored energy refills Controller.energy to a fixed value instead of
			// adding to it.
			controller.energy = 117f;
			screens [1].transform.GetChild (4).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("energy").ToString ();
		}
	}

	public void MenuBtn(){
		SceneManager.LoadScene ("Menu");
	}

	/// <summary>
	/// Retry and next level reload the same scene; the next level is already chosen because
	/// Completed advanced currentLevel.
	/// </summary>
	public void RetryBtn(){
		SceneManager.LoadScene ("Game");
	}

	public void NextLevelBtn(){
		SceneManager.LoadScene ("Game");
	}

	/// <summary>
	/// Only works when LevelSpawn has a current way. It sends the car back to that way's x,
	/// straightens it, clears force, halves its speed, and starts the 10-second cooldown and the
	/// collision grace period.
	/// </summary>
	public void RefreshBtn(){
		if (!refreshAgain && !pause && !completed && !failed && !startCounter) {
			if (Camera.main.GetComponent<LevelSpawn> ().currentWay != null) {
				player.GetComponent<Controller> ().xPos = Camera.main.GetComponent<LevelSpawn> ().currentWay.transform.position.x;
				player.transform.rotation = Quaternion.Euler (0, 0, 0);
				player.GetComponent<Controller> ().force = false;
				player.GetComponent<Controller> ().speed = player.GetComponent<Controller> ().speed / 2;
				refreshAgain = true;
				refreshBtn.GetComponent<Button> ().interactable = false;
				StartCoroutine (EnableCol ());
			}
		}
	}

	IEnumerator EnableCol(){
		player.GetComponent<Animator> ().Play ("Refresh");
		int playerLayer = LayerMask.NameToLayer("Player");
		int enemyLayer = LayerMask.NameToLayer("Enemy");
		int obstacleLayer = LayerMask.NameToLayer ("Obstacle");
		Physics2D.IgnoreLayerCollision(playerLayer, enemyLayer, true);
		Physics2D.IgnoreLayerCollision(playerLayer,obstacleLayer,true);
		// WaitForSeconds uses scaled time, so pausing during the 1.5 s stretches the period in
		// which the car ignores enemies and obstacles.
		yield return new WaitForSeconds(1.5f);
		Physics2D.IgnoreLayerCollision(playerLayer, enemyLayer, false);
		Physics2D.IgnoreLayerCollision(playerLayer,obstacleLayer,false);
	}
}
