using UnityEngine;

//simple way to hold data on where a waypoint is located, and whether it is going to shoot or not
public class WayPointController : MonoBehaviour
{
    /// <summary>
    /// The waypoint's position is its own transform. These fields only add shooting data.
    /// </summary>
    public bool shootPoint;
    public Vector3 shootDirection;
}
