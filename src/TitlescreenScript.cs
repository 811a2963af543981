using UnityEngine;
using UnityEngine.SceneManagement;

public class TitlescreenScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called from UI buttons; the scene names must match scenes in the build settings.
    /// </summary>
    public void StartGame()
    {
        SceneManager.LoadScene("Game");
    }

    public void QuitGame()
    {
        // Quit has no effect in the editor.
        Application.Quit();
    }

    public void RestartGame()
    {
        SceneManager.LoadScene("Titlescreen");
    }


}
