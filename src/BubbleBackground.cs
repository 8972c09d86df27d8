/*
 * Draws the coloured backdrop of a Bubble. SetColor maps a BubbleColor to a sprite tint and
 * physics layer, Show toggles the renderer, and Adjust uses DOTween to animate position and sprite
 * size so they enclose the bounds given by the parent Bubble. Components are looked up through
 * properties on each access.
 */
using DG.Tweening;
using UnityEngine;

public class BubbleBackground : MonoBehaviour
{
    public BubbleColor color;
    public BoxCollider2D boxCollider => GetComponent<BoxCollider2D>();
    private SpriteRenderer spriteRenderer => GetComponent<SpriteRenderer>();
    private Bubble bubble => GetComponentInParent<Bubble>();
    private Tweener position_tweener;
    private Tweener size_tweener;

    void Awake()
    {
    }

    private void Start()
    {
        SetColor(color);
    }

    public void Adjust(Vector2 min, Vector2 max)
    {
        var sub = max - min;
        var center = min + sub / 2;
        // Reads cellSize from a Bubble in the parents, which must exist.
        var size = sub + bubble.cellSize;

        float duration = 0.2f;

        // Stops running tweens without completing them, so each call retargets from the current
        // state instead of two tweens fighting.
        position_tweener?.Kill(false);
        size_tweener?.Kill(false);

        position_tweener = DOTween.To(
            () => transform.localPosition,
            (x) => transform.localPosition = x,
            new Vector3(center.x, center.y), duration);

        // Clearing the reference on completion keeps later calls from killing a finished tween.
        position_tweener.OnComplete(() => position_tweener = null);

        size_tweener = DOTween.To(
            () => spriteRenderer.size,
            (x) => spriteRenderer.size = x,
            size, duration);

        size_tweener.OnComplete(() => size_tweener = null);
    }

    public void Show(bool show)
    {
        spriteRenderer.enabled = show;
    }

    public void SetColor(BubbleColor color)
    {
        this.color = color;
        // Grey and Other both use layer 0. Any other value stores the colour but leaves the tint
        // and layer unchanged.
        switch (color)
        {
            case BubbleColor.White:
                spriteRenderer.color = Color.white;
                gameObject.layer = (int)Layer.White_Bubble;
                break;
            case BubbleColor.Green:
                gameObject.layer = (int)Layer.Green_Bubble;
                spriteRenderer.color = Color.green;
                break;
            case BubbleColor.Grey:
                gameObject.layer = 0;
                spriteRenderer.color = Color.grey;
                break;
            case BubbleColor.Other:
                gameObject.layer = 0;
                spriteRenderer.color = Color.red;
                break;
            default:
                break;
        }
    }
}
