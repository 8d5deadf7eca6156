/*
 * Small stateless helpers for null tests, 2D vectors and z-only transform changes, float and int
 * clamping, wrapping a value into a range, and parsing a hex colour.
 */
using System;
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
        // Keeps the current local z, so only x and y move.
        transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
    }

    public static void SetAbsoluteRotZ(this Transform transform, float angle)
    {
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    public static void SetLocalRotZ(this Transform transform, float angle)
    {
        transform.localRotation = Quaternion.Euler(0f, 0f, angle);
    }

    public static float Abs(this float value)
    {
        return Math.Abs(value);
    }

    public static float ClampToCeiling(this float value, float ceiling)
    {
        return value > ceiling ? ceiling : value;
    }

    public static float ClampToFloor(this float value, float floor)
    {
        return value < floor ? floor : value;
    }

    /// <summary>
    /// Wraps the value into [min, max): with 0 and 360, -270 gives 90 and 800 gives 80.
    /// </summary>
    public static float Wrap(this float value, float min, float max)
    {
        float range = max - min;
        // Floor rather than truncation lets negatives wrap upward: with 0 and 360, -270/360 floors
        // to -1, giving -270 + 360 = 90; equal min and max give NaN.
        return value - range * (float)Math.Floor((value - min) / range);
    }

    public static bool IsNull(this object obj)
    {
        return obj == null;
    }

    public static int ClampToCeiling(this int value, int ceiling)
    {
        return value > ceiling ? ceiling : value;
    }

    /// <summary>
    /// "489049" gives the colour with red 0x48, green 0x90 and blue 0x49.
    /// </summary>
    public static Color HexToColor(this string hex)
    {
        // Base 16 parsing throws FormatException on any non-hex character, a leading # included.
        int rgb = Convert.ToInt32(hex, 16);
        // Only the low 24 bits are read, so leading alpha digits are dropped and alpha is always
        // 1.
        return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
    }
}
