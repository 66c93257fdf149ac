// Stand-in for the Unity engine's player loop: the host surface that example/ and tests/ drive.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string clickedButton;

		public static bool Busy => coroutines.Exists(c => !c.done);

		/// <summary>
		/// One frame of 1/60 s: Start where due, Update, the coroutines whose wait is over, OnGUI.
		/// </summary>
		public static void Frame()
		{
			Time.now += Time.deltaTime;
			Broadcast("Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.Ready)
				{
					coroutine.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
			Broadcast("OnGUI");
			clickedButton = null;
		}

		// Runs at least one frame, then until no coroutine waits or the cap is reached.
		public static void RunUntilIdle(int maxFrames = 600)
		{
			do
			{
				Frame();
			}
			while (Busy && --maxFrames > 0);
		}

		// GUI.Button with this text is true in the next OnGUI pass.
		public static void Click(string buttonText)
		{
			clickedButton = buttonText;
		}

		public static void Pause(bool isPause)
		{
			Broadcast("OnApplicationPause", isPause);
		}

		// The engine writes PlayerPrefs when the application quits.
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				foreach (Component component in gameObject.components.ToArray())
				{
					if (component is MonoBehaviour behaviour && gameObject.activeInHierarchy)
					{
						if (!behaviour.started)
						{
							behaviour.started = true;
							behaviour.Send("Start");
						}
						behaviour.Send(message, args);
					}
				}
			}
		}

		internal static void StopInactive()
		{
			coroutines.ForEach(c => c.done |= !c.owner.gameObject.activeInHierarchy);
		}
	}
}
