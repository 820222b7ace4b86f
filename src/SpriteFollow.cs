/*
 * Copies the target's world position in each LateUpdate, after Update has run for all objects that
 * frame.
 */
using UnityEngine;

public class SpriteFollow : MonoBehaviour 
{
    public GameObject target;

    void LateUpdate()
    {
        transform.position = target.transform.position;
    }
}
