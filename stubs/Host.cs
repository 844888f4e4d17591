// Host controls of the Unity engine stand-in, kept together: what the engine and the device do
// around the game. The example (and the tests through it) build scenes, run frames and feed the
// device's input here. None of this is part of Unity's API.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Host {
		// Makes the objects of the named scene; Application.LoadLevel calls it.
		public static Action<string> SceneBuilder { set { Engine.sceneBuilder = value; } }

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Engine.Frame();
			}
		}

		public static void SetScreen(int width, int height)
		{
			Screen.w = width;
			Screen.h = height;
		}

		public static void SetAcceleration(Vector3 acceleration)
		{
			Input.accel = acceleration;
		}

		// A finger with the same id replaces its touch; the next frames see it.
		public static void Touch(int fingerId, TouchPhase phase, Vector2 position)
		{
			Input.touches.RemoveAll(t => t.id == fingerId);
			Input.touches.Add(new Touch { id = fingerId, pos = position, touchPhase = phase });
		}

		public static void SetOnline(bool online)
		{
			iPhoneSettings.reachability = online ? iPhoneNetworkReachability.ReachableViaWiFiNetwork : iPhoneNetworkReachability.NotReachable;
		}

		// Types into the last opened on-screen keyboard and closes it.
		public static void Type(string text)
		{
			if (iPhoneKeyboard.last != null)
			{
				iPhoneKeyboard.last.text = text;
				iPhoneKeyboard.last.done = true;
			}
		}

		public static iPhoneKeyboard Keyboard { get { return iPhoneKeyboard.last; } }

		public static Collision Collision(GameObject other)
		{
			return new Collision { gameObject = other };
		}

		public static IEnumerable<KeyValuePair<string, object>> Prefs { get { return PlayerPrefs.values; } }

		public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

		// A fresh device: no objects, time, input or saved values.
		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			Input.touches.Clear();
			Input.accel = Vector3.zero;
			iPhoneKeyboard.last = null;
			SetScreen(480, 320);
			SetOnline(true);
		}
	}
}
