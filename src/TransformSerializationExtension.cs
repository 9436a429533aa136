using UnityEngine;

//Use this class to save and load the transform component of gameobjects

public class StoreTransform 
{
	/// <summary>
	/// The target transform is kept so the snapshot can be written back to the same object.
	/// </summary>
	public Transform transform;
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localScale;
}

public static class TransformSerializationExtension
{
	/// <summary>
	/// Captures the local position and rotation, which are relative to the parent.
	/// </summary>
	public static StoreTransform SaveLocal(this Transform aTransform)
	{
		//only position, rotation and localScale will be saved and loaded
		StoreTransform storeTransform = new StoreTransform();
		storeTransform.transform = aTransform;
		storeTransform.position = aTransform.localPosition;
		storeTransform.rotation = aTransform.localRotation;
		storeTransform.localScale = aTransform.localScale;
		
		return storeTransform;
	}
	
	/// <summary>
	/// Captures the world position and rotation; only the scale is local.
	/// </summary>
	public static StoreTransform SaveWorld(this Transform aTransform)
	{
		//only position, rotation and localScale will be saved and loaded
		StoreTransform storeTransform = new StoreTransform();
		storeTransform.transform = aTransform;
		storeTransform.position = aTransform.position;
		storeTransform.rotation = aTransform.rotation;
		storeTransform.localScale = aTransform.localScale;
		
		return storeTransform;
	}
	
	public static void LoadLocal(this Transform aTransform, StoreTransform aData)
	{
		aTransform.localPosition = aData.position;
		aTransform.localRotation = aData.rotation;
		aTransform.localScale = aData.localScale;		
	}
	
	/// <summary>
	/// Writing the world position and rotation undoes any movement of the parents made after the
	/// snapshot.
	/// </summary>
	public static void LoadWorld(this Transform aTransform, StoreTransform aData)
	{
		aTransform.position = aData.position;
		aTransform.rotation = aData.rotation;
		aTransform.localScale = aData.localScale;		
	}
}
