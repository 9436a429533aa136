/*
 * Routes camera_A's output into a 1024×512 render texture with a 16-bit depth buffer, shows it in
 * this object's RawImage and parks camera_B at TOO_FAR_POSITION.
 */
using UnityEngine;
using MISANOR.OneClickCarCreator;
using UnityEngine.UI;

namespace Solvedor
{
	public class RTTManager : MonoBehaviour
	{
		public Camera camera_A = null;
		public Camera camera_B = null;
		
		private float counter;

		RenderTexture rtt;
		RawImage image;
		
		public void Start ()
		{
			this.image = gameObject.GetComponent<RawImage>();
			
			rtt = new RenderTexture(1024, 512, 16, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
			rtt.name = "OwnRTT";
			
			this.image.enabled = false;
		}
		
		public void Update ()
		{
			// The counter is set to 0 and then decremented, so this branch runs again on every
			// frame and reapplies the texture and the camera placement.
			if (this.counter <= 0)
			{
				this.counter = 0;
				if (this.camera_A != null)
				{
					this.camera_A.targetTexture = rtt;
				}
				
				if (this.camera_B != null)
				{
					this.camera_B.transform.position = BasicDefines.TOO_FAR_POSITION;
				}
				
				this.image.enabled = true;
				// Update the UI texture so as to show the output from the camera
				this.image.texture = rtt;
			}
			this.counter -= Time.deltaTime;
		}
	}
}
