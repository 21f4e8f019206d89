using System;
using UnityEngine;

/// <summary>
/// A spawn point and the edge it lies on. position is a field so its x and y can be set in place.
/// </summary>
[Serializable]
public class SideInfo
{
    public Side side;
    public Vector3 position;
}
