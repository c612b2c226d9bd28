using UnityEngine;

/// <summary>
/// Quizgenre.
/// </summary>
public enum QUIZGENRE
{
    /// <summary>
    /// Quiz subject area.
    /// </summary>
    BONE = 0,
    MUSCLE,
    BLOODVESSEL,
}
