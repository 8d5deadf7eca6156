using UnityEngine;
using System;

public class TurnTableTemplate : EntityTemplateBase
{
    //types of rotational movement
    public enum MovementType
    {
        /// <summary>
        /// After the last movement it goes back to the first.
        /// </summary>
        CYCLE, //back to start each time
        /// <summary>
        /// Plays the movements forward, then the same list in reverse with the angles swapped.
        /// </summary>
        SWING //there and back again
    }

    //types of rotational table
    public enum TableType
    {
        TUNNEL, //four block wide track/tunnel that turns at the centre. terminates on each end with a standard block
        QUARTER, //turning corner. first quarter is not turning
        SEMI, //a turning tee section of track
    }

    [Header("Movement Pattern")]
    public MovementType m_moveType;

    [Header("Turn Table Type")]
    public TableType m_tableType;

    [Header("Rotational Movements")]
    public TurnerMovement[] m_movements;
}
