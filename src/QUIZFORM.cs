/*
 * Enumerates five quiz formats by name, in declaration order.
 */
using UnityEngine;

public enum QUIZFORM
{
    TWOSELECTIONSQUIZ,
    FOURSELECTIONSQUIZ,
    TOURNAMNT,
    SORTING,
    TEXTENTRY
}
