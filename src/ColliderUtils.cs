/*
 * Unity component that caches the BoxCollider2D on its own object at Start; its trigger callbacks
 * have no body.
 */
using UnityEngine;

public class ColliderUtils : MonoBehaviour
{

    BoxCollider2D collider;

    bool isTrigger = false;

    // Use this for initialization
    void Start()
    {
        collider = transform.GetComponent<BoxCollider2D>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
    }

    void OnTriggerExit2D(Collider2D collision)
    {
    }
}
