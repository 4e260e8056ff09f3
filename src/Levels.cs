/*
 * Sets up the level-select buttons from saved unlock flags and loads the game scene with the
 * chosen level recorded in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Levels : MonoBehaviour {

    public GameObject levelParent;

    void Start()
    {
        CheckLevels();
    }

    void CheckLevels()
    {
        // Expects at least 15 children under levelParent, in level order. Each child holds a Text
        // label at index 0 and an Image at index 1. A missing "level" + i key reads as 0, which
        // locks the button and shows the image instead of the label.
        for (var i = 0; i < 15; i++)
        {
            if (PlayerPrefs.GetInt("level" + i) == 0)
            {
                levelParent.transform.GetChild(i).GetChild(0).GetComponent<Text>().enabled = false;
                levelParent.transform.GetChild(i).GetChild(1).GetComponent<Image>().enabled = true;
                levelParent.transform.GetChild(i).GetComponent<Button>().interactable = false;
            }
            else
            {
                levelParent.transform.GetChild(i).GetChild(0).GetComponent<Text>().enabled = true;
                levelParent.transform.GetChild(i).GetChild(1).GetComponent<Image>().enabled = false;
                levelParent.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }
    }

    public void OpenLevel(int levelID)
    {
        // The level id is saved before the scene loads so the "Game" scene can read it back as
        // "currentLevel".
        PlayerPrefs.SetInt("currentLevel", levelID);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Game");
    }
}
