/*
 * Checks the main menu: first-start defaults, screen switching, store links, daily rewards,
 * leaderboards, level locks, settings, garage, shop, coin purchases and translated labels. Only is
 * the shared check that just the named screen among the menu's screens is on. Reward restarts the
 * game with one seed after another until the random daily reward is the one wanted, so the later
 * asserts see a known reward.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// True when the named screen is on and every other listed screen is off; a name not in the
    /// list is true only when all of them are off.
    /// </summary>
    static bool Only(string screen)
    {
        return Cam<Menu>().screens.All(s => s.activeSelf == (s.name == screen));
    }

    [Fact]
    public void FirstStartStoresDefaultsThenOpensTheScreenARaceAskedFor()
    {
        Start();
        // Select reads each key in order; on a first start the test expects 3 shields, 3 bullets
        // and 3 lives, car 0 and level 0 unlocked, and car 0 selected.
        Assert.Equal(new[] { 3, 3, 3, 1, 1, 0 }, new[] { "shield", "bullet", "health", "car0", "level0", "currentCar" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(9f, PlayerPrefs.GetFloat("music"));
        Assert.Equal(9f, PlayerPrefs.GetFloat("sound"));
        Assert.NotEqual("", PlayerPrefs.GetString("PlayDate"));
        Assert.Equal("0", Text("CoinText"));
        Assert.Equal("Distance 0", Text("DistText"));
        Assert.True(Only("MainScreen"));
        Assert.NotNull(OneSignal.handler);
        Assert.IsType<PlayGamesPlatform>(Social.Active);

        // firstTime 1 skips the defaults, so shield stays 0; shop 1 opens the shop and is then
        // cleared.
        Start(() => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("shop", 1); PlayerPrefs.SetInt("money", 40); PlayerPrefs.SetInt("dist", 77); });
        Assert.True(Only("ShopScreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("shop"));
        Assert.Equal(0, PlayerPrefs.GetInt("shield"));
        Assert.Equal("40", Text("CoinText"));
        Assert.Equal("Distance 77", Text("DistText"));

        Start(() => PlayerPrefs.SetInt("garage", 1));
        Assert.True(Only("GarageScreen"));
        // Escape is pressed with the garage screen on, and the application is expected to quit.
        Do("key escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ScreensOpenAndCloseAndLinksOpenTheStore()
    {
        Start();
        // Screens with no close entry stay open, and the next button must still switch to its own
        // screen.
        foreach (var (button, screen, close) in new[] { ("StartBtn", "ModeScreen", null), ("LevelsBtn", "LevelsScreen", null),
            ("GarageBtn", "GarageScreen", "Garage"), ("ShopBtn", "ShopScreen", "Shop"), ("SettingsBtn", "SettingsScreen", "Settings") })
        {
            Do("click Menu." + button);
            Assert.True(Only(screen));
            if (close != null)
            {
                Do("click " + close + ".CloseBtn");
                Assert.True(Only("MainScreen"));
            }
        }
        // Only the store URL prefixes are checked, not the ids after them.
        Do("click Menu.RateBtn", "click Menu.OtherGamesBtn");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", Log);
    }

    // Starts with the seed that makes the daily reward the one given.
    static void Reward(string reward, Action storedPrefs)
    {
        // There is no upper bound, so a reward that no seed gives would keep this loop running.
        for (int seed = 1; ; seed++)
        {
            Start(storedPrefs, seed);
            if (Text("RewardText") == reward) return;
        }
    }

    [Fact]
    public void DailyRewardComesADayAfterTheLastPlayCappedAtTheLimits()
    {
        // One day and one minute back makes the last play over a day old; the two-hour case below
        // must show no reward.
        Action yesterday = () => PlayerPrefs.SetString("PlayDate", DateTime.Now.AddDays(-1).AddMinutes(-1).ToString());
        Reward("You earned 75 Coins", yesterday);
        Assert.True(Only("RewardScreen"));
        Do("click Menu.TakeReward");
        Assert.Equal(75, PlayerPrefs.GetInt("money"));
        Assert.True(Only("MainScreen"));
        // Taking the reward stores today as PlayDate.
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(PlayerPrefs.GetString("PlayDate")).Date);

        Start(() => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetString("PlayDate", DateTime.Now.AddHours(-2).ToString()); });
        Assert.True(Only("MainScreen"));

        // 95 lives plus 10 are capped at 99, and 995 bullets plus 10 at 999.
        Reward("You earned 10 Health", () => { yesterday(); PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("health", 95); });
        Do("click Menu.TakeReward");
        Assert.Equal(99, PlayerPrefs.GetInt("health"));
        Reward("You earned 10 Bullet", () => { yesterday(); PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("bullet", 995); });
        Do("click Menu.TakeReward");
        Assert.Equal(999, PlayerPrefs.GetInt("bullet"));
    }

    [Fact]
    public void RankingReportsDistanceAndCoinsToTheLeaderboards()
    {
        Start(() => { PlayerPrefs.SetInt("dist", 1234); PlayerPrefs.SetInt("money", 56); });
        Do("click Menu.RankingBtn");
        // The board ids index the scores that the Ranking button reported.
        var boards = ((PlayGamesPlatform)Social.Active).scores;
        Assert.Equal(1234, boards["YOUR_DISTANCE_LEADERBOARD_ID"]);
        Assert.Equal(56, boards["YOUR_MONEY_LEADERBOARD_ID"]);
        Assert.Contains("Leaderboard YOUR_DISTANCE_LEADERBOARD_ID: 1234", Log);
    }

    [Fact]
    public void UnlockedLevelsOpenAndLockedOnesCannotBePressed()
    {
        // With level1 stored, Level1 and Level2 are open and Level3 is locked; open ones show
        // their number text and hide the lock image, and locked ones do the reverse.
        Start(() => PlayerPrefs.SetInt("level1", 1));
        Do("click Menu.LevelsBtn");
        for (int i = 1; i <= 3; i++)
        {
            var level = Find("Level" + i);
            bool open = i <= 2;
            Assert.Equal(open, level.GetComponent<Button>().interactable);
            Assert.Equal(open, level.transform.GetChild(0).GetComponent<Text>().enabled);
            Assert.Equal(!open, level.transform.GetChild(1).GetComponent<Image>().enabled);
        }
        Assert.Equal("2", Text("Level2Number"));
        // Opening index 1 stores currentLevel 1, and the main camera is then expected to carry a
        // Game.
        Do("click Levels.OpenLevel 1");
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.NotNull(Cam<Game>());
    }

    [Fact]
    public void SettingsStepVolumesWithinOneToNineAndChooseTheControl()
    {
        Start();
        // Music is already 9, so plus keeps it there; the volume is (level − 1) / 8, so 9 gives 1,
        // and nine minus clicks stop at 1, which gives 0.
        Do("click Menu.SettingsBtn", "click Settings.MusicPlusBtn");
        Assert.Equal(9f, PlayerPrefs.GetFloat("music"));
        Assert.Equal(1f, Cam<AudioSource>().volume);
        for (int i = 0; i < 9; i++) Do("click Settings.MusicMinusBtn");
        Assert.Equal(1f, PlayerPrefs.GetFloat("music"));
        Assert.Equal(0f, Cam<AudioSource>().volume);
        // At the lowest step, the counter image is expected to fade to alpha 0.
        Assert.Equal(0f, Find("MusicCounter").GetComponent<Image>().color.a);
        // Music back at 2 gives 1/8 = 0.125, and the sound step changes only the stored sound,
        // from 9 to 8.
        Do("click Settings.MusicPlusBtn", "click Settings.SoundMinusBtn");
        Assert.Equal(0.125f, Cam<AudioSource>().volume);
        Assert.Equal(1f, Find("MusicCounter").GetComponent<Image>().color.a);
        Assert.Equal(8f, PlayerPrefs.GetFloat("sound"));

        // control 1 is stored by the Tilt button and 0 by the Tap button; the chosen button
        // becomes non-interactable.
        Do("click Settings.TiltBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("control"));
        Assert.True(Find("TapBtn").GetComponent<Button>().interactable);
        Assert.False(Find("TiltBtn").GetComponent<Button>().interactable);
        Do("click Settings.TapBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("control"));
        Assert.False(Find("TapBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void GarageSellsACarForItsPriceAndSelectsOwnedOnes()
    {
        // With 7000 coins, car 1 costs 6100 and leaves 900; car 2 is then beyond reach, so its buy
        // changes nothing and no select button shows.
        Start(() => PlayerPrefs.SetInt("money", 7000));
        Do("click Menu.GarageBtn");
        Assert.True(Find("SelectBtn").activeSelf);
        Do("click Garage.RightBtn");
        Assert.Equal("Buy\n6100", Text("BuyText"));
        Assert.Equal("Speed 130 KMH", Text("SpeedInfo"));
        Do("click Garage.BuyBtn");
        Assert.Equal(900, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.Equal("900", Text("CoinText"));
        Do("click Garage.SelectBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("currentCar"));
        Assert.True(Only("MainScreen"));

        Do("click Menu.GarageBtn", "click Garage.RightBtn", "click Garage.RightBtn", "click Garage.BuyBtn");
        Assert.Equal(900, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, PlayerPrefs.GetInt("car2"));
        Assert.False(Find("SelectBtn") != null);
        // Two Lefts from car 2 go back to car 0, which is still owned and can be selected.
        Do("click Garage.LeftBtn", "click Garage.LeftBtn", "click Garage.SelectBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("currentCar"));
    }

    [Fact]
    public void ShopTabsBuyCappedItemsTheLimiterOnceAndRewardedVideos()
    {
        Start(() => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("money", 1000); PlayerPrefs.SetInt("health", 95); PlayerPrefs.SetInt("shield", 3); PlayerPrefs.SetInt("bullet", 3); PlayerPrefs.SetInt("energy", 7); });
        Do("click Menu.ShopBtn", "click Shop.LeftBtn");
        Assert.Equal("95", Text("CountText"));
        Assert.True(Find("HealthTab").activeSelf);
        // Ten lives for 100 coins from 95 is capped at 99 but still costs the full 100.
        Do("click Shop.Buyx10Health 100");
        Assert.Equal(99, PlayerPrefs.GetInt("health"));
        Assert.Equal(900, PlayerPrefs.GetInt("money"));
        Assert.Equal("900", Text("CoinText"));
        // Select is lazy, so the Right clicks run only inside ToArray, each one followed by a read
        // of the count label.
        var counts = new[] { "3", "3", "900", "7", "7" }.Select(_ => { Do("click Shop.RightBtn"); return Text("CountText"); });
        Assert.Equal(new[] { "3", "3", "900", "7", "7" }, counts.ToArray());
        Assert.True(Find("EnergyTab").activeSelf);

        // The second limiter purchase is refused, so only 500 is spent; the shield pack for 500 is
        // then refused with 400 left.
        Do("click Shop.BuyOutOff 500", "click Shop.BuyOutOff 500");
        Assert.Equal(400, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("outOff"));
        Assert.False(Find("OutOffBtn").GetComponent<Button>().interactable);
        Do("click Shop.Buyx30Shield 500");
        Assert.Equal(3, PlayerPrefs.GetInt("shield"));

        // A finished video adds 3 bullets; with the result set to Skipped, the shield video gives
        // nothing, and Start sets it back to Finished.
        Do("click Shop.WatchBullet");
        Assert.Equal(6, PlayerPrefs.GetInt("bullet"));
        Assert.Equal("6", Text("CountText"));
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Skipped;
        Do("click Shop.WatchShield");
        Assert.Equal(3, PlayerPrefs.GetInt("shield"));
    }

    [Fact]
    public void CoinPacksArePaidOnlyWhenTheStorePays()
    {
        Start();
        // Purchases fail while UnityPurchasing.paying is false, which Start sets; once paying,
        // c750 adds 750 and c8000 adds 8500, so 750 + 8500 = 9250.
        Do("click Menu.ShopBtn", "click Purchaser.BuyConsumable c750");
        Assert.Contains("OnPurchaseFailed", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("money"));

        UnityPurchasing.paying = true;
        Do("click Purchaser.BuyConsumable c750");
        Assert.Equal(750, PlayerPrefs.GetInt("money"));
        Assert.Equal("750", Text("CountText"));
        Do("click Purchaser.BuyConsumable c8000");
        Assert.Equal(9250, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void LabelsShowTheStoredLanguageWhileTheirScreenIsOn()
    {
        Start(() => PlayerPrefs.SetInt("language", 3));
        Assert.Equal("Spielen", Text("PlayLabel"));
        // The first screen's first child label is expected to be emptied once the settings screen
        // replaces it.
        var label = Cam<Menu>().screens[0].transform.GetChild(0).GetComponent<Text>();
        Do("click Menu.SettingsBtn");
        Assert.Equal("Einstellungen", Text("SettingsTitle"));
        Assert.Equal("", label.text);
    }
}
