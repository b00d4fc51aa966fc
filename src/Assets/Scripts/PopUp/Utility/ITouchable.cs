/*
 * Contract for a touch receiver: priority, force flag and a touch callback.
 */
using UnityEngine;

namespace PelbeLor
{
	public interface ITouchable
	{
		bool NotifyTouch(TouchPhase phase, Vector3 pos);

		bool IsForce();

		int GetPriority();

		void SetPriority(int priority);

		void SetCallbackFunction(TouchCallbackFunction callback);
	}
}
