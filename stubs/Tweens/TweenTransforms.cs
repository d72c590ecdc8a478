// Stand-in for the tween kit's TweenTransforms (the kit is absent here): moves its own transform's local position, rotation (Euler angles) and/or scale from the start to the end values.
using UnityEngine;

public class TweenTransforms : TweenBase
{
	public bool tweenPosition;
	public Vector3 fromPosition;
	public Vector3 toPosition;

	public bool tweenRotation;
	public Vector3 fromRotation;
	public Vector3 toRotation;

	public bool tweenScale;
	public Vector3 fromScale = Vector3.one;
	public Vector3 toScale = Vector3.one;

	protected override void Apply(float factor)
	{
		if (tweenPosition)
		{
			transform.localPosition = fromPosition + (toPosition - fromPosition) * factor;
		}

		if (tweenRotation)
		{
			transform.localRotation = Quaternion.Euler(fromRotation + (toRotation - fromRotation) * factor);
		}

		if (tweenScale)
		{
			transform.localScale = fromScale + (toScale - fromScale) * factor;
		}
	}
}
