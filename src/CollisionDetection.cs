/*
 * Forwards trigger hits to the Tools component on this object's parent, or on the grandparent when
 * the parent has none.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Objects without a parent ignore triggers.
        if (transform.parent)
        {
            Transform parent = null;
            if (transform.parent.GetComponent<Tools>())
            {
                parent = transform.parent;
            }
            else
            {
                parent = transform.parent.parent;
            }
            parent.GetComponent<Tools>().CollideObject(other);
        }
    }
}
