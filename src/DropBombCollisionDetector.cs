/*
 * Sets off the child bomb's explosion early when the bomb body touches an object tagged Asteroid
 * or Enemy; other contacts are ignored.
 */
using UnityEngine;

public class DropBombCollisionDetector : MonoBehaviour
{
    private DropBombParticleController controller;

    void Awake() {
        controller = gameObject.GetComponentInChildren<DropBombParticleController>();
    }

    public void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag("Asteroid") || other.gameObject.CompareTag("Enemy")) {
            controller.explode();
        }
    }
}
