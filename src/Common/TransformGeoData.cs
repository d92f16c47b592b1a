/*
 * A pair of a position and a rotation. The struct is not marked serializable.
 */
using UnityEngine;
public struct TransformGeoData
{

    public Vector3 position;
    public Quaternion rotation;
}
