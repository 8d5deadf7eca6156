using UnityEngine;

public static class Extensions
{
    public static bool NotNull(this object obj)
    {
        return obj != null;
    }

    public static Vector2 ToVector2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    public static void SetLocalPos2D(this Transform transform, Vector2 position)
    {
        transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
    }
}
