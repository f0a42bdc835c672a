// Stand-in for the NGUI plug-in: labels, buttons whose click sends a message or toggles a panel, clipped and draggable
// panels, and the tween components that the scripts switch on and off (a fade ends at once; the others animate nothing here).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour { }

/// <summary>A click calls functionName on the target, or on its own object.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A click, while enabled, shows its tweenTarget when hidden and hides it when shown.</summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;

	void OnClick()
	{
		if (enabled && tweenTarget != null) tweenTarget.SetActive(!tweenTarget.activeSelf);
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			panel.clipRange.x -= relative.x;
			panel.clipRange.y -= relative.y;
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
}

public class UITweener : MonoBehaviour { }
public class TweenScale : UITweener { }
public class TweenPosition : UITweener { }
/// <summary>Switched on, the fade ends at once: its label takes the alpha the tween goes to.</summary>
public class TweenAlpha : UITweener
{
	public float to = 1f;

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.color.a = to;
	}
}
public class TweenRotation : UITweener { }
