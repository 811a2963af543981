/*
 * Turns this gun toward the mouse every frame and, while the left button is held, fires at most
 * once per timeBetweenFiring. Each bullet copies the template as a child at a barrel offset, gets
 * an impulse toward the mouse, and is then detached, shown, and given BulletScript.
 */
using UnityEngine;

public class GunScript : MonoBehaviour
{
    Vector3 mousePos;
    Vector3 direction;

    [SerializeField] float impulseForce = 1;
    public GameObject bullet;
    public GameObject newBullet;
    Rigidbody2D newBulletRigidbody;
    public bool canFire;

    [SerializeField] float timeBetweenFiring;
    float timer;
    Vector2 myForce;

    [SerializeField] float bulletXOffset;
    [SerializeField] float bulletYOffset;

     void Start()
    {
        canFire = true;
    }

    private void Update()
    {
        //Rotation towards the mouse
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        direction = mousePos - transform.position;

        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // No -90 here, so the gun's right axis points at the mouse.
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);

        //Fire Timing
        if (canFire == false)
        {
            // The timer only runs after a shot, and it resets when firing is allowed again.
            timer += Time.deltaTime;
            if (timer > timeBetweenFiring) { canFire = true; timer = 0; }
        }

        //Firing Gun
        if (Input.GetMouseButton(0) && canFire)
        {
            //Creating and firing
            newBullet = Instantiate(bullet, transform.position, transform.rotation, this.transform);

            newBulletRigidbody = newBullet.GetComponent<Rigidbody2D>();

            //Making the bullet spawn from one of the two barrels
            newBullet.transform.localPosition += new Vector3(bulletXOffset, bulletYOffset, 0);

            // Points from the mouse to the gun; the negation in AddForce sends the bullet toward
            // the mouse.
            myForce = new Vector3(transform.position.x, transform.position.y, 0) - mousePos; 
            myForce.Normalize();

            newBulletRigidbody.AddForce(-myForce * impulseForce, ForceMode2D.Impulse);
            
            //Removed from the parent so it moves away
            newBullet.transform.parent = null;

            //Making it visible
            newBullet.GetComponent<SpriteRenderer>().enabled = true;
            newBullet.GetComponent<BoxCollider2D>().enabled = true;

            //Setting fire stuff
            canFire = false;
            // BulletScript's Start runs later, so its collider lookup happens after this frame's
            // setup.
            newBullet.AddComponent<BulletScript>();
        }
    }
}
