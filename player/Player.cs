// The start: does the engine's part and no more. It builds the two scenes the scripts expect,
// adding only what blank placeholders cannot give, starts the game server stand-in on loopback,
// runs the frames and reads the player's commands from standard input, one a line:
// wait S, tap, drag DX DY, press Type.method [arg], back, pause, resume, screen, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// The game server stand-in, its ranks kept in the data folder; it outlives relaunches with the
	/// same folder, as a real server would, and another folder starts another one.
	/// </summary>
	public static GameServer server_ = null;
	/// <summary>Set when GAME_SERVER_URL already names a server at the start: none is started then.</summary>
	static bool external_server_ = false;

	public static void Main(string[] _args)
	{
		external_server_ = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL"));
		string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (string.IsNullOrEmpty(data))
		{
			data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "boat_game");
		}
		launch(data);

		string line;
		while (!Engine.is_quit && null != (line = Console.ReadLine()))
		{
			command(line);
		}
		if (!Engine.is_quit) command("quit");
		if (null != server_) server_.stop();
	}

	/// <summary>
	/// Starts the game as a fresh process would, keeping its saves in _data_path: the start scene
	/// is loaded and nothing has run yet.
	/// </summary>
	public static void launch(string _data_path)
	{
		Engine.reset();
		Directory.CreateDirectory(_data_path);
		Application.persistentDataPath = _data_path;
		Resources.root_path = Path.Combine(find_root(), "Resources");
		string ranks_path = Path.GetFullPath(Path.Combine(_data_path, "server_ranks.json"));
		if (!external_server_ && (null == server_ || ranks_path != server_.ranks_path))
		{
			if (null != server_) server_.stop();
			server_ = GameServer.start(Path.Combine(find_root(), "stubs", "GameServer", "config.json"), ranks_path);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server_.base_url);
		}

		SceneManager.register_scene("logo_intro", () => add_root("LogoMgr", typeof(LogoMgr)).SetActive(true));
		SceneManager.register_scene("in_game", build_in_game);
		SceneManager.LoadScene("logo_intro");
	}

	static string find_root()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); null != dir; dir = dir.Parent)
		{
			if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) return dir.FullName;
		}
		return Directory.GetCurrentDirectory();
	}

	static GameObject add_root(string _name, params Type[] _components)
	{
		var go = new GameObject(_name);
		go.SetActive(false);
		foreach (var type in _components) go.AddComponent(type);
		return go;
	}

	static GameObject add_child(GameObject _parent, string _name, params Type[] _components)
	{
		var go = new GameObject(_name);
		go.transform.SetParent(_parent.transform);
		foreach (var type in _components) go.AddComponent(type);
		return go;
	}

	static T field<T>(object _owner, string _name)
	{
		return (T)_owner.GetType().GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(_owner);
	}

	/// <summary>
	/// The in-game scene. Its roots are built inactive and woken together, as a scene loads.
	/// </summary>
	static void build_in_game()
	{
		var roots = new List<GameObject>();
		roots.Add(add_root("Setup", typeof(Setup)));
		roots.Add(add_root("ObjectMgr", typeof(ObjectMgr)));
		roots.Add(add_root("InGameMgr", typeof(InGameMgr)));
		var ui_root = add_root("InGameUIMgr", typeof(InGameUIMgr));
		roots.Add(ui_root);
		var ranking = add_root("RankingDlg", typeof(RankingDlg));
		var ui = ui_root.GetComponent<InGameUIMgr>();

		field<GameObject>(field<BoatGearUI>(ui, "gear_ui_"), "gear_eff_obj_").AddComponent<Animation>();

		var scroll = field<Transform>(field<BoatSelectUI>(ui, "boat_selector_"), "select_window_").gameObject.AddComponent<BoatScrollUI>();
		var item = field<BoatItemUIData>(scroll, "default_item_").gameObject;
		item.AddComponent<Button>();
		item.AddComponent<Image>();
		field<BoatRandomUIData>(scroll, "random_item_").gameObject.AddComponent<Image>();

		var upgrade = field<UpgradeContentsUI>(ui, "up_contents_");
		field<Button>(upgrade, "btn_upgrade_").gameObject.AddComponent<Animator>();
		var tabs = field<List<UpgradeContentsUI.TabGroup>>(upgrade, "tab_groups_");
		foreach (var tab_name in new[] { "tab_speed", "tab_boost", "tab_bounce", "tab_offline" })
		{
			var tab = add_child(upgrade.gameObject, tab_name, typeof(Button), typeof(Image));
			tabs.Add(new UpgradeContentsUI.TabGroup
			{
				btn_ = tab.GetComponent<Button>(),
				icon_ = tab.GetComponent<Image>(),
				disabled_ = add_child(tab, "disabled"),
				ads_enanbled_marker_ = add_child(tab, "ads_marker"),
			});
		}

		// The in-game group holds the pause button and the gear gauge, so hiding it stops the gauge.
		var in_game_group = field<GameObject>(ui, "in_game_group_");
		add_child(in_game_group, "pause_btn", typeof(Button));
		field<BoatGearUI>(ui, "gear_ui_").transform.SetParent(in_game_group.transform);

		var spin = field<SpinPopup>(ui, "spin_dlg_");
		var turner = spin.gameObject.AddComponent<WheelTurner>();
		turner.wheel_ = field<Animator>(spin, "spin_");
		turner.node_ = field<Transform>(spin, "spin_rotate_node_");

		var lang = field<LanguageSelectDlg>(field<SettingDlg>(ui, "setting_dlg_"), "lang_dlg_");
		var langs = field<List<LanguageSelectDlg.LangData>>(lang, "lang_list_");
		foreach (var pair in new[] { Tuple.Create(SystemLanguage.English, "English"), Tuple.Create(SystemLanguage.Korean, "한국어") })
		{
			var btn = add_child(lang.gameObject, "btn_" + pair.Item1, typeof(Image));
			add_child(btn, "Text", typeof(Text)).GetComponent<Text>().text = pair.Item2;
			langs.Add(new LanguageSelectDlg.LangData { btn_img_ = btn.GetComponent<Image>(), lang_ = pair.Item1 });
		}

		var label = add_child(field<GameObject>(ui, "btn_start_"), "label", typeof(Text), typeof(LocalizeText));
		label.GetComponent<LocalizeText>().string_id_ = 10000001;

		// Dialogs and guides start hidden, as in the game.
		foreach (var hidden in new[] { "quit_dlg_", "pause_dlg_", "review_dlg_", "gift_dlg_", "notice_dlg_", "setting_dlg_", "spin_dlg_", "result_" })
		{
			field<Component>(ui, hidden).gameObject.SetActive(false);
		}
		foreach (var hidden in new[] { "game_center_guide_", "jump_guide_", "new_record_marker_", "spin_timer_bg_", "spin_new_marker_" })
		{
			field<GameObject>(ui, hidden).SetActive(false);
		}
		field<Text>(ui, "balance_bonus_gold_").gameObject.SetActive(false);
		ranking.SetActive(false);

		foreach (var root in roots) root.SetActive(true);
	}

	/// <summary>The spin wheel's animation: it turns its node about z while the animator runs.</summary>
	public class WheelTurner : MonoBehaviour
	{
		public Animator wheel_;
		public Transform node_;

		void Update()
		{
			if (0f < wheel_.speed) node_.Rotate(0f, 0f, -360f * wheel_.speed * Time.deltaTime);
		}
	}

	// ---------------------------------------------------------------------- commands
	/// <summary>Runs one command line; input commands are followed by one frame.</summary>
	public static void command(string _line)
	{
		var words = _line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (0 == words.Length) return;
		Console.WriteLine("> " + _line.Trim());
		try
		{
			switch (words[0])
			{
				case "wait": wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); return;
				case "screen": foreach (var text in screen()) Console.WriteLine(text); return;
				case "quit": Engine.quit(); return;
				case "tap": tap(); break;
				case "drag": Input.set_touch(new Vector2(float.Parse(words[1]), float.Parse(words[2]))); break;
				case "press": if (!press(words[1], words.Skip(2).ToArray())) return; break;
				case "back": Input.press_key(KeyCode.Escape); break;
				case "pause": Engine.broadcast("OnApplicationPause", true); break;
				case "resume": Engine.broadcast("OnApplicationPause", false); break;
				default: Console.WriteLine("Unknown command: " + words[0]); return;
			}
			Engine.run_frame();
		}
		catch (Exception e)
		{
			Console.WriteLine("Command failed: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	/// <summary>Runs frames for _seconds of unscaled time.</summary>
	public static void wait(float _seconds)
	{
		for (float passed = 0f; passed < _seconds - 0.0001f && !Engine.is_quit; passed += Time.unscaledDeltaTime)
		{
			Engine.run_frame();
		}
	}

	/// <summary>Pointer down on the top-most active EventTrigger (the last one drawn).</summary>
	static void tap()
	{
		EventTrigger top = null;
		foreach (var go in Engine.all_objects(false))
		{
			var trigger = go.GetComponent<EventTrigger>();
			if (null != trigger && trigger.enabled) top = trigger;
		}
		if (null != top) top.OnPointerDown(new BaseEventData());
	}

	/// <summary>Where an opener's path starts: the in-game UI, not the hidden dialog.</summary>
	const string OPENER_ROOT = "InGameUIMgr.";

	/// <summary>
	/// The button of each handler whose button the game's code hides or disables, as the path of
	/// fields (or child names) from the handler's component; [] picks the row of the press's
	/// argument. A dialog's opener lies outside it, in the lobby or the in-game group.
	/// </summary>
	static readonly Dictionary<string, string> buttons_ = new Dictionary<string, string> {
		{ "SettingDlg.show_dlg", "InGameUIMgr.lobby_contents_" }, { "RankingDlg.show_dlg", "InGameUIMgr.lobby_contents_" },
		{ "PauseDlg.show_dlg", "InGameUIMgr.in_game_group_.pause_btn" },
		{ "InGameUIMgr.on_btn_start_play", "btn_start_" }, { "InGameUIMgr.on_btn_no_ads", "no_ads_btn_" },
		{ "RankingDlg.on_btn_logon", "logon_btn_group_" },
		{ "ResultUI.on_btn_gold_get", "btn_collect_" }, { "ResultUI.on_btn_ad_gold", "btn_double_" },
		{ "SpinPopup.on_spin_run", "run_btn_" },
		{ "UpgradeContentsUI.on_btn_ads_contents_lv_up", "btn_upgrade_ads_" }, { "UpgradeContentsUI.on_btn_contents_lv_up", "btn_upgrade_" },
		{ "UpgradeContentsUI.on_btn_tab", "tab_groups_[].btn_" },
		{ "BoatItemUIData.on_btn_selected_self", "self_btn_" },
	};

	/// <summary>
	/// A touch on a button: the public method of the active component; Type[N] names the N-th
	/// active one of a list (rows of the boat list, say). A hidden, disabled or not interactable
	/// button refuses it, and a press that reaches nothing changes nothing.
	/// </summary>
	static bool press(string _target, string[] _args)
	{
		var parts = _target.Split('.');
		var name = parts[0].Split('[');
		int index = name.Length > 1 ? int.Parse(name[1].TrimEnd(']')) : 0;
		string path;
		buttons_.TryGetValue(name[0] + "." + parts[1], out path);
		bool opener = null != path && path.StartsWith(OPENER_ROOT);
		if (opener) path = path.Substring(OPENER_ROOT.Length);
		var all = Engine.all_objects(opener).SelectMany(go => go.GetComponents<Component>()).Where(c => c.GetType().Name == name[0]).ToList();
		var comp = all.Count > index ? all[index] : null;
		object button = opener ? InGameUIMgr.inst_ : comp;
		if (null != comp && null != path)
		{
			foreach (var f in path.Split('.'))
			{
				button = button is GameObject ? Util.find_game_object((GameObject)button, f) : field<object>(button, f.TrimEnd('[', ']'));
				if (f.EndsWith("[]")) button = ((System.Collections.IList)button)[int.Parse(_args[0])];
			}
		}
		var go = button is Component ? ((Component)button).gameObject : (GameObject)button;
		if (null == go || !go.activeInHierarchy || (button is Behaviour && !((Behaviour)button).enabled) || (button is Selectable && !((Selectable)button).interactable))
		{
			Console.WriteLine("Not on screen: " + _target);
			return false;
		}
		var method = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.First(m => m.Name == parts[1] && m.GetParameters().Length >= _args.Length);
		var ps = method.GetParameters();
		var values = new object[ps.Length];
		for (int i = 0; i < ps.Length; ++i)
		{
			values[i] = i < _args.Length ? Convert.ChangeType(_args[i], ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : ps[i].DefaultValue;
		}
		method.Invoke(comp, values);
		return true;
	}

	/// <summary>The screen: every open dialog with its type, and every active label with its path.</summary>
	public static List<string> screen()
	{
		var lines = new List<string>();
		foreach (var go in Engine.all_objects(false))
		{
			var dialog = go.GetComponent<UIMenuSequence>();
			if (null != dialog) lines.Add(path_of(go) + " [" + dialog.GetType().Name + "]");
			var text = go.GetComponent<Text>();
			var mesh = go.GetComponent<TextMesh>();
			string value = null != text && text.enabled ? text.text : (null != mesh ? mesh.text : null);
			if (string.IsNullOrEmpty(value)) continue;
			lines.Add(path_of(go) + ": " + value.Replace("\n", "\\n"));
		}
		return lines;
	}

	static string path_of(GameObject _go)
	{
		string path = _go.name;
		for (var t = _go.transform.parent; null != t; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
