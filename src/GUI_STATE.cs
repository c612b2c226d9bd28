using UnityEngine;

/// <summary>
/// Gui state.
/// </summary>
public enum GUI_STATE
{
    /// <summary>
    /// IN and OUT are the pop-up transitions, and ON is fully shown.
    /// </summary>
    IN,
    ON,
    OUT,
    EXTRA
}
