using System;
using UnityEngine;

/// <summary>
/// One timed, eased turn of the table; angles are in degrees and wrapped into 0..360 before use.
/// </summary>
[System.Serializable]
public class TurnerMovement
{
    public enum Direction
    {
        direct,
        clockwise,
        antiClockwise
    }

    public float startAngle; //the angle that it starts at
    public float endAngle; //the angle that the turner will end its tween at
    public float moveTime;
    public LeanTweenType tweenType;
    public Direction direction;
    public float waitTime; //the amount of time that it waits before starting its next movement
}
