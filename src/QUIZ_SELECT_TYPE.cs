/*
 * Enumerates nine quiz selection variants, grouped under ONE, TWO and FOUR.
 */
using UnityEngine;

public enum QUIZ_SELECT_TYPE
{
    ONE,
    ONE_2,
    ONE_3,
    ONE_4,
    TWO,
    FOUR,
    FOUR_2,
    FOUR_3,
    FOUR_4
}
