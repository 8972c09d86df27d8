/*
 * Holds the one bubble the player is currently filling with text and aims it. AddText takes a
 * bubble from Pool when none is held, parents it here and appends a character; Update keeps it on
 * the shooter until Shoot gives it a speed, unparents it and drops the reference so the next
 * AddText starts a new one. ChangeDirection moves the shooter to a side of the player and re-lays
 * out the held bubble, and SetColor follows the player's color. The player is read from the
 * parent's CharacterController2D, so the shooter must be that object's direct child.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class Shooter : MonoBehaviour
{
    Bubble currentBubble;
    /// <summary>
    /// Looked up on every access, so each use of player or facingDir makes a GetComponent call on
    /// the parent.
    /// </summary>
    CharacterController2D player { get { return transform.parent.GetComponent<CharacterController2D>(); } }
    public Direction facingDir { get { return player.facingDir; } }

    Bubble CreateBubble()
    {
        // Pooled bubbles can come back with old settings, so the grid, cell size, bullet flag and
        // color are all set again on each Get.
        var bubble = Pool.Instance.BubblePool.Get();
        bubble.gridSize = new Vector2Int(3, 5);
        bubble.cellSize = Vector2.one * 0.7f;
        bubble.SetIsBullet(true);
        bubble.Color = player.color;
        bubble.transform.SetParent(transform);
        bubble.transform.localPosition = Vector3.zero;
        return bubble;
    }

    /// <summary>
    /// A bubble that has been deactivated, as Pool does on release, counts as none, so the next
    /// AddText takes a fresh one instead of writing into a pooled object.
    /// </summary>
    public Bubble GetBubble()
    {
        // if currentBubble is null OR currentBubble is not active, then return null
        if (currentBubble == null || currentBubble.gameObject.activeSelf == false)
        {
            return null;
        }

        // else return currentBubble
        return currentBubble;
    }

    // Update is called once per frame
    void Update()
    {
        // if bullet is on the ground, attach it on the shooter 
        if (GetBubble() != null)
        {
            currentBubble.transform.position = transform.position;
        }
    }

    public void SetColor(BubbleColor color)
    {
        if (GetBubble() != null)
        {
            GetBubble().Color = color;
        }
    }

    public void AddText(string c)
    {

        if (GetBubble() == null)
        {
            //if currentBubble is null, create new Bubble
            currentBubble = CreateBubble();
            // A new bubble gets its growth and arrange directions from the current facing before
            // the first character goes in.
            SetBubbleDir(player.facingDir);

        }
        //since currentBubble is now readu, put text into currentBubble
        currentBubble.AddText(c);
    }

    public void Shoot(UnityEngine.Vector2 direction)
    {
        if (GetBubble() == null)
        {
            return;
        }

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/ShootSound2"), transform.position);

        // The passed vector is always overwritten by the facing direction; for example, facing Up
        // gives (0, 1), so the bubble speed becomes (0, 10).
        switch (facingDir)
        {
            case Direction.Left:
                direction = new Vector2(-1, 0);
                break;
            case Direction.Right:
                direction = new Vector2(1, 0);
                break;
            case Direction.Up:
                direction = new Vector2(0, 1);
                break;
            case Direction.Down:
                direction = new Vector2(0, -1);
                break;

        }

        currentBubble.Speed = direction * 10;
        // Unparenting lets the bubble move on its own instead of following the player, and
        // clearing currentBubble makes the following AddText create a new bubble.
        currentBubble.transform.SetParent(null);
        currentBubble = null;
    }

    public void ChangeDirection(Direction direction)
    {
        // Distance of the shooter from the player's center; facing Left places it at local (-1.1,
        // 0, 0).
        float signSize = 1.1f;
        switch (direction)
        {
            case Direction.Right:
                transform.localPosition = new Vector3(signSize, 0, 0);
                break;
            case Direction.Left:
                transform.localPosition = new Vector3(-signSize, 0, 0);
                break;
            case Direction.Up:
                transform.localPosition = new Vector3(0, signSize, 0);
                break;
            case Direction.Down:
                transform.localPosition = new Vector3(0, -signSize, 0);
                break;
        }

        SetBubbleDir(direction);
    }

    private void SetBubbleDir(Direction direction)
    {
        if (GetBubble() == null)
        {
            return;
        }

        // Horizontal facings lay text out in rows growing upward toward the facing side, vertical
        // facings in columns; Down grows down and left.
        switch (direction)
        {
            case Direction.Left:
                currentBubble.growth_dir = Bubble.GrowthDirection.UpLeft;
                currentBubble.arrange_dir = Bubble.ArrangeDirection.Horizontal;
                break;

            case Direction.Right:
                currentBubble.growth_dir = Bubble.GrowthDirection.UpRight;
                currentBubble.arrange_dir = Bubble.ArrangeDirection.Horizontal;
                break;

            case Direction.Up:
                currentBubble.growth_dir = Bubble.GrowthDirection.UpRight;
                currentBubble.arrange_dir = Bubble.ArrangeDirection.Vertical;
                break;

            case Direction.Down:
                currentBubble.growth_dir = Bubble.GrowthDirection.DownLeft;
                currentBubble.arrange_dir = Bubble.ArrangeDirection.Vertical;
                break;
        }

        currentBubble.UpdateLayout();
    }

}
