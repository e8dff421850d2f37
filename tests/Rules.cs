// The rules and branches that the jobs rest on.
using UnityEngine;
using Xunit;

public class Rules : Play
{
    [Fact]
    public void TouchBesideAButtonDoesNothing()
    {
        Host.Start(0);
        var shown = Run("press 240 320", "release");
        Assert.False(Get<Renderer>("Play overlay").enabled);
        Assert.DoesNotContain("sound", shown);
        Assert.EndsWith("level 0\n", shown);
    }

    [Fact]
    public void MenuCarGoesAtOnceWithTheCrapItTouches()
    {
        Host.Start(0);
        var crap = new GameObject("Crap") { tag = "crap" };
        crap.AddComponent<Collider>().size = new Vector3(1, 1, 3);
        crap.transform.position = new Vector3(0, 0, 5);
        // Waits one frame at a time, for at most 70 frames, until a menu car exists, so the test
        // does not rest on the exact spawn frame; Single then fails if more than one car has
        // appeared.
        for (int i = 0; i < 70 && All("Menu car").Count == 0; i++) Run("wait 1");
        var car = All("Menu car").Single();
        Run("wait 30");
        Assert.DoesNotContain(crap, Engine.objects);
        Assert.DoesNotContain(car, Engine.objects);
    }

    [Fact]
    public void FadeAskedForDuringAFadeIsDropped()
    {
        // The second fade is asked for while the first still runs, so the next frame still prints
        // "first". Only after 170 more frames does a fresh request print "second", the text set
        // earlier.
        Race();
        var indicator = Get<Indentifier>("Indicator");
        indicator.txt = "first";
        indicator.fade = true;
        Run("wait 1");
        indicator.txt = "second";
        indicator.fade = true;
        Assert.Contains("Indicator: first", Run("wait 1"));
        Run("wait 170");
        indicator.fade = true;
        Assert.Contains("Indicator: second", Run("wait 1"));
    }

    [Fact]
    public void RoadPieceIsNeverMovedTwiceInARow()
    {
        var player = Race();
        // Over 30 spawns, each call must pick a piece other than the last one and place it at the
        // z in spawnRoad.
        for (int i = 0; i < 30; i++)
        {
            var last = player.lastTrack;
            player.SpawnRoad();
            Assert.NotEqual(last, player.lastTrack);
            Assert.Equal(player.spawnRoad, player.roadArray[player.lastTrack].position.z);
        }
    }

    [Fact]
    public void LaneChangeGoesOnceUnlessASideSensorHoldsSomething()
    {
        var player = Race();
        // The free car is 60 ahead in lane 1.5 and the blocked car is 20 ahead in lane -1.5, both
        // off the player's lane at x 5.
        var free = Car(player, 1.5f, 60);
        var blocked = Car(player, -1.5f, 20);
        Run("wait 1");
        foreach (var car in new[] { free, blocked })
        {
            car.sideWays = true;
            car.timerEnded = 0.1f;
        }
        // The blocked car is stopped, and a collider four long sits beside it at x 0, at the same
        // z.
        blocked.speed = 0;
        var thing = new GameObject("Thing");
        thing.AddComponent<Collider>().size = new Vector3(1, 1, 4);
        thing.transform.position = new Vector3(0, 0, blocked.transform.position.z);
        Run("wait 10");
        // Ten frames in, the free car is tilted 15 degrees and only part way across. Sixty frames
        // later it sits level at x 0, while the blocked car is marked moved but still sits at
        // -1.5.
        Assert.Equal(15, free.transform.rotation.eulerAngles.x);
        Assert.InRange(free.transform.position.x, 1.2f, 1.45f);
        Run("wait 60");
        Assert.Equal((0f, 0f), (free.transform.position.x, free.transform.rotation.eulerAngles.x));
        Assert.True(blocked.moved);
        Assert.Equal(-1.5f, blocked.transform.position.x);
    }

    [Fact]
    public void CarTakesTheSpeedOfTheCarItRunsInto()
    {
        var player = Race();
        // The back car starts four behind the front car in the same lane and is three times
        // faster, so it reaches the front car within 20 frames.
        var back = Car(player, -1.5f, 30);
        var front = Car(player, -1.5f, 34);
        Run("wait 1");
        back.sideWays = front.sideWays = false;
        back.speed = 1.5f;
        front.speed = 0.5f;
        Run("wait 20");
        Assert.Equal(0.5f, back.speed);
    }

    [Fact]
    public void LowerScoreLeavesTheHighscore()
    {
        // The highscore starts at 100000, and dood ends the race. After 125 frames, both the
        // printed line and the stored value must still be 100000.
        PlayerPrefs.SetInt("Highscore", 100000);
        var player = Race();
        player.dood = true;
        Assert.Contains("Highscore: 100000", Run("wait 125"));
        Assert.Equal(100000, PlayerPrefs.GetInt("Highscore"));
    }
}
