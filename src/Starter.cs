using UnityEngine;

public class Starter : MonoBehaviour
{
    /// <summary>
    /// Only one PlayerMover and one BallMover are found, so further paddles never get StartGame.
    /// </summary>
    private PlayerMover playerMover;
    private BallMover ballMover;
    private Animator animator;
    bool started = false;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        playerMover = FindAnyObjectByType<PlayerMover>();
        ballMover = FindAnyObjectByType<BallMover>();
    }
    public void StartCountDown()
    {
        // The animator is expected to call StartGame at the end of the countdown.
        animator.SetTrigger("StartCountDown");
    }
    public void StartGame()
    {
        if (playerMover != null && ballMover != null)
        {
            // Call the StartGame method in both scripts
            playerMover.StartGame();
            ballMover.StartGame();
        }
    }
    /// <summary>
    /// Returns the first match or null; with several objects the pick follows FindObjectsOfType
    /// order.
    /// </summary>
    private T FindAnyObjectByType<T>() where T : MonoBehaviour
    {
        T[] objects = FindObjectsOfType<T>(); // Find all objects of type T in the scene

        // If there are no objects of type T, return null
        if (objects.Length == 0)
        {
            return null;
        }

        // Return the first object found
        return objects[0];
    }
   

    
}
