using UnityEngine;

/// <summary>
/// The Android TV main menu: play classic, play endless (the TV build counts as premium) and the
/// settings.
/// </summary>
public class TVMainMenuScreen : TVScreen
{
	public dfButton _ClassicButton;
	public dfButton _EndlessButton;
	public dfButton _SettingsButton;

	public void Init()
	{
		buttons = new dfButton[] { _ClassicButton, _EndlessButton, _SettingsButton };

		Bind(_ClassicButton, () => Play(false));
		Bind(_EndlessButton, () => Play(true));
		Bind(_SettingsButton, () => GUIManager.Instance.ShowTVSettings());
	}

	private void Play(bool endless)
	{
		OctagonManager.Instance.SetEndlessMode(endless);
		GUIManager.Instance.PlayNextLevel();
	}
}
