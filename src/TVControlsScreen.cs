using UnityEngine;

/// <summary>
/// The Android TV controls help; Fire1 or Fire2 goes back to the settings.
/// </summary>
public class TVControlsScreen : TVScreen
{
	void Update()
	{
		if (IsActive() && (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2")))
		{
			AudioManager.Instance.Click();
			GUIManager.Instance.ShowTVSettings();
		}
	}
}
