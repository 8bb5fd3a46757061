/*
 * Defines the global event identifiers, which currently hold only ChangeHp.
 */
using UnityEngine;

public enum GlobalEvents
{
    /// <summary>
    /// Starts at 1, so a default value of 0 names no event.
    /// </summary>
    ChangeHp = 1,
}
