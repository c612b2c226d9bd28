/*
 * Answer outcomes; the tournament quiz reports FIRST to LAST or FALSE.
 */
using UnityEngine;

public enum ANSWER_TYPE
{
	NOT_JOIN,
	JOIN,
	FIRST,
	SECOND,
	THIRD,
	LAST,
	TRUE,
	FALSE
}
