using UnityEngine;

/// <summary>
/// Rigidbody velocity is set every Update, and Lerp by smoothTime moves 10% of the gap per
/// frame, so easing depends on frame rate.
/// </summary>
public class PlayerMover : MonoBehaviour
{
    public float speed = 10f;
    public float smoothTime = 0.1f;
    public float minZ = -5f; 
    public float maxZ = 5.5f;
    public bool isPlayer = true;
    public KeyCode up, down;

    private Rigidbody rb;
    private float currentVelocity;

    public void StartGame()
    {
        rb = GetComponent<Rigidbody>();
    }
    public void Start()
    {
        rb = GetComponent<Rigidbody>();

    }
    void Update()
    {
        // When isPlayer is true the paddle reads keys; when false it follows the ball.
        if(isPlayer)
        {
            MoveByPlayer();
            return;
        }
        MoveByComputer();
        

    }

    public void MoveByComputer()
    {
        // Find the ball object in the scene
        GameObject ball = GameObject.FindWithTag("Ball");

        if (ball != null)
        {
            // Calculate direction towards the ball
            Vector3 directionToBall = ball.transform.position - transform.position;
            // Only the z offset is kept, so after Normalize the target is ±speed, or zero when
            // level with the ball.
            directionToBall.x = 0;
            directionToBall.y = 0;
            directionToBall.Normalize();

            // Calculate the target velocity along the z-axis
            float targetVelocity = directionToBall.z * speed;

            // Use linear interpolation for smooth movement
            currentVelocity = Mathf.Lerp(currentVelocity, targetVelocity, smoothTime);

            // Set the velocity of the Rigidbody
            rb.velocity = new Vector3(0, 0, currentVelocity);

            // Clamp movement within minZ and maxZ
            rb.position = new Vector3(rb.position.x, rb.position.y, Mathf.Clamp(rb.position.z, minZ, maxZ));
        }
    }

    public void MoveByPlayer()
    {
        // Player input
        bool upInput = Input.GetKey(up);
        bool downInput = Input.GetKey(down);

        float targetVelocity = 0f;

        if (upInput)
        {
            targetVelocity = speed;
        }
        else if (downInput)
        {
            targetVelocity = -speed;
        }

        

        // Use linear interpolation for smooth movement
        currentVelocity = Mathf.Lerp(currentVelocity, targetVelocity, smoothTime);

        // Set the velocity of the Rigidbody
        rb.velocity = new Vector3(0, 0, currentVelocity);

        // Stop the player when no input or outside boundaries
        if (!(upInput || downInput) || rb.position.z > maxZ || rb.position.z < minZ)
        {
            // Instantly stop if no input or outside boundaries
            currentVelocity = 0f;
            rb.position = new Vector3(rb.position.x, rb.position.y, Mathf.Clamp(rb.position.z, minZ, maxZ));
        }
    }
}
