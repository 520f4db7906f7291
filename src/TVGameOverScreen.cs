using UnityEngine;

/// <summary>
/// The Android TV game over: retry, a new tunnel (classic only) and the main menu.
/// </summary>
public class TVGameOverScreen : TVScreen
{
	public dfRichTextLabel _HeaderLabel;
	public dfRichTextLabel _BestLabel;
	public dfRichTextLabel _NewBestLabel;
	public dfRichTextLabel _LastLabel;
	public dfButton _RetryButton;
	public dfButton _RegenerateButton;
	public dfButton _MenuButton;

	public void Init()
	{
		buttons = new dfButton[] { _RetryButton, _RegenerateButton, _MenuButton };

		Bind(_RetryButton, () => GUIManager.Instance.RestartLevel());
		Bind(_RegenerateButton, () => GUIManager.Instance.RegenerateAndRestartLevel());
		Bind(_MenuButton, ShowMainMenu);
	}

	/// <summary>
	/// A hidden regenerate button takes no focus.
	/// </summary>
	public void SetRegenerate(bool enabled)
	{
		_RegenerateButton.IsVisible = enabled;
	}
}
