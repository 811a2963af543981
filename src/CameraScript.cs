/*
 * Snaps the camera to the target's x and y every LateUpdate, keeping z at -10.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{

   [SerializeField] GameObject thingToFollow;

    void LateUpdate()
    {
        transform.position = new Vector3(thingToFollow.transform.position.x, thingToFollow.transform.position.y, -10);

    }


}
