// Stand-in for the Unity engine: UI holders (Text, Image, RawImage, Button and its click event).
// They keep what the scripts set; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// Listeners added at run time are not copied by Instantiate, as in Unity.
	public class UnityEvent : ICloneable
	{
		private List<UnityAction> listeners = new List<UnityAction>();

		object ICloneable.Clone()
		{
			UnityEvent copy = (UnityEvent)this.MemberwiseClone();
			copy.listeners = new List<UnityAction>();
			return copy;
		}

		public void AddListener(UnityAction call) { this.listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in this.listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
