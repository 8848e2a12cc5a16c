using UnityEngine;

public class PlayerDash : MonoBehaviour
{
    public float dashDistance = 10f;
    public float dashTime = 0.2f;
    public float dashCooldown = 2f;
    public KeyCode dashKey = KeyCode.LeftShift;
    private bool isDashing = false;
    private float dashStartTime;
    private Vector2 dashDirection;
    private float lastDashTime;
    public Animator animator;

    void Update()
    {
        // Get the player's joystick input for direction
       float moveX = Input.GetAxisRaw("Horizontal");  // -1 to 1 for left/right
        float moveY = Input.GetAxisRaw("Vertical");    // -1 to 1 for up/down

        // Only allow dashing if a valid direction is pressed (X or Y input is not 0)
        
        string dashCooldownDown = "DashCooldownDown";
        int dashCooldownDownCount=ItemManager.Instance.GetItemCount(dashCooldownDown);

        string slowdownDash = "SlowdownDash";
        int slowdownDashCount=ItemManager.Instance.GetItemCount(slowdownDash);

        dashCooldown = 0.5f - 0.1f*dashCooldownDownCount + 0.1f*slowdownDashCount;

        if (moveX != 0 || moveY != 0) // Joystick or arrow keys are pressed
        {
            // Start dashing if the button is pressed and the cooldown has passed
            if (Input.GetKeyDown(dashKey) && !isDashing && Time.time - lastDashTime >= dashCooldown)
            {
                StartDash();
                lastDashTime = Time.time; // Update the time of the last dash
            }
        }

        // Apply dashing for the duration
        if (isDashing)
        {
            animator.SetBool("Dashing", true);
            Dash();
        }
        else
        {
            animator.SetBool("Dashing", false);
        }
    }

    void StartDash()
    {
        dashStartTime = Time.time;

        // Get the movement direction from the player's controller
        dashDirection = GetComponent<control>().GetMovementDirection();
        dashDirection.Normalize();

        // make time fast!
        string slowdownDash = "SlowdownDash";
        int slowdownDashCount=ItemManager.Instance.GetItemCount(slowdownDash);
        Time.timeScale = Mathf.Max(1-0.1f*slowdownDashCount, 0.1f);

        isDashing = true;
    }

    void Dash()
    {
        if (Time.time - dashStartTime < dashTime)
        {

            string dashUp = "DashUp";
            int dashUpCount=ItemManager.Instance.GetItemCount(dashUp);
            dashDistance = 10f+2*dashUpCount;

            // Move the player a smaller distance per frame to smooth the dash
            transform.Translate(dashDirection * dashDistance * Time.deltaTime, Space.World);
        }
        else
        {   
            // make time normal again
            Time.timeScale = 1;

            isDashing = false;
        }
    }

    public bool CheckDash(){

        return isDashing;
    }
}
