using UnityEngine;

/// <summary>
/// Musicstate.
/// </summary>
public enum MUSICSTATE
{
    /// <summary>
    /// Indicates the current playback state of the music.
    /// </summary>
    STOP,
    PLAYING,
    CHANGING,
    SEOFF
}
