/*
 * Loses one health on each trigger contact with a Player-tagged object and destroys this object
 * when health drops below 1. Each hit also flashes it grey three times, darker as health falls.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    Renderer myRenderer;

    [SerializeField] int health = 3;
    [SerializeField] private float damageTime = 0.15f;

    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<Renderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            health--;
            // With damageTime 0.15, flashes start at 0, 0.15 and 0.3 s, each reverting 0.075 s
            // later.
            for (float i = 0; i < damageTime * 3; i += damageTime)
            {
                Invoke(nameof(FlashGrey), i);
                Invoke(nameof(ReturnColour), i + (damageTime / 2));
            }
            if (health < 1)
                Destroy(gameObject);
        }

    }

    private void FlashGrey()
    {
        // Health 2 gives grey 0.5; health 1 gives 0.35.
        float fade = (health * 0.15f) + 0.2f;
        myRenderer.material.color = new Color(fade, fade, fade);
    }

    private void ReturnColour()
    {
        myRenderer.material.color = Color.white;
    }
}
