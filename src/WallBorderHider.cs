/*
 * Hides this object's sprite in Awake while leaving the object active.
 */
using UnityEngine;

public class WallBorderHider : MonoBehaviour
{
    private void Awake()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }
}
