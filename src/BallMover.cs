/*
 * Moves a ball a set step along its stored direction each physics tick, and steers it from trigger
 * contacts. Walls flip its z heading and paddles push it away from the paddle centre. Goal
 * triggers add a point, refresh both score labels and recentre the ball on a new random diagonal
 * after three seconds. The direction starts at zero, so the ball stays still until StartGame sets
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class BallMover : MonoBehaviour
{
    [SerializeField]
    private float speed;
    [SerializeField]
    private float minDirection = 0.5f;
    private Vector3 initialDirection = new Vector3(0.5f, 0, 0.5f);
    private Vector3 currentDirection;
    private Rigidbody rb;

    private int player1Score = 0;
    private int player2Score = 0;

    public Text player1ScoreText;
    public Text player2ScoreText;
    public AudioSource a;
    public AudioSource b;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void StartGame()
    {
        rb = GetComponent<Rigidbody>();
        currentDirection = initialDirection.normalized;
        ChooseRandomDirection();
    }

    private void FixedUpdate()
    {
        MoveBall();
    }
    void MoveBall()
    {
        // Each step is speed times the fixed timestep; a paddle bounce can leave the direction
        // longer than one, so the ball then moves slightly faster.
        rb.MovePosition(rb.position + currentDirection * speed * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Wall"))
        {
            // Only z flips, so the ball keeps its x heading as it glances off the wall.
            currentDirection.z = -currentDirection.z;
        }
        else if (other.CompareTag("Player"))
        {
            // Ball bounces when it hits the player
            a.Play();
            // Calculate bounce direction and ensure minimum directions
            Vector3 bounceDirection = (transform.position - other.transform.position).normalized;
            bounceDirection.y = currentDirection.y; // Maintain the ball's vertical direction
            // Raises x and z to at least minDirection in size without renormalizing: (0.96, 0,
            // 0.28) becomes (0.96, 0, 0.5), length about 1.08. Mathf.Sign(0) is 1, so a zero
            // component becomes +minDirection.
            bounceDirection.x = Mathf.Sign(bounceDirection.x) * Mathf.Max(Mathf.Abs(bounceDirection.x), minDirection);
            bounceDirection.z = Mathf.Sign(bounceDirection.z) * Mathf.Max(Mathf.Abs(bounceDirection.z), minDirection);

            currentDirection = bounceDirection;
        }
        else if (other.CompareTag("GoalPost"))
        {
            b.Play();
            Debug.Log("Goal for Player 1!");
            player1Score++;
            UpdateScoreUI();
            ResetBall();
        }
        else if (other.CompareTag("GoalPost2"))
        {
            b.Play();
            Debug.Log("Goal for Player 2!");

            player2Score++;
            UpdateScoreUI();
            ResetBall();
        }
    }

    
    void ChooseRandomDirection()
    {
        // Randomly choose positive or negative direction along x and z axes
        float xInitialDirection = Mathf.Sign(Random.Range(-1f, 1f)); // Randomly choose sign (-1 or 1)
        // Gives (±0.5, 0, ±0.5), which normalizes to about ±0.707 on each axis.
        float zInitialDirection = Mathf.Sign(Random.Range(-1f, 1f)); // Randomly choose sign (-1 or 1)

        // The initial direction should hit the walls but not parallel to them and have at least 0.5 in each direction
        currentDirection = new Vector3(xInitialDirection * 0.5f, 0, zInitialDirection * 0.5f).normalized;
    }

    void ResetBall()
    {
        // The direction is not cleared, so the ball keeps moving until the delayed recentre.
        StartCoroutine(ResetAfterDelay(3f));
    }

    IEnumerator ResetAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        transform.position = Vector3.zero;
        ChooseRandomDirection();
    }
    

    void UpdateScoreUI()
    {
        player1ScoreText.text = "Player 1: " + player1Score.ToString();
        player2ScoreText.text = "Player 2: " + player2Score.ToString();
        Debug.Log(SceneManager.GetActiveScene().buildIndex);
    }
}
