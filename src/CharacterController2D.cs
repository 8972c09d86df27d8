/*
 * Drives the player bubble: each frame Update reads keyboard and mouse input to set velocity,
 * jump, pick a facing direction and switch color, and hands text and shot requests to the child
 * Shooter. The shared textCount acts as ammunition: pickups raise it through AddTextCount, each
 * left click spends one, and textCounter mirrors it. Color state lives here and is pushed to the
 * Shooter's held bubble on every toggle, while facing direction is pushed through ChangeDirection.
 * Awake must run before Start because ChangeColor in Start writes to the collider fetched in
 * Awake.
 */
using TMPro;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    [Header("Characteristics")]
    public int textCount = 10;
    public float moveSpeed = 5.0f;
    public float jumpForce = 10.0f;

    public Direction facingDir = Direction.Right;

    public int maxJumps = 1;
    /// <summary>
    /// Jumps left; each Space press spends one only while it is above zero, so the starting value
    /// of 2 allows two jumps.
    /// </summary>
    public int currentJumps = 2;

    public BubbleColor color = BubbleColor.Green;

    public TextMeshPro textCounter;
    private Rigidbody2D rb;
    private Collider2D collider;


    public SpriteRenderer spriteRenderer;
    public Animator animator;

    #region Child Characters
    public Shooter shooter;
    #endregion

    #region Add Textcount
    public void AddTextCount(int count)
    {
        textCount += count;
        textCounter.text = textCount.ToString();
    }
    # endregion

    #region Change Color
    public bool colorChangable { get; set; }
    #endregion

    void Awake()
    {
        collider = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        textCounter.text = textCount.ToString();

    }
    private void Start()
    {
        // With the default Green color this flips the player to White at start, setting the
        // sprite, animator flag and collider mask to match.
        ChangeColor();
    }

    // Update is called once per frame
    void Update()
    {
        float horizontalInput = Input.GetAxis("Horizontal");
        // Horizontal speed is replaced every frame from the axis, while vertical speed is kept so
        // gravity and jumps carry over.
        rb.velocity = new Vector2(horizontalInput * moveSpeed, rb.velocity.y);

        if (Mathf.Abs(rb.velocity.x) > 0.1f)
        {
            animator.SetBool("IsMoving", true);
        }
        else
        {
            animator.SetBool("IsMoving", false);
        }

        if (Input.GetKeyDown(KeyCode.Space) && currentJumps > 0)
        {
            currentJumps--;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/Jump"), transform.position);
            // The jump sets vertical velocity outright instead of adding force, so every jump
            // reaches the same upward speed whatever the fall speed was.
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
        }

        if (Input.GetMouseButtonDown(0))
        {
            AddText();
        }

        if (Input.GetKeyDown(KeyCode.E) && colorChangable)
        {
            ChangeColor();
        }

        if (Input.GetMouseButtonDown(1))
        {
            Shoot();
        }

        // Each facing key acts only when it changes the direction; only left and right flip the
        // sprite, so Up and Down keep the last horizontal flip.
        if (Input.GetKeyDown(KeyCode.D)
            && facingDir != Direction.Right)
        {
            facingDir = Direction.Right;
            shooter.ChangeDirection(Direction.Right);
            spriteRenderer.flipX = false;
        }
        if (Input.GetKeyDown(KeyCode.A)
            && facingDir != Direction.Left)
        {
            facingDir = Direction.Left;
            shooter.ChangeDirection(Direction.Left);
            spriteRenderer.flipX = true;
        }
        if (Input.GetKeyDown(KeyCode.W)
            && facingDir != Direction.Up)
        {
            facingDir = Direction.Up;
            shooter.ChangeDirection(Direction.Up);
        }
        if (Input.GetKeyDown(KeyCode.S)
            && facingDir != Direction.Down)
        {
            facingDir = Direction.Down;
            shooter.ChangeDirection(Direction.Down);
        }
    }

    private void AddText()
    {
        // if textcount is out , return
        if (textCount <= 0)
        {
            return;
        }
        textCount--;
        textCounter.text = textCount.ToString();

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/ShootSound1"), transform.position);
        shooter.AddText("+");
    }

    private void Shoot()
    {
        // Shooter.Shoot replaces this vector with one built from facingDir.
        Vector2 direction = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        shooter.Shoot(direction);
    }

    void ChangeColor()
    {
        if (color == BubbleColor.White)
        {
            animator.SetBool("ColorWhite", false);
            color = BubbleColor.Green;
            // Becoming Green excludes the White_Bubble layer, so the player passes through white
            // bubbles and still collides with green ones; the else branch does the reverse.
            collider.excludeLayers = Layer.White_Bubble.GetMask();
            spriteRenderer.sprite = Resources.Load<Sprite>("Green_Bubble");
        } else
        {
            animator.SetBool("ColorWhite", true);
            color = BubbleColor.White;
            collider.excludeLayers = Layer.Green_Bubble.GetMask();
            spriteRenderer.sprite = Resources.Load<Sprite>("White_Bubble");
        }
        shooter.SetColor(color);
    }
}
