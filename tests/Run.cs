// Test helper: a fresh run of the start in its own save folder, with script exceptions collected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class Run : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		public readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Boots the game (scene 0) unless load is false; setup runs between reset and load.</summary>
		public Run(bool load = true, Action setup = null, string folder = null)
		{
			if (folder != null) { this.Folder = folder; }
			Engine.LogWriter = null;
			Host.Boot(this.Folder, false);
			Engine.OnScriptException = e => this.Errors.Add(e);
			setup?.Invoke();
			if (load) { Engine.LoadScene(0); }
		}

		public void Do(params string[] commands) { foreach (string c in commands) { Host.Execute(c); } }
		public void Frames(int n) { Engine.Run(n); }
		public bool Logged(string part) { return Engine.LogLines.Any(l => l.Contains(part)); }
		public string Show() { return Host.Show(); }
		public void NoErrors() { Assert.True(this.Errors.Count == 0, string.Join("\n", this.Errors)); }

		/// <summary>Boots and goes from the menu to the scene with the given build index.</summary>
		public void Reach(int scene)
		{
			this.Frames(6);
			if (scene != 1) { Solvedor.SceneConnector.SCENE_CONNECTOR.GoToLevel(scene, 0); this.Frames(6); }
		}

		public void Dispose() { Engine.OnScriptException = e => Engine.LogLines.Add(e.ToString()); }
	}
}
