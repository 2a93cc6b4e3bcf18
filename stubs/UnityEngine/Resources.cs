// Stand-in for the Unity engine's Resources: assets are files under a Resources/ folder, named by
// path without extension: .json → TextAsset, .prefab → GameObject (plain text, below), an image
// → Sprite, a sound → AudioClip. A path that names no file loads null.
// Prefab text: one line per object, two spaces of indent per level, `name: Component Component`
// by type name, `tag=name` among them where the object needs a tag, and `inactive` where the
// object starts hidden.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The Resources folder; set by the player and the tests.</summary>
		public static string root_path = string.Empty;
		static Dictionary<string, Object> cache_ = new Dictionary<string, Object>();
		static readonly string[] IMAGE_EXT = { ".png", ".jpg" };
		static readonly string[] SOUND_EXT = { ".wav", ".ogg", ".mp3" };

		public static Object Load(string _path)
		{
			Object obj;
			if (cache_.TryGetValue(_path, out obj)) return obj;
			string full = Path.Combine(root_path, _path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
				obj = load_file(file);
				if (null != obj) break;
			}
			if (null != obj) cache_[_path] = obj;
			return obj;
		}
		public static T Load<T>(string _path) where T : Object { return Load(_path) as T; }

		public static T[] LoadAll<T>(string _folder) where T : Object
		{
			string dir = Path.Combine(root_path, _folder);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(_folder + "/" + Path.GetFileNameWithoutExtension(f)) as T).Where(o => null != o).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static Object load_file(string _file)
		{
			string ext = Path.GetExtension(_file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(_file);
			if (".json" == ext || ".txt" == ext) return new TextAsset { name = name, text = File.ReadAllText(_file) };
			if (".prefab" == ext) return parse_prefab(File.ReadAllLines(_file));
			if (IMAGE_EXT.Contains(ext)) return new Sprite { name = name };
			if (SOUND_EXT.Contains(ext)) return new AudioClip { name = name };
			return null;
		}

		static GameObject parse_prefab(string[] _lines)
		{
			var stack = new List<GameObject>();
			var comps = new List<KeyValuePair<GameObject, string[]>>();
			foreach (var raw in _lines)
			{
				if (0 == raw.Trim().Length) continue;
				int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
				var parts = raw.Trim().Split(new[] { ':' }, 2);
				var go = new GameObject(parts[0].Trim(), true);
				go.is_asset_ = true;
				if (depth > 0)
				{
					go.transform_.parent_ = stack[depth - 1].transform_;
					stack[depth - 1].transform_.children_.Add(go.transform_);
				}
				stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(go);
				var tokens = parts.Length > 1 ? parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
				foreach (var t in tokens) if (t.StartsWith("tag=")) go.tag = t.Substring(4);
				go.active_self_ = !tokens.Contains("inactive");
				comps.Add(new KeyValuePair<GameObject, string[]>(go, tokens.Where(t => !t.StartsWith("tag=") && "inactive" != t).ToArray()));
			}
			// Children exist first, so the serialized fields find the ones named after them.
			foreach (var pair in comps)
				foreach (var type_name in pair.Value) pair.Key.AddComponent(find_type(type_name));
			return stack[0];
		}

		static Type find_type(string _name)
		{
			foreach (var t in typeof(Resources).Assembly.GetTypes())
				if (t.Name == _name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new Exception("Unknown component in prefab: " + _name);
		}
	}
}
