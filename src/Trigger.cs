/*
 * Removes objects that enter this trigger collider. Sliced food goes through its parent, so the
 * whole food is destroyed, and metal or desk objects are destroyed themselves.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Slice") || other.gameObject.CompareTag("Sliced"))
        {
            Destroy(other.gameObject.transform.parent.gameObject);
        }
        else if(other.gameObject.CompareTag("Metal") || other.gameObject.CompareTag("Desk"))
        {
            Destroy(other.gameObject);
        }
    }
}
