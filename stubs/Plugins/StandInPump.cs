// Stand-in for the plug-ins' native callbacks: the queue that delivers their answers a frame or more later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PluginStandIns
{
	// A hidden object kept across scenes; its Update runs the queued answers whose frame has come.
	public class StandInPump : MonoBehaviour
	{
		private static StandInPump instance;

		private readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		// Queues an answer for a later frame (never the current one).
		internal static void Later(Action callback, int frames = 1)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("PluginStandInPump");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<StandInPump>();
			}
			instance.pending.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), callback));
		}

		void Update()
		{
			List<KeyValuePair<int, Action>> due = this.pending.FindAll(p => p.Key <= Time.frameCount);
			this.pending.RemoveAll(p => p.Key <= Time.frameCount);
			foreach (KeyValuePair<int, Action> p in due)
			{
				p.Value();
			}
		}
	}
}
