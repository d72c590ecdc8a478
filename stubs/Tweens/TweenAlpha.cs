// Stand-in for the tween kit's TweenAlpha (the kit is absent here): fades the alpha of the CanvasGroup on its object, or else of its Graphic, from `from` to `to`.
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : TweenBase
{
	public float from = 1.0f;
	public float to = 0.0f;

	protected override void Apply(float factor)
	{
		var alpha = from + (to - from) * factor;

		var group = GetComponent<CanvasGroup>();
		if (group != null)
		{
			group.alpha = alpha;
			return;
		}

		var graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			var color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
