// Stand-in for the iTween plug-in: each tween leaves the object where the tween ends, at once.
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInOutCirc, easeOutBounce, bounce, spring, punch }

	public static class Defaults
	{
		public static EaseType easeType = EaseType.easeOutQuad;
	}

	/// <summary>Grows or shrinks from the given scale back to the current one, so the scale ends as it was.</summary>
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { target.transform.localScale = scale; }

	public static void MoveAdd(GameObject target, Vector3 amount, float time) { target.transform.localPosition += amount; }

	public static void MoveTo(GameObject target, Vector3 position, float time) { target.transform.position = position; }
}
