using UnityEngine;

public static class VectorExtensions
{
    // The same vector on the ground plane (y = 0).
    public static Vector3 StripHeight(this Vector3 vector)
    {
        // Only y is dropped, so a vector with height comes out shorter.
        return new Vector3(vector.x, 0f, vector.z);
    }
}
