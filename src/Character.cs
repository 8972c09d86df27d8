/*
 * Letter tile whose owner is the Bubble on its parent; layer 9 lets Bullet hit it. While that
 * bubble flies as a bullet, touching another bubble's tile either docks it (same colour) or, for a
 * different non-Grey colour, punch-scales both tiles and removes them. An Other-coloured bullet
 * touching the player lowers its text count instead.
 */
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;

public class Character : MonoBehaviour
{
    public BoxCollider2D collider2d;
    private int count = 1;
    public TextMeshPro text;
    /// <summary>
    /// Looked up on every access, so reparenting changes the owner at once.
    /// </summary>
    public Bubble bubble
    {
        get => transform.parent.GetComponent<Bubble>();
    }
    void Start()
    {
        gameObject.layer = 9;
    }

    private void OnEnable()
    {
        // Reset on each enable so a re-enabled tile can score one hit again.
        count = 1;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetText(string newText)
    {
        text.text = newText;
    }

    /// <summary>
    /// Removal goes through the owning bubble's RemoveCharacter, not Object.Destroy.
    /// </summary>
    public void Destroy()
    {
        bubble.RemoveCharacter(this);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (count > 0)
        {
            if (bubble != null && bubble.isBullet)
            {
                // Tiles of the same bubble are skipped.
                if (other.gameObject.TryGetComponent<Character>(out var otherChar) && otherChar.bubble != bubble)
                {
                    // Docking needs the bubble still moving, e.g. speed (0.05,0) has magnitude
                    // 0.05, below 0.1, so no dock.
                    if (otherChar.bubble != null && otherChar.bubble.color == bubble.color && bubble.Speed.magnitude > .1f
                        && bubble.color != BubbleColor.Other)
                    {
                        bubble.SetIsBullet(false);
                        bubble.Speed = Vector2.zero;

                        // 触发吸附声效
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/StickUp"), transform.position);
                    }

                    if (otherChar.bubble != null && otherChar.bubble.color != bubble.color &&
                        otherChar.bubble.color != BubbleColor.Grey)
                    {
                        // Limits this tile to one destroying hit per enable.
                        count--;

                        // 触发攻击命中声效
                        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/Boon"), transform.position);

                        var scalerMax = 3f;

                        var scale = otherChar.transform.localScale;
                        // Colliders stay off during the 0.1 s punch so contacts cannot retrigger;
                        // they come back only after removal.
                        otherChar.collider2d.enabled = false;
                        otherChar.transform.DOPunchScale(scale * scalerMax, 0.1f, 10)
                            .OnComplete(() =>
                            {
                                otherChar.Destroy();
                                otherChar.collider2d.enabled = true;
                            });

                        scale = transform.localScale;
                        collider2d.enabled = false;
                        transform.DOPunchScale(scale * scalerMax, 0.1f, 10)
                            .OnComplete(() =>
                            {
                                Destroy();
                                collider2d.enabled = true;
                            });
                    }
                }

                // This branch leaves count unchanged.
                if (bubble.color == BubbleColor.Other && other.gameObject.TryGetComponent<CharacterController2D>(out var player))
                {
                    player.AddTextCount(-1);


                    AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/JumpDown"), transform.position);

                    Destroy();
                }
            }
        }
    }

}
