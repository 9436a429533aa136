/*
 * Scrolls the renderer's main texture by adding movementVector times deltaTime to an offset each
 * frame; the default moves 0.02 UV units per second on each axis.
 */
using UnityEngine;

public class SeaAnimator : MonoBehaviour
{
	public Vector2 movementVector = new Vector2(0.02f, 0.02f);
	private Vector2 actualOffset = Vector2.zero;

	void Start()
	{

	}

	void Update()
	{
		this.actualOffset.x += this.movementVector.x * Time.deltaTime;
		this.actualOffset.y += this.movementVector.y * Time.deltaTime;
		GetComponent<Renderer>().material.mainTextureOffset = this.actualOffset;
	}
}
