using UnityEngine;

/// <summary>
/// The Android TV settings: sound on or off, and the controls screen.
/// </summary>
public class TVSettingsScreen : TVScreen
{
	public dfButton _SoundButton;
	public dfButton _ControlsButton;

	public void Init()
	{
		buttons = new dfButton[] { _SoundButton, _ControlsButton };

		UpdateSoundButton();
		Bind(_SoundButton, () =>
		{
			GUIManager.Instance.ToggleSound();
			UpdateSoundButton();
		});
		Bind(_ControlsButton, () => GUIManager.Instance.ShowTVControls());
	}

	private void UpdateSoundButton()
	{
		_SoundButton.Text = AudioManager.Instance.IsSoundEnabled() ? "SOUND ON" : "SOUND OFF";
	}
}
