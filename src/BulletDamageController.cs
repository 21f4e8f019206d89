/*
 * Holds a bullet's damage value. For flak shots, it returns the bullet to the player bullet pool
 * once the bullet is more than 10 units from where setFlakCannon was called.
 */
using UnityEngine;

public class BulletDamageController : MonoBehaviour
{
    public float damage;

    /*mine flak*/
    public bool isFlakCannon;
    private Vector3 flakStartPosition;
    private bool flakReturned;

    /*pooling*/
    private PlayerBulletPooling pooling;
    private void Start()
    {
        pooling = ClassManager.instance.playerBulletPooling;
    }

    public void setDamage(float amount)
    {
        damage = amount;
    }

    public void setFlakCannon(bool isFlak)
    {
        // The start position is taken at call time, so this must run after the bullet has been
        // placed.
        flakStartPosition = transform.position;
        isFlakCannon = isFlak;
        flakReturned = false;
    }

    private void Update()
    {
        if(isFlakCannon == true && Vector3.Distance(flakStartPosition, transform.position) > 10 && flakReturned == false)
        {
            pooling.returnBullet(gameObject);
            // The flag stops the return from repeating on later frames until setFlakCannon resets
            // it.
            flakReturned = true;
        }
    }
}
