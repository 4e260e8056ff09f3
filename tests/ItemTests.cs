/*
 * Checks the race items and the pause screen. Each case opens level 0 from stored PlayerPrefs,
 * runs the countdown out and usually clears the road. It then clicks HUD buttons and asserts the
 * stock in PlayerPrefs and on labels, collider states, and timings just before and after each
 * expected end.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ItemTests
{
    [Fact]
    public void ShieldTurnsTheCollidersOffForFiveSecondsOrEightWithTheThirdCar()
    {
        // Car 0 must shield for 5 s and car 2 for 8 s, each checked at 0.1 s before and 0.1 s
        // after the end.
        foreach (var (car, seconds) in new[] { (0, 5f), (2, 8f) })
        {
            Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("currentCar", car); PlayerPrefs.SetInt("shield", 1); });
            PastCountdown();
            ClearRoad();
            // Obstacles with a circle and a polygon collider are placed on both sides, so the
            // shield's switch-off is seen on both kinds.
            var bucket = Place(Cam<LevelSpawn>().roadObstacles[0], -1f, 20f).GetComponent<CircleCollider2D>();
            var works = Place(Cam<LevelSpawn>().roadObstacles[3], 1f, 20f).GetComponent<PolygonCollider2D>();
            Do("click Game.ShieldBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("shield"));
            Assert.Equal("0", Text("ShieldCount"));
            Assert.False(Player.GetComponent<BoxCollider2D>().enabled || bucket.enabled || works.enabled);
            Assert.True(Player.transform.GetChild(1).gameObject.activeSelf);
            Run(seconds - 0.1f);
            Assert.False(Player.GetComponent<BoxCollider2D>().enabled);
            Run(0.2f);
            Assert.True(Player.GetComponent<BoxCollider2D>().enabled && bucket.enabled && works.enabled);
            Assert.False(Player.transform.GetChild(1).gameObject.activeSelf);
            // With the stock at 0, a second press must not start a shield.
            Do("click Game.ShieldBtn");
            Assert.False(Car.shield);
        }
    }

    [Fact]
    public void ShotDestroysTheCarAheadAndIsGone()
    {
        Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("bullet", 2); });
        PastCountdown();
        // The player takes the lane of the nearest car ahead, so the bullet meets it.
        var ahead = OneCarAhead();
        Car.xPos = ahead.transform.position.x;
        Run(0.1f);
        Do("click Game.ShootBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("bullet"));
        Assert.Equal("1", Text("ShootCount"));
        Assert.True(RunUntil(() => ahead.GetComponent<Animator>().lastTrigger == "explosion", 3));
        Run(0.1f);
        Assert.Null(Find("Bullet(Clone)"));
        Run(1.1f);
        Assert.True(ahead == null);

        // With no target left, this bullet must vanish by itself within 2 s; the third press, with
        // the stock at 0, spawns none.
        Do("click Game.ShootBtn");
        Assert.NotNull(Find("Bullet(Clone)"));
        Assert.True(RunUntil(() => Find("Bullet(Clone)") == null, 2));
        Do("click Game.ShootBtn");
        Assert.Null(Find("Bullet(Clone)"));
        Assert.Equal("0", Text("ShootCount"));
    }

    [Fact]
    public void EnergyRefillsTheBarAndRecoverPutsTheCarBackOnTheRoad()
    {
        Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("energy", 1); });
        PastCountdown();
        ClearRoad();
        Run(2);
        Car.energy = 50f;
        Do("click Game.EnergyBtn");
        // From 50, one refill must leave energy between 116.8 and 117; the second press, with none
        // left, lets the drain go on below 50.
        Assert.InRange(Car.energy, 116.8f, 117f);
        Assert.Equal(0, PlayerPrefs.GetInt("energy"));
        Assert.Equal("0", Text("EnergyCount"));
        Car.energy = 50f;
        Do("click Game.EnergyBtn");
        Assert.True(Car.energy < 50f);

        // An off-centre x of 0.6 lets the recover be seen putting the car back on the current
        // way's centre at about half speed.
        Car.xPos = 0.6f;
        Run(0.1f);
        float speed = Car.speed;
        Do("click Game.RefreshBtn");
        Assert.Equal(Cam<LevelSpawn>().currentWay.transform.position.x, Car.xPos);
        Assert.InRange(Car.speed, speed / 2, speed / 2 + 0.1f);
        Assert.Equal("Refresh", Player.GetComponent<Animator>().lastState);
        var refresh = Find("RefreshBtn").GetComponent<Button>();
        Assert.False(refresh.interactable);
        // Recover stays locked at 9.8 s and is free again by 10.1 s.
        Run(9.8f);
        Assert.False(refresh.interactable);
        Run(0.3f);
        Assert.True(refresh.interactable);

        // Left for the menu within the recovery's 1.5 s, the next race's car still hits obstacles.
        Do("click Game.RefreshBtn", "click Game.PauseBtn", "click Game.MenuBtn", "run 0.02");
        Do("click Menu.LevelsBtn", "click Levels.OpenLevel 0", "run 0.02");
        PastCountdown();
        ClearRoad();
        // The obstacle is 1 unit ahead; force turning true shows the new race's car collides
        // again.
        Place(Cam<LevelSpawn>().roadObstacles[1], Player.transform.position.x, Player.transform.position.y + 1f);
        Assert.True(RunUntil(() => Car.force, 3));
    }

    [Fact]
    public void PauseStopsTimeAndSoundAndTheButtonsGoWhereTheySay()
    {
        Level(0);
        Do("click Game.PauseBtn");
        // A pause pressed during the countdown is expected to do nothing.
        Assert.False(Cam<Game>().pause);
        PastCountdown();
        ClearRoad();
        Run(1);
        Do("click Game.PauseBtn");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("PauseScreen").activeSelf);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.False(source.enabled));
        float y = Player.transform.position.y;
        Run(1);
        Assert.Equal(y, Player.transform.position.y);
        Do("click Game.SettingsBtn", "click Settings.SoundMinusBtn");
        Assert.Null(Find("PauseScreen"));
        // Sound goes from 9 to 8, and the volume follows (level − 1) / 8, so 7/8 = 0.875.
        Assert.Equal(0.875f, Player.GetComponent<AudioSource>().volume);
        Do("click Game.SettingsExitBtn", "click Game.ResumeBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.True(source.enabled));
        Run(0.5f);
        Assert.True(Player.transform.position.y > y);

        // Each button is tried from a fresh level; after the queued load, the active scene and the
        // screen shown are compared.
        foreach (var (button, scene, screen) in new[] { ("MenuBtn", "Menu", "MainScreen"), ("ShopBtn", "Menu", "ShopScreen"),
            ("GarageBtn", "Menu", "GarageScreen"), ("RetryBtn", "Game", "GameHud"), ("NextLevelBtn", "Game", "GameHud") })
        {
            Level(0);
            Do("click Game." + button, "run 0.02");
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.True(Find(screen).activeSelf);
        }
    }
}
