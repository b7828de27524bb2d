/*
 * At Start, reparents this object under Parent; a null Parent moves it to the scene root.
 */
using UnityEngine;

public class SetParentOnStart : MonoBehaviour
{
    [SerializeField]
    private Transform Parent;

    private void Start()
    {
        transform.SetParent(Parent);
    }
}
