/*
 * Steers a bomb straight at the player every frame at a speed chosen on spawn, tripling that speed
 * once after 10 seconds; died halts it.
 */
using UnityEngine;

public class HomingBombController : MonoBehaviour, IEnemy
{
    public bool overrideSpeed;
    public float overriddenSpeed;

    private float speed;
    private bool moving;
    private Vector3 turnDirection;
    private GameObject spriteObject;
    private float startTime;
    private bool hasSpedUp;
    private GameObject player;

    private void Awake()
    {
        spriteObject = gameObject.transform.GetChild(0).gameObject;
    }

    private void Start()
    {
        player = ClassManager.instance.player;
        // Start runs once per object, so later reuses must call spawned themselves.
        spawned();
    }

    private void Update()
    {
        if (!moving) return;

        if (startTime + 10f < Time.time && !hasSpedUp)
        {
            speed *= 3;
            hasSpedUp = true;
        }

        turnDirection = player.transform.position - this.transform.position;

        spriteObject.transform.up = Vector3.Lerp(spriteObject.transform.up, turnDirection, .1f);
        // Translate works in local space by default; only the child sprite is rotated here, so the
        // direction stays in world terms.
        transform.Translate(turnDirection.normalized * (Time.deltaTime * speed));
    }

    public void spawned()
    {
        startTime = Time.time;
        hasSpedUp = false;
        if (overrideSpeed)
        {
            speed = overriddenSpeed;
        }
        else
        {
            // Integer Random.Range excludes its maximum, so speed is a whole number from 3 to 9.
            speed = Random.Range(3, 10);
        }
        moving = true;
    }

    public void died()
    {
        moving = false;
    }
}
