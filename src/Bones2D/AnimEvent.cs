/*
 * Turns a Unity AnimationEvent into an EventData and raises onDragonBoneEvent with it. When
 * nothing is subscribed, no EventData is built. The int and float parameters are copied as they
 * are.
 */
using System;
using UnityEngine;

namespace Bones2D
{
	[Serializable]
	public class EventData
	{
		public string eventName;
		public string stringParam;
		public int intParam;
		public float floatParam;
		public string sound;
	}

	[DisallowMultipleComponent]
	public class AnimEvent : MonoBehaviour
	{
		public event Action<EventData> onDragonBoneEvent;

		public void OnAnimEvent(AnimationEvent evt)
		{
			if (onDragonBoneEvent != null)
			{
				var eventData = new EventData();
				if (!string.IsNullOrEmpty(evt.stringParameter) && evt.stringParameter.Length > 0)
				{
					// The string parameter is split on '$' into name, string parameter and sound.
					// For example "jump$$step" gives eventName "jump", a null stringParam because
					// that part is empty, and sound "step". An empty string parameter leaves all
					// three null.
					string[] names = evt.stringParameter.Split(new char[] { '$' });
					eventData.eventName = names[0];
					if (names.Length > 1 && !string.IsNullOrEmpty(names[1])) { eventData.stringParam = names[1]; }
					if (names.Length > 2 && !string.IsNullOrEmpty(names[2])) { eventData.sound = names[2]; }
				}
				eventData.intParam = evt.intParameter;
				eventData.floatParam = evt.floatParameter;
				onDragonBoneEvent(eventData);
			}
		}
	}
}
