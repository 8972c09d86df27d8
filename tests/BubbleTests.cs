/*
 * Plays Level_1 through the Play helpers and checks the bubbles the player shoots, the placed
 * bubbles and the auto shooter's red ones. Each test restarts the engine with Start, moves the
 * player or presses keys for a counted number of frames, then reads bubble letters, speeds, layers
 * and how many sound lines were printed. ShootUpFrom is the shared step that puts one loaded
 * bubble in flight straight up from a chosen x.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class BubbleTests
{
    /// <summary>
    /// Takes eight frames: two to settle at x, then three presses of two frames each that face up,
    /// load a bubble and fire it. The bubble is read from the shooter before the right click,
    /// because after a shot the shooter hands out a different bubble.
    /// </summary>
    static Bubble ShootUpFrom(float x)
    {
        MoveTo("Player", x, 0);
        Run(2);
        Press(KeyCode.W);
        Press(KeyCode.Mouse0);
        var shot = Find<CharacterController2D>("Player").shooter.GetBubble();
        Press(KeyCode.Mouse1);
        return shot;
    }

    [Fact]
    public void AShotBubbleSticksToAPlacedBubbleOfItsColour()
    {
        Start("Level_1");
        var shot = ShootUpFrom(9);
        Run(10);
        Assert.False(shot.isBullet);
        Assert.Equal(Vector2.zero, shot.Speed);
        Assert.Equal(1, Printed("sound StickUp"));
        Assert.Equal(3, Find<Bubble>("WhiteBubble").items.Count);
    }

    [Fact]
    public void AgainstTheOtherColourLettersPopInPairsButGreyOnesStay()
    {
        Start("Level_1");
        MoveTo("Player", 6, 0);
        Run(2);
        Press(KeyCode.E);
        var shot = ShootUpFrom(9);
        Run(20);
        // The shot's letter and the white bubble's A go together, leaving B and C, and the shot is
        // deactivated.
        Assert.Equal(1, Printed("sound Boon"));
        Assert.Equal(new[] { "B", "C" }, Find<Bubble>("WhiteBubble").items.Select(c => c.text.text));
        Assert.False(shot.gameObject.activeSelf);

        shot = ShootUpFrom(17);
        Run(20);
        // Printed counts the whole log since Start, so a count still at one means this shot at
        // GreyBubble made no Boon of its own.
        Assert.Equal(1, Printed("sound Boon"));
        Assert.Equal(3, Find<Bubble>("GreyBubble").items.Count);
        Assert.True(shot.isBullet);
    }

    [Fact]
    public void APlacedBubbleLaysItsTextOutOnItsGridInItsColour()
    {
        Start("Level_1");
        var white = Find<Bubble>("WhiteBubble");
        Assert.Equal(new[] { "A", "B", "C" }, white.items.Select(c => c.text.text));
        // Letters sit one unit apart along x, so the third letter, index 2, is at (2, 0).
        Assert.Equal(new Vector2(2, 0), (Vector2)white.items[2].transform.localPosition);
        Assert.Equal(Color.white, white.bubbleBackground.GetComponent<SpriteRenderer>().color);
        Assert.Equal(10, white.bubbleBackground.gameObject.layer);
        Assert.Equal(11, Find<Bubble>("GreenBubble").bubbleBackground.gameObject.layer);
        Run(15);
        Assert.Equal(new Vector2(3, 1), white.bubbleBackground.GetComponent<SpriteRenderer>().size);

        var kept = white.items[0];
        white.SetText("XY");
        Assert.Same(kept, white.items[0]);
        Assert.Equal(new[] { "X", "Y" }, white.items.Select(c => c.text.text));
        white.SetText("LONGTEXT");
        // Eight letters do not fit one row: the sixth, index 5, is back at x 0 one unit lower.
        Assert.Equal(new Vector2(0, -1), (Vector2)white.items[5].transform.localPosition);

        // Iterates a copy, since each Destroy takes its letter out of items, which must end empty.
        foreach (var letter in white.items.ToArray())
            letter.Destroy();
        Assert.Empty(white.items);
        Assert.Equal("Pool", white.transform.parent.name);
        Assert.False(white.gameObject.activeSelf);
    }

    [Fact]
    public void UpdateInEditorLaysTheTextOutFromTheCharacterPrefab()
    {
        Start("Level_1");
        Run(15);
        var white = Find<Bubble>("WhiteBubble");
        // Finds by reflection the one non-public instance method marked with the Update in Editor
        // context menu and calls it; Single fails the test if there is none or more than one.
        typeof(Bubble).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttribute<ContextMenuAttribute>()?.menuItem == "Update in Editor").Invoke(white, null);
        var letters = Engine.Objects.Where(g => g.transform.parent == white.transform).Select(g => g.GetComponent<Character>()).Where(c => c != null).ToArray();
        Assert.Equal(new[] { "A", "B", "C" }, letters.Select(c => c.text.text));
        Assert.Equal(new Vector2(1, 0), (Vector2)letters[1].transform.localPosition);
        Assert.Equal(new Vector2(3, 1), white.bubbleBackground.GetComponent<SpriteRenderer>().size);
        // With letters at x 0, 1 and 2, the background's centre is at x 1.
        Assert.Equal(new Vector2(1, 0), (Vector2)white.bubbleBackground.transform.localPosition);
    }

    [Fact]
    public void AutoShooterFiresItsRedBubblesAtThePlayerOneIntervalApart()
    {
        Start("Level_1");
        var player = Find<CharacterController2D>("Player");
        Run(110);
        var red = All<Bubble>().Where(b => b.Color == BubbleColor.Other).ToArray();
        Assert.Single(red);
        Assert.Contains(red[0].items.Single().text.text, new[] { "X", "Y", "Z" });
        Assert.True(red[0].Speed.x > 3.9f);
        Run(100);
        Assert.Equal(2, All<Bubble>().Count(b => b.Color == BubbleColor.Other));
        Assert.Equal(10, player.textCount);
        // By the end three JumpDown sounds have been printed, the text count has fallen by three
        // from 10 to 7, and no red bubble remains.
        Run(300);
        Assert.Equal(3, Printed("sound JumpDown"));
        Assert.Equal(7, player.textCount);
        Assert.DoesNotContain(All<Bubble>(), b => b.Color == BubbleColor.Other);
    }
}
