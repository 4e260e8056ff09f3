/*
 * Drives a settings screen with music and sound levels stored as PlayerPrefs floats, which the
 * plus and minus buttons keep between 1 and 9, and a tap or tilt control choice stored as an int.
 * Each button writes and saves its pref and then calls the matching Check method. The Check
 * methods refresh the counter sprite and the volume, and in the Game or Infinite scene they
 * forward the change to that scene's component on the main camera. Start runs all three checks so
 * the screen opens matching the saved prefs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour {
	
	/// <summary>
	/// Indexed by level minus one, so levels 1 to 9 need at least nine sprites.
	/// </summary>
	public Sprite[] counter;
	public Image musicCounter, soundCounter;
	public float currentMusic, currentSound;
	public Button tap, tilt;
	
	void Start () {
	
		CheckMusic();
		CheckSound();
		CheckControl();
	
	}
	
	public void MusicMinusBtn () {
	
		// Stops at level 1, so the lowest level maps to counter index 0 and volume 0.
		if(PlayerPrefs.GetFloat("music") > 1) {
		
			PlayerPrefs.SetFloat("music", PlayerPrefs.GetFloat("music") - 1);
			PlayerPrefs.Save();
			
			CheckMusic();
		
		}
	
	}
	
	public void SoundMinusBtn () {
	
		if(PlayerPrefs.GetFloat("sound") > 1) {
		
			PlayerPrefs.SetFloat("sound", PlayerPrefs.GetFloat("sound") - 1);
			PlayerPrefs.Save();
			
			CheckSound();
		
		}
	
	}
	
	public void MusicPlusBtn () {
	
		// Stops at level 9, which is full volume and counter index 8.
		if(PlayerPrefs.GetFloat("music") < 9) {
		
			PlayerPrefs.SetFloat("music", PlayerPrefs.GetFloat("music") + 1);
			PlayerPrefs.Save();
			
			CheckMusic();
		
		}
	
	}
	
	public void SoundPlusBtn () {
	
		if(PlayerPrefs.GetFloat("sound") < 9) {
		
			PlayerPrefs.SetFloat("sound", PlayerPrefs.GetFloat("sound") + 1);
			PlayerPrefs.Save();
			
			CheckSound();
		
		}
	
	}
	
	public void TapBtn () {
	
		PlayerPrefs.SetInt("control", 0);
		PlayerPrefs.Save();
		
		CheckControl();
	
	}
	
	public void TiltBtn () {
	
		PlayerPrefs.SetInt("control", 1);
		PlayerPrefs.Save();
		
		CheckControl();
	
	}
	
	void CheckMusic () {
	
		// The cast applies to level minus one before scaling. Level 1 gives 0, level 5 gives 4 ×
		// 0.125 = 0.5, and level 9 gives 8 × 0.125 = 1.0.
		currentMusic = (int)(PlayerPrefs.GetFloat("music") - 1) * 0.125f;
		
		// At zero volume the counter image is made fully transparent, not just swapped.
		if(currentMusic == 0) {
			musicCounter.color = new Color (0, 0, 0, 0);
		}
		else {
			musicCounter.color = new Color (1, 1, 1, 1);
		}
		
		musicCounter.sprite = counter[(int)PlayerPrefs.GetFloat("music") - 1];
		
		Camera.main.GetComponent<AudioSource>().volume = currentMusic;
	
	}
	
	void CheckSound () {
	
		currentSound = (int)(PlayerPrefs.GetFloat("sound") - 1) * 0.125f;
		
		if(currentSound == 0) {
			soundCounter.color = new Color (0, 0, 0, 0);
		}
		else {
			soundCounter.color = new Color (1, 1, 1, 1);
		}
		
		soundCounter.sprite = counter[(int)PlayerPrefs.GetFloat("sound") - 1];
		
		// Sound volume isn't applied here: CheckSound is called on the active scene's gameplay
		// component instead, and in any other scene nothing further happens.
		if(SceneManager.GetActiveScene().name == "Game") {
			Camera.main.GetComponent<Game>().CheckSound();
		}
		else if(SceneManager.GetActiveScene().name == "Infinite") {
			Camera.main.GetComponent<Infinite>().CheckSound();
		}
	
	}
	
	void CheckControl () {
	
		// A control value of 0, which is also what GetInt returns for a missing key, means tap.
		// The button for the active choice is disabled, so only the other option can be pressed.
		if(PlayerPrefs.GetInt("control") == 0) {
		
			tap.interactable = false;
			tilt.interactable = true;
			if(SceneManager.GetActiveScene().name == "Game") {
				Camera.main.GetComponent<Game>().TapBtnPress();
			}
			else if(SceneManager.GetActiveScene().name == "Infinite") {
				Camera.main.GetComponent<Infinite>().TapBtnPress();
			}
		
		}
		else {
		
			tap.interactable = true;
			tilt.interactable = false;
			if(SceneManager.GetActiveScene().name == "Game") {
				Camera.main.GetComponent<Game>().TiltBtnPress();
			}
			else if(SceneManager.GetActiveScene().name == "Infinite") {
				Camera.main.GetComponent<Infinite>().TiltBtnPress();
			}
		}
	
	}
	
	public void CloseBtn () {
	
		Camera.main.GetComponent<Menu>().OpenScreen(0);
	
	}
	
}
