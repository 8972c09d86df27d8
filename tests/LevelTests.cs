/*
 * Plays the menu and both levels to check scene-wide behaviour: the camera following and clamping,
 * the timed chat lines, the exit collider, the doors and goal, and the R reload. Each test starts
 * fresh with Start and reads positions, names and the active scene after a counted number of
 * frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class LevelTests
{
    [Fact]
    public void TheCameraFollowsThePlayerFromThePlayerTriggerWithinItsBounds()
    {
        Start("Level_1");
        var camera = Find<CameraCtrl>("Main Camera");
        Assert.Same(Find("Player").transform, camera.target);
        MoveTo("Player", 5, 0);
        Run(40);
        // Comparing ToString output matches positions to two decimals, so float drift below that
        // still passes; Vector3 defines no == to compare with. At x 40 the camera stops at 30.
        Assert.Equal(new Vector3(5, 1, -10).ToString(), camera.transform.position.ToString());
        MoveTo("Player", 40, 0);
        Run(200);
        Assert.Equal(new Vector3(30, 1, -10).ToString(), camera.transform.position.ToString());

        // Once a second camera is instantiated, one frame later only the clone is left, and no
        // object is named Main Camera any more.
        Object.Instantiate(camera.gameObject);
        Run(1);
        Assert.Null(Find("Main Camera"));
        Assert.NotNull(Find("Main Camera(Clone)"));
    }

    [Fact]
    public void ChatLinesAlternateRiseAfterFiveSecondsAndMakeWayForTheNext()
    {
        Start("Level_1");
        var chat = Find<ChatBubbleManager>("ChatBubbleManagerLevel_1");
        var lines = chat.waitList.ToArray();
        Assert.Equal("ChatBubble_ParaL1(Clone)", lines[0].name);
        Assert.Equal("ChatBubble_ParaR1(Clone)", lines[1].name);
        Assert.True(lines[0].transform.position.x < 0 && lines[1].transform.position.x > 0);
        Assert.True(lines[1].transform.position.y < lines[0].transform.position.y);
        var placed = chat.index;
        Run(240);
        // The first line is still at y 4 after 240 frames and has risen above it 20 frames later.
        Assert.Equal(4, lines[0].transform.position.y);
        Run(20);
        Assert.True(lines[0].transform.position.y > 4);
        Run(200);
        // Uses == rather than Assert.Null, which only checks whether the reference itself is null.
        Assert.True(lines[0] == null);
        Assert.Equal(placed + 1, chat.index);
        Assert.True(chat.baseCollider != null);
        Run(300);
        // After another 300 frames every line has been placed, with index equal to the list's
        // count, and the base collider is gone.
        Assert.Equal(chat.sList.Count, chat.index);
        Assert.True(chat.baseCollider == null);

        Start("Level_2");
        Assert.Equal("ChatBubble_ParaL2(Clone)", Find<ChatBubbleManager>("ChatBubbleManagerLevel_2").waitList[0].name);
    }

    [Fact]
    public void ReturnInsideTheSendTriggerRemovesTheExitCollider()
    {
        Start("Level_1");
        MoveTo("Player", 20, 0);
        Run(2);
        Assert.True(Find<ChatBubbleManager>("ChatBubbleManagerLevel_1").exitHint.activeSelf);
        // At x 15 the hint is no longer found, and Return there leaves ExitCollider in place; only
        // Return back at x 20 removes it.
        MoveTo("Player", 15, 0);
        Run(2);
        Assert.Null(Find("ExitHint"));
        Press(KeyCode.Return);
        Assert.NotNull(Find("ExitCollider"));
        MoveTo("Player", 20, 0);
        Run(2);
        Press(KeyCode.Return);
        Assert.Null(Find("ExitCollider"));
        Assert.Null(Find("ExitHint"));
    }

    [Fact]
    public void DoorsLoadTheirLevelsAndTheGoalCountsAndReturnsToTheMenu()
    {
        Start("Menu");
        Run(50, KeyCode.A);
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
        Start("Menu");
        Run(50, KeyCode.D);
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);
        // finish_level is read through the type, so the test compares against its value before the
        // goal rather than a fixed number.
        var finished = LevelChecker.finish_level;
        MoveTo("Player", 26, 0);
        Run(2);
        Assert.Equal(finished + 1, LevelChecker.finish_level);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Door_Level_1"));
    }

    [Fact]
    public void RReloadsTheActiveScene()
    {
        Start("Level_1");
        MoveTo("Player", 2, 0);
        Run(2);
        Assert.Null(Find("TextCountAdd"));
        Press(KeyCode.R);
        Assert.Equal("Level_1", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("TextCountAdd"));
        // R rebuilds Level_1, which brings back the used-up TextCountAdd and puts the player back
        // at x 0.
        Assert.Equal(0, Find("Player").transform.position.x);
    }
}
