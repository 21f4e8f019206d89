/*
 * Sets off the child land mine's explosion early when the mine's body collides with the player;
 * other contacts are ignored.
 */
using UnityEngine;

public class EnemyLandMineCollisionDetector : MonoBehaviour
{
    private EnemyLandMineController controller;
    private void Awake() {
        controller = gameObject.GetComponentInChildren<EnemyLandMineController>();
    }

    public void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag("Player")) {
            controller.explode();
        }
    }
}
