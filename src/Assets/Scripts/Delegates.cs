/*
 * Callback signatures: none, one flag, or a touch phase with position.
 */
using UnityEngine;

namespace PelbeLor
{
	public delegate void VoidCallback();

	public delegate void BoolCallback(bool value);

	public delegate void TouchCallbackFunction(TouchPhase phase, Vector3 pos);
}
