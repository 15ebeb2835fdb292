using UnityEngine;

/// <summary>
/// Vector3 helpers: sX to sYZ give the vector with those values set, pX and pZ with them added.
/// </summary>
public static class Extensions
{
    public static Vector3 sX(this Vector3 v, float x) { v.x = x; return v; }
    public static Vector3 sY(this Vector3 v, float y) { v.y = y; return v; }
    public static Vector3 sZ(this Vector3 v, float z) { v.z = z; return v; }
    public static Vector3 sXY(this Vector3 v, float x, float y) { v.x = x; v.y = y; return v; }
    public static Vector3 sYZ(this Vector3 v, float y, float z) { v.y = y; v.z = z; return v; }
    public static Vector3 pX(this Vector3 v, float x) { v.x += x; return v; }
    public static Vector3 pZ(this Vector3 v, float z) { v.z += z; return v; }
}
