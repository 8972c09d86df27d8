/*
 * Checks the Level_2 prototype: typed letter keys fire WordBullet clones in the direction the
 * arrow keys set, the player jumps only while grounded, bullets destroy or pop what they hit and
 * then expire, and the debug helpers print.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

public class PrototypeTests
{
    static GameObject[] Bullets => Engine.Objects.Where(g => g.name == "WordBullet(Clone)").ToArray();

    [Fact]
    public void TypedLettersFireUpperCaseWordBulletsTheWayTheArrowsSet()
    {
        Start("Level_2");
        Press(KeyCode.K);
        // K gives a bullet reading K, moving right at 10 before any arrow key has been pressed.
        Assert.Equal("K", Bullets.Single().GetComponent<TextMeshPro>().text);
        Assert.Equal(new Vector2(10, 0), Bullets.Single().GetComponent<Rigidbody2D>().velocity);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.J);
        // Last takes the newest bullet, assuming Engine.Objects lists it after the earlier one.
        Assert.Equal(new Vector2(-10, 0), Bullets.Last().GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void SpaceJumpsOnlyWhileGrounded()
    {
        Start("Level_2");
        var player = Find<PlayerBehaviour>("Player");
        Run(5);
        Press(KeyCode.Space);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 7);
        Run(100);
        // isGrounded is forced to false, so Space must not raise the vertical speed.
        player.isGrounded = false;
        Press(KeyCode.Space);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y <= 0);
    }

    [Fact]
    public void WordBulletsDestroyWhatIsDestroyablePopLettersAndExpire()
    {
        Start("Level_2");
        Press(KeyCode.K);
        Run(30);
        Assert.Null(Find("Block"));
        Assert.Empty(Bullets);

        Press(KeyCode.UpArrow);
        Press(KeyCode.L);
        Run(30);
        Assert.Equal(new[] { "B", "C" }, Find<Bubble>("LetterBubble").items.Select(c => c.text.text));
        Assert.Empty(Bullets);

        Press(KeyCode.DownArrow);
        Press(KeyCode.M);
        // The third bullet is still there 140 frames after the press and gone 10 frames later.
        Run(140);
        Assert.Single(Bullets);
        Run(10);
        Assert.Empty(Bullets);
    }

    [Fact]
    public void TheDebugHelpersLog()
    {
        Start("Level_2");
        Run(3);
        // The Start frame and the three frames after it each print a line ending in 0 0; 111 is
        // printed only once the player is at x -4.
        Assert.True(Printed("0 0") >= 3);
        Assert.Equal(0, Printed("111"));
        MoveTo("Player", -4, 0);
        Run(1);
        Assert.True(Printed("111") > 0);
    }
}
