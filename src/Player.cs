/*
 * Moves the player by recoil. While the left button is held and the cooldown allows, an impulse
 * pushes the body away from the mouse. Touching an Enemy-tagged trigger costs one health and
 * flashes the sprite red. When health drops below 1, the GameOver scene loads. canFire and timer
 * carry the fire-rate gate between frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField] float impulseForce = 1;
    public bool canFire = true;
    Vector2 myForce;
    Vector2 mousePosition = new Vector2(0,0);

    Rigidbody2D myRigidbody;

    [SerializeField] int health = 3;
    [SerializeField] float timeBetweenFiring;
    [SerializeField] private float damageTime = 0.25f;
    float timer;
    Renderer myRenderer;

    // Start is called before the first frame update
    void Start()
    {
        myForce = new Vector2(impulseForce, 0);
        myRigidbody = GetComponent<Rigidbody2D>();
        myRenderer = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        //Fire Timing
        if (canFire == false)
        {
            timer += Time.deltaTime;
            if (timer > timeBetweenFiring) { 
                canFire = true; timer = 0;
                myRenderer = GetComponent<Renderer>();
            }
        }

        //Firing Gun
        if (Input.GetMouseButton(0) && canFire)
        {

            mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Points from the mouse to the player, so the push is away from the cursor; with the
            // player at (0,0) and the mouse at (3,4), it normalizes to (-0.6,-0.8).
            myForce = new Vector2(transform.position.x, transform.position.y) - mousePosition;

            myForce.Normalize();

            myRigidbody.AddForce(myForce * impulseForce, ForceMode2D.Impulse);
            canFire = false;
        }

        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            health--;
            // With damageTime 0.25, flashes start at 0, 0.25 and 0.5 s, each cleared 0.125 s
            // later.
            for(float i = 0; i < damageTime*3; i += damageTime)
            {
                Invoke(nameof(FlashRed), i);
                Invoke(nameof(ReturnColour), i + (damageTime/2));
            }

            if (health < 1)
                SceneManager.LoadScene("GameOver");

            return;
        }
    }

    private void FlashRed()
    {
        //Colour to the right of red to always be red and never green
        if (health == 2)
        {
            // Green and blue stay equal and below red, so the tint is always red, and stronger at
            // lower health.
            myRenderer.material.color = new Color(1, 0.75f, 0.75f);
            return;
        }

        if (health == 1)
        {
            myRenderer.material.color = new Color(1, 0.25f, 0.25f);
            return;
        }
        
        
    }

    private void ReturnColour()
    {
        myRenderer.material.color = Color.white;
    }
}
