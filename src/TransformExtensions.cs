/*
 * Changes only a transform's local z and keeps its local x and y.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetLocalPosZ(this Transform t, float z)
    {
        Vector3 pos = t.localPosition;
        pos.z = z;
        t.localPosition = pos;
    }
}
