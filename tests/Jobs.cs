// One short test for each job of shared/JOBS.md.
using UnityEngine;
using Xunit;

public class Jobs : Play
{
    [Fact]
    public void MenuCarsComeAndGo()
    {
        Host.Start(0);
        var life = new Dictionary<GameObject, int>();
        var spawns = new List<(int frame, float z)>();
        for (int frame = 0; frame < 400; frame++)
        {
            var before = All("Menu car").ToDictionary(c => c, c => c.transform.position.x);
            Run("wait 1");
            foreach (var car in All("Menu car"))
                if (before.TryGetValue(car, out var x))
                {
                    Assert.Equal(x + 0.2f, car.transform.position.x, 3);
                    Assert.Equal(90, car.transform.rotation.eulerAngles.y);
                    life[car]++;
                }
                else
                {
                    life[car] = 0;
                    spawns.Add((frame, car.transform.position.z));
                }
        }
        // A car that has left the scene must have lived 60 to 62 frames.
        Assert.All(life.Where(p => !Engine.objects.Contains(p.Key)), p => Assert.InRange(p.Value, 60, 62));
        // Spawns must follow each other within 151 frames, and no two in a row may share a z, so
        // they alternate between the spawn points at z 4 and 6.
        Assert.All(spawns.Zip(spawns.Skip(1)), p => Assert.InRange(p.Second.frame - p.First.frame, 0, 151));
        Assert.All(spawns.Zip(spawns.Skip(1)), p => Assert.NotEqual(p.First.z, p.Second.z));
        Assert.Equal(80, Find("Showcase car").transform.rotation.eulerAngles.y);
        Assert.Contains("ads: hidden", said.ToString());
    }

    [Fact]
    public void PlayButtonStartsTheRace()
    {
        Host.Start(0);
        Run("press 240 250");
        Assert.True(Get<Renderer>("Play overlay").enabled);
        // LoadLevel takes effect at the end of the release frame, so the printed screen already
        // reads level 1.
        var shown = Run("release");
        Assert.Contains("sound: click", shown);
        Assert.Contains("level 1", shown);
        // A fresh menu checks the mouse path too: the click becomes OnMouseUp on the same box.
        Host.Start(0);
        Assert.Contains("level 1", Run("click 240 250"));
    }

    [Fact]
    public void BackLeavesTheRaceThenQuits()
    {
        Host.Start(1);
        // On the race, back leads to the menu; on the menu, back quits.
        Assert.Contains("level 0", Run("wait 5", "back"));
        // quitted is static, so it is cleared here to let the second back alone set it.
        Application.quitted = false;
        Run("back");
        Assert.True(Application.quitted);
    }

    [Fact]
    public void CountdownSaysGoThenFades()
    {
        // By frame 45 the hand shows the second material. By 75 the countdown reads start with the
        // first material, and by 120 it reads Go! and the hand is gone. The countdown itself is
        // still there at 270 frames and gone by 290.
        Host.Start(1);
        var begin = Get<Begin>("Countdown");
        var hand = Get<Renderer>("Hand");
        Run("wait 45");
        Assert.Same(begin.material[1], hand.material);
        Assert.Contains("Countdown: start", Run("wait 30"));
        Assert.Same(begin.material[0], hand.material);
        Assert.Contains("Countdown: Go!", Run("wait 45"));
        Assert.Null(Find("Hand"));
        Run("wait 150");
        Assert.NotNull(Find("Countdown"));
        Run("wait 20");
        Assert.Null(Find("Countdown"));
    }

    [Fact]
    public void DrivingFollowsTiltAndTouch()
    {
        // One frame at tilt 0.5 must move the car 0.2 ahead and to x 5.175 and turn it to 285
        // about x, with the camera 3.2 and the light 4.2 behind it.
        var player = Race();
        var car = player.transform;
        var z = car.position.z;
        Run("tilt 0.5");
        Assert.Equal(z + 0.2f, car.position.z, 3);
        Assert.Equal(5.175f, car.position.x, 3);
        Assert.Equal(285, car.rotation.eulerAngles.x, 2);
        Assert.Equal(car.position.z - 3.2f, Find("Camera").transform.position.z, 3);
        Assert.Equal(car.position.z - 4.2f, Find("Light").transform.position.z, 3);
        var shown = Run("tilt 0", "press 1 1", "wait 70");
        // 70 frames of touch raise the speed to 2.7 and the multiplier to 2. The speed text shows
        // the speed times 50 rounded down, so speed 2 after release reads 100.
        Assert.Equal(2.7f, player.speed, 2);
        Assert.Equal(2, player.multiplier);
        Assert.Contains($"Speed: {Mathf.FloorToInt(player.speed * 50)} | Multiplier: 2", shown);
        shown = Run("release", "wait 10");
        Assert.Equal(2, player.speed);
        Assert.Contains("Speed: 100 | Multiplier: 1", shown);
        Assert.Contains("analytics: My Event", said.ToString());
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void ScoreGrowsWithTheMultiplierAndSpeedsUp()
    {
        // A stored highscore of 5 is passed within the first 40 frames of touch.
        PlayerPrefs.SetInt("Highscore", 5);
        var player = Race();
        Assert.Contains("Indicator: new Highscore!", Run("press 1 1", "wait 40"));
        Assert.Contains("Indicator:  Multiplier X4", Run("wait 210"));
        var score = player.score;
        var shown = Run("wait 1");
        // With multiplier 4, one frame adds speed times 0.1 times 4 to the score.
        Assert.Equal(score + player.speed * 0.1f * 4, player.score, 3);
        Assert.Contains($"Score: {Mathf.FloorToInt(score)}", shown);
        Run("wait 170");
        var (low, max, speed) = (player.lowSpeed, player.maxspeed, player.speed);
        // Setting distance to speedUpTime makes the next frame speed up: lowSpeed and maxspeed
        // each gain 0.2, and the speed gains about as much.
        player.distance = player.speedUpTime;
        Assert.Contains("Indicator: Speed up!", Run("release"));
        Assert.Equal((low + 0.2f, max + 0.2f), (player.lowSpeed, player.maxspeed));
        Assert.InRange(player.speed, speed + 0.199f, speed + 0.211f);
    }

    [Fact]
    public void RoadMovesAheadAndSceneryBehindGoes()
    {
        var player = Race();
        // Putting the car at z 50.5 moves a road to z 100, and at 150.5 another to 200. By then
        // Tree 1 is gone and Tree 2 is not.
        player.transform.position = new Vector3(5, 0, 50.5f);
        Run("wait 1");
        Assert.NotEqual(0, player.lastTrack);
        Assert.Equal(100, player.roadArray[player.lastTrack].position.z);
        var last = player.lastTrack;
        player.transform.position = new Vector3(5, 0, 150.5f);
        Run("wait 1");
        Assert.NotEqual(last, player.lastTrack);
        Assert.Equal(200, player.roadArray[player.lastTrack].position.z);
        Assert.Null(Find("Tree 1"));
        Assert.NotNull(Find("Tree 2"));
    }

    [Fact]
    public void TrafficComesAheadAndIsRemovedBehind()
    {
        var player = Race();
        var spawns = new List<int>();
        var lastZ = new Dictionary<GameObject, float>();
        int removed = 0;
        // Over 700 frames, each new enemy must appear in one of the three lanes, 19.7 to 20 ahead
        // of the car. Each removed one must have been 6.9 to 7.5 behind the car at its last frame,
        // with a speed of 0.7 to 1.6.
        for (int frame = 0; frame < 700; frame++)
        {
            foreach (var car in All("Enemy car")) lastZ[car] = car.transform.position.z;
            Run("wait 1");
            foreach (var car in All("Enemy car").Where(c => !lastZ.ContainsKey(c)))
            {
                spawns.Add(frame);
                Assert.Contains(car.transform.position.x, new[] { -1.5f, 0, 1.5f });
                Assert.InRange(car.transform.position.z - player.transform.position.z, 19.7f, 20);
            }
            foreach (var car in lastZ.Keys.Where(c => !Engine.objects.Contains(c)).ToList())
            {
                Assert.InRange(player.transform.position.z - lastZ[car], 6.9f, 7.5f);
                Assert.InRange(((Enemy)car.GetComponent(typeof(Enemy))).speed, 0.7f, 1.6f);
                lastZ.Remove(car);
                removed++;
            }
        }
        Assert.True(removed > 0);
        // Gaps between spawns must stay within 16 to 121 frames, and at least one must be under
        // 100.
        var gaps = spawns.Zip(spawns.Skip(1), (a, b) => b - a).ToList();
        Assert.All(gaps, gap => Assert.InRange(gap, 16, 121));
        Assert.Contains(gaps, gap => gap < 100);
    }

    [Fact]
    public void CrashEndsTheRun()
    {
        var player = Race();
        // The car goes to the right lane at x 1.5 and an enemy is placed through Car. The loop
        // runs until dood is set or 100 frames pass.
        player.transform.position = new Vector3(1.5f, 0, player.transform.position.z);
        var enemy = Car(player, 1.5f, 4);
        Run("wait 1");
        enemy.sideWays = false;
        var speed = enemy.speed;
        var shown = "";
        for (int i = 0; i < 100 && !player.dood; i++) shown = Run("wait 1");
        Assert.Contains("sound: crash", shown);
        // The crash cuts the enemy's speed by 0.005 and turns it, and no enemy car is left in the
        // scene.
        Assert.Equal(speed - 0.005f, enemy.speed, 4);
        Assert.True(enemy.transform.rotation.eulerAngles.y > 0);
        Assert.Empty(All("Enemy car"));
        Run("wait 10");
        // Ten frames later the car is at x 0.95, y 0.55 and turned 195 about z. 115 more frames
        // bring the ads, remove the clock, hide the gui and place the dead menu at (0.08, -6.3,
        // 4.5) from the camera.
        Assert.Equal((0.95f, 0.55f), (MathF.Round(player.transform.position.x, 3), MathF.Round(player.transform.position.y, 3)));
        Assert.Equal(195, player.transform.rotation.eulerAngles.z, 2);
        shown = Run("wait 115");
        Assert.Contains("ads: shown\nads: moved to the bottom middle", shown);
        Assert.Null(Find("Clock"));
        Assert.False(Get<Renderer>("gui").enabled);
        Assert.DoesNotContain("Score:", shown);
        var menu = Find("Dead menu").transform.position - Find("Camera").transform.position;
        Assert.Equal((0.08f, -6.3f, 4.5f), (MathF.Round(menu.x, 3), MathF.Round(menu.y, 3), MathF.Round(menu.z, 3)));
    }

    [Fact]
    public void TunnelDimsThenBrightensTheLight()
    {
        var player = Race();
        var light = Get<Light>("Light");
        var tunnel = Find("Tunnel").transform;
        // The Tunnel's LightOff child sits 40 before it, so the tunnel at the car plus 43 puts it
        // 3 ahead, and after 40 frames the light is at 0.1. At the car minus 37, the LightOn
        // child, 40 after the tunnel, is again 3 ahead, and the light goes back to 0.4.
        tunnel.position = new Vector3(0, 0, player.transform.position.z + 43);
        Run("wait 40");
        Assert.Equal(0.1f, light.intensity);
        tunnel.position = new Vector3(0, 0, player.transform.position.z - 37);
        Run("wait 40");
        Assert.Equal(0.4f, light.intensity);
    }

    [Fact]
    public void GameOverMenuSavesRetriesAndUploads()
    {
        PlayerPrefs.SetString("NameToUpload", "Bo");
        var player = Race();
        // Setting dood starts the game-over path directly. After 125 frames the menu shows this
        // score as both score and highscore, the highscore is saved, and the name field shows the
        // stored Bo.
        player.dood = true;
        var shown = Run("wait 125");
        var score = (int)player.score;
        Assert.Contains($"Your score: {score} | Highscore: {score} | text field: Bo", shown);
        Assert.Equal(score, PlayerPrefs.GetInt("Highscore"));
        // With the dead menu at (0.08, -6.3, 4.5) from the camera, as the crash test finds it, 320
        // 625 lies 1.6 and 4.5 units from the screen's middle. That falls on Upload, centred at x
        // 1.58, 2 wide and 1 deep. The later 170 625, at -1.4, falls on Retry at -1.42.
        Run("type Annabella", "press 320 625");
        Assert.True(Get<Renderer>("Upload overlay").enabled);
        shown = Run("release");
        // Level 2 is only reported, not loaded, so the dead menu is still there for the Retry
        // click.
        Assert.Contains("sound: click\nlevel 2, the score upload, is not part of this project", shown);
        // Bo with Annabella typed after it is cut to seven characters, BoAnnab, since GUI.TextArea
        // keeps only up to its length limit. The score and the upload mark are saved with it.
        Assert.Equal(("BoAnnab", score, "upload"), (PlayerPrefs.GetString("NameToUpload"), PlayerPrefs.GetInt("ScoreToUpload"), PlayerPrefs.GetString("number")));
        Assert.Contains("level 1 | Countdown: start", Run("click 170 625", "wait 1"));
        Assert.Null(Find("Dead menu"));
    }

    [Fact]
    public void ClockTurnsAndFlamesFlick()
    {
        // After 60 frames, clock parts 0 and 1 are at 110 and 250 degrees and Burner 2 is at 330
        // about x. Over the next 30 frames, Burner 1 takes exactly two z places, 0.03 to 0.05
        // apart.
        Host.Start(1);
        Run("wait 60");
        Assert.Equal(110, Get<Transform>("Clock part 0").rotation.eulerAngles.y, 1);
        Assert.Equal(250, Get<Transform>("Clock part 1").rotation.eulerAngles.y, 1);
        Assert.Equal(330, Get<Transform>("Burner 2").localEulerAngles.x, 3);
        var burner = Get<Transform>("Burner 1");
        var places = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            Run("wait 1");
            places.Add(MathF.Round(burner.localPosition.z, 4));
        }
        Assert.Equal(2, places.Count);
        Assert.InRange(places.Max() - places.Min(), 0.0299f, 0.0501f);
    }
}
