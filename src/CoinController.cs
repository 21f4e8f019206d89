/*
 * Acts as a pickup worth a random 5 to 19 money. It drifts along one random axis at a whole-number
 * speed of 1 to 6 units per second while its child sprite spins. When it touches the Player-tagged
 * collider, it adds its value to the player's money and destroys itself.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{
    public int amount;
    private float randomSpeed;
    private Vector3 randomDirection;
    private ScoreManager scoreManager;
    private GameObject spriteHolder;
    private void Awake()
    {
        spriteHolder = transform.GetChild(0).gameObject;
        setRandoms();
        amount = Random.Range(5, 20);
    }

    private void Start()
    {
        scoreManager = ClassManager.instance.scoreManager;
    }

    void Update()
    {
        // Only the child sprite rotates, so the root's translation below keeps its straight-line
        // direction.
        spriteHolder.transform.Rotate(transform.forward * (Time.deltaTime * 20));
        transform.Translate(randomDirection * (Time.deltaTime * randomSpeed));
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            scoreManager.adjustMoney(amount);
            Destroy(gameObject);
        }
    }

    private void setRandoms()
    {
        randomSpeed = Random.Range(1, 7);
        // Range(0, 4) yields 0 to 3, one value per case, so the default branch is never reached.
        var tempNum = Random.Range(0, 4);
        switch(tempNum)
        {
            default:
                break;

            case 0:
                randomDirection = Vector3.up;
                break;

            case 1:
                randomDirection = Vector3.down;
                break;

            case 2:
                randomDirection = Vector3.left;
                break;

            case 3:
                randomDirection = Vector3.right;
                break;
        }
    }
}
