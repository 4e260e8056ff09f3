/*
 * Runs the main menu. Start restores normal time, starts the push-notification and Play Games
 * services, and seeds default PlayerPrefs on first launch. It then opens the shop, garage or main
 * screen depending on one-shot flags, caps stored consumables and checks the daily reward. Screens
 * are switched only through OpenScreen, which activates one entry of the screens array.
 * CheckReward rolls and displays a reward, storing its id in rewardID, and TakeReward later grants
 * that reward and caps it again.
 */
using System;

using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject[] screens;

    public Text distText;
    public Text coinText;

    /// <summary>
    /// Localized text arrays, each indexed by the saved "language" value.
    /// </summary>
    public string[] distArray;
    public string[] youEarnedArray;
    public string[] healthArray;
    public string[] shieldArray;
    public string[] bulletArray;
    public string[] coinArray;
    public string[] energyArray;

    public Sprite healthSprite;
    public Sprite shieldSprite;
    public Sprite bulletSprite;
    public Sprite energySprite;
    public Sprite coinSprite;

    /// <summary>
    /// Set by CheckReward and read by TakeReward. It stays 0 when no reward was rolled.
    /// </summary>
    int rewardID;

    void Start()
    {
        // Sets normal speed in case timeScale was left at another value.
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID").HandleNotificationOpened(HandleNotificationOpened).EndInit();

        coinText.text = PlayerPrefs.GetInt("money").ToString();
        distText.text = distArray[PlayerPrefs.GetInt("language")] + " " + PlayerPrefs.GetInt("dist");

        // A missing key reads as 0, so this block runs only until "firstTime" is saved as 1.
        if (PlayerPrefs.GetInt("firstTime") == 0)
        {
            PlayerPrefs.SetInt("car0", 1);
            PlayerPrefs.SetFloat("music", 9f);
            PlayerPrefs.SetFloat("sound", 9f);
            PlayerPrefs.SetInt("control", 0);
            PlayerPrefs.SetInt("shield", 3);
            PlayerPrefs.SetInt("bullet", 3);
            PlayerPrefs.SetInt("health", 3);
            PlayerPrefs.SetInt("firstTime", 1);
            PlayerPrefs.SetInt("level0", 1);
            PlayerPrefs.SetInt("currentCar", 0);
            PlayerPrefs.Save();
        }

        PlayerPrefs.Save();

        // The flag is cleared before the screen opens so later menu loads fall back to the main
        // screen. "shop" wins if both flags are set.
        if (PlayerPrefs.GetInt("shop") == 1)
        {
            PlayerPrefs.SetInt("shop", 0);
            PlayerPrefs.Save();
            OpenScreen(3);
        }
        else if (PlayerPrefs.GetInt("garage") == 1)
        {
            PlayerPrefs.SetInt("garage", 0);
            PlayerPrefs.Save();
            OpenScreen(4);
        }
        else
        {
            OpenScreen(0);
        }

        GooglePlayGames.PlayGamesPlatform.Activate();

        // CheckExtras runs before CheckReward, so any caps are applied before a reward is offered.
        CheckExtras();
        CheckReward();
    }


    /// <summary>
    /// Caps stored consumables: health at 99, and shield, bullet and energy at 999. Example: a
    /// stored health of 105 becomes 99.
    /// </summary>
    void CheckExtras()
    {
        if (PlayerPrefs.GetInt("health") > 99)
        {
            PlayerPrefs.SetInt("health", 99);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("shield") > 999)
        {
            PlayerPrefs.SetInt("shield", 999);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("bullet") > 999)
        {
            PlayerPrefs.SetInt("bullet", 999);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.GetInt("energy") > 999)
        {
            PlayerPrefs.SetInt("energy", 999);
            PlayerPrefs.Save();
        }
    }

    public void ChangeDistText()
    {
        distText.text = distArray[PlayerPrefs.GetInt("language")] + " " + PlayerPrefs.GetInt("dist");
    }

    /// <summary>
    /// An empty "PlayDate" means no date has been stored. Now is saved and no reward is given.
    /// Otherwise the date is written with DateTime.ToString and parsed with Convert.ToDateTime,
    /// both using the current culture. Days counts whole 24-hour spans, not calendar days: stored
    /// 20:00 and now 19:00 the next day gives 23 hours, Days 0 and no reward.
    /// </summary>
    void CheckReward()
    {
        String lastDay = PlayerPrefs.GetString("PlayDate");

        if (lastDay.Length == 0)
        {
            PlayerPrefs.SetString("PlayDate", System.DateTime.Now.ToString());
            PlayerPrefs.Save();
        }
        else
        {
            DateTime olddate = System.Convert.ToDateTime(lastDay);
            DateTime newdate = DateTime.Now;

            TimeSpan difference = newdate.Subtract(olddate);

            if (difference.Days >= 1)
            {
                String lastDays = Convert.ToString(newdate);

                PlayerPrefs.SetString("PlayDate", lastDays);
                PlayerPrefs.Save();

                OpenScreen(6);

                // Picks one of five rewards evenly: 10 health, shield, bullet or energy, or 75
                // coins.
                int rand = UnityEngine.Random.Range(0, 5);

                rewardID = rand;

                if (rand == 0)
                {
                    // On screen 6, child 2 shows the reward icon and child 3 the localized
                    // message.
                    screens[6].transform.GetChild(2).GetComponent<Image>().sprite = healthSprite;
                    screens[6].transform.GetChild(3).GetComponent<Text>().text = youEarnedArray[PlayerPrefs.GetInt("language")] + " 10 " + healthArray[PlayerPrefs.GetInt("language")];
                }
                else if (rand == 1)
                {
                    screens[6].transform.GetChild(2).GetComponent<Image>().sprite = shieldSprite;
                    screens[6].transform.GetChild(3).GetComponent<Text>().text = youEarnedArray[PlayerPrefs.GetInt("language")] + " 10 " + shieldArray[PlayerPrefs.GetInt("language")];
                }
                else if (rand == 2)
                {
                    screens[6].transform.GetChild(2).GetComponent<Image>().sprite = bulletSprite;
                    screens[6].transform.GetChild(3).GetComponent<Text>().text = youEarnedArray[PlayerPrefs.GetInt("language")] + " 10 " + bulletArray[PlayerPrefs.GetInt("language")];
                }
                else if (rand == 3)
                {
                    screens[6].transform.GetChild(2).GetComponent<Image>().sprite = energySprite;
                    screens[6].transform.GetChild(3).GetComponent<Text>().text = youEarnedArray[PlayerPrefs.GetInt("language")] + " 10 " + energyArray[PlayerPrefs.GetInt("language")];
                }
                else if (rand == 4)
                {
                    screens[6].transform.GetChild(2).GetComponent<Image>().sprite = coinSprite;
                    screens[6].transform.GetChild(3).GetComponent<Text>().text = youEarnedArray[PlayerPrefs.GetInt("language")] + " 75 " + coinArray[PlayerPrefs.GetInt("language")];
                }
            }
        }
    }

    /// <summary>
    /// The amounts match the text CheckReward showed. CheckExtras runs afterwards, so 95 health
    /// plus 10 is stored as 99.
    /// </summary>
    public void TakeReward()
    {
        if (rewardID == 0)
        {
            PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("health") + 10);
            PlayerPrefs.Save();
        }
        else if (rewardID == 1)
        {
            PlayerPrefs.SetInt("shield", PlayerPrefs.GetInt("shield") + 10);
            PlayerPrefs.Save();
        }
        else if (rewardID == 2)
        {
            PlayerPrefs.SetInt("bullet", PlayerPrefs.GetInt("bullet") + 10);
            PlayerPrefs.Save();
        }
        else if (rewardID == 3)
        {
            PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy") + 10);
            PlayerPrefs.Save();
        }
        else if (rewardID == 4)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 75);
            PlayerPrefs.Save();
        }

        CheckExtras();
        OpenScreen(0);
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    void Update()
    {
        // Escape, which includes the Android back button, quits the app from any menu screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void StartBtn()
    {
        OpenScreen(5);
    }

    public void GarageBtn()
    {
        OpenScreen(4);
    }

    public void ShopBtn()
    {
        OpenScreen(3);
    }

    public void SettingsBtn()
    {
        OpenScreen(1);
    }

    public void RateBtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tinycarracing");
    }

    public void OtherGamesBtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
    }

    /// <summary>
    /// Scores are reported only after authentication succeeds. Both report callbacks ignore their
    /// result, and the leaderboard UI opens right away.
    /// </summary>
    public void RankingBtn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ReportScore(PlayerPrefs.GetInt("dist"), GPGSIds.leaderboard_distance_leadership, (bool reported) =>
                {
                });
                Social.ReportScore(PlayerPrefs.GetInt("money"), "YOUR_MONEY_LEADERBOARD_ID", (bool reported) =>
                {
                });

                Social.ShowLeaderboardUI();

            }
        });
    }
    public void LevelsBtn()
    {
        OpenScreen(2);
    }

    public void InfiniteBtn()
    {
        SceneManager.LoadScene("Infinite");
    }

    /// <summary>
    /// Activates only the entry at screenID and deactivates the rest. An out-of-range id hides
    /// every screen.
    /// </summary>
    public void OpenScreen(int screenID)
    {
        for (var i = 0; i < screens.Length; i++)
        {
            if (i == screenID)
            {
                screens[i].SetActive(true);
            }
            else
            {
                screens[i].SetActive(false);
            }
        }
    }
}
