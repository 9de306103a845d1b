/*
 * Stores a transform's local position, scale and rotation and restores them later.
 * SaveTransformValues must run first, because it also caches the transform the reset uses.
 */
using UnityEngine;

public class ResetableTransform : MonoBehaviour {
		
		protected Transform mTransform;
		protected Vector3 originalPosition;
		protected Vector3 originalScale;
		protected Quaternion originalRotation;
	
		public void SaveTransformValues()
		{
			mTransform = transform;
			originalPosition = mTransform.localPosition;
			originalScale	= mTransform.localScale;
			originalRotation = mTransform.localRotation;
		}
				
		public void ResetTransformValues()
		{
			mTransform.localPosition = originalPosition;
			mTransform.localScale = originalScale;
			mTransform.localRotation = originalRotation;
		}
	
}
