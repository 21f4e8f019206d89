/*
 * Keeps a reusable pool of enemy bullets, parked off-screen and inactive. getBullet hands out the
 * first inactive bullet and grows the pool when every bullet is in use. returnBullet stops a
 * bullet, hides its trail, parks it at the storage point and deactivates it half a second later.
 * Start fills the pool with maxBulletCount bullets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBulletPool : MonoBehaviour
{
    public int maxBulletCount;

    private List<GameObject> bullets;
    private Vector3 bulletStorage;
    private PrefabManager prefabManager;

    void Awake()
    {
        bullets = new List<GameObject>();
        bulletStorage = new Vector3(-100, 0, 0);
    }

    private void Start() {
        prefabManager = ClassManager.instance.prefabManager;
        initBullets();
    }

    public GameObject getBullet() {
        for (int i = 0; i < bullets.Count; i++) {
            // A returned bullet stays active for 0.5 seconds, so it can't be handed out again
            // during that delay.
            if (!bullets[i].activeInHierarchy) {
                return bullets[i];
            }
        }
        // The pool has no upper size; the new bullet stays in the list for reuse.
        return getNewBullet();
    }

    public void returnBullet(GameObject bullet) { 
        Rigidbody bulletRigidBody = bullet.GetComponent<Rigidbody>();
        // Both velocities are cleared, not just the position, so a reused bullet doesn't keep its
        // old motion when a shooter adds force to it.
        bulletRigidBody.velocity = new Vector3(0, 0, 0);
        bullet.GetComponentInChildren<TrailRenderer>().enabled = false;
        bulletRigidBody.angularVelocity = new Vector3(0, 0, 0);
        bullet.transform.position = bulletStorage;
        // Deactivation is delayed, and until then the bullet sits at the storage point.
        StartCoroutine(delayedInactiveBullet(bullet));
    }

    private void initBullets() {
        for (int i = 0; i < maxBulletCount; i++) {
            GameObject bullet = Instantiate(prefabManager.enemyBullet, bulletStorage, Quaternion.identity);
            bullets.Add(bullet);
            bullet.SetActive(false);
        }
    }

    private GameObject getNewBullet() {
        GameObject bullet = Instantiate(prefabManager.enemyBullet, bulletStorage, Quaternion.identity);
        bullets.Add(bullet);
        bullet.SetActive(false);
        return bullet;
    }

    private IEnumerator delayedInactiveBullet(GameObject bullet) {
        yield return new WaitForSeconds(0.5f);
        bullet.SetActive(false);
    }
}
