using UnityEngine;
using UnityEngine.SceneManagement;
public class StareTheGamw : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void LoadScene1()
    {
        // Indices refer to the build settings scene list, so reordering scenes changes what these
        // buttons open.
        SceneManager.LoadScene(1); // Load the scene with index 1
    }
    public void LoadScene2()
    {
        SceneManager.LoadScene(2); // Load the scene with index 2
    }
}
