using UnityEngine;

/// <summary>
/// Grid type.
/// </summary>
public enum GRID_TYPE
{
    /// <summary>
    /// Indicates what kind of board square the player landed on.
    /// </summary>
    QUIZ = 0,
    WARP,
    ITEM_GET,
    ITEM_SHOP,
    GOAL,
    GO_AHEAD,
    GO_BACK,
    NONE
}
