/*
 * Shows on the attached Text the string for the stored language setting each time the object is
 * enabled, and blanks it when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour
{
	public string enText, trText, frText, deText,arabicText,chinaText,esText,itText;

	void OnEnable () {
		CheckLang ();
	}

	/// <summary>
	/// Values 0 to 7 pick the eight fields in order; any other value leaves the text unchanged, and
	/// an unset key reads as 0, which shows English.
	/// </summary>
	public void CheckLang () {
		if (PlayerPrefs.GetInt ("language") == 0) {
			GetComponent<Text> ().text = enText;
		} else if (PlayerPrefs.GetInt ("language") == 1) {
			GetComponent<Text> ().text = trText;
		} else if (PlayerPrefs.GetInt ("language") == 2) {
			GetComponent<Text> ().text = frText;
		} else if (PlayerPrefs.GetInt ("language") == 3) {
			GetComponent<Text> ().text = deText;
		} else if (PlayerPrefs.GetInt ("language") == 4) {
			GetComponent<Text> ().text = arabicText;
		} else if (PlayerPrefs.GetInt ("language") == 5) {
			GetComponent<Text> ().text = chinaText;
		} else if (PlayerPrefs.GetInt ("language") == 6) {
			GetComponent<Text> ().text = esText;
		} else if (PlayerPrefs.GetInt ("language") == 7) {
			GetComponent<Text> ().text = itText;
		}
	}

	void OnDisable () {
		GetComponent<Text> ().text = string.Empty;
	}

}
