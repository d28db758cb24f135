/*
 * The contract for objects that receive named custom events with an origin point and can register
 * or unregister themselves as receivers.
 */
using UnityEngine;

public interface ICustomEventReceiver
{
	void CheckForIllegalCustomEvents();
	void ReceiveEvent(string customEventName, Vector3 originPoint);
	bool SubscribesToEvent(string customEventName);
	void RegisterReceiver();
	void UnregisterReceiver();
}
