using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RaceTests
{
    static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(go => go.name == name); }

    static int Stars() { return Enumerable.Range(1, 3).Count(i => Find("Star" + i + "Image").GetComponent<Image>().sprite == Cam<Game>().starOn); }

    static GameObject Place(GameObject prefab, float x, float y) { return Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity); }

    // The nearest car ahead of the player; the rest of the traffic and the obstacles are cleared.
    static Enemy OneCarAhead()
    {
        var ahead = Object.FindObjectsOfType<Enemy>().Where(e => e.transform.position.y > Player.transform.position.y + 3).OrderBy(e => e.transform.position.y).First();
        foreach (var enemy in Object.FindObjectsOfType<Enemy>()) if (enemy != ahead) Object.Destroy(enemy.gameObject);
        foreach (var obstacle in GameObject.FindGameObjectsWithTag("Obstacle")) Object.Destroy(obstacle);
        return ahead;
    }

    [Fact]
    public void LevelRoadCountdownAndCompletion()
    {
        Level(0);
        Assert.NotNull(Find("finish"));
        Assert.Equal(2, Count("energyIcon(Clone)"));
        Run(1);
        Assert.Equal("1", Text("Countdown"));
        PastCountdown();
        Assert.Null(Find("Countdown"));
        ClearRoad();
        Run(3);
        Assert.NotEqual("0 KMH", Text("SpeedText"));
        Assert.Equal(Player.transform.position.y + 2.3f, Camera.main.transform.position.y, 2);
        Assert.Equal(Find("finish").transform.position.y - Player.transform.position.y, Cam<Game>().roadSlider.value, 2);
        Assert.True(RunUntil(() => Cam<Game>().completed, 30));
        Assert.True(Find("CompletedScreen").activeSelf);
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
        for (int level = 0; level < 15; level++)
        {
            Level(level);
            Run(0.1f);
            Assert.NotNull(Find("finish"));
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
        Run(8);
        Assert.InRange(Car.speed, 10f, 10.1f);
        Assert.Matches("^[1-9][0-9]* KMH$", Text("SpeedText"));
        // Between the two bends the road is shifted left, so the car steers left first.
        float x = Player.transform.position.x;
        Do("touch left", "run 0.06", "touch off");
        Assert.True(Player.transform.position.x < x - 0.3f);
        Do("touch right", "run 0.06", "touch off", "run 0.02");
        Assert.Equal(x, Player.transform.position.x, 2);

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
    public void OffRoadLimiterKeepsTheCarInsideTheEdges()
    {
        Level(0, () => { PlayerPrefs.SetInt("firstTime", 1); PlayerPrefs.SetInt("health", 3); PlayerPrefs.SetInt("outOff", 1); });
        PastCountdown();
        ClearRoad();
        Run(1);
        Do("touch right", "run 1", "touch off");
        Assert.Equal(Car.distRight - 0.3f, Player.transform.position.x, 2);
        Assert.Equal(3, PlayerPrefs.GetInt("health"));

        Level(0);
        PastCountdown();
        ClearRoad();
        Run(3);
        Do("touch right");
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
}
