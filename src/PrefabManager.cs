/*
 * Holds references to prefabs for other code to spawn, and runs a small reusable pool of homing
 * bombs. Start builds homerMaxCount inactive copies at an off-screen storage point. getHomer hands
 * out the first inactive one, and returnHomer parks and deactivates it again. The homer list only
 * exists after Start, so getHomer relies on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    public GameObject asteroid;
    public GameObject bullet;
    public GameObject enemyBullet;
    public GameObject dropBomb;
    public GameObject landMine;
    public GameObject wallAttack;
    public GameObject enemyWallAttack;
    public GameObject enemyWander;
    public GameObject starShooter;
    public GameObject enemyLandmine;
    public GameObject coin;

    [Header("Enemies")]
    public GameObject swoopLeft;
    public GameObject swoopRight;
    public GameObject botLeftSwoop;
    public GameObject botRightSwoop;
    public GameObject leftDeadEye;
    public GameObject rightDeadEye;
    public GameObject homingBomb;
    public GameObject laserLeftEnemy;
    public GameObject laserRightEnemy;
    public GameObject wallShooterEnemy;
    public GameObject tripleBotLeftSwooper;
    public GameObject tripleBotRightSwooper;
    public GameObject sentryShooter;
    public GameObject windmillLaser;
    public GameObject superHomer;
    public GameObject shieldedWanderEnemy;
    public GameObject superLaserLeft;
    public GameObject superLaserRight;
    public GameObject circleEnemy;
    public GameObject homerShooter;
    public GameObject slowTankHomer;
    public GameObject topLeftSpinner;
    public GameObject botRightSpinner;
    public GameObject landMineDeadEye;
    public GameObject diagonalDeadEye;
    public GameObject laserDeadEye;
    public GameObject shieldedHomer;
    public GameObject shieldedWindmill;
    public GameObject shieldedSentry;
    public GameObject wallerSentry;
    public GameObject miniGunship;
    public GameObject weakHomerShooter;

    [Header("Bosses")]
    public GameObject gunShipBoss;
    public GameObject asteroidBoss;
    public GameObject windMillBoss;
    public GameObject circleLandmineBoss;
    public GameObject spaceInvaderBoss;
    public GameObject dangerDonutBoss;
   

    //Homers
    [Header("Public State")]
    public int homerMaxCount;

    private List<GameObject> homers;

    private Vector3 storagePlace;

    private void Start()
    {
        storagePlace = new Vector3(-100f, 0f, 0f);

        initHomers();
    }

    public GameObject getHomer()
    {
        for (int hIndex = 0; hIndex < homers.Count; hIndex++)
        {
            // Uses activeSelf, so a homer counts as free only if it was itself deactivated,
            // whatever its parents' state.
            if (homers[hIndex].activeSelf == false)
            {
                return homers[hIndex];
            }
        }

        throw new System.Exception("Not Enough Homers!");
    }

    public void returnHomer(GameObject homer)
    {
        homer.transform.position = storagePlace;
        // Collider and sprite are re-enabled on return so a homer reused later is visible and can
        // collide again. This comes before the deactivation, since GetComponentInChildren finds
        // nothing on an inactive object.
        homer.GetComponent<BoxCollider>().enabled = true;
        homer.GetComponentInChildren<SpriteRenderer>().enabled = true;
        homer.SetActive(false);
    }


    private void initHomers()
    {
        homers = new List<GameObject>();
        for (int hIndex = 0; hIndex < homerMaxCount; hIndex++)
        {
            // Each pooled homer is a copy of homingBomb, made at the storage point and deactivated
            // right away.
            GameObject homerObject = Instantiate(homingBomb, storagePlace, Quaternion.identity);
            homerObject.SetActive(false);
            homers.Add(homerObject);
        }
    }
}
