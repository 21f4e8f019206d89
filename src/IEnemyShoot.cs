using UnityEngine;

/// <summary>
/// A shooter that replaces EnemyMovement's default single bullet at a shoot point.
/// </summary>
public interface IEnemyShoot
{
    void shoot(Vector3 direction);
}
