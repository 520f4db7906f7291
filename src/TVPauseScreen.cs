using UnityEngine;

/// <summary>
/// The Android TV pause: resume, or back to the main menu.
/// </summary>
public class TVPauseScreen : TVScreen
{
	public dfRichTextLabel _HeaderLabel;
	public dfButton _ResumeButton;
	public dfButton _MenuButton;

	public void Init()
	{
		buttons = new dfButton[] { _ResumeButton, _MenuButton };

		Bind(_ResumeButton, () => GUIManager.Instance.ResumeGame());
		Bind(_MenuButton, ShowMainMenu);
	}
}
