/*
 * Virtual buttons and axes by name. ButtonHandler and InputAxisScrollbar set them from the
 * on-screen controls and the scripts read them like Input. A button exists from its first press;
 * an axis reads 0 until it is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{
	public static class CrossPlatformInputManager
	{
		class VirtualButton
		{
			public bool pressed;
			public int pressedFrame = -10;
			public int releasedFrame = -10;
		}

		static Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool ButtonExists(string name)
		{
			return buttons.ContainsKey(name);
		}

		// A press or release is recorded with the frame number current when it happens, and
		// GetButtonDown / GetButtonUp answer true only during the next frame (frameCount one
		// higher), whether the press came between frames or during one.
		public static void SetButtonDown(string name)
		{
			VirtualButton button;
			if (!buttons.TryGetValue(name, out button))
			{
				button = new VirtualButton();
				buttons.Add(name, button);
			}
			if (!button.pressed)
			{
				button.pressed = true;
				button.pressedFrame = Time.frameCount;
			}
		}

		public static void SetButtonUp(string name)
		{
			VirtualButton button;
			if (buttons.TryGetValue(name, out button) && button.pressed)
			{
				button.pressed = false;
				button.releasedFrame = Time.frameCount;
			}
		}

		public static bool GetButton(string name)
		{
			VirtualButton button;
			return buttons.TryGetValue(name, out button) && button.pressed;
		}

		public static bool GetButtonDown(string name)
		{
			VirtualButton button;
			return buttons.TryGetValue(name, out button) && button.pressedFrame == Time.frameCount - 1;
		}

		public static bool GetButtonUp(string name)
		{
			VirtualButton button;
			return buttons.TryGetValue(name, out button) && button.releasedFrame == Time.frameCount - 1;
		}

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		public static void SetAxisPositive(string name)
		{
			SetAxis(name, 1);
		}

		public static void SetAxisNegative(string name)
		{
			SetAxis(name, -1);
		}

		public static void SetAxisZero(string name)
		{
			SetAxis(name, 0);
		}
	}
}
