/*
 * Keeps a fixed set of player bullet objects that are created once and handed out again instead of
 * being made and destroyed during play. Start fills the pool from the bullet prefab, parked
 * inactive at an off-screen storage point. getBullet hands out the first inactive bullet. When
 * every bullet is active, it takes back the one furthest from the player. returnBullet parks a
 * bullet at storage at once but deactivates it only after a one-second delay, so the pool always
 * holds exactly maxBulletCount objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBulletPooling : MonoBehaviour
{
    /// <summary>
    /// Sets both how many bullets Start creates and how many getBullet scans; it must be set before
    /// Start runs.
    /// </summary>
    public int maxBulletCount;

    private List<GameObject> bullets;
    /// <summary>
    /// Off-screen parking spot, set in Awake. delayedBulletDeactivate compares positions against it
    /// to tell whether a returned bullet has been reused.
    /// </summary>
    private Vector3 bulletStorage;
    private GameObject player;

    private PrefabManager prefabManager;

    private void Awake()
    {
        bullets = new List<GameObject>();
        bulletStorage = new Vector3(-100f, 0f, 0f);
    }

    private void Start()
    {
        // Reads shared references here rather than in Awake, so the ClassManager instance and the
        // prefab manager exist before the pool is built.
        prefabManager = ClassManager.instance.prefabManager;
        player = ClassManager.instance.player;

        initBulletPool();
    }

    /// <summary>
    /// The caller gets back an inactive bullet in both branches and is expected to position and
    /// activate it itself.
    /// </summary>
    public GameObject getBullet()
    {
        // Example with maxBulletCount 10: if 7 are active, the loop returns the first inactive
        // one. With all 10 active, the code falls through to recycle the furthest bullet.
        if (getActiveBulletsCount() < maxBulletCount)
        {
            for (int bIndex = 0; bIndex < maxBulletCount; bIndex++)
            {
                if (!bullets[bIndex].activeInHierarchy)
                {
                    return bullets[bIndex];
                }
            }
            throw new Exception("Rogue bullet in if");
        }

        // Recycling stops the bullet's motion and deactivates it, so it comes back in the same
        // inactive state as a fresh pool entry.
        GameObject bulletToReturn = getBulletFurthestFromPlayer();
        Rigidbody bulletRigidBody = bulletToReturn.GetComponent<Rigidbody>();
        bulletRigidBody.velocity = new Vector3(0f, 0f, 0f);
        bulletRigidBody.angularVelocity = new Vector3(0f, 0f, 0f);

        bulletToReturn.SetActive(false);

        return bulletToReturn;
    }

    public void returnBullet(GameObject bullet)
    {
        // The trail is switched off before the jump to storage, so no streak is drawn across the
        // screen.
        bullet.GetComponentInChildren<TrailRenderer>().enabled = false;
        Rigidbody bulletRigidBody = bullet.GetComponent<Rigidbody>();
        bulletRigidBody.velocity = new Vector3(0f, 0f, 0f);
        bulletRigidBody.angularVelocity = new Vector3(0f, 0f, 0f);
        bullet.transform.position = bulletStorage;
        // Deactivation is delayed one second instead of done at once; the coroutine only
        // deactivates if the bullet is still parked.
        StartCoroutine(delayedBulletDeactivate(bullet));
    }

    private IEnumerator delayedBulletDeactivate(GameObject bullet)
    {
        yield return new WaitForSeconds(1f);
        // A parked shot that a full pool has recycled and fired again in the meantime is left
        // flying.
        if (bullet.transform.position == bulletStorage)
        {
            bullet.SetActive(false);
        }
    }

    private void initBulletPool()
    {
        for (int bIndex = 0; bIndex < maxBulletCount; bIndex++)
        {
            // Each bullet is created at the storage point and deactivated right away, so none is
            // visible or active until getBullet hands it out.
            GameObject bullet = Instantiate(prefabManager.bullet, bulletStorage, Quaternion.identity);
            bullets.Add(bullet);
            bullet.SetActive(false);
        }
    }



    /// <summary>
    /// Counts over the whole list, which after Start holds maxBulletCount entries.
    /// </summary>
    private int getActiveBulletsCount()
    {
        int activeBulletCount = 0;

        for (int bIndex = 0; bIndex < bullets.Count; bIndex++)
        {
            if (bullets[bIndex].activeInHierarchy)
            {
                activeBulletCount ++;
            }
        }

        return activeBulletCount;
    }

    private GameObject getBulletFurthestFromPlayer()
    {
        // The start value is below any real distance, so the first active bullet always wins the
        // first comparison. If no bullet is active, index 0 is returned.
        float currentMaxDistance = -300f;
        int indexOfBullet = 0;
        for (int bIndex = 0; bIndex < maxBulletCount; bIndex++)
        {
            if (bullets[bIndex].activeInHierarchy)
            {
                float currentDistance = Vector3.Distance(bullets[bIndex].transform.position, player.transform.position);
                if (currentDistance > currentMaxDistance)
                {
                    indexOfBullet = bIndex;
                    currentMaxDistance = currentDistance;
                }
            }
        }

        return bullets[indexOfBullet];
    }
}
