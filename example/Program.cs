/*
 * Drives the built scene as a text-mode host. Main loads prefs, fixes a 1136 by 640 screen, builds
 * the scene, runs one frame and prints the first description. Each later input line becomes input
 * changes followed by frames through Run. Describe then prints the current screen, each visible
 * panel with its labels and buttons, and in play the score and camera roll. The loop ends at end
 * of input, on a quit line or on an engine quit request; a failing command prints its message and
 * the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Prime31;
using UnityEngine;

/// <summary>
/// The host: the engine's part of the program. It builds the scene, then reads commands from
/// standard input, one a line, runs them and prints what the screen shows after each.
/// </summary>
public class Host
{
	public GameScene scene;

	public static int Main(string[] args)
	{
		// A --prefs given as the last argument, with nothing after it, falls back to the default
		// file name.
		bool tv = Array.IndexOf(args, "--tv") >= 0;
		int prefs = Array.IndexOf(args, "--prefs");
		PlayerPrefs.Load(prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "octagon-prefs.txt");
		Screen.width = 1136;
		Screen.height = 640;
		Screen.dpi = 326f;

		Host host = new Host();
		host.scene = GameScene.Build(tv);
		Engine.Frame();
		Console.WriteLine(host.Describe());
		string line;
		// QuitRequested is checked before reading, so a quit raised by the last command ends the
		// loop without waiting for another line.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
			{
				break;
			}
			// A failing command, such as a bad number or a missing argument, may already have run
			// some of its frames; the state stays as it is and the next line goes on from there.
			try
			{
				host.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			if (!Engine.QuitRequested)
			{
				Console.WriteLine(host.Describe());
			}
		}
		return 0;
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
		}
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one command.</summary>
	public void Run(string line)
	{
		// Arguments are split on spaces with empty entries dropped, so repeated spaces are
		// harmless, but tabs are not separators.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "frames":
				Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			// The release is set after the single frame, so it is first seen on the next frame any
			// later command runs.
			case "press":
				Input.SetButton(words[1], true);
				Frames(1);
				Input.SetButton(words[1], false);
				break;
			case "hold":
			case "release":
				Input.SetButton(words[1], words[0] == "hold");
				Frames(1);
				break;
			case "axis":
				Input.SetAxis(words[1], Number(words[2]));
				Frames(1);
				break;
			case "tap":
				// A tap is a one-step swipe: the move loop does not run when steps is 1, so its
				// division by steps - 1 never meets zero.
				Swipe(Number(words[1]), Number(words[2]), Number(words[1]), Number(words[2]), 1);
				break;
			case "swipe":
				Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), 5);
				break;
			case "drag":
				// On the 1136 by 640 screen, drag 100 goes from (568, 320) to (568, 420).
				Swipe(Screen.width / 2f, Screen.height / 2f, Screen.width / 2f, Screen.height / 2f + Number(words[1]), 5);
				break;
			case "click":
				Button(words[1]).DoClick();
				break;
			case "answer":
				// Everything after the first seven characters of the trimmed line is the answer,
				// so it may contain spaces.
				EtceteraAndroidManager.AnswerAlert(line.Trim().Substring(7));
				break;
			case "cancel":
				EtceteraAndroidManager.CancelAlert();
				break;
			case "pause":
			case "resume":
				Engine.ApplicationPause(words[0] == "pause");
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
	}

	/// <summary>Presses mouse button 0 at the first point, moves to the second over some frames, releases.</summary>
	private static void Swipe(float x1, float y1, float x2, float y2, int steps)
	{
		// With steps = 5 the pointer moves 1/4, 2/4, 3/4 and 4/4 of the way, one frame each, so it
		// ends on the second point before the release frame.
		Input.mousePosition = new Vector3(x1, y1, 0f);
		Input.SetButton("mouse0", true);
		Frames(1);
		for (int i = 1; i < steps; i++)
		{
			Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / (steps - 1), y1 + (y2 - y1) * i / (steps - 1), 0f);
			Frames(1);
		}
		Input.SetButton("mouse0", false);
		Frames(1);
	}

	/// <summary>The visible button bound to the GUIManager method of that name.</summary>
	public dfButton Button(string method)
	{
		// The first visible match in registration order wins, so a method shared by several
		// screens resolves to the copy now shown.
		foreach (KeyValuePair<string, dfButton> pair in scene.buttons)
		{
			if (pair.Key == method && pair.Value.IsVisible)
			{
				return pair.Value;
			}
		}
		throw new ArgumentException("no visible button for " + method);
	}

	/// <summary>The current screen, every visible panel with its labels and buttons, the score and the view's roll in play, and an open alert.</summary>
	public string Describe()
	{
		StringBuilder text = new StringBuilder();
		dfPanel current = scene.gui.getCurrentScreen();
		text.AppendLine("screen: " + current.name);
		foreach (Transform panel in scene.uiRoot.transform.Children())
		{
			dfControl control = panel.GetComponent<dfControl>();
			if (control != null && control.IsVisible)
			{
				text.AppendLine("  [" + panel.name + "]");
				DescribeControls(panel, text);
			}
		}
		if (current == scene.gui.gameScreen)
		{
			StringBuilder score = new StringBuilder();
			foreach (TextMesh digit in scene.scoreTexts)
			{
				// Hidden digits and separators are left out, so the score shows only the glyphs on
				// screen.
				if (digit.gameObject.activeInHierarchy && digit.renderer.enabled)
				{
					score.Append(digit.text);
				}
			}
			Vector3 up = scene.camera.transform.up;
			// Roll is measured counter-clockwise from world up: up = (-1, 0) gives 90 degrees.
			// Adding 360 and taking the remainder maps it into 0 to 360, and the last % 360 turns
			// a value rounded up to 360 into 0.
			float roll = Mathf.Atan2(-up.x, up.y) * Mathf.Rad2Deg;
			text.AppendLine("  score: " + score + "   roll: " + Math.Round((roll + 360f) % 360f) % 360);
		}
		if (EtceteraAndroid.OpenAlert != null)
		{
			text.AppendLine("  alert: " + string.Join(" | ", EtceteraAndroid.OpenAlert));
		}
		return text.ToString().TrimEnd();
	}

	private void DescribeControls(Transform parent, StringBuilder text)
	{
		List<string> buttons = new List<string>();
		foreach (Transform child in parent.Children())
		{
			dfControl control = child.GetComponent<dfControl>();
			if (control == null || !control.IsVisible)
			{
				continue;
			}
			dfButton button = control as dfButton;
			if (control is dfRichTextLabel || control is dfLabel)
			{
				string label = control is dfLabel ? ((dfLabel)control).Text : ((dfRichTextLabel)control).Text;
				if (label.Length > 0)
				{
					text.AppendLine("    " + child.name + ": " + label);
				}
			}
			else if (button != null)
			{
				// Buttons not made through Bind, such as those of the TV screens, get a default
				// pair whose null Key falls back to the button text.
				string method = scene.buttons.Find(pair => pair.Value == button).Key;
				string name = method == null ? button.Text : (method == button.Text ? method : method + " \"" + button.Text + "\"");
				// A leading star marks the focused button, and a non-empty background sprite
				// follows in brackets.
				buttons.Add((button.HasFocus ? "*" : string.Empty) + name + (button.BackgroundSprite.Length > 0 ? " (" + button.BackgroundSprite + ")" : string.Empty));
			}
			else
			{
				text.AppendLine("    " + child.name);
			}
			DescribeControls(child, text);
		}
		if (buttons.Count > 0)
		{
			text.AppendLine("    buttons: " + string.Join(", ", buttons));
		}
	}
}

public static class TransformChildren
{
	public static IEnumerable<Transform> Children(this Transform transform)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			yield return transform.GetChild(i);
		}
	}
}
