/*
 * Brings an enemy from its spawn point to one end of an arc, then swings it back and forth between
 * sunrisePos and sunsetPos while its sprite keeps turning toward the player. setEnterSide starts
 * the motion and picks which end it heads to first. checkIfArrivedAtFirstStop switches to
 * circling, and checkJourneyEnd flips direction whenever an end is reached within 0.1 units.
 * Killing an instance flagged as the boss reports the kill to StatsManager.
 */
using UnityEngine;

public class EnemyCircleMovement : MonoBehaviour, IEnemy
{
    public Vector3 sunrisePos;
    public Vector3 sunsetPos;
    public float journeyTime;
    public float initialApproachSpeed;

    public bool isCircleLandMineBoss = false;

    private bool moving;
    private float startTime;
    private float circleStartTime;
    /// <summary>
    /// True while heading from sunrisePos to sunsetPos, false on the way back.
    /// </summary>
    private bool overJourney;
    private Vector3 initialDestination;
    private Side enterSide;
    private bool startedCircling;
    private GameObject spriteObject;
    private Vector3 spawnLocation;
    private Vector3 turnDirection;
    private GameObject player;
    private StatsManager statsManager;

    void Awake() {
        spriteObject = gameObject.transform.GetChild(0).gameObject;
    }

    void Start() {
        statsManager = ClassManager.instance.statsManager;
        player = ClassManager.instance.player;
        startTime = Time.time;
    }
    void Update()
    {   
        if (!moving) {
            return;
        }
        lookAtPlayer();
        if (!startedCircling) {
            // The approach moves at constant speed: elapsed time since Start, times speed, over
            // the spawn-to-destination distance, with Lerp clamping the fraction at 1.
            float travelDistance = (Time.time - startTime) * initialApproachSpeed / Vector3.Distance(spawnLocation, initialDestination);
            transform.position = Vector3.Lerp(spawnLocation, initialDestination, travelDistance);
            checkIfArrivedAtFirstStop();
        } else if (overJourney) {
            // Slerping the ends relative to a centre 1 unit below their midpoint bends the path
            // into an arc, and adding the centre back returns it to world space.
            Vector3 center = (sunrisePos + sunsetPos) * .5f;
            center -= new Vector3(0, 1, 0);
            Vector3 riseRelCenter = sunrisePos - center;
            Vector3 setRelCenter = sunsetPos - center;
            // The fraction reaches 1 after journeyTime seconds, where Slerp clamps, so the enemy
            // rests at the end until checkJourneyEnd flips direction.
            float travelDistance = (Time.time - circleStartTime) / journeyTime;
            transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, travelDistance);
            transform.position += center;
        } else {
            // This centre is the midpoint raised by 1, so the return arc mirrors the forward one
            // below the ends. With ends (-5,5,0) and (5,5,0), the centre is (0,6,0) here and
            // (0,4,0) on the other leg.
            Vector3 center = (sunrisePos + sunsetPos) * .5f;
            center += new Vector3(0, 1, 0);
            Vector3 setRelCenter = sunsetPos - center;
            Vector3 riseRelCenter = sunrisePos - center;
            float travelDistance = (Time.time - circleStartTime) / journeyTime;
            transform.position = Vector3.Slerp(setRelCenter, riseRelCenter, travelDistance);
            transform.position += center;
        }
        checkJourneyEnd();
    }

    public void died() {
        moving = false;
        if (isCircleLandMineBoss) {
            statsManager.bossWasKilled();
        }
    }

    public void setEnterSide(Side side) {
        enterSide = side;
        if (side == Side.Left) {
            initialDestination = sunrisePos;
        } else {
            initialDestination = sunsetPos;
        }
        spawnLocation = transform.position;
        moving = true;
    }

    private void checkJourneyEnd() {
        // Resetting circleStartTime starts the next leg from a fraction of 0.
        if (overJourney && Vector3.Distance(transform.position, sunsetPos) < .1f) {
            overJourney = false;
            circleStartTime = Time.time;
        } else if (!overJourney && Vector3.Distance(transform.position, sunrisePos) < .1f) {
            overJourney = true;
            circleStartTime = Time.time;
        }
    }

    private void checkIfArrivedAtFirstStop() {
        if (Vector3.Distance(transform.position, initialDestination) < .1f) {
            startedCircling = true;
            // Entering from the left arrives at sunrisePos, so the first leg runs to sunsetPos.
            // Any other side arrives at sunsetPos and runs back toward sunrisePos.
            overJourney = enterSide == Side.Left;
            circleStartTime = Time.time;
        }
    }

    private void lookAtPlayer() {
        turnDirection = player.transform.position - transform.position;
        spriteObject.transform.up =  Vector3.Lerp(spriteObject.transform.up, turnDirection, 0.1f);
    }
}
