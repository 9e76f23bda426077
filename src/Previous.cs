/*
 * Destroys its parent three seconds after a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class Previous : MonoBehaviour
{
    private void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Player")
        {

            Destroy(this.transform.parent.gameObject, 3);
        }


    }


}
