/*
 * An image of the HUD and menus. RestartScaleAnimation makes it pop in: its scale grows from 0 to
 * 1.2 times its own in the first 70% of scaleAnimationTime and settles back to its own by the end.
 * Its fading (0..1, starting at 1) is the alpha of the image colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solvedor
{
	[RequireComponent(typeof(Image))]
	public class CartoonImage2D : MonoBehaviour
	{
		public float scaleAnimationTime = 0.3f;

		private Vector3 baseScale = Vector3.one;
		private bool baseScaleTaken = false;
		/// <summary>
		/// Seconds into the pop-in, negative when none is running.
		/// </summary>
		private float scaleAnimationCounter = -1;
		private float fading = 1;

		public Image GetImageComponent()
		{
			return GetComponent<Image>();
		}

		/// <summary>
		/// May be called while the object is still inactive, so the own scale is taken here the
		/// first time, before the animation changes it.
		/// </summary>
		public void RestartScaleAnimation()
		{
			if (!this.baseScaleTaken)
			{
				this.baseScale = this.transform.localScale;
				this.baseScaleTaken = true;
			}
			this.scaleAnimationCounter = 0;
			this.transform.localScale = Vector3.zero;
		}

		void Update()
		{
			if (this.scaleAnimationCounter >= 0)
			{
				this.scaleAnimationCounter += Time.deltaTime;
				float p = this.scaleAnimationCounter / this.scaleAnimationTime;
				if (p >= 1)
				{
					this.transform.localScale = this.baseScale;
					this.scaleAnimationCounter = -1;
				}
				else if (p < 0.7f)
				{
					this.transform.localScale = (1.2f * p / 0.7f) * this.baseScale;
				}
				else
				{
					this.transform.localScale = Mathf.Lerp(1.2f, 1, (p - 0.7f) / 0.3f) * this.baseScale;
				}
			}
		}

		public float GetFading()
		{
			return this.fading;
		}

		public void SetFading(float f)
		{
			this.fading = Mathf.Clamp01(f);
			Image image = GetImageComponent();
			Color c = image.color;
			c.a = this.fading;
			image.color = c;
		}

		public void DecreaseFading(float d)
		{
			SetFading(this.fading - d);
		}
	}
}
