/*
 * Carries the player along with an object by parenting it on contact and unparenting it when
 * contact ends.
 */
using UnityEngine;

public class SetParentOnCollision : MonoBehaviour
{
    [SerializeField]
    private Transform ParentTransform;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the player gets reparented.
        if (collision.gameObject != Singleton<InputController>.Instance.Player)
            return;
        var currentObject = ParentTransform != null ? ParentTransform : transform;
        collision.transform.SetParent(currentObject);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        var currentObject = ParentTransform != null ? ParentTransform : transform;
        // The parent check stops leaving one object from detaching the player from another it has
        // since landed on.
        if (collision.transform.parent == currentObject)
            collision.transform.SetParent(null);
    }
}
