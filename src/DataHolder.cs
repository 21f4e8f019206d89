/*
 * Holds inspector-set speeds and UI colours that other scripts read through ClassManager's
 * dataHolder reference.
 */
using UnityEngine;

public class DataHolder : MonoBehaviour
{
    //player
    public float playerBulletSpeed;
    //ability
    public float landMineLaunchSpeed;
    public float dropBombLaunchSpeed;
    public float enemyBulletSpeed;
    public float minAsteroidSpeed;
    public float maxAsteroidSpeed;
    //ui
    public Color selectedColor;
    public Color unselectedColor;
}
