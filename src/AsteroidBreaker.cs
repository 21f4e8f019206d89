/*
 * Splits a large asteroid into two smaller pooled ones when it is destroyed, unless the player
 * rammed it. setBreakable must run each time an asteroid is placed from the pool. It clears
 * alreadyBroke and decides breakability from the current scale, with only x scale 3 or more
 * counting as breakable.
 */
using UnityEngine;

public class AsteroidBreaker : MonoBehaviour
{
    bool breakable;
    bool alreadyBroke;

    AsteroidPooling asteroidPooling;
    
    // Start is called before the first frame update
    void Start()
    {
        asteroidPooling = ClassManager.instance.asteroidPooling;
    }

    public void setBreakable()
    {
        alreadyBroke = false;

        breakable = gameObject.transform.localScale.x >= 3f;
    }

    public void asteroidDestroyed(bool fromPlayerRamming)
    {
        // alreadyBroke stops a second destroy call on the same asteroid from splitting it again.
        if(breakable && !fromPlayerRamming && !alreadyBroke)
        {
            alreadyBroke = true;
            // The two pieces head in opposite directions, for example 30 and 210 degrees.
            float newRot = Random.Range(0f, 360f);
            for (int i = 0; i < 2; i++)
            {
                Vector3 rot;
                if(i == 0)
                {
                    rot = new Vector3(0, 0, newRot);
                }
                else
                {
                    rot = new Vector3(0, 0, newRot + 180);
                }
                GameObject newAsteroid = asteroidPooling.getAsteroid();
                newAsteroid.SetActive(true);

                newAsteroid.transform.position = transform.position;
                newAsteroid.transform.eulerAngles = rot;

                // Piece scales are at most 2.5, below the threshold of 3, so pieces never split
                // further.
                float scale = Random.Range(1f, 2.5f);
                float speed = Random.Range(100f, 250f);

                newAsteroid.transform.localScale = new Vector3(scale, scale, 1);

                newAsteroid.GetComponent<AsteroidBreaker>().setBreakable();
                newAsteroid.GetComponent<BulletTaker>().setScore(100);



                newAsteroid.GetComponent<Rigidbody>().AddForce(speed * newAsteroid.transform.up);
            }
        }
    }


}
