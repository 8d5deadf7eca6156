/*
 * Mutable index stepped by one either way or reset to zero; nothing here bounds it.
 */
using UnityEngine;

public struct ArrayPosition
{
    public int current;

    public void GoToNext()
    {
        current += 1;
    }

    public void GoToPrevious()
    {
        current -= 1;
    }

    public void GoToZero()
    {
        current = 0;
    }
}
