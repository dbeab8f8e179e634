/*
 * Three-valued scout mode; None comes first, so it is the default value.
 */
using UnityEngine;

public enum ExpeditionScoutTimesType
{
	None,
	Single,
	Repeat
}
