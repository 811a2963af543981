using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScript : MonoBehaviour
{
    /// <summary>
    /// Any collider entering this trigger loads the win scene, not only the player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {

        SceneManager.LoadScene("YouWin");
    }
}
