using UnityEngine;

/// <summary>
/// Quiz type.
/// </summary>
public enum QUIZ_TYPE
{
    /// <summary>
    /// COUNT is the number of quiz types, not a type itself.
    /// </summary>
    FOURSELECT,
    TRUE_OR_FALSE,
    SORT,
    INPUT,
    COUNT
}
