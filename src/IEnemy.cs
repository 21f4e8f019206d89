/// <summary>
/// Told by BulletTaker when the enemy it sits beside dies.
/// </summary>
public interface IEnemy
{
    void died();
}
