using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the Android TV screens share: a remote's up and down (the Vertical axis and the D-pad axes
/// that Player also reads) move the focus among the visible buttons, and Fire1 presses the focused
/// one. Fire2 (back) is GUIManager's.
/// </summary>
public class TVScreen : MonoBehaviour
{
	public dfPanel _Panel;

	protected dfButton[] buttons = new dfButton[0];

	/// <summary>
	/// The frame the screen was shown in; the press that showed it is not taken again.
	/// </summary>
	protected int activatedFrame = -1;

	private int lastDirection;

	public void Activate()
	{
		activatedFrame = Time.frameCount;
		lastDirection = 0;

		foreach (dfButton button in buttons)
		{
			if (button.IsVisible)
			{
				button.Focus();
				break;
			}
		}
	}

	protected bool IsActive()
	{
		return GUIManager.Instance.getCurrentScreen() == _Panel && Time.frameCount != activatedFrame;
	}

	protected void Bind(dfButton button, System.Action action)
	{
		button.Click += () =>
		{
			AudioManager.Instance.Click();
			action();
		};
	}

	protected void ShowMainMenu()
	{
		AudioManager.Instance.EnterMainMenu();
		GUIManager.Instance.ShowTVMainMenu();
	}

	void Update()
	{
		if (!IsActive())
		{
			return;
		}

		float axisAmplitude = 0.4f;
		int direction = 0;
		if (Input.GetAxis("Vertical") > axisAmplitude || Input.GetAxis("Axis6") < -axisAmplitude || Input.GetAxis("Axis4") < -axisAmplitude)
		{
			direction = -1;
		}
		else if (Input.GetAxis("Vertical") < -axisAmplitude || Input.GetAxis("Axis6") > axisAmplitude || Input.GetAxis("Axis4") > axisAmplitude)
		{
			direction = 1;
		}

		// a held direction moves the focus once
		if (direction != 0 && direction != lastDirection)
		{
			MoveFocus(direction);
		}
		lastDirection = direction;

		if (Input.GetButtonDown("Fire1"))
		{
			foreach (dfButton button in buttons)
			{
				if (button.HasFocus && button.IsVisible)
				{
					button.DoClick();
					break;
				}
			}
		}
	}

	private void MoveFocus(int direction)
	{
		List<dfButton> visibleButtons = new List<dfButton>();
		foreach (dfButton button in buttons)
		{
			if (button.IsVisible)
			{
				visibleButtons.Add(button);
			}
		}

		if (visibleButtons.Count == 0)
		{
			return;
		}

		int index = visibleButtons.FindIndex(button => button.HasFocus) + direction;
		index = Mathf.FloorToInt(Mathf.Clamp(index, 0, visibleButtons.Count - 1));
		visibleButtons[index].Focus();
	}
}
