// Stand-in for the GUI library (the df* controls): controls that show, hide and report whether
// they are visible, keep their text and position, take a click from the host or a TV screen, and
// hold the focus for the TV screens. Nothing is drawn.
using System;
using UnityEngine;

public class dfControl : MonoBehaviour
{
	private bool visible = true;
	private static dfControl focused;

	/// <summary>Raised when the control is clicked.</summary>
	public event Action Click;

	public Vector3 Position;

	/// <summary>Its own flag, its object active and its parent control visible.</summary>
	public bool IsVisible
	{
		get
		{
			if (!visible || !gameObject.activeInHierarchy)
			{
				return false;
			}
			Transform parent = transform.parent;
			dfControl parentControl = parent != null ? parent.GetComponent<dfControl>() : null;
			return parentControl == null || parentControl.IsVisible;
		}
		set { visible = value; }
	}

	public bool HasFocus { get { return focused == this; } }

	public void Show() { IsVisible = true; }
	public void Hide() { IsVisible = false; }
	public void Focus() { focused = this; }

	public void DoClick()
	{
		if (Click != null)
		{
			Click();
		}
	}
}

public class dfPanel : dfControl { }

public class dfButton : dfControl
{
	public string Text = string.Empty;
	public string BackgroundSprite = string.Empty;
}

public class dfLabel : dfControl
{
	public string Text = string.Empty;
}

public class dfRichTextLabel : dfControl
{
	public string Text = string.Empty;
}

public class dfGUIManager : MonoBehaviour
{
	public int FixedHeight = 640;
}
