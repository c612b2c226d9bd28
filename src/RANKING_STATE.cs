/*
 * Lists four ranking stages, declared in order from INI to END.
 */
using UnityEngine;

public enum RANKING_STATE
{
    INI,
    MONEY_PLUS,
    END_WAIT,
    END
}
