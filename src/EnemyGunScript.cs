/*
 * Aims this turret at the object named Player once it is within turretRange+1, and after a
 * focussing delay fires at it while it is inside turretRange. Each shot copies the bullet template
 * as a child, shifts it to one of two barrels, and pushes it toward the player with an impulse.
 * The bullet is then detached, shown, and given EnemyBulletScript. The canFire flag and timer
 * limit the fire rate across frames.
 */
using UnityEngine;

public class EnemyGunScript : MonoBehaviour
{
    Vector3 playerPos;
    Vector3 direction;

    [SerializeField] float impulseForce = 1;
    public GameObject bullet;
    public GameObject newBullet;
    Rigidbody2D newBulletRigidbody;
    public bool canFire = true;

    [SerializeField] float timeBetweenFiring;
    float timer;

    [SerializeField] float focussingTime;
    float focussingTimer;
    public bool focussed;

    Vector2 myForce;

    [SerializeField] public float bulletXOffset;
    [SerializeField] public float bulletYOffset;

    /// <summary>
    /// Flips sign after every shot, so it alternates between -1 and 1.
    /// </summary>
    float barrelNo = -1;
    [SerializeField] float turretRange = 5;

    private void Update()
    {
        //Fire Timing
        if (canFire == false)
        {
            timer += Time.deltaTime;
            if (timer > timeBetweenFiring) { canFire = true; timer = 0; }
        }

        // Looked up by name every frame, so an object named Player must exist or this line throws.
        playerPos = GameObject.Find("Player").transform.position;

        if (Vector2.Distance(playerPos, transform.position) < turretRange+1)
        {
            direction = playerPos - transform.position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // The -90 turns the turret's up axis toward the player; a player directly to the right
            // gives angle 0 and rotation -90.
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle - 90);

            //focussing timing
            if (focussed == false) { focussingTimer += Time.deltaTime; if (focussingTimer > focussingTime) { focussed = true; focussingTimer = 0; } }

            // The inner range is one unit smaller, so the turret tracks before it can shoot.
            if (Vector2.Distance(playerPos, transform.position) < turretRange && canFire && focussed)
            {
                //Creating and firing
                newBullet = Instantiate(bullet, transform.position, transform.rotation, this.transform);

                // Turns the bullet back by 90 degrees, cancelling the -90 given to the turret.
                newBullet.transform.rotation = newBullet.transform.rotation * Quaternion.Euler(0, 0, 90);

                newBulletRigidbody = newBullet.GetComponent<Rigidbody2D>();

                // Overwrites the serialized value: barrelNo -1 gives -0.1, and the next shot's 1
                // gives 0.1.
                bulletXOffset = barrelNo/10;

                //Making the bullet spawn from one of the two barrels
                newBullet.transform.localPosition += new Vector3(bulletXOffset, bulletYOffset, 0);

                // Points from the player to the turret; after normalizing, the negation below
                // gives an impulse of impulseForce toward the player.
                myForce = new Vector3(transform.position.x, transform.position.y, 0) - playerPos;
                myForce.Normalize();

                newBulletRigidbody.AddForce(-myForce * impulseForce, ForceMode2D.Impulse);

                //Removed from the parent so it moves away
                newBullet.transform.parent = null;

                //Making it visible
                newBullet.GetComponent<SpriteRenderer>().enabled = true;
                newBullet.GetComponent<BoxCollider2D>().enabled = true;

                //Setting fire stuff
                barrelNo = -barrelNo;
                canFire = false;
                newBullet.AddComponent<EnemyBulletScript>();
            }
        }
    }
}
