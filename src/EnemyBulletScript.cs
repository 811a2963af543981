using UnityEngine;

public class EnemyBulletScript : MonoBehaviour
{
    Collider2D myCollider;
    // Start is called before the first frame update
    void Start()
    {
        // Enabled on start because the turret spawns bullets with their collider still off.
        myCollider = GetComponent<Collider2D>();
        myCollider.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Hitting anything other than an enemy destroys it, so a bullet spawned inside the turret
        // survives.
        if (collision.tag.Equals("Enemy") == false)
        {
            Destroy(gameObject);
        }
    }



}
