/*
 * Drives the endless mode and the race adverts through Play's typed commands, starting each case
 * from stored PlayerPrefs and a seed. Endless starts a new run and opens the endless road from the
 * menu. The first test checks the road built ahead, the distance added after a failed run, and
 * lava ground. The second checks the advert log lines against the stored game count.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class EndlessTests
{
    /// <summary>
    /// The seed reaches UnityEngine.Random through Start, so one seed always gives one road; the
    /// 0.02 s run lets the scene load queued by the click take place.
    /// </summary>
    static void Endless(System.Action storedPrefs = null, int seed = 1)
    {
        Start(storedPrefs, seed);
        Do("click Menu.InfiniteBtn", "run 0.02");
    }

    [Fact]
    public void EndlessRoadBuildsAheadAndAFailedRunAddsItsDistance()
    {
        // dist starts at 10, so after the fail it must read 10 plus the whole units driven; for
        // example, y 57.8 gives 67.
        Endless(() => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("health", 99); PlayerPrefs.SetInt("dist", 10); });
        PastCountdown();
        Run(10);
        var roads = Cam<Infinite>().allRoads;
        Assert.True(roads.Count > 15);
        Assert.True(roads.Last().transform.position.y > Player.transform.position.y + 10);
        Assert.Contains(roads, road => road.name.Contains("N3"));
        Assert.Contains(roads, road => road.name.Contains("N4"));
        var all = Object.FindObjectsOfType<GameObject>();
        Assert.Contains(all, go => go.name == "RoadSign(Clone)");
        Assert.Contains(all, go => go.name.StartsWith("Tree"));
        Assert.Contains(all, go => go.GetComponent<Enemy>() != null);
        int distance = (int)Player.transform.position.y;
        Assert.Equal("Distance\n" + distance, Text("DistText"));

        Car.energy = 0f;
        Run(0.1f);
        Assert.True(Find("FailedScreen").activeSelf);
        Assert.Equal(10 + distance, PlayerPrefs.GetInt("dist"));
        Do("click Infinite.MenuBtn", "run 0.02");
        Assert.Equal("Distance " + (10 + distance), Text("DistText"));

        // Tries seeds 1 to 20 in order and keeps the first whose fresh road holds a Lava piece;
        // the game left running is that seed's.
        int lava = Enumerable.Range(1, 20).First(seed =>
        {
            Endless(null, seed);
            return Cam<Infinite>().allRoads.Any(road => road.name.StartsWith("Lava"));
        });
        Run(5);
        Assert.All(Object.FindObjectsOfType<SpriteRenderer>().Where(ground => ground.name == "ground"),
            ground => Assert.Contains(ground.sprite, Cam<Infinite>().roadLavaGround));
    }

    [Fact]
    public void RacesAskForAdsOnlineAndEveryThirdEndShowsTheInterstitial()
    {
        // The stored 1 reads 2 once the race opens; only the second failed run shows the
        // interstitial, after which the count reads 0.
        Level(0, () => PlayerPrefs.SetInt("gameCount", 1));
        Assert.Contains("BannerView: loaded YOUR_BANNER_AD_UNIT_ID", Log);
        Assert.Contains("InterstitialAd: loaded YOUR_INTERSTITIAL_AD_UNIT_ID", Log);
        Assert.Equal(2, PlayerPrefs.GetInt("gameCount"));
        PastCountdown();
        Car.energy = 0f;
        Run(0.1f);
        Assert.DoesNotContain("InterstitialAd: shown", Log);
        Do("click Game.RetryBtn", "run 0.02");
        Assert.Contains("BannerView: destroyed", Log);
        PastCountdown();
        Car.energy = 0f;
        Run(0.1f);
        Assert.Contains("InterstitialAd: shown", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("gameCount"));

        // Reachability is set after Start, which sets it back to reachable, so the level opens
        // offline and no advert line may appear.
        Start(() => PlayerPrefs.SetInt("gameCount", 2));
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("click Menu.LevelsBtn", "click Levels.OpenLevel 0", "run 0.02");
        Assert.DoesNotContain("BannerView", Log);
        PastCountdown();
        Car.energy = 0f;
        Run(0.1f);
        Assert.Equal(3, PlayerPrefs.GetInt("gameCount"));
        Assert.DoesNotContain("InterstitialAd", Log);
    }
}
