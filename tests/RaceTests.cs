/*
 * Checks the race itself: road building, countdown, completion and stars, speed and steering,
 * energy, the off-road limiter, collisions with traffic and obstacles, and traffic changing lanes.
 * Count and Stars read the scene and the result screen. LaneChange and Passed clear the road and
 * set up a single car, then report how far it moved sideways and whether a light on it was on. The
 * lane test searches seeds for a car that changes lanes, then replays that seed with one condition
 * changed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RaceTests
{
    /// <summary>
    /// Matches the whole name, so clones must be counted with their "(Clone)" suffix.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(go => go.name == name); }

    /// <summary>
    /// Counts how many of Star1 to Star3 show the on sprite.
    /// </summary>
    static int Stars() { return Enumerable.Range(1, 3).Count(i => Find("Star" + i + "Image").GetComponent<Image>().sprite == Cam<Game>().starOn); }

    [Fact]
    public void LevelRoadCountdownAndCompletion()
    {
        Level(0);
        Assert.NotNull(Find("finish"));
        Assert.Equal(2, Count("energyIcon(Clone)"));
        Run(1);
        // One second into the countdown, the label is expected to read 2.
        Assert.Equal("2", Text("Countdown"));
        PastCountdown();
        Assert.Null(Find("Countdown"));
        ClearRoad();
        Run(3);
        Assert.NotEqual("0 KMH", Text("SpeedText"));
        // The camera must sit 2.3 above the car, and the road slider must show the distance left
        // to the finish, both to two decimal places.
        Assert.Equal(Player.transform.position.y + 2.3f, Camera.main.transform.position.y, 2);
        Assert.Equal(Find("finish").transform.position.y - Player.transform.position.y, Cam<Game>().roadSlider.value, 2);
        Assert.True(RunUntil(() => Cam<Game>().completed, 30));
        Assert.True(Find("CompletedScreen").activeSelf);
        // The finish time must be between 10 and 19 seconds.
        Assert.Matches("00:1[0-9]", Text("TimeText"));
        Assert.Equal("0", Text("CoinsText"));
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(3, Stars());
        Assert.True(Find("NextBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void StarsFollowCollisionsAndTheLastLevelHasNoNext()
    {
        // The expected stars are 2 for 2 collisions, 1 for 4 and 0 for 6; Completed is called
        // directly after the count is set, and level 14, the last, leaves Next off.
        foreach (var (level, collisions, stars) in new[] { (0, 2, 2), (14, 4, 1), (14, 6, 0) })
        {
            Level(level);
            PastCountdown();
            Cam<Game>().collideCount = collisions;
            Cam<Game>().Completed();
            Assert.Equal(stars, Stars());
            Assert.Equal(level < 14, Find("NextBtn").GetComponent<Button>().interactable);
        }
    }

    [Fact]
    public void EveryLevelBuildsItsRoad()
    {
        float lastFinish = 0f;
        // Each of the 15 levels must put its finish further than the level before, at x 0, with
        // two energy pickups; lava straights appear exactly when getRoadGround returns 1.
        for (int level = 0; level < 15; level++)
        {
            Level(level);
            Run(0.1f);
            Assert.True(Find("finish").transform.position.y > lastFinish);
            lastFinish = Find("finish").transform.position.y;
            Assert.Equal(0f, Find("finish").transform.position.x, 3);
            Assert.Equal(2, Count("energyIcon(Clone)"));
            Assert.Equal(LevelEditor.getRoadGround() == 1, Count("LavaStraight(Clone)") > 0);
        }
    }

    [Fact]
    public void CarSpeedsUpAndSteersByTouchOrTilt()
    {
        Level(0);
        PastCountdown();
        ClearRoad();
        // After 8 s on a clear road, the speed must be about 10.
        Run(8);
        Assert.InRange(Car.speed, 10f, 10.1f);
        Assert.Matches("^[1-9][0-9]* KMH$", Text("SpeedText"));
        float x = Player.transform.position.x;
        // A 0.06 s touch to the left moves the car over 0.3 to the left; the same touch to the
        // right, plus one frame, brings it back to the starting x.
        Do("touch left", "run 0.06", "touch off");
        Assert.True(Player.transform.position.x < x - 0.3f);
        Do("touch right", "run 0.06", "touch off", "run 0.02");
        Assert.Equal(x, Player.transform.position.x, 2);

        // With control 1, tilt steers and touch must not, so the car stays left after a right
        // touch.
        Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("control", 1); });
        PastCountdown();
        ClearRoad();
        Run(6);
        x = Player.transform.position.x;
        Do("tilt -0.5", "run 0.1", "tilt 0");
        Assert.True(Player.transform.position.x < x - 0.2f);
        Do("touch right", "run 0.1", "touch off");
        Assert.True(Player.transform.position.x < x - 0.2f);
    }

    [Fact]
    public void EnergyDrainsAPickupAddsSeventyAndAnEmptyBarFails()
    {
        Level(0);
        PastCountdown();
        ClearRoad();
        Run(1);
        Assert.True(Car.energy < 117f);
        Assert.Equal(Car.energy, Find("Bar").GetComponent<RectTransform>().sizeDelta.x, 1);
        Car.energy = 40f;
        // Energy is set to 40 and the test waits until one pickup is left; 40 + 70 = 110, less the
        // drain on the way, gives the range 80 to 110.
        Assert.True(RunUntil(() => Count("energyIcon(Clone)") == 1, 15));
        Assert.InRange(Car.energy, 80f, 110f);
        Car.energy = 0.01f;
        Run(0.1f);
        Assert.True(Car.dead);
        Assert.Equal(0f, Car.speed);
        Assert.True(Find("FailedScreen").activeSelf);
    }

    [Fact]
    public void OffRoadLimiterKeepsTheCarInsideTheEdges()
    {
        Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("health", 3); PlayerPrefs.SetInt("outOff", 1); });
        PastCountdown();
        ClearRoad();
        Run(1);
        Do("touch right", "run 1", "touch off");
        // With the limiter, the car stops 0.3 inside the right edge and loses no life.
        Assert.Equal(Car.distRight - 0.3f, Player.transform.position.x, 2);
        Assert.Equal(3, PlayerPrefs.GetInt("health"));

        Level(0);
        PastCountdown();
        ClearRoad();
        Run(3);
        Do("touch right");
        // Without the limiter, the edge hit must take a life (3 to 2), turn the car to 315, and
        // switch an edge off until force ends; x then settles within 0.05 below forcePos.
        Assert.True(RunUntil(() => Car.force, 1));
        Do("touch off");
        Assert.Equal(2, PlayerPrefs.GetInt("health"));
        Assert.Equal("x2", Text("HealthText"));
        Assert.Equal(315f, Player.transform.rotation.z);
        Assert.Contains(Object.FindObjectsOfType<EdgeCollider2D>(), edge => !edge.enabled);
        Assert.True(RunUntil(() => !Car.force, 1));
        Assert.All(Object.FindObjectsOfType<EdgeCollider2D>(), edge => Assert.True(edge.enabled));
        Assert.InRange(Car.xPos, Car.forcePos - 0.05f, Car.forcePos);
    }

    [Fact]
    public void CarHitFromBehindCostsALifeAndCountsACollision()
    {
        Level(0);
        PastCountdown();
        var ahead = OneCarAhead();
        // The car ahead is hit from behind: a life and a collision are counted, but it does not
        // explode, while a car placed 0.1 ahead of the player is expected to explode.
        Car.xPos = ahead.transform.position.x;
        Assert.True(RunUntil(() => Car.force, 10));
        Assert.Equal(2, PlayerPrefs.GetInt("health"));
        Assert.Equal("x2", Text("HealthText"));
        Assert.Equal(1, Cam<Game>().collideCount);
        Assert.NotEqual(0f, Player.transform.rotation.z);
        Assert.Null(ahead.GetComponent<Animator>().lastTrigger);
        var hit = Place(Cam<LevelSpawn>().enemys[1], Player.transform.position.x, Player.transform.position.y + 0.1f);
        Run(0.04f);
        Assert.Equal("explosion", hit.GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void CarHitLevelOrAheadExplodesForCoins()
    {
        Level(0);
        PastCountdown();
        var ahead = OneCarAhead();
        float lane = ahead.transform.position.x;
        // The car starts 0.8 to one side of the lane and waits until it is level with or past the
        // other car; it then cuts in, which must give 5 coins for an Enemy3 and 3 otherwise, with
        // no life lost.
        Car.xPos = lane > 0 ? lane - 0.8f : lane + 0.8f;
        Assert.True(RunUntil(() => Player.transform.position.y >= ahead.transform.position.y, 20));
        Car.xPos = lane;
        Run(0.1f);
        int coins = ahead.name.Contains("Enemy3") ? 5 : 3;
        Assert.Equal("explosion", ahead.GetComponent<Animator>().lastTrigger);
        Assert.Equal(coins, PlayerPrefs.GetInt("money"));
        Assert.Equal(coins.ToString(), Text("CoinText"));
        Assert.Equal(3, PlayerPrefs.GetInt("health"));
        Run(1.1f);
        Assert.True(ahead == null);
    }

    [Fact]
    public void LastLifeLostOnAnObstacleExplodesAndFailsThenRetryRestoresLives()
    {
        Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("health", 1); });
        PastCountdown();
        ClearRoad();
        // With one life left, the obstacle 1.5 ahead at x 0 must end the race; its collider
        // becomes a trigger, and Retry restores 3 lives.
        var obstacle = Place(Cam<LevelSpawn>().roadObstacles[0], 0f, Player.transform.position.y + 1.5f);
        Assert.True(RunUntil(() => Car.dead, 5));
        Assert.Equal(0, PlayerPrefs.GetInt("health"));
        Assert.Equal("x0", Car.healthText.text);
        Assert.Equal("explosion", Player.GetComponent<Animator>().lastTrigger);
        Assert.True(obstacle.GetComponent<CircleCollider2D>().isTrigger);
        Assert.True(Find("FailedScreen").activeSelf);
        Do("click Game.RetryBtn", "run 0.02");
        Assert.Equal("x3", Text("HealthText"));
        Assert.Equal(3, PlayerPrefs.GetInt("health"));
    }

    [Fact]
    public void TrafficWaitsForTheCountdownThenDrivesAndTwoCarsThatMeetAreRemoved()
    {
        Level(0);
        var car = Object.FindObjectsOfType<Enemy>().First();
        float y = car.transform.position.y;
        Run(2);
        // Traffic is expected to hold still through the countdown, then move about 3.5 in the
        // first second.
        Assert.Equal(y, car.transform.position.y);
        PastCountdown();
        Run(1);
        Assert.Equal(y + 3.5f, car.transform.position.y, 1);
        // A copy placed 0.2 ahead of the car means the two meet, and both must be gone within 0.1
        // s.
        var other = Place(car.gameObject, car.transform.position.x, car.transform.position.y + 0.2f);
        Run(0.1f);
        Assert.True(car == null && other == null);
    }

    // A car placed ahead of the player during the countdown, with a blocker driving beside it on
    // one side (-1 left, 1 right) or none: how far it moves sideways in the race's first seconds,
    // and whether it signalled.
    static float LaneChange(int level, int seed, int blockedSide, out bool signalled)
    {
        // The level is stored as unlocked; Random is reseeded after the level opens, so the car's
        // choices come from the given seed.
        Level(level, () => PlayerPrefs.SetInt("level" + level, 1));
        UnityEngine.Random.InitState(seed);
        ClearRoad();
        var car = Place(Cam<LevelSpawn>().enemys[0], 0f, 1.5f);
        // The blocker is an obstacle 0.6 to the chosen side; after the countdown it gets a speed
        // of 3.5, the traffic speed seen above, so it keeps beside the car.
        var blocker = blockedSide == 0 ? null : Place(Cam<LevelSpawn>().roadObstacles[1], 0.6f * blockedSide, 1.5f);
        PastCountdown();
        if (blocker != null) blocker.AddComponent<Rigidbody2D>().velocity = new Vector2(0f, 3.5f);
        bool on = false;
        float moved = 0f;
        RunUntil(() =>
        {
            on |= Lit(car);
            // Keeps the signed x that lies furthest from 0.
            if (System.Math.Abs(car.transform.position.x) > System.Math.Abs(moved)) moved = car.transform.position.x;
            // Returning false makes RunUntil run for the full 4 s.
            return false;
        }, 4f);
        signalled = on;
        return moved;
    }

    /// <summary>
    /// Either of the first two children's sprite renderers being on counts as lit.
    /// </summary>
    static bool Lit(GameObject car) { return car.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled || car.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled; }

    // A car in the right lane that the player passes at full speed in the left lane: where it
    // ends up, and whether an indicator is still lit when the player is far ahead.
    static float Passed(int seed, out bool lit)
    {
        // The player runs at -0.8 at speed 10, and the car is placed 6 ahead at 0.8; after 3.5 s
        // the player is far ahead.
        Level(2, () => PlayerPrefs.SetInt("level2", 1));
        PastCountdown();
        ClearRoad();
        Run(0.1f);
        UnityEngine.Random.InitState(seed);
        Car.xPos = -0.8f;
        Car.speed = 10f;
        var car = Place(Cam<LevelSpawn>().enemys[0], 0.8f, Player.transform.position.y + 6f);
        Run(3.5f);
        lit = Lit(car);
        return car.transform.position.x;
    }

    [Fact]
    public void FromLevelTwoTrafficChangesLanesNearThePlayerButNotIntoWhatIsBeside()
    {
        // This takes the first seed from 1 to 40 whose car moves over 0.3 sideways, and that car
        // must have signalled. The same seed with a blocker on that side must keep the car at x 0.
        // Level 1 must give neither a move nor a signal.
        var changed = Enumerable.Range(1, 40).Select(s => (seed: s, moved: LaneChange(2, s, 0, out bool signalled), signalled))
            .First(c => System.Math.Abs(c.moved) > 0.3f);
        Assert.True(changed.signalled);
        Assert.Equal(0f, LaneChange(2, changed.seed, System.Math.Sign(changed.moved), out _), 2);
        Assert.Equal(0f, LaneChange(1, changed.seed, 0, out bool signalled), 2);
        Assert.False(signalled);

        // This takes the first seed whose passed car ends on the left, and its lights must be off
        // by then.
        var passed = Enumerable.Range(1, 40).Select(s => (x: Passed(s, out bool lit), lit)).First(p => p.x < 0f);
        Assert.False(passed.lit);
    }
}
