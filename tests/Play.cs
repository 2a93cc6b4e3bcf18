using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game the way the player does, each test in its own temporary save folder.
/// </summary>
public static class Play
{
	public static string data_;
	static StringWriter log_;
	static List<string> made_ = new List<string>();

	/// <summary>Launches (a relaunch keeps the saves of the same folder) and waits for the lobby.</summary>
	public static void launch(bool _keep_saves = false)
	{
		if (!_keep_saves || null == data_) made_.Add(data_ = Path.Combine(Path.GetTempPath(), "boat_test_" + Guid.NewGuid().ToString("N")));
		log_ = new StringWriter();
		Console.SetOut(log_);
		Player.launch(data_);
		cmd("wait 12");
	}

	/// <summary>Stops the server the test's launches started and deletes the save folders they made.</summary>
	public static void clean()
	{
		if (null != Player.server_) Player.server_.stop();
		Player.server_ = null;
		foreach (var dir in made_) if (Directory.Exists(dir)) Directory.Delete(dir, true);
		made_.Clear();
		data_ = null;
	}

	/// <summary>Player commands; a script exception or a refused press fails the test.</summary>
	public static void cmd(params string[] _lines)
	{
		foreach (var line in _lines)
		{
			int from = log_.ToString().Length;
			Player.command(line);
			Assert.Empty(Engine.exceptions_);
			Assert.DoesNotContain("Command failed", log_.ToString());
			Assert.DoesNotContain("Not on screen", log_.ToString().Substring(from));
		}
	}

	/// <summary>A press no player could make: it is refused.</summary>
	public static void refused(string _line)
	{
		int from = log_.ToString().Length;
		Player.command(_line);
		Assert.Contains("Not on screen: ", log_.ToString().Substring(from));
	}

	/// <summary>Runs single frames until _done holds (at most _seconds); returns _seen as it was before the last frame.</summary>
	public static float until(Func<bool> _done, Func<float> _seen, float _seconds = 20f)
	{
		float before = _seen();
		for (float t = 0f; !_done() && t < _seconds; t += 0.02f)
		{
			before = _seen();
			cmd("wait 0.02");
		}
		return before;
	}

	public static string log { get { return log_.ToString(); } }
	public static string screen { get { return string.Join("\n", Player.screen()); } }
	public static T get<T>(object _owner, string _field)
	{
		return (T)_owner.GetType().GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(_owner);
	}
	public static bool shown(object _owner, string _field)
	{
		var value = get<object>(_owner, _field);
		return (value is GameObject ? (GameObject)value : ((Component)value).gameObject).activeInHierarchy;
	}
	public static T find<T>() where T : Component { return Engine.all_objects(true).Select(go => go.GetComponent<T>()).First(c => null != c); }

	/// <summary>A launch that closes the first launch's notice, takes the gift boats and closes the boat list their show opens.</summary>
	public static void lobby()
	{
		launch();
		cmd("press NoticeDlg.on_btn_close_notice", "press GiftRewardDlg.on_btn_get", "wait 8", "press BoatSelectUI.on_btn_open_ui", "wait 1");
	}

	/// <summary>The first game's tutorial, played to its result.</summary>
	public static void tutorial()
	{
		cmd("press InGameUIMgr.on_btn_start_play", "wait 4", "tap", "wait 5", "tap", "wait 5", "tap", "wait 6", "drag 0 100", "wait 20");
	}

	/// <summary>A round of well-timed taps for the given number of gears, waited to its result (or _wait seconds after the last tap).</summary>
	public static void round(int _gears, float _wait = 30)
	{
		cmd("press InGameUIMgr.on_btn_start_play", "wait 3", "tap");
		var waits = new[] { "wait 3.8", "wait 3.36", "wait 3.06", "wait 2.86", "wait 2.68" };
		for (int i = 1; i < _gears; ++i) cmd(waits[i - 1], "tap");
		cmd("wait " + _wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
