/*
 * Checks the player controller in the menu and in Level_1: walking, jumping, the pickups, loading
 * letters into the shooter's bubble, facing, shooting and colour change. Input goes through Play's
 * Run and Press, and results are read from the controller's public fields, the printed sound lines
 * and the loaded bubble's letters.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    /// <summary>
    /// Both properties look the player and the loaded bubble up again on each read, so they follow
    /// whatever the shooter currently holds.
    /// </summary>
    static CharacterController2D Player => Find<CharacterController2D>("Player");

    static Bubble Loaded => Player.shooter.GetBubble();

    [Fact]
    public void HoldingDWalksRightAndLettingGoStops()
    {
        Start("Menu");
        Run(10, KeyCode.D);
        // Ten frames of D move the player about one unit, roughly 0.1 a frame.
        Assert.InRange(Player.transform.position.x, 0.9f, 1.1f);
        Assert.True(Player.animator.GetBool("IsMoving"));
        // One frame without keys lets the player stop before x is recorded, and the next five
        // frames must not move it.
        Run(1);
        var x = Player.transform.position.x;
        Run(5);
        Assert.Equal(x, Player.transform.position.x);
        Assert.False(Player.animator.GetBool("IsMoving"));
    }

    [Fact]
    public void SpaceJumpsWhileJumpsAreLeftAndLandingRefillsThem()
    {
        Start("Menu");
        Run(5);
        Press(KeyCode.Space);
        Assert.Equal(1, Printed("sound Jump"));
        // In the menu one jump empties currentJumps, so the second Space in the air prints no
        // second Jump and does not reset the upward speed.
        Assert.Equal(0, Player.currentJumps);
        Run(10);
        Press(KeyCode.Space);
        Assert.Equal(1, Printed("sound Jump"));
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < 9);
        Run(120);
        // After 120 frames the player has landed near y 0 and has all of maxJumps again.
        Assert.Equal(Player.maxJumps, Player.currentJumps);
        Assert.InRange(Player.transform.position.y, -0.01f, 0.01f);
    }

    [Fact]
    public void JumpCountAddRaisesMaxJumpsAndIsUsedUp()
    {
        Start("Level_1");
        MoveTo("Player", 4, 0);
        Run(2);
        // The pickup at x 4 raises maxJumps to 2 and fills currentJumps to match.
        Assert.Equal(2, Player.maxJumps);
        Assert.Equal(2, Player.currentJumps);
        Assert.Null(Find("JumpCountAdd"));
    }

    [Fact]
    public void LeftClickSpendsATextOnAPlusUntilNoneAreLeft()
    {
        Start("Menu");
        Press(KeyCode.Mouse0);
        Assert.Equal(9, Player.textCount);
        Assert.Equal("9", Player.textCounter.text);
        Assert.Equal("+", Loaded.items.Single().text.text);
        Assert.Equal(Player.shooter.transform.position.x, Loaded.transform.position.x);
        // Ten more clicks with nine texts left: the last click finds none, so the bubble ends with
        // ten letters and ten shoot sounds, not eleven.
        for (int i = 0; i < 10; i++)
            Press(KeyCode.Mouse0);
        Assert.Equal(0, Player.textCount);
        Assert.Equal(10, Loaded.items.Count);
        Assert.Equal(10, Printed("sound ShootSound1"));
    }

    [Fact]
    public void TextCountAddAddsItsCountAndIsUsedUp()
    {
        Start("Level_1");
        MoveTo("Player", 2, 0);
        Run(2);
        Assert.Equal(15, Player.textCount);
        Assert.Equal("15", Player.textCounter.text);
        Assert.Null(Find("TextCountAdd"));
    }

    [Fact]
    public void FacingKeysMoveTheShooterAndRelayTheBubble()
    {
        Start("Menu");
        Press(KeyCode.Mouse0);
        Press(KeyCode.Mouse0);
        Press(KeyCode.W);
        Assert.Equal(new Vector2(0, 1.1f), (Vector2)Player.shooter.transform.localPosition);
        Assert.Equal(Bubble.ArrangeDirection.Vertical, Loaded.arrange_dir);
        // Facing up, the letters stack 0.7 apart on y; facing left, they run 0.7 apart towards
        // negative x.
        Assert.Equal(new Vector2(0, 0.7f), (Vector2)Loaded.items[1].transform.localPosition);
        Press(KeyCode.A);
        Assert.Equal(new Vector2(-1.1f, 0), (Vector2)Player.shooter.transform.localPosition);
        Assert.Equal(Bubble.GrowthDirection.UpLeft, Loaded.growth_dir);
        Assert.Equal(new Vector2(-0.7f, 0), (Vector2)Loaded.items[1].transform.localPosition);
        Assert.True(Player.spriteRenderer.flipX);
        Press(KeyCode.S);
        // S after A keeps the left part of the growth direction and changes only up to down.
        Assert.Equal(Bubble.GrowthDirection.DownLeft, Loaded.growth_dir);
        Press(KeyCode.D);
        Assert.Equal(new Vector2(1.1f, 0), (Vector2)Player.shooter.transform.localPosition);
        Assert.False(Player.spriteRenderer.flipX);
    }

    [Fact]
    public void RightClickShootsTheBubbleTheWayThePlayerFaces()
    {
        Start("Menu");
        // With no bubble loaded, a right click fires nothing.
        Press(KeyCode.Mouse1);
        Assert.Equal(0, Printed("sound ShootSound2"));
        Press(KeyCode.Mouse0);
        var shot = Loaded;
        Press(KeyCode.Mouse1);
        Assert.Equal(1, Printed("sound ShootSound2"));
        Assert.Equal(new Vector2(10, 0), shot.Speed);
        Assert.Null(shot.transform.parent);
        var x = shot.transform.position.x;
        Run(5);
        // At speed 10, a move of 0.99 to 1.01 in five frames matches a frame time of 0.02, if each
        // frame moves the bubble by Speed times the frame time.
        Assert.InRange(shot.transform.position.x - x, 0.99f, 1.01f);
        // A new left click starts a fresh bubble instead of reusing the one in flight.
        Press(KeyCode.Mouse0);
        Assert.NotSame(shot, Loaded);
    }

    [Fact]
    public void EChangesColourOnlyAfterColorChangeIsPickedUp()
    {
        Start("Level_1");
        Press(KeyCode.Mouse0);
        Press(KeyCode.E);
        Assert.Equal(BubbleColor.White, Player.color);
        MoveTo("Player", 6, 0);
        Run(2);
        Assert.Null(Find("ColorChange"));
        Press(KeyCode.E);
        Assert.Equal(BubbleColor.Green, Player.color);
        // Green excludes the white bubbles' layer from the player's collider, and the loaded
        // bubble turns green on layer 11; the next E switches back and excludes the green layer
        // instead.
        Assert.Equal(Layer.White_Bubble.GetMask(), Player.GetComponent<Collider2D>().excludeLayers.value);
        Assert.Equal("Green_Bubble", Player.spriteRenderer.sprite.name);
        Assert.Equal(BubbleColor.Green, Loaded.bubbleBackground.color);
        Assert.Equal(11, Loaded.bubbleBackground.gameObject.layer);
        Press(KeyCode.E);
        Assert.Equal(BubbleColor.White, Player.color);
        Assert.Equal(Layer.Green_Bubble.GetMask(), Player.GetComponent<Collider2D>().excludeLayers.value);
        Assert.Equal("White_Bubble", Player.spriteRenderer.sprite.name);
    }
}
