/*
 * Runs an endless upward driving run. Start picks a normal or lava theme, registers the starting
 * road's pieces, spawns the chosen car and requests ads. Update then runs a three-second
 * countdown, keeps the camera at a fixed vertical offset from the car, and calls SpawnRoad
 * whenever the last piece comes within 15 units. Each new piece goes into allRoads, which is kept
 * sorted by height, and may carry an obstacle, tree, road sign or enemy. Buttons spend stored
 * shield, bullet and energy counts, pause the game, or recentre the car with a cooldown. Failed
 * records distance and may show an interstitial once gameCount reaches three.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;


public class Infinite : MonoBehaviour
{
	
	public GameObject[] cars, screens, enemys;
	public GameObject[] roadNormal, roadLava;
	public GameObject[] obstaclesInRoad, trees;
	public Sprite[] roadNormalGround, roadLavaGround;
	public GameObject road1, road2, bullet, roadSign;
	public GameObject pauseScreen, settingsScreen;
	public Transform lastRoad;
	public Image refreshBtn;

	/// <summary>
	/// spawnCount paces bends in SpawnRoad, roadCount alternates left and right bends, and
	/// bendIndex is the prefab index of the current bend.
	/// </summary>
	int spawnCount, roadCount,bendIndex;
	/// <summary>
	/// roadType is 0 for the normal theme and 1 for lava; it is stored as a float but only ever
	/// compared with 0.
	/// </summary>
	float extraX, yOffset, roadType;
	/// <summary>
	/// shieldTime is the active shield's length in seconds and shieldTimer its elapsed time;
	/// startTimer is the countdown before control starts.
	/// </summary>
	float shieldTime, shieldTimer, startTimer;
	float time;

	Controller controller;
	GameObject player, sRoad;
	Sprite roadGround;

	/// <summary>
	/// Road pieces in ascending world y, an order AddToAllRoads keeps; currentRoad, Update and
	/// SpawnRoadSign all rely on it.
	/// </summary>
	public List<GameObject> allRoads = new List<GameObject>();

	public Text distText;
	public bool pause, failed, startCounter;

	public AudioClip startSound;

	private InterstitialAd interstitial;
	private BannerView bannerView;

	/// <summary>
	/// Indexed by the language setting to prefix the distance label.
	/// </summary>
	public string[] distArray;

	public Button tap,tilt;

void Start() {
	 
	// Restores normal time in case the previous scene was left while paused at timeScale 0.
	Time.timeScale = 1;
	spawnCount = 0;
	extraX = 0;
	roadCount = 0;
	time = 0;
	pause = false;
	failed = false;
	shieldTimer = 0;
	startTimer = 3f;
	startCounter = true;
	refreshAgain = false;
	timeRefresh = 0;
	refreshBtn.GetComponent<Button>().interactable = true;
	screens[0].SetActive(true);
	screens[1].SetActive(true);
	screens[2].SetActive(false);
	screens[1].transform.GetChild(0).GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("shield").ToString();
	screens[1].transform.GetChild(1).GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("bullet").ToString();
	screens[1].transform.GetChild(3).GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("energy").ToString();
	// Maps the stored music setting linearly, so 81 gives (81 - 1) * 0.0125 = 1.0 and 1 gives
	// silence.
	GetComponent<AudioSource>().volume = ((PlayerPrefs.GetFloat("music")-1) * 0.0125f);
	GetComponent<AudioSource>().PlayOneShot (startSound);
	allRoads = new List<GameObject>();
	// The int overload returns 0 or 1, so both themes are equally likely; the ground sprite is one
	// of that theme's first three.
	roadType = Random.Range(0,2);
	if (roadType == 0) {
		roadGround = roadNormalGround[Random.Range(0,3)];
		road1.SetActive(true);
		lastRoad = road1.transform.FindChild("start");
		foreach (Transform child in road1.transform) {
			AddToAllRoads(child.gameObject);
		} 
	} else {
		roadGround = roadLavaGround[Random.Range(0,3)];
		road2.SetActive(true);
		lastRoad = road2.transform.FindChild("start");
		foreach (Transform child in road2.transform) {
			AddToAllRoads(child.gameObject);
		} 
	}
	// Every scene SpriteRenderer named ground takes the chosen sprite, including those on the
	// starting road; later pieces get it in SpawnRoad.
	SpriteRenderer[] grounds = FindObjectsOfType<SpriteRenderer> ();
	foreach (SpriteRenderer ground in grounds) {
		if (ground.name == "ground") {
			ground.sprite = roadGround;
		}
	}
	player = Instantiate(cars[PlayerPrefs.GetInt("currentCar")], new Vector2 (0,0.7f), Quaternion.identity);
	// The camera's y distance from the car, which Update keeps constant.
	yOffset = transform.position.y-player.transform.position.y;
	controller = player.GetComponent<Controller> ();
	PlayerPrefs.SetInt ("gameCount", PlayerPrefs.GetInt ("gameCount") + 1);
	PlayerPrefs.Save ();
	// Ads are requested only when a network is reachable, so bannerView and interstitial can stay
	// null.
	if (Application.internetReachability != NetworkReachability.NotReachable) {
		RequestBanner();
		RequestInterstitial();
	}
	CheckSound ();
}
	
public void SettingsBtn () {
	pauseScreen.SetActive (false);
	settingsScreen.SetActive (true);
}
public void SettingsExitBtn () {
	pauseScreen.SetActive (true);
	settingsScreen.SetActive (false);
}

/// <summary>
/// Effects use (sound - 1) * 0.125, so a setting of 9 gives full volume; the source on the object
/// named Main Camera keeps its own volume.
/// </summary>
public void CheckSound () {
	AudioSource[] audios = FindObjectsOfType<AudioSource> ();
	foreach (AudioSource source in audios) {
		if (source.name != "Main Camera") {
			source.volume = ((PlayerPrefs.GetFloat("sound")-1) * 0.125f);
		}
	} 
}

public void TapBtnPress () {
	controller.CheckControl ();
}
public void TiltBtnPress () {
	controller.CheckControl ();
}

/// <summary>
/// Spends one stored energy unit to set the controller's energy to 117, only during an unpaused,
/// unfailed run, then refreshes the counter text.
/// </summary>
public void EnergyBtn () {
if (player != null && PlayerPrefs.GetInt ("energy") > 0 && !pause && !failed) {
PlayerPrefs.SetInt ("energy", PlayerPrefs.GetInt ("energy") - 1);PlayerPrefs.Save ();
controller.energy = 117;screens[1].transform.GetChild(3).GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("energy").ToString();
}
	
}

/// <summary>
/// Because allRoads is sorted, this returns the lowest piece with y in [carYPos, carYPos + 0.4].
/// For example, a car at 10.0 matches 10.3 but not 9.9 or 10.5. It returns null when no piece is in
/// that band.
/// </summary>
public GameObject currentRoad(float carYPos) {
		for (int i = 0; i < allRoads.Count; i++) {
			if (allRoads[i].transform.position.y >= carYPos) {
				if (allRoads[i].transform.position.y <= carYPos+0.4f) {
					return allRoads[i];
				}
			}
		}
	return null;
	}

	 private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }
		 private void OnDisable () {
			 // The banner and the interstitial are destroyed only if they were requested, which
			 // happens only when a connection was present in Start.
			 if (bannerView != null) {
            bannerView.Destroy();
        }
			 if (interstitial != null) {
            interstitial.Destroy();
        }
			 // A recovery left within its 1.5 s loses its coroutine with the scene, so its ignored
			 // layer pairs are turned back on here.
			 Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemy"), false);
			 Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Obstacle"), false);
    }
    private void RequestInterstitial()
    {
    	string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
	
	void Update () {
		
		if (player != null) {
			if (startCounter) {
				// Counts down in scaled time and shows the ceiling, so 2.7 shows 3; the digit is
				// hidden once 0.4 s or less remain.
				if (startTimer > 0) {
					startTimer -= 1 * Time.deltaTime;
					if (startTimer > 0.4f) {
						screens [1].transform.GetChild (2).GetComponent<Text> ().text = "" + Mathf.CeilToInt (startTimer);
					} else {
						screens [1].transform.GetChild (2).gameObject.SetActive (false);
					}
				} else {
					screens [1].transform.GetChild (2).gameObject.SetActive (false);
					startTimer = 4f;
					// With playOnAwake set, turning the source off and on makes it start playing
					// again.
					GetComponent<AudioSource> ().playOnAwake = true;
					GetComponent<AudioSource> ().enabled = false;
					GetComponent<AudioSource> ().enabled = true;
					// Only here is the controller released and startCounter cleared, which unlocks
					// pause, refresh and the run timer.
					controller.YouCanStart ();
					startCounter = false;
				}
			}
			// Unlike currentRoad, this loop keeps the last match, which is the highest piece in
			// the band. If nothing matches, currentWay keeps its old value.
			for (int i = 0; i < allRoads.Count; i++) {
				if (allRoads [i].transform.position.y >= player.GetComponent<Rigidbody2D> ().position.y) {
					if (allRoads [i].transform.position.y <= player.GetComponent<Rigidbody2D> ().position.y + 0.4f) {
						currentWay = allRoads[i];
					}
				}
			}
			transform.position = new Vector3 (0, player.transform.position.y + yOffset, -10);
			if (!pause && !failed && !startCounter) {
				time += 1 * Time.deltaTime;
				screens [0].transform.GetChild (6).GetComponent<Text> ().text = (int)controller.motorSpeed + " KMH";
			}
			// Spawning and the distance label stop once the controller reports dead; the spawn
			// distance is measured from the camera, not the car.
			if (!controller.dead) {
				float distance = Vector2.Distance (transform.position, lastRoad.position);
				if (distance < 15) {
					SpawnRoad ();
				}
				distText.text = distArray [PlayerPrefs.GetInt ("language")] + "\n" + (int)player.transform.position.y;
			}
			if (controller.shield) { //shield cancelation
				// After shieldTime seconds this undoes what ShieldBtn set: obstacle colliders, the
				// player collider and the shield child.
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
			// Refresh cooldown: the button becomes usable again 10 s of scaled time after
			// RefreshBtn.
			if (refreshAgain) {
				if (timeRefresh < 10) {
					timeRefresh += 1 * Time.deltaTime;
				} else {
					timeRefresh = 0;
					refreshBtn.GetComponent<Button>().interactable = true;
					refreshAgain = false;
				}
			} 
		}
		
	}

	/// <summary>
	/// Re-sorts the whole list after each add, so the order holds even though the starting road's
	/// children are added in hierarchy order.
	/// </summary>
	private void AddToAllRoads (GameObject go) {
		allRoads.Add(go);
		allRoads = allRoads.OrderBy(x => x.transform.position.y).ToList();
	}

	//Spawning road automatically 
	private void SpawnRoad () {
		// Pieces stack 3.19 units apart. spawnCount goes 0, 1, 2, 3 on straight pieces. At 3 a
		// coin flip either places a bend and resets it to 0, or places a straight piece and moves
		// it to 4, and the next spawn resets 4 to 0. So at least three straight pieces separate
		// bends.
		if (spawnCount == 3) {
			int randBend = Random.Range (0, 2);
			if (randBend == 0) {
				// Bends alternate: prefab 2 shifted 0.3 left, then prefab 3 shifted 0.3 right, so
				// each pair returns the road to its earlier x.
				if (roadCount == 0) {
					bendIndex = 2;
					extraX = -0.3f;
					if (roadType == 0) {
						sRoad = Instantiate (roadNormal[bendIndex],new Vector2 (lastRoad.position.x+extraX, lastRoad.position.y + 3.19f), Quaternion.identity);
					} else {
						sRoad = Instantiate (roadLava[bendIndex],new Vector2 (lastRoad.position.x+extraX, lastRoad.position.y + 3.19f), Quaternion.identity);
					}
					roadCount = 1;
				} else {
					bendIndex = 3;
					extraX = 0.3f;
					if (roadType == 0) {
						sRoad = Instantiate (roadNormal[bendIndex],new Vector2 (lastRoad.position.x+extraX, lastRoad.position.y + 3.19f), Quaternion.identity);
					} else {
						sRoad = Instantiate (roadLava[bendIndex],new Vector2 (lastRoad.position.x+extraX, lastRoad.position.y + 3.19f), Quaternion.identity);
					}
					roadCount = 0;
				}
				lastRoad = sRoad.transform;
				// Obstacles after a bend use a narrower, higher band of local positions than those
				// on straight pieces.
				SpawnObstacle(new Vector2 (Random.Range(-0.4f, 0.3f),Random.Range(0,1.5f)));
				spawnCount = 0;
			} else {
				if (roadType == 0) {
					sRoad = Instantiate (roadNormal[1], new Vector2 (lastRoad.position.x, lastRoad.position.y + 3.19f), Quaternion.identity);
				} else {
					sRoad = Instantiate (roadLava[1], new Vector2 (lastRoad.position.x, lastRoad.position.y + 3.19f), Quaternion.identity);
				}
				lastRoad = sRoad.transform;
				SpawnObstacle(new Vector2 (Random.Range(-0.4f, 0.4f),Random.Range(-0.4f,0.4f)));
				if (spawnCount > 3) {
					spawnCount = 0;
				} else {
					spawnCount++;
				}
			}
		} else {
			// After a last piece whose name contains N3, the next goes 6.39 up and 0.9 left; after
			// one containing N4, it goes 0.9 right. For example, an N3 piece at (-0.3, 50) is
			// followed by one at (-1.2, 56.39).
			if (lastRoad.name.Contains("N3")) {
				if (roadType == 0) {
					sRoad = Instantiate (roadNormal[1], new Vector2 (lastRoad.position.x - 0.9f, lastRoad.position.y + 6.39f), Quaternion.identity);
				} else {
					sRoad = Instantiate (roadLava[1], new Vector2 (lastRoad.position.x - 0.9f, lastRoad.position.y + 6.39f), Quaternion.identity);
				}
				lastRoad = sRoad.transform;
			} else if (lastRoad.name.Contains("N4")) {
				if (roadType == 0) {
					sRoad = Instantiate (roadNormal[1], new Vector2 (lastRoad.position.x + 0.9f, lastRoad.position.y + 6.39f), Quaternion.identity);
				} else {
					sRoad = Instantiate (roadLava[1], new Vector2 (lastRoad.position.x + 0.9f, lastRoad.position.y + 6.39f), Quaternion.identity);
				}
				lastRoad = sRoad.transform;
			} else {
				if (roadType == 0) {
					sRoad = Instantiate (roadNormal[1], new Vector2 (lastRoad.position.x, lastRoad.position.y + 3.19f), Quaternion.identity);
				} else {
					sRoad = Instantiate (roadLava[1], new Vector2 (lastRoad.position.x, lastRoad.position.y + 3.19f), Quaternion.identity);
				}
				lastRoad = sRoad.transform;
			}
			SpawnObstacle(new Vector2 (Random.Range(-0.4f, 0.4f),Random.Range(-0.4f,0.4f)));
			if (spawnCount > 3) {
				spawnCount = 0;
			} else {
				spawnCount++;
			}
		}
		// Only direct children named ground take the theme sprite.
		foreach (Transform child in lastRoad.transform) {
			if (child.name == "ground") {
				child.GetComponent<SpriteRenderer>().sprite = roadGround;
			}
		}
		//zemine göre ground belirleme
		AddToAllRoads(lastRoad.gameObject);
		SpawnTree ();
		SpawnRoadSign ();
		// Enemies need more than five registered pieces, then appear on one spawn in three.
		if (allRoads.Count > 5 && Random.Range(0,3) == 0) {
			SpawnEnemys ();
		}
	}

	private void SpawnTree () {
		// Half of spawns get a tree (rolls 2 or 3 of 0..3), drawn from the first 12 prefabs; side
		// rolls 0 and 2 put it left and 1 puts it right, so two thirds go left.
		int randTree = Random.Range (0, 4);
		if (randTree == 2 || randTree == 3) {
			GameObject tree = Instantiate (trees[Random.Range(0, 12)], Vector2.zero, Quaternion.identity);
			tree.transform.parent = lastRoad;
			int treeSide = Random.Range(0,3);
			if (treeSide == 0 || treeSide == 2) {
				tree.transform.localPosition = new Vector2 (Random.Range(-1.4f, -0.8f), Random.Range(-0.5f, 0.5f));
			} else {
				tree.transform.localPosition = new Vector2 (Random.Range(0.8f, 1.4f), Random.Range(-0.5f, 0.5f));
			}
		}
	}

	/// <summary>
	/// Three lane x positions, rebuilt for each enemy spawn.
	/// </summary>
	float[] enemyXPos;


	private void SpawnEnemys () {
		int randEnemy = Random.Range (0, 3);
		// Pieces named N3 or N4 use lanes 0.35 apart; all others use lanes 0.8 apart.
		if (lastRoad.transform.name.Contains ("N3") || lastRoad.transform.name.Contains ("N4")) {
			enemyXPos = new float[3] {
			lastRoad.transform.position.x - 0.35f,
			lastRoad.transform.position.x,
			lastRoad.transform.position.x + 0.35f,
		};
		} else {
			enemyXPos = new float[3] {
			lastRoad.transform.position.x - 0.8f,
			lastRoad.transform.position.x,
			lastRoad.transform.position.x + 0.8f,
		};
		}
		// One roll in three picks enemys[2], otherwise enemys[0] or enemys[1]; enemies are placed
		// in world space at the piece's y, not parented to it.
		if (randEnemy == 0) {
			Instantiate (enemys [2], new Vector2 (enemyXPos [Random.Range (0, 3)], lastRoad.transform.position.y), Quaternion.identity);//move
		} else {
			Instantiate (enemys [Random.Range(0, 2)], new Vector2 (enemyXPos [Random.Range (0, 3)], lastRoad.transform.position.y), Quaternion.identity);//stable
		}
	}

	//Spawning obstacles
	private void SpawnObstacle (Vector2 obstaclePosition) {
		// One call in eleven places one of the first three obstacle prefabs, parented to the new
		// piece so obstaclePosition is local.
		int randObstacle = Random.Range (0, 11);
		if (randObstacle == 1) {
			GameObject obstacle = Instantiate (obstaclesInRoad[Random.Range(0, 3)], Vector2.zero, Quaternion.identity);
			obstacle.transform.parent = lastRoad;
			obstacle.transform.localPosition = obstaclePosition;
		}
	}

	/// <summary>
	/// The sign goes on the piece at Count - 3 in the sorted list, left of it for N3 and right for
	/// N4.
	/// </summary>
	private void SpawnRoadSign () {
		if (lastRoad.name.Contains ("N3")) {
			GameObject sign = Instantiate (roadSign, Vector2.zero, Quaternion.identity);
			sign.transform.parent = allRoads[allRoads.Count-3].transform;
			sign.transform.localPosition = new Vector2 (-0.8f, 0);
		} else if (lastRoad.name.Contains ("N4")) {
			GameObject sign = Instantiate (roadSign, Vector2.zero, Quaternion.identity);
			sign.transform.parent = allRoads[allRoads.Count-3].transform;
			sign.transform.localPosition = new Vector2 (0.8f, 0);
		}
	}

	/// <summary>
	/// Adds the car's final y to the dist total and swaps the HUD panels for the result panel
	/// showing coins. When connected and gameCount is at least 3, it resets the count and shows the
	/// interstitial if one is loaded.
	/// </summary>
	public void Failed () {
		failed = true;
		PlayerPrefs.SetInt ("dist", PlayerPrefs.GetInt ("dist")+(int)player.transform.position.y);
		screens [0].SetActive (false);
		screens [1].SetActive (false);
		screens [2].SetActive (true);
		screens [2].transform.GetChild (2).GetChild(1).GetComponent<Text> ().text = controller.coin.ToString();
		if(Application.internetReachability != NetworkReachability.NotReachable) {
		if (PlayerPrefs.GetInt ("gameCount") >= 3) {
			PlayerPrefs.SetInt ("gameCount", 0);
			PlayerPrefs.Save ();
			if(interstitial != null && interstitial.IsLoaded()) {
				interstitial.Show();
			}
		} }
	}

	//all settings functions
	public void PauseBtn () {
		// Ignored during the countdown or after failing; timeScale 0 freezes Update's timers, and
		// every AudioSource stays disabled until ResumeBtn re-enables them all.
		if (!failed && !pause && !startCounter) {
			pause = true;
			Time.timeScale = 0;
			pauseScreen.SetActive (true);
			AudioSource[] audios = FindObjectsOfType<AudioSource> ();
			foreach (AudioSource source in audios) {
				source.enabled = false;
			}
		}
	}
	public void ResumeBtn () {
		pauseScreen.SetActive (false);
		Time.timeScale = 1;
		pause = false;
		AudioSource[] audios = FindObjectsOfType<AudioSource> ();
		foreach (AudioSource source in audios) {
			source.enabled = true;
		}
	}
	/// <summary>
	/// Stores and saves a flag before loading Menu; GarageBtn does the same with its own key.
	/// </summary>
	public void ShopBtn () {
		PlayerPrefs.SetInt ("shop", 1);
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("Menu");
	}
	public void GarageBtn () {
		PlayerPrefs.SetInt ("garage", 1);
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("Menu");
	}
	/// <summary>
	/// Cars 0 and 1 get 5 s, all others 8 s. The player's box collider and the colliders of
	/// Obstacle1 and Obstacle4 stay off until Update ends the shield.
	/// </summary>
	public void ShieldBtn () {
		if (player != null && PlayerPrefs.GetInt ("shield") > 0 && !pause && !failed) {
			if (PlayerPrefs.GetInt ("currentCar") < 2) {
				shieldTime = 5;
			} else {
				shieldTime = 8;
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
	public void ShootBtn () {
		// Blocked while controller.force is set; the bullet spawns at the player's first child and
		// is given the player object.
		if (!controller.force && player != null && PlayerPrefs.GetInt ("bullet") > 0 && !pause && !failed) {
			GameObject bulletObj = Instantiate (bullet, player.transform.GetChild (0).position, Quaternion.identity);
			bulletObj.GetComponent<Bullet> ().player = player;
			PlayerPrefs.SetInt ("bullet", PlayerPrefs.GetInt ("bullet") - 1);
			PlayerPrefs.Save ();
			screens [1].transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt ("bullet").ToString ();
		}
	}
	/// <summary>
	/// Only tagged obstacles whose names contain Obstacle1 (circle collider) or Obstacle4 (polygon
	/// collider) are toggled; other tagged obstacles keep their colliders.
	/// </summary>
	void Obstacles (bool state) {
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag ("Obstacle");
		foreach (GameObject obstacle in obstacles) {
			if (obstacle.transform.name.Contains ("Obstacle1")) {
				obstacle.GetComponent<CircleCollider2D> ().enabled = state;
			} else if (obstacle.transform.name.Contains ("Obstacle4")) {
				obstacle.GetComponent<PolygonCollider2D> ().enabled = state;
			}
		}
	}
	public void MenuBtn () {
		SceneManager.LoadScene ("Menu");
	}
	public void RetryBtn () {
		SceneManager.LoadScene ("Infinite");
	}
	/// <summary>
	/// Cooldown flag and elapsed time for RefreshBtn, cleared in Update after 10 s.
	/// </summary>
	bool refreshAgain;
	float timeRefresh;
	/// <summary>
	/// The road piece around the car as last found by Update; RefreshBtn recentres on its x.
	/// </summary>
	public GameObject currentWay;
	public void RefreshBtn () {
		// Recentres the car on the current piece, straightens it, clears force and halves speed
		// (40 becomes 20), then disables the button and starts EnableCol.
		if (!refreshAgain && !pause && !failed && !startCounter && currentWay != null) {
			player.GetComponent<Controller> ().xPos = currentWay.transform.position.x;
			player.transform.rotation = Quaternion.Euler (0, 0, 0);
			player.GetComponent<Controller> ().force = false;
			player.GetComponent<Controller> ().speed = player.GetComponent<Controller> ().speed / 2;
			refreshBtn.GetComponent<Button> ().interactable = false;
			refreshAgain = true;
			StartCoroutine (EnableCol ());
		}
	}
	/// <summary>
	/// Plays the Refresh animation and lets the Player layer pass through the Enemy and Obstacle
	/// layers for 1.5 s of scaled time.
	/// </summary>
	private IEnumerator EnableCol() {
		player.GetComponent<Animator> ().Play ("Refresh");
		int playerLayer = LayerMask.NameToLayer("Player");
		int enemyLayer = LayerMask.NameToLayer("Enemy");
		int obstacleLayer = LayerMask.NameToLayer("Obstacle");
		Physics2D.IgnoreLayerCollision(playerLayer,enemyLayer,true);
		Physics2D.IgnoreLayerCollision(playerLayer,obstacleLayer,true);
		yield return new WaitForSeconds(1.5f);
		Physics2D.IgnoreLayerCollision(playerLayer,enemyLayer,false);  
		Physics2D.IgnoreLayerCollision(playerLayer,obstacleLayer,false);  
	}
}
