/*
 * Three ButtonFx values, NO, ALPHA and SCALE, implicitly numbered 0 to 2.
 */
using UnityEngine;

public enum ButtonFx
{
	NO,
	ALPHA,
	SCALE
}
