/*
 * Reads input in Update and applies movement to physics in FixedUpdate. Arrow keys set a numeric
 * facing code, every letter typed spawns a wordBullet prefab showing that letter in upper case and
 * sent along the facing at speed 10, and Space pushes the body up when isGrounded is set.
 * Horizontal velocity comes from the Horizontal axis times speed once canMove is true. Start
 * publishes this object through the static Instance.
 */
using UnityEngine;
using TMPro;

public class PlayerBehaviour : MonoBehaviour
{
    Rigidbody2D rb;
    public GameObject wordBullet;

    float horizontal;
    public float speed;

    public bool isGrounded;
    public bool canMove;

    /// <summary>
    /// Facing code: 0 right, 1 up, 2 left, 3 down; it starts at 0, so bullets fly right until an
    /// arrow key is pressed.
    /// </summary>
    int facingDir;


    public static PlayerBehaviour Instance;
    void Start()
    {
        Instance = this;
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        horizontal = Input.GetAxis("Horizontal");
        if (isGrounded)
        {
            canMove = true;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            facingDir = 0;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            facingDir = 1;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            facingDir = 2;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            facingDir = 3;
        }
        if (Input.anyKeyDown)
        {
            // inputString holds the characters typed this frame; each letter fires its own bullet,
            // so typing a and 1 together shoots one bullet reading A.
            string keysPressed = Input.inputString;
            foreach (char c in keysPressed)
            {
                if (char.IsLetter(c))
                {
                    PlayerShoot(c.ToString().ToUpper());
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if(isGrounded)
            {
                PlayerJump();
            }
        }

    }
    private void FixedUpdate()
    {
        // horizontal is cached in Update and used here so velocity changes happen in the physics
        // step.
        if(canMove)
        {
            PlayerMove();
        }


    }

    void PlayerMove()
    {
        rb.velocity = new Vector2(horizontal * speed, rb.velocity.y);
    }

    void PlayerShoot(string letter)
    {
        var bullet = Instantiate(wordBullet, transform.position, Quaternion.identity);
        // bullet letter
        bullet.GetComponent<TextMeshPro>().SetText(letter, true);

        switch (facingDir)
        {
            //right
            case 0:
                bullet.GetComponent<Rigidbody2D>().velocity = Vector2.right * 10;
                break;
            //up
            case 1:
                bullet.GetComponent<Rigidbody2D>().velocity = Vector2.up * 10;
                break;
            //left
            case 2:
                bullet.GetComponent<Rigidbody2D>().velocity = Vector2.left * 10;
                break;
            //down
            case 3:
                bullet.GetComponent<Rigidbody2D>().velocity = Vector2.down * 10;
                break;
        }
    }

    void PlayerJump()
    {
        rb.AddForce(Vector2.up * 400);
    }
}
