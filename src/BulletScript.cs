using UnityEngine;

public class BulletScript : MonoBehaviour
{
    /// <summary>
    /// Enabled on start because the gun spawns bullets with their collider still off.
    /// </summary>
    Collider2D myCollider;
    // Start is called before the first frame update
    void Start()
    {
        myCollider = GetComponent<Collider2D>();
        myCollider.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Any trigger except the player destroys it, so the bullet survives spawning inside the
        // player.
        if (collision.tag.Equals("Player") == false)
        {
            Destroy(gameObject);
        }
    }



}
