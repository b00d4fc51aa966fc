// Stand-in for NGUI (the UI framework): the widgets' state that the scripts set and read; nothing is drawn.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

// The click is the handler that the scene wires to the button.
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Action onClick;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

public abstract class UITweener : MonoBehaviour
{
	public abstract void Toggle();
}

// Plays at once: Toggle moves to the other end.
public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public override void Toggle()
	{
		transform.localPosition = transform.localPosition == to ? from : to;
	}
}

public class UI2DSprite : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha = 1;
	public Sprite sprite2D;

	public void MakePixelPerfect()
	{
	}
}

public class UICamera : MonoBehaviour
{
	// No widget has a shape here, so no touch lands on one.
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		return false;
	}
}
