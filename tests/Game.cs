using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the host builds and runs it, with what it printed, for one test. Every start
/// begins with empty settings unless a file keeps them.
/// </summary>
public class Game
{
	public GameScene scene;
	public Host host;
	public StringWriter output = new StringWriter();

	public Game(bool androidTV = false, string prefsFile = null, Dictionary<string, float> prefs = null, bool firstLaunch = false)
	{
		PlayerPrefs.Load(prefsFile);
		if (!firstLaunch)
		{
			PlayerPrefs.SetInt("firstTimeLaunched", 1);
		}
		if (prefs != null)
		{
			foreach (KeyValuePair<string, float> pair in prefs)
			{
				if (pair.Key == "lastLevelCutTime" || pair.Key == "longestTime")
				{
					PlayerPrefs.SetFloat(pair.Key, pair.Value);
				}
				else
				{
					PlayerPrefs.SetInt(pair.Key, (int)pair.Value);
				}
			}
		}
		Start(androidTV);
	}

	/// <summary>Starts the app again with the settings it has.</summary>
	public void Start(bool androidTV = false)
	{
		Prime31.EtceteraAndroidManager.Reset();
		Billing.BillingService.Reset();
		Engine.Output = output;
		Screen.width = 1136;
		Screen.height = 640;
		Screen.dpi = 326f;
		host = new Host();
		host.scene = scene = GameScene.Build(androidTV);
		Engine.Frame();
	}

	public GUIManager gui { get { return scene.gui; } }
	public OctagonManager manager { get { return scene.manager; } }
	public Player player { get { return scene.player; } }
	public string CurrentScreen { get { return gui.getCurrentScreen().name; } }

	public Game Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			host.Run(command);
		}
		return this;
	}

	public string Describe() { return host.Describe(); }

	public static T Get<T>(object target, string field)
	{
		return (T)Field(target.GetType(), field).GetValue(target);
	}

	public static void Set(object target, string field, object value)
	{
		Field(target.GetType(), field).SetValue(target, value);
	}

	private static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
			{
				return f;
			}
		}
		throw new MissingFieldException(name);
	}

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
	}

	public List<OctagonPart> Parts { get { return Get<List<OctagonPart>>(manager, "parts"); } }

	/// <summary>Plays the current level with the controls help already seen.</summary>
	public Game Play()
	{
		manager.SetControlsAsUnchanged();
		gui.PlayNextLevel();
		return this;
	}

	/// <summary>Replaces the tunnel with these walls, each from z 0 to length.</summary>
	public Game Walls(float length, params object[] pivotsAndSides)
	{
		foreach (OctagonPart part in Parts)
		{
			UnityEngine.Object.Destroy(part.gameObject);
		}
		Parts.Clear();
		for (int i = 0; i < pivotsAndSides.Length; i += 2)
		{
			OctagonPart part = ((GameObject)UnityEngine.Object.Instantiate(scene.generator.octagonPartPrefab)).GetComponent<OctagonPart>();
			part.SetPart((Vector2)pivotsAndSides[i], (int)pivotsAndSides[i + 1], 0f, length);
			part.transform.parent = Get<GameObject>(manager, "octagonContainer").transform;
			Parts.Add(part);
		}
		return this;
	}

	/// <summary>Puts the runner at a distance on the last wall of the level.</summary>
	public Game NearEnd(float before)
	{
		float length = manager.GetLevelLength();
		OctagonPart last = Parts.FindLast(p => !p.IsObstacle() && Math.Abs(p.GetToPos() - length) < 0.01f);
		Set(player, "distanceTraveled", length - before);
		Set(player, "pivot", last.GetPivot());
		Set(player, "side", last.GetSide());
		return this;
	}

	/// <summary>Runs frames until the screen changes from the game screen, at most count.</summary>
	public Game PlayUntilOver(int count)
	{
		for (int i = 0; i < count && gui.getCurrentScreen() == gui.gameScreen; i++)
		{
			Engine.Frame();
		}
		return this;
	}

	public float Distance { get { return Get<float>(player, "distanceTraveled"); } }
	public int Side { get { return Get<int>(player, "side"); } }
	public string Printed { get { return output.ToString(); } }
}
