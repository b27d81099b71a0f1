using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test starts as the program does: the example's scene 0, then its commands and the loop.
public class GameTests : EngineTest
{
    public GameTests() => Host.Start();

    static GameManager Race() => Find<GameManager>("Game Manager");

    static Player Rider() => GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

    static Transform[] Course() => Find<GeneratePathExampleSkyDash>("Spline 1").waypoints;

    static int Ads() => activity.calls.Count(c => c == "showAdInGame");

    [Fact]
    public void MenuStartsWithSettingsHiddenSoundOnAndTheRiderOnItsPath()
    {
        MenuManager menu = Find<MenuManager>("Menu");
        MenuPlayer rider = Find<MenuPlayer>("Menu Player");
        Quaternion facing = rider.player.transform.localRotation;
        Assert.False(menu.settings.activeSelf);
        Assert.Same(menu.soundOn, menu.toggle.sprite);
        Assert.True(menu.audio.isPlaying && !menu.audio.mute);
        Assert.NotNull(GameObject.Find("Ready"));
        Host.Command("wait 1");
        Assert.Null(GameObject.Find("Ready"));
        Assert.Equal(facing, rider.player.transform.localRotation);
        Host.Command("wait 2.5");
        Assert.NotEqual(facing, rider.player.transform.localRotation);
        VertexPath path = rider.pathCreator.path;
        Assert.True(Vector3.Distance(rider.transform.position, path.GetPointAtDistance(path.GetClosestDistanceAlongPath(rider.transform.position))) < 0.01f);
        Assert.True(rider.distanceTravelled > 50);
        MenuCameraFollow view = Find<MenuCameraFollow>("Main Camera");
        Assert.True(Vector3.Distance(view.transform.position, rider.transform.position + view.offset) < 5);
    }

    [Fact]
    public void SavedSoundOffStartsTheMenuMuted()
    {
        PlayerLoop.Reset();
        PlayerPrefs.SetInt("Sound", 0);
        Host.Start();
        MenuManager menu = Find<MenuManager>("Menu");
        Assert.Same(menu.soundOff, menu.toggle.sprite);
        Assert.True(menu.audio.mute && !menu.audio.isPlaying);
        Host.Command("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(menu.audio.mute);
    }

    [Fact]
    public void SoundToggleSavesTheSliderAndTheRaceMusicFollows()
    {
        MenuManager menu = Find<MenuManager>("Menu");
        Host.Command("sound off");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Same(menu.soundOff, menu.toggle.sprite);
        Assert.True(menu.audio.mute);
        Host.Command("sound on");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.False(menu.audio.mute);
        Host.Command("play");
        Assert.False(Race().audio.mute);
        PlayerPrefs.SetInt("Sound", 0);
        PlayerLoop.Frame();
        Assert.True(Race().audio.mute);
    }

    [Fact]
    public void SettingsShowWithAnAdAndClose()
    {
        MenuManager menu = Find<MenuManager>("Menu");
        Host.Command("settings");
        Assert.True(menu.settings.activeSelf);
        Assert.Equal(1, Ads());
        Host.Command("close");
        Assert.False(menu.settings.activeSelf);
    }

    [Fact]
    public void PlayShowsAnAdAndLoadsTheRace()
    {
        Host.Command("play");
        Assert.Equal(1, Ads());
        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.NotNull(Race());
    }

    [Fact]
    public void ExitQuitsFromTheMenuAndTheRace()
    {
        Host.Command("exit");
        Assert.True(PlayerLoop.quit);
        PlayerLoop.Reset();
        Host.Start();
        Host.Command("play");
        Host.Command("exit");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void RemoveAdsIsAnsweredUnpaidAndOnlyASuccessStopsTheAds()
    {
        Host.Command("removeads");
        Assert.Contains("startbuy removeads", activity.calls);
        Assert.Equal(0, PlayerPrefs.GetInt("showads"));
        Assert.NotNull(GameObject.Find("Remove Ads"));

        UIData._Instance.buysuccess("removeads");
        Assert.Equal(1, PlayerPrefs.GetInt("showads"));
        Assert.Contains("hideBannerInGame", activity.calls);
        Assert.Null(GameObject.Find("Remove Ads"));
        Host.Command("settings");
        Host.Command("play");
        Host.Command("pause");
        Assert.Equal(0, Ads());
    }

    [Fact]
    public void CourseIsGeneratedSavedAndBecomesThePathAndRoad()
    {
        PlayerPrefs.SetInt("Difficulty", 2);
        Host.Command("play");
        Transform[] course = Course();
        Assert.Equal(24, course.Length);
        Assert.Equal(24, PlayerPrefs.GetInt("NumberOfObstacles"));
        Assert.Equal(course.Select(p => p.position), PlayerPrefsX.GetVector3Array("Points"));
        Assert.Equal(21, PlayerPrefsX.GetIntArray("Obstacle Number").Length);
        Assert.Equal(new[] { "Starting Point", "Finish Line", "Final Point" }, new[] { course[0].name, course[22].name, course[23].name });
        Assert.All(course.Skip(1).Take(21), p => Assert.NotNull(p.GetComponent<Obstacle>()));
        Assert.All(course.Zip(course.Skip(1)), pair => Assert.True(pair.Second.position.z > pair.First.position.z));
        Assert.Equal(course[22].position.z, Find<PointsGeneration>("Points Generation").finishLinePosition);
        Assert.Equal(course[2].position + new Vector3(100, 10 - course[2].position.y, 0), GameObject.Find("Island").transform.position);

        GameObject spline = GameObject.Find("Spline 1");
        Host.Command("wait 0.46");
        Assert.True(spline.GetComponent<PathCreator>().path.length < 20);
        Host.Command("wait 0.04");
        VertexPath path = spline.GetComponent<PathCreator>().path;
        Assert.True(Vector3.Distance(course[0].position, path.GetPointAtDistance(0)) < 0.01f);
        Assert.True(Vector3.Distance(course[23].position, path.GetPointAtDistance(path.length, EndOfPathInstruction.Stop)) < 0.01f);
        Assert.Null(spline.GetComponent<MeshFilter>());
        Host.Command("wait 0.5");
        Assert.True(spline.GetComponent<MeshFilter>().sharedMesh.vertices.Length > 100);

        for (int level = 0; level < 5 && !PlayerPrefsX.GetIntArray("Obstacle Number").Contains(2); level++)
            Host.Command("next");
        Assert.Contains(2, PlayerPrefsX.GetIntArray("Obstacle Number"));
    }

    [Fact]
    public void RestartAndMainMenuRebuildTheSameCourse()
    {
        Host.Command("play");
        string Layout() => string.Join(" ", Course().Select(p => p.name + p.position));
        string first = Layout();
        Host.Command("restart");
        Assert.Equal(first, Layout());
        Host.Command("menu");
        Host.Command("play");
        Assert.Equal(first, Layout());
    }

    [Fact]
    public void RaceStartsPausedBrieflyWithTheReadyBannerAndLevel()
    {
        PlayerPrefs.SetInt("Level", 7);
        Host.Command("play");
        GameManager race = Race();
        Assert.True(race.gamePaused && race.ready.activeSelf);
        Assert.Equal("LEVEL - 7", race.level.text);
        Assert.False(race.pauseMenu.activeSelf || race.gameOverMenu.activeSelf || race.gameCompleteMenu.activeSelf);
        Assert.True(race.audio.isPlaying);
        Host.Command("wait 0.06");
        Assert.False(race.gamePaused);
        Host.Command("wait 1");
        Assert.True(race.ready.activeSelf);
        Host.Command("wait 0.04");
        Assert.False(race.ready.activeSelf);
    }

    [Fact]
    public void PlayerRidesSpeedsUpSteersAndIsFollowed()
    {
        Host.Command("play");
        Player player = Rider();
        Host.Command("wait 4.9");
        Assert.Equal(10, player.speed);
        Host.Command("wait 0.2");
        Assert.Equal(15, player.speed);
        float z = player.transform.position.z;
        Assert.True(z > Course()[0].position.z + 30);
        Assert.Equal(z, GameObject.Find("Sea").transform.position.z);
        Assert.Equal(z / Find<PointsGeneration>("Points Generation").finishLinePosition * 100, Race().levelCompletionSlider.value, 3);

        Quaternion facing = player.playerRotate.transform.localRotation;
        Host.Command("steer 1");
        Host.Command("wait 0.02");
        Assert.Equal(Quaternion.Euler(0, 10, 0) * facing, player.playerRotate.transform.localRotation);

        CameraFollow view = Find<CameraFollow>("Main Camera");
        Assert.True(Vector3.Distance(view.transform.position, player.transform.position + view.offset) < 5);
        Assert.False(view.speedWarp.activeSelf);
        player.speed = player.maxSpeed;
        Host.Command("wait 0.04");
        Assert.Equal(player.maxSpeed - 1, player.speed);
        Assert.True(view.speedWarp.activeSelf);

        Host.Command("pause");
        z = player.transform.position.z;
        Host.Command("wait 1");
        Assert.Equal(z, player.transform.position.z);
    }

    [Fact]
    public void RivalRidesThePathChangingSpeedByAtLeast15AndSpins()
    {
        Host.Command("play");
        Enemy rival = Find<Enemy>("Enemy");
        Host.Command("wait 8.1");
        Assert.NotEqual(5, rival.speed);
        Assert.NotEqual(Quaternion.identity, rival.playerRotate.transform.localRotation);
        VertexPath path = rival.pathCreator.path;
        Assert.True(Vector3.Distance(rival.transform.position, path.GetPointAtDistance(rival.distanceTravelled, EndOfPathInstruction.Stop)) < 0.01f);
        for (int i = 0; i < 200; i++)
        {
            float previous = rival.speed;
            rival.RandomRotation();
            Assert.InRange(System.Math.Abs(rival.speed - previous), 15, 50);
            Assert.InRange(rival.speed, rival.minSpeed - 15, rival.maxSpeed + 15);
        }
    }

    [Fact]
    public void ObstaclesSpinAndAPlayerHitEndsTheGameLeavingABlast()
    {
        Host.Command("play");
        Host.Command("wait 1");
        Player player = Rider();
        GameObject obstacle = Course()[1].gameObject;
        Vector3 at = obstacle.transform.position;
        Quaternion turned = obstacle.transform.rotation;
        Host.Command("wait 0.02");
        Assert.NotEqual(turned, obstacle.transform.rotation);

        GameObject stranger = new GameObject("Stranger") { transform = { position = at } };
        stranger.AddComponent<Collider>();
        Host.Command("wait 0.1");
        Assert.True(obstacle != null);
        Object.Destroy(stranger);

        player.playerBody.transform.localPosition = Vector3.zero;
        player.speed = 45;
        float before = 0;
        for (int i = 0; i < 500 && obstacle != null; i++)
        {
            before = player.speed;
            PlayerLoop.Frame();
        }
        Assert.True(obstacle == null);
        Assert.Equal(before - 10, player.speed);
        Assert.True(Race().gameOverMenu.activeSelf);
        Assert.Equal(at, GameObject.Find("Blast").transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
    }

    [Fact]
    public void FirstBodyOverTheFinishLineDecides()
    {
        Host.Command("play");
        Rider().playerLocked = true;
        Enemy rival = Find<Enemy>("Enemy");
        rival.speed = rival.minSpeed = rival.maxSpeed = 200;
        Host.Command("wait 10");
        Assert.True(Race().gameOverMenu.activeSelf && !Race().gameCompleteMenu.activeSelf);

        Host.Command("restart");
        rival = Find<Enemy>("Enemy");
        rival.enemyLocked = true;
        Rider().speed = 60;
        Host.Command("wait 30");
        Assert.True(Race().gameCompleteMenu.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Restart"));
        rival.enemyLocked = false;
        rival.speed = rival.minSpeed = rival.maxSpeed = 200;
        Host.Command("wait 10");
        Assert.True(Race().gameCompleteMenu.activeSelf && !Race().gameOverMenu.activeSelf);
    }

    [Fact]
    public void PauseAndBackEachShowAnAd()
    {
        Host.Command("play");
        Host.Command("pause");
        Assert.True(Race().gamePaused && Race().pauseMenu.activeSelf);
        Host.Command("back");
        Assert.False(Race().gamePaused || Race().pauseMenu.activeSelf);
        Assert.Equal(3, Ads());
    }

    [Fact]
    public void GameOverMenuRestartsTheRaceOrGoesToTheMenuWithAnAd()
    {
        Host.Command("play");
        Host.Command("restart");
        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.Equal(2, Ads());
        Host.Command("menu");
        Assert.Equal(0, SceneManager.activeSceneIndex);
        Assert.Equal(3, Ads());
        Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
    }

    [Fact]
    public void NextLevelRaisesTheLevelOnANewCourseAndDifficultyEveryTenLevels()
    {
        Host.Command("play");
        Host.Command("restart");
        Vector3 finish = Course()[10].position;
        Host.Command("next");
        Assert.Equal("LEVEL - 2", Race().level.text);
        Assert.NotEqual(finish, Course()[10].position);
        Assert.Equal(3, Ads());
        Assert.Equal(1, PlayerPrefs.GetInt("Difficulty", 1));

        PlayerPrefs.SetInt("Level", 20);
        Host.Command("next");
        Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));
        Assert.Equal("LEVEL - 21", Race().level.text);
        Assert.Equal(24, Course().Length);
    }

    [Fact]
    public void ACoinIsPlaced200AlongThePathAfterTwoSeconds()
    {
        Host.Command("play");
        Host.Command("wait 1.9");
        Assert.Null(GameObject.Find("Coin"));
        Host.Command("wait 0.1");
        VertexPath path = Find<PathCreator>("Spline 1").path;
        Assert.Equal(path.GetPointAtDistance(200, EndOfPathInstruction.Stop), GameObject.Find("Coin").transform.position);
    }
}
