/*
 * Defines the Previous and Next button kinds, with NotDefined first as the zero default.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ButtonTypes
{
	NotDefined,
	Previous,
	Next,
}
