/*
 * Moves the player from raw input each frame at a speed rebuilt from item counts. It also animates
 * walking and flips the sprite to face the last horizontal direction. The first instance to start
 * becomes the static instance that BossEnemy reads to locate the player, and later copies destroy
 * themselves.
 */
using UnityEngine;

public class control : MonoBehaviour
{
    private Rigidbody2D body;
    float horizontal;
    float vertical;
    /// <summary>
    /// Recomputed every frame in Update, so any value set in the inspector is replaced.
    /// </summary>
    public float runSpeed = 10f;
    public Animator animator;
    float lastMovedDirection;
    public static control instance;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Diagonal factor: input (1, 1) becomes (0.8, 0.8), a magnitude of about 1.13 instead of 1.41.
    /// </summary>
    private float moveLimiter = 0.8f;
    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();

        if (instance == null) // if there is not already a instance of the player it is assigned
        {
            instance = this;
        }
        else // else if i already exist it destroys the new user that shouldn't exist.
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal"); // Gets a int from -1-1 based on the key that is pressed
        vertical = Input.GetAxisRaw("Vertical"); // Gets a int from -1-1 based on the key that is pressed



        if (horizontal != 0 || vertical != 0)
        {
            animator.SetBool("Walking", true); // if the player is walking the player will be walking
        }
        else
        {
            animator.SetBool("Walking", false); // else the player will not be walking
        }

        if (horizontal != 0)
        {
            // Only horizontal input updates this, so the sprite keeps its facing while moving
            // vertically or standing still.
            lastMovedDirection = horizontal; // if the player's horizontal movement is not 0 then the last movement is the player's horizontal movement
        }
        if (lastMovedDirection < 0) // if the last movement is left then flip. Else don't flip
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }

        // This if is there to stop the player from moving faster when pressing two keys.
        if (horizontal != 0 && vertical != 0)
        {
            horizontal *= moveLimiter;
            vertical *= moveLimiter;
        }

        string speedUpName = "SpeedUp";
        int speedUpCount = ItemManager.Instance.GetItemCount(speedUpName);
        string cursedHPName = "CursedHP";
        int cursedHPCount = ItemManager.Instance.GetItemCount(cursedHPName);
        string nukeJuiceName = "NukeJuice";
        int nukeJuiceCount = ItemManager.Instance.GetItemCount(nukeJuiceName);
        // For example, 2 SpeedUp, 1 NukeJuice and 3 CursedHP give 10 + 1.4 + 2 - 3 = 10.4; enough
        // CursedHP would drop below 1, which is floored next.
        runSpeed = 10 + (speedUpCount * 0.7f) + (nukeJuiceCount * 2) - (cursedHPCount * 1);
        if (runSpeed < 1)
        {
            runSpeed = 1;
        }
        body.velocity = new Vector2(horizontal * runSpeed, vertical * runSpeed); // sets the velocity (for the rigidbody) to the speed we want for this object and the direction we want it to go
    }
    public Vector2 GetMovementDirection()
    {
        // Access the horizontal and vertical input axes
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        // Construct the movement direction vector
        Vector2 movementDirection = new Vector2(horizontalInput, verticalInput);

        return movementDirection;
    }
}
