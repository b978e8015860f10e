/*
 * Tests for mode 1 that drive levels with scripted commands ("mode1", "level N", "wait", "key",
 * "swipe", "escape") and then check the scene, the ball position, the house face, the colours, the
 * saved "M1_Level" and the log. PlaySides is shared by the tests that paint level 1 with the arrow
 * keys. Tests also set PlayerPrefs and read or change the singletons on M1_GameManager,
 * EventCenter and GameSettings before running commands, so each test depends on the order of its
 * own steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Mode1Tests : GameTest
{
    // Side 1 goes up then right, side 2 up then left.
    static void PlaySides()
    {
        // Waiting 1.1 seconds passes the one-second start delay, so the first key moves the ball,
        // and the whole first side takes it to (2, 0, 2).
        Run("wait 1.1", "key up 0.1", "wait 0.5", "key right 0.1", "wait 0.3");
        Near(new Vector3(2, 0, 2), BallPosition);
        // The extra 2.7 seconds let the house turn to face 2 and put the ball back at the origin,
        // ready for the second side.
        Run("wait 2.7");
        Assert.Equal(2, Find<House>().currentFace);
        Near(Vector3.zero, BallPosition);
        Run("key up 0.1", "wait 0.5", "key left 0.1", "wait 1");
    }

    [Fact]
    public void LevelFromHomeStartsWithFreshCanvasColourAndPlayAfterOneSecond()
    {
        Run("mode1", "wait 0.5");
        Assert.Equal("Level 1", Scene);
        var canvas = Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Canvas)));
        Assert.NotNull(((Canvas)canvas).GetComponent<EventCenter>());
        var game = M1_GameManager.instance;
        Assert.True(game.face1.activeSelf);
        Assert.False(game.face2.activeSelf);
        Assert.False(game.gameStarted);
        float cameraHeight = GameObject.FindGameObjectWithTag("MainCamera").transform.position.y;
        Assert.True(cameraHeight < 30 && cameraHeight > 15);
        // At 0.5 seconds play has not started and at 1.1 seconds it has, so the start falls
        // between the two.
        Run("wait 0.6");
        Assert.True(game.gameStarted);

        var colours = new HashSet<Color>();
        // Sixty reloads of level 1 must give exactly five distinct player colours, and on every
        // reload the trail colour must match the slider fill.
        for (int i = 0; i < 60; i++)
        {
            Run("level 1", "wait 0.05");
            colours.Add(M1_GameManager.instance.player.GetComponent<Renderer>().sharedMaterial.color);
            Assert.Equal(M1_GameManager.instance.trail.GetComponent<Renderer>().sharedMaterial.color, EventCenter.instance.transform.Find("Slider/Fill Area/Fill").GetComponent<Image>().color);
        }
        Assert.Equal(5, colours.Count);
    }

    [Fact]
    public void LevelOpenedWithoutHomeGoesHome()
    {
        // Destroying the GameSettings object and loading "Level 3" directly is how the test opens
        // a level without going through Home.
        UnityEngine.Object.Destroy(GameSettings.instance.gameObject);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level 3");
        Run("wait 0.1");
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void ArrowKeysPaintBothSidesAndWinRaisesTheSavedLevelOnce()
    {
        Assets.Scripts.Commom.AndroidUtil._isAudit = false;
        Run("mode1");
        PlaySides();
        // After both sides, nothing counts as "Complete" and five each count as "Through" and
        // "Trail".
        Assert.Equal(0, Count("Complete"));
        Assert.Equal(5, Count("Through"));
        Assert.Equal(5, Count("Trail"));
        Run("wait 1");
        Assert.True(EventCenter.instance.gameSucceed.activeSelf);
        Assert.True(M1_GameManager.instance.gameOverConfetti.activeSelf);
        // The first win raises the saved level from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("M1_Level", 1));
        Assert.Contains("PlayOneShot congratulation", log.ToString());
        // The win runs once, and no frame fails while there is no ball.
        Assert.Single(Regex.Matches(log.ToString(), "showPauseAd:"));
        Assert.DoesNotContain("NullReferenceException", log.ToString());

        // Winning level 1 again leaves the saved level at 2, so replaying an earlier level does
        // not raise it a second time.
        Run("level 1");
        PlaySides();
        Run("wait 1");
        Assert.True(EventCenter.instance.gameSucceed.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("M1_Level", 1));
    }

    [Fact]
    public void TheBallStopsAtObstaclesTurnsOnlyWhenStoppedAndAHeldKeyClicksEveryPointFourSeconds()
    {
        // A 0.05-second tap moves the ball from the origin to (0, 0, 2), where it stops.
        Run("mode1", "wait 1.1", "key up 0.05", "wait 0.3");
        Near(new Vector3(0, 0, 2), BallPosition);
        // Counts "PlayOneShot switch" lines in the log, with one line for each key click.
        int Clicks() => Regex.Matches(log.ToString(), "PlayOneShot switch").Count;
        int clicks = Clicks();
        // Holding up for one second adds three clicks, at about 0, 0.4 and 0.8 seconds, and the
        // blocked ball stays where it is.
        Run("key up 1");
        Assert.Equal(clicks + 3, Clicks());
        Near(new Vector3(0, 0, 2), BallPosition);
        // The down key comes while the ball is still moving right, so z stays at 2, x is already
        // above 0, and the trail is emitting particles.
        Run("key right 0.05", "key down 0.05");
        Assert.Equal(2, BallPosition.z, 3);
        Assert.True(BallPosition.x > 0);
        Assert.True(GameObject.FindGameObjectWithTag("Player").transform.Find("Trail Particles").GetComponent<ParticleSystem>().particleCount > 0);
        Run("wait 0.3");
        Near(new Vector3(2, 0, 2), BallPosition);
    }

    [Fact]
    public void SwipesAreIgnoredUntilPlayStartsThenSteer()
    {
        // The swipe at 0.1 seconds comes before play starts, so the ball is still at the origin
        // after 1.1 seconds.
        Run("mode1", "wait 0.1", "swipe up", "wait 1.1");
        Near(Vector3.zero, BallPosition);
        Run("swipe up", "wait 0.5", "swipe right", "wait 0.5");
        Near(new Vector3(2, 0, 2), BallPosition);
        Run("wait 3");
        Assert.Equal(2, Find<House>().currentFace);

        // After a reload only the new ball hears a swipe, and a thin wall just ahead stops it
        // though the tile behind the wall is in reach too.
        Run("level 1", "wait 1.1");
        var wall = Object.Instantiate(GameObject.FindGameObjectWithTag("Obstacle"), new Vector3(0, 0, 0.45f), Quaternion.identity);
        wall.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.05f);
        // Each swipe that is handled writes one "Swipe in Direction" line, so exactly one new line
        // shows that only the new ball heard it.
        int Swipes() => Regex.Matches(log.ToString(), "Swipe in Direction").Count;
        int swipes = Swipes();
        Run("swipe up", "wait 0.3");
        Assert.Equal(swipes + 1, Swipes());
        Near(Vector3.zero, BallPosition);
    }

    [Fact]
    public void SceneChooseAndSelectLevelPickTheLevelOrARandomOtherScene()
    {
        // With "M1_Level" set to 4, "mode1" opens Level 4, while "level 9" opens the scene it
        // names.
        PlayerPrefs.SetInt("M1_Level", 4);
        Run("mode1");
        Assert.Equal("Level 4", Scene);
        Run("level 9");
        Assert.Equal("Level 9", Scene);

        // With the current scene set to "Level 3" and a saved level of 18, both "mode1" and "level
        // 25" pick a random scene from Level 1 to Level 17 other than Level 3. Forty runs must
        // give more than five distinct scenes, and Substring(6) strips "Level " to get the number.
        M1_GameManager.activeSceneName = "Level 3";
        PlayerPrefs.SetInt("M1_Level", 18);
        var scenes = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            Run(i % 2 == 0 ? "mode1" : "level 25");
            scenes.Add(Scene);
        }
        Assert.DoesNotContain("Level 3", scenes);
        Assert.True(scenes.Count > 5);
        Assert.All(scenes, s => Assert.InRange(int.Parse(s.Substring(6)), 1, 17));
    }

    [Fact]
    public void BackKeyActsByPanel()
    {
        // The scene loads while the saved level is 2, and the save is then changed to 3. A failure
        // reload therefore stays on Level 2, while a success loads Level 3.
        PlayerPrefs.SetInt("M1_Level", 2);
        Run("mode1", "wait 0.1");
        PlayerPrefs.SetInt("M1_Level", 3);
        var settings = GameSettings.instance;
        // From Setup or LevelSelect, escape closes the open panel and sets the escape type back to
        // Gaming.
        foreach (var (type, panel) in new[] { (EscapeType.Setup, EventCenter.instance.settingsPanel), (EscapeType.LevelSelect, EventCenter.instance.levelPanel) })
        {
            panel.SetActive(true);
            settings.escapeType = type;
            Run("escape");
            Assert.False(panel.activeSelf);
            Assert.Equal(EscapeType.Gaming, settings.escapeType);
        }
        var first = M1_GameManager.instance;
        // From the failure panel, escape reloads the current scene, which gives a new manager
        // instance.
        settings.escapeType = EscapeType.FailurePanel;
        Run("escape", "wait 0.1");
        Assert.Equal("Level 2", Scene);
        Assert.NotSame(first, M1_GameManager.instance);
        settings.escapeType = EscapeType.SucceedPanel;
        Run("escape", "wait 0.1");
        Assert.Equal("Level 3", Scene);
        // With the escape type left at Gaming after the success load, escape goes to Home.
        Run("escape");
        Assert.Equal("Home", Scene);
    }
}
