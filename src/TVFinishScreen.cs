using UnityEngine;

/// <summary>
/// The Android TV finish: the next level, or the main menu.
/// </summary>
public class TVFinishScreen : TVScreen
{
	public dfRichTextLabel _HeaderLabel;
	public dfRichTextLabel _CongratzLabel;
	public dfButton _NextButton;
	public dfButton _MenuButton;

	public void Init()
	{
		buttons = new dfButton[] { _NextButton, _MenuButton };

		Bind(_NextButton, () => GUIManager.Instance.PlayNextLevel());
		Bind(_MenuButton, ShowMainMenu);
	}
}
