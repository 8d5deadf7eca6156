/*
 * Gives the camera's world position, which level entities measure against to despawn.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public Vector3 Position
    {
        get { return transform.position; }
    }
}
