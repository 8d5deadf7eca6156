/*
 * Sets Game.Player on Start; on destroy clears it only while it still refers to this one.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Vector2 Position
    {
        get { return transform.position.ToVector2(); }
    }

    void Start()
    {
        Game.Player = this;
    }

    void OnDestroy()
    {
        if (Game.Player == this)
        {
            Game.Player = null;
        }
    }
}
