/*
 * A text board of the HUD and menus: holds the text and colour the scripts give it.
 */
using UnityEngine;

namespace Solvedor
{
	public class CartoonScoreBoard2D : MonoBehaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;

		public void SetText(string t)
		{
			this.text = t;
		}

		public void SetColor(Color c)
		{
			this.color = c;
		}
	}
}
