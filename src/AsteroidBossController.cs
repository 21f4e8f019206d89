/*
 * Runs a boss that slides 18.5 units in from its spawn side, then stays put, turning toward the
 * player and toggling its BulletTaker shield every timeBetweenForms seconds. setSpawnSide must be
 * called after spawning to set the destination and start the move. Half a second later it also
 * marks a temporary cut of the asteroid spawn interval to a third. On death the interval is
 * tripled and marked non-temporary, for example 6s to 2s on entry and back to 6s on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsteroidBossController : MonoBehaviour, IEnemy
{
    public float moveSpeed;
    public float timeBetweenForms;

    GameObject sprite;

    Vector3 turnDirection;

    Vector3 destination;

    bool moving;
    bool dead;

    float startTime;
    float lastSwitchTime;

    float journeyLength;
    Vector3 journeyStartPosition;

    BulletTaker bulletTaker;
    GameObject player;

    AsteroidManager asteroidManager;
    StatsManager statsManager;

    private void Awake()
    {
        bulletTaker = gameObject.GetComponent<BulletTaker>();
        sprite = gameObject.transform.GetChild(0).gameObject;

        startTime = Time.time;
        journeyStartPosition = transform.position;
    }
    private void Start()
    {
        player = ClassManager.instance.player;
        asteroidManager = ClassManager.instance.asteroidManager;
        statsManager = ClassManager.instance.statsManager;
    }
    void Update()
    {
        if(!moving)
        {
            lookAtPlayer();
            checkShield();
        }
        else
        {
            turnDirection = destination - transform.position;
            sprite.transform.up = Vector3.Lerp(sprite.transform.up, turnDirection, 0.1f);
            // Position comes from elapsed time times speed over the journey length. For example, a
            // journey of 18.5 at moveSpeed 5 arrives after about 3.7 seconds.
            float distCovered = (Time.time - startTime) * moveSpeed;
            float fractionTraveled = distCovered / journeyLength;
            transform.position = Vector3.Lerp(journeyStartPosition, destination, fractionTraveled);
            if(Vector3.Distance(transform.position, destination) < 0.1f)
            {
                sprite.transform.up = Vector3.up;
                // Backdating the last switch by timeBetweenForms makes the first shield toggle
                // happen on the next stationary frame.
                lastSwitchTime = Time.time - timeBetweenForms;
                moving = false;
            }
        }
    }

    public void setSpawnSide(Side side)
    {
        switch (side)
        {
            case Side.Left:
                destination = transform.position + new Vector3(18.5f, 0, 0);
                break;
            case Side.Right:
                destination = transform.position + new Vector3(-18.5f, 0, 0);
                break;
            default:
                Debug.LogError("Wrong side for gunship boss");
                break;
        }
        journeyLength = Vector3.Distance(journeyStartPosition, destination);
        moving = true;

        StartCoroutine(delayedAsteroidIncrease());
    }

    public void died()
    {
        asteroidManager.adjustSpawnRate(asteroidManager.secondsBetweenSpawns * 3, false);
        dead = true;
        statsManager.bossWasKilled();
        // The huge interval and the dead flag both stop checkShield from toggling again. A boss
        // that dies shielded is switched back to unshielded.
        timeBetweenForms = 10000000;

        if(bulletTaker.isShielded())
        {
            bulletTaker.toggleShielded();
        }
    }

    void lookAtPlayer()
    {
        turnDirection = player.transform.position - transform.position;
        sprite.transform.up = Vector3.Lerp(sprite.transform.up, turnDirection, 0.1f);
    }

    void checkShield()
    {
        if (Time.time > lastSwitchTime + timeBetweenForms && !dead)
        {
            bulletTaker.toggleShielded();
            lastSwitchTime = Time.time;
        }
    }

    IEnumerator delayedAsteroidIncrease()
    {
        // This wait uses scaled time, so Time.timeScale affects it.
        yield return new WaitForSeconds(0.3f);
        ClassManager.instance.asteroidManager.adjustSpawnRate(asteroidManager.secondsBetweenSpawns / 3, true);
    }
}
