/*
 * Shows a string as a grid of pooled Character objects with a sized background behind them.
 * SetText and AddText get characters from or release them to the shared character pool, then
 * ArrangeInGrid places them and AdjustBackgroundSize passes their bounds to the background.
 * RemoveCharacter releases one character and returns the whole bubble to its pool once none are
 * left. When isBullet is set, Update moves the bubble by Speed, and colliders act as triggers.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Pool;

public class Bubble : MonoBehaviour
{
    public Character characterPrefab;
    public Vector2Int gridSize;
    public Vector2 cellSize = new Vector2(1, 1);
    public List<Character> items = new List<Character>();

    public ArrangeDirection arrange_dir;
    public GrowthDirection growth_dir;

    // This is for the editor...
    public string text;
    public enum ArrangeDirection
    {
        Vertical,
        Horizontal
    }

    public enum GrowthDirection
    {
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }

    /// <summary>
    /// The getter reads the background's colour, while the setter writes both the color field and
    /// the background, keeping them equal.
    /// </summary>
    public BubbleColor Color
    {
        get => bubbleBackground.color; set
        {
            color = value;
            bubbleBackground.SetColor(value);
        }
    }
    public BubbleColor color;
    public BubbleBackground bubbleBackground;
    public Vector2 Speed = new(0, 0);
    public bool isBullet = false;

    /// <summary>
    /// Looked up through the Pool singleton on every access.
    /// </summary>
    private ObjectPool<Character> pool => Pool.Instance.CharacterPool;

    /// <summary>
    /// This only covers characters already in items; characters added later get the trigger flag
    /// through the isBullet checks in SetText and AddText.
    /// </summary>
    public void SetIsBullet(bool isBullet)
    {
        this.isBullet = isBullet;
        bubbleBackground.boxCollider.isTrigger = isBullet;
        foreach (var item in items)
            item.collider2d.isTrigger = isBullet;
    }

    void Awake()
    {
        gameObject.layer = 0;
        // Character children placed in the scene are adopted before SetText reconciles their count
        // with text, which must not be null.
        foreach (Transform child in transform)
        {
            if (child.TryGetComponent<Character>(out var c))
                items.Add(c);
        }
        SetText(text);
        bubbleBackground.SetColor(color);
    }

    void Update()
    {
        if (isBullet && Speed != Vector2.zero)
        {
            // Speed is in units per second; Translate moves in the object's local space by
            // default.
            transform.Translate(Speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Builds the layout from freshly instantiated prefabs and sizes the background instantly,
    /// without touching items. Here x is the column and y is the row, and Vertical fills y up to
    /// gridSize.y before starting the next column.
    /// </summary>
    [ContextMenu("Update in Editor")]
    private void UpdateInEditor()
    {
        List<Character> sub_items = new();
        foreach (Transform child in transform)
        {
            if (child.TryGetComponent<Character>(out var c))
                sub_items.Add(c);
        }

        sub_items.ForEach(item => DestroyImmediate(item.gameObject));
        sub_items.Clear();

        for (int i = 0; i < text.Length; i++)
        {
            var item = Instantiate(characterPrefab, transform);
            sub_items.Add(item);
            item.SetText(text[i].ToString());
            item.transform.localScale = cellSize;
        }

        int count = sub_items.Count;
        int x = 0, y = 0;

        // Positions are scaled component-wise by this sign vector to mirror the grid. For example,
        // DownRight (1, -1) puts columns to the right and rows downward.
        Vector2 flipped_x_y = Vector2.zero;
        switch (growth_dir)
        {
            case GrowthDirection.UpLeft:
                flipped_x_y = new(-1, 1);
                break;

            case GrowthDirection.UpRight:
                flipped_x_y = new(1, 1);
                break;

            case GrowthDirection.DownLeft:
                flipped_x_y = new(-1, -1);
                break;

            case GrowthDirection.DownRight:
                flipped_x_y = new(1, -1);
                break;
        }

        // With Horizontal, gridSize.x 5 and cell size 1, index 5 wraps to x 0, y 1, which gives
        // (0, -1) under DownRight.
        for (int i = 0; i < count; i++)
        {
            sub_items[i].transform.localPosition = new Vector3(cellSize.x * x, cellSize.y * y, 0) * flipped_x_y;

            if (arrange_dir == ArrangeDirection.Vertical)
            {
                y++;
                if (y >= gridSize.y)
                {
                    y = 0;
                    x++;
                }
            }
            else
            {
                x++;
                if (x >= gridSize.x)
                {
                    x = 0;
                    y++;
                }
            }
        }

        bubbleBackground.SetColor(color);

        // Starting from the extreme float values lets the first item set both min and max.
        var min = new Vector2(float.MaxValue, float.MaxValue);
        var max = new Vector2(float.MinValue, float.MinValue);

        if (sub_items.Count == 0)
        {
            bubbleBackground.Show(false);
            return;
        }
        bubbleBackground.Show(true);

        foreach (var item in sub_items)
        {
            var local_pos = item.transform.localPosition;
            min = Vector2.Min(min, local_pos);
            max = Vector2.Max(max, local_pos);
        }

        // The cell positions span max - min, and adding one cellSize covers half a cell beyond
        // each edge. Cells at x 0 and 1 give a centre of 0.5 and a width of 2.
        var sub = max - min;
        var center = min + sub / 2;
        var size = sub + cellSize;

        var bg_render = bubbleBackground.GetComponent<SpriteRenderer>();
        bg_render.transform.localPosition = new Vector3(center.x, center.y);
        bg_render.size = size;
    }

    public void SetText(string text)
    {
        // A positive count means surplus characters, which are released from the end. Five items
        // with text "abc" release two; with "abcdefg" two more are taken from the pool.
        var count = items.Count - text.Length;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                var lastItem = items[^1];
                items.RemoveAt(items.Count - 1);
                pool.Release(lastItem);
            }
        }
        else if (count < 0)
        {
            for (int i = 0; i < -count; i++)
            {
                var item = pool.Get();
                if (isBullet)
                    item.collider2d.isTrigger = true;
                item.transform.SetParent(transform);
                items.Add(item);
            }
        }

        // Every character is rewritten, including reused ones, so the old text never survives.
        for (int i = 0; i < text.Length; i++)
        {
            items[i].SetText(text[i].ToString());
        }

        ArrangeInGrid();
        AdjustBackgroundSize();
    }

    public void AddText(string text)
    {
        // Appends one pooled character per char without touching existing ones, then re-lays out
        // the whole grid.
        foreach (var c in text)
        {
            var item = pool.Get();
            if (isBullet)
                item.collider2d.isTrigger = true;
            item.transform.SetParent(transform);
            item.SetText(c.ToString());
            items.Add(item);
        }

        ArrangeInGrid();
        AdjustBackgroundSize();
    }

    public void RemoveCharacter(Character character)
    {
        // Nothing happens for a character that is not in items.
        if (items.Remove(character))
        {
            pool.Release(character);
            if (items.Count == 0)
            {
                // An empty bubble goes back to the pool, and the background is not resized.
                Pool.Instance.BubblePool.Release(this);
                return;
            }

            // The remaining characters keep their positions and are not re-arranged, so the
            // background is refitted around any gap.
            AdjustBackgroundSize();
        }
    }

    public void UpdateLayout()
    {
        ArrangeInGrid();
        AdjustBackgroundSize();
    }

    /// <summary>
    /// Unlike the editor layout, y here is the column index and x is the row index. With gridSize
    /// (5,5), Horizontal and DownRight, index 7 gets y 2, x 1 and lands at (2, -1). Each item's
    /// scale is also reset to cellSize.
    /// </summary>
    private void ArrangeInGrid()
    {
        var count = items.Count;
        int x = 0, y = 0;

        Vector2 flipped_x_y = Vector2.zero;
        switch (growth_dir)
        {
            case GrowthDirection.UpLeft:
                flipped_x_y = new(-1, 1);
                break;

            case GrowthDirection.UpRight:
                flipped_x_y = new(1, 1);
                break;

            case GrowthDirection.DownLeft:
                flipped_x_y = new(-1, -1);
                break;

            case GrowthDirection.DownRight:
                flipped_x_y = new(1, -1);
                break;
        }

        for (int i = 0; i < count; i++)
        {
            items[i].transform.localScale = cellSize;
            items[i].transform.localPosition = new Vector3(cellSize.x * y, cellSize.y * x, 0) * flipped_x_y;

            if (arrange_dir == ArrangeDirection.Vertical)
            {
                x++;
                if (x >= gridSize.y)
                {
                    x = 0;
                    y++;
                }
            }
            else
            {
                y++;
                if (y >= gridSize.x)
                {
                    y = 0;
                    x++;
                }
            }
        }
    }

    public void AdjustBackgroundSize()
    {
        Vector2 min = new(float.MaxValue, float.MaxValue);
        Vector2 max = new(float.MinValue, float.MinValue);

        // With no items, the background is hidden and Adjust is not called.
        if (items.Count == 0)
        {
            bubbleBackground.Show(false);
            return;
        }
        bubbleBackground.Show(true);

        foreach (var item in items)
        {
            var local_pos = item.transform.localPosition;
            min = Vector2.Min(min, local_pos);
            max = Vector2.Max(max, local_pos);
        }

        bubbleBackground.Adjust(min, max);
    }
}
