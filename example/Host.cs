// The host: does what the Unity player and the build's scene files would do. It registers the
// scene builders, loads scene 0, runs frames at a fixed frame time and plays typed commands:
// frames N, down NAME, up NAME, click NAME[#k], key K, keyup K, axis NAME VALUE, tilt X, show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class Host
	{
		static Dictionary<FieldInfo, object> initialStatics;

		/// <summary>
		/// A fresh player: forgets the last run's objects and the game's static state, points the
		/// saved data at dataPath (when given), registers the scenes, and, unless told to wait,
		/// loads scene 0.
		/// </summary>
		public static void Boot(string dataPath, bool load = true)
		{
			ResetGameStatics();
			Engine.Reset();
			if (dataPath != null) { Directory.CreateDirectory(dataPath); Application.persistentDataPath = dataPath.TrimEnd('/'); }
			Directory.CreateDirectory(Application.persistentDataPath);
			Scenes.RegisterAll();
			// The project's layer settings: trigger-only boxes (Ignore Raycast) do not meet each other.
			Physics.IgnoreLayerCollision(2, 2);
			if (load) { Engine.LoadScene(0); }
		}

		/// <summary>The game's statics back at their first values, as in a new process.</summary>
		static void ResetGameStatics()
		{
			Assembly game = typeof(SceneConnector).Assembly;
			if (initialStatics == null)
			{
				initialStatics = new Dictionary<FieldInfo, object>();
				foreach (Type t in game.GetTypes().Where(t => !t.ContainsGenericParameters))
				{
					try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); }
					catch (TypeInitializationException) { continue; }
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (!f.IsLiteral && !f.IsInitOnly) { initialStatics[f] = Copy(f.GetValue(null)); }
					}
				}
			}
			foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) { pair.Key.SetValue(null, Copy(pair.Value)); }
		}

		static object Copy(object v)
		{
			if (v is Array a) { return a.Clone(); }
			if (v is IList || v is IDictionary)
			{
				object copy = Activator.CreateInstance(v.GetType());
				if (v is IDictionary d) { foreach (DictionaryEntry e in d) { ((IDictionary)copy).Add(e.Key, e.Value); } }
				else { foreach (object e in (IList)v) { ((IList)copy).Add(e); } }
				return copy;
			}
			return v;
		}

		public static void Play(TextReader reader)
		{
			string line;
			while (!Engine.QuitRequested && (line = reader.ReadLine()) != null)
			{
				// A line that cannot be carried out is reported and skipped; the game goes on.
				try { Execute(line); }
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException) { Console.WriteLine(e.Message); }
			}
		}

		/// <summary>Runs one command line; blank lines and lines starting with # are skipped.</summary>
		public static void Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) { return; }
			string arg = w.Length > 1 ? w[1].Trim() : "";
			switch (w[0])
			{
				case "frames": Engine.Run(int.Parse(arg)); break;
				case "down": Handler(arg, true).SetDownState(); break;
				case "up": Handler(arg, false).SetUpState(); break;
				case "click": Click(arg); break;
				case "key": Input.PressKey(Key(arg)); break;
				case "keyup": Input.ReleaseKey(Key(arg)); break;
				case "axis":
					// The name may hold spaces ("Mouse X"): the value is the last word.
					int cut = arg.LastIndexOf(' ');
					CrossPlatformInputManager.SetAxis(arg.Substring(0, cut).Trim(), float.Parse(arg.Substring(cut + 1), System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "tilt":
					Input.acceleration = new Vector3(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), Input.acceleration.y, Input.acceleration.z);
					break;
				case "show": Console.Write(Show()); break;
				default: throw new ArgumentException("unknown command: " + line);
			}
		}

		static KeyCode Key(string k) { return (KeyCode)Enum.Parse(typeof(KeyCode), k, true); }

		/// <summary>
		/// The on-screen button whose Name is name: a finger goes down only on an active one on the
		/// screen, and lifts from the one it pressed even if that was hidden meanwhile.
		/// </summary>
		public static ButtonHandler Handler(string name, bool activeOnly)
		{
			ButtonHandler h = Engine.Objects.Where(g => !activeOnly || (g.activeInHierarchy && OnScreen(g))).SelectMany(g => g.GetComponents<ButtonHandler>()).FirstOrDefault(b => b.Name == name);
			if (h == null) { throw new ArgumentException("no button named " + name); }
			return h;
		}

		/// <summary>Hidden control groups are moved far away (TOO_FAR_POSITION): off the screen.</summary>
		static bool OnScreen(GameObject g) { return g.transform.position.magnitude < 50000f; }

		/// <summary>Invokes the active UI button on the object named name (name#2: the second such object).</summary>
		public static void Click(string name)
		{
			int nth = 1;
			int hash = name.LastIndexOf('#');
			if (hash > 0) { nth = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
			List<Button> buttons = Engine.Objects.Where(g => g.name == name && g.activeInHierarchy)
				.Select(g => g.GetComponent<Button>()).Where(b => b != null && b.enabled && b.interactable).ToList();
			if (buttons.Count < nth) { throw new ArgumentException("no active button " + name + "#" + nth); }
			buttons[nth - 1].onClick.Invoke();
		}

		/// <summary>The loaded scene and the text of every visible text board, UI text and text mesh.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[" + Application.loadedLevelName + "]");
			foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy))
			{
				foreach (Component c in g.GetComponents<Component>())
				{
					string text = null;
					if (c is CartoonScoreBoard2D board && board.enabled) { text = board.text; }
					else if (c is Text t && t.enabled) { text = t.text; }
					else if (c is TextMesh m) { text = m.text; }
					if (!string.IsNullOrEmpty(text) && OnScreen(g))
					{
						sb.AppendLine("  " + g.name + ": " + text.Replace("\n", " / "));
					}
				}
			}
			return sb.ToString();
		}
	}
}
