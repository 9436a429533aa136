// Small helpers for the scene builders: named objects, components with their inspector values,
// prefabs, on-screen buttons, UI buttons with listeners and text boards.
using System;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>A named object under parent (or at the root) at a local position.</summary>
		public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
		{
			GameObject go = new GameObject(name);
			if (parent != null) { go.transform.SetParent(parent, false); }
			go.transform.localPosition = position;
			return go;
		}

		/// <summary>Adds a component and sets its inspector values.</summary>
		public static T Add<T>(GameObject go, Action<T> init = null) where T : Component
		{
			T c = go.AddComponent<T>();
			init?.Invoke(c);
			return c;
		}

		/// <summary>A prefab: built like any object, kept out of the scene until instantiated.</summary>
		public static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

		/// <summary>An on-screen button or axis that forwards to CrossPlatformInputManager under name.</summary>
		public static ButtonHandler VirtualButton(string name, Transform parent, GameObject obj = null)
		{
			return Add<ButtonHandler>(Obj(name, parent), b => { b.Name = name; b.obj = obj; });
		}

		/// <summary>A UI button whose click calls the listener, as a scene's OnClick list would.</summary>
		public static Button UIButton(string name, Transform parent, UnityAction listener)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) { go.transform.SetParent(parent, false); }
			Add<Image>(go);
			Button b = Add<Button>(go);
			if (listener != null) { b.onClick.AddListener(listener); }
			return b;
		}

		/// <summary>
		/// A trigger-only box on the Ignore Raycast layer (2), as in the game's project: shots pass
		/// it, and the layer settings (Host.Boot) keep it from meeting another box of that layer.
		/// </summary>
		public static BoxCollider TriggerBox(GameObject go, Vector3 size, Vector3 center = default(Vector3))
		{
			go.layer = 2;
			return Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = size; b.center = center; });
		}

		public static CartoonScoreBoard2D Board(string name, Transform parent, string text = "")
		{
			return Add<CartoonScoreBoard2D>(Obj(name, parent), b => b.text = text);
		}

		public static Text UIText(string name, Transform parent, string text = "")
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) { go.transform.SetParent(parent, false); }
			return Add<Text>(go, t => t.text = text);
		}
	}
}
