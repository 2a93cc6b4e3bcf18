// Stand-in for the Unity engine's runtime: scenes, the MonoBehaviour life cycle (Awake, Start,
// Update, OnDestroy and the messages the player sends), coroutines, Invoke, Instantiate, the blank
// placeholders a scene would hold for serialized references, and one frame of the player loop
// with its minimal physics. The player (player/) drives it; nothing here renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds the simulated runtime's shared static state: loaded scenes, live behaviours, running
	/// coroutines and pending Invokes. Objects.cs reaches this state through internal calls.
	/// Messages such as Awake, Start and Update are found by name through reflection and cached per
	/// type, name and argument count. Objects enter through add_root, attach and add_component,
	/// which sends Awake when the object is active. run_frame then advances time and physics, fires
	/// due Invokes, sends Start and Update, steps coroutines and prunes finished entries.
	/// </summary>
	public static class Engine
	{
		internal class SceneData
		{
			public string name;
			public bool loaded = true;
			public List<GameObject> roots = new List<GameObject>();
		}

		static List<SceneData> scenes_ = new List<SceneData>();
		static SceneData dont_destroy_ = new SceneData { name = "DontDestroyOnLoad" };
		internal static SceneData active_scene_;
		internal static SceneData loading_scene_;
		internal static Dictionary<string, Action> builders_ = new Dictionary<string, Action>();
		static List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
		static List<Coroutine> coroutines_ = new List<Coroutine>();
		static List<KeyValuePair<float, Action>> invokes_ = new List<KeyValuePair<float, Action>>();
		static Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();
		static bool quit_;
		/// <summary>Every exception a script threw; like the engine, it is logged and play goes on.</summary>
		public static List<Exception> exceptions_ = new List<Exception>();

		public static int frame_count { get; private set; }
		/// <summary>True once Application.Quit (or the player's quit) has run.</summary>
		public static bool is_quit { get { return quit_; } }

		/// <summary>
		/// A fresh process: every static field of the game and the stand-ins goes back to its
		/// initial value (the type initializers run again), so a relaunch starts clean.
		/// </summary>
		public static void reset()
		{
			foreach (var type in typeof(Engine).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
				if (null == type.TypeInitializer) continue;
				var rerun = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
				var il = rerun.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				((Action)rerun.CreateDelegate(typeof(Action)))();
			}
		}

		// ------------------------------------------------------------------ scenes and hierarchy
		internal static IEnumerable<SceneData> all_scenes()
		{
			foreach (var s in scenes_) if (s.loaded) yield return s;
			yield return dont_destroy_;
		}
		internal static SceneData find_scene(string _name)
		{
			foreach (var s in scenes_) if (s.name == _name && s.loaded) return s;
			return null;
		}
		/// <summary>
		/// Builds the scene synchronously by running its builder inside this call, and new objects
		/// reach it through loading_scene_. The engine's SceneManager.LoadScene instead finishes
		/// the load in the next frame.
		/// </summary>
		internal static void load_scene(string _name, bool _single)
		{
			if (_single)
			{
				foreach (var s in new List<SceneData>(scenes_)) unload_scene(s);
			}
			var scene = new SceneData { name = _name };
			scenes_.Add(scene);
			if (null == active_scene_ || _single) active_scene_ = scene;
			var prev = loading_scene_;
			loading_scene_ = scene;
			try { builders_[_name](); }
			finally { loading_scene_ = prev; }
		}
		internal static void unload_scene(SceneData _scene)
		{
			foreach (var go in new List<GameObject>(_scene.roots)) destroy(go);
			_scene.loaded = false;
			scenes_.Remove(_scene);
			if (active_scene_ == _scene) active_scene_ = scenes_.Count > 0 ? scenes_[0] : null;
		}

		internal static void add_root(GameObject _go)
		{
			_go.scene_ = loading_scene_ ?? active_scene_ ?? dont_destroy_;
			_go.scene_.roots.Add(_go);
		}
		internal static void detach(Transform _t)
		{
			if (null != _t.parent_) _t.parent_.children_.Remove(_t);
			else if (null != _t.game_object_.scene_) _t.game_object_.scene_.roots.Remove(_t.game_object_);
		}
		internal static void attach(Transform _t)
		{
			var go = _t.game_object_;
			if (null != _t.parent_)
			{
				_t.parent_.children_.Add(_t);
				set_scene(go, _t.parent_.game_object_.scene_, _t.parent_.game_object_.is_asset_);
			}
			else if (!go.is_asset_)
			{
				if (null == go.scene_) go.scene_ = loading_scene_ ?? active_scene_ ?? dont_destroy_;
				go.scene_.roots.Add(go);
			}
		}
		static void set_scene(GameObject _go, SceneData _scene, bool _asset)
		{
			_go.scene_ = _scene;
			_go.is_asset_ = _asset;
			foreach (var c in _go.transform_.children_) set_scene(c.game_object_, _scene, _asset);
		}
		internal static void dont_destroy_on_load(Object _obj)
		{
			var go = _obj is Component ? ((Component)_obj).gameObject : _obj as GameObject;
			// A child object, or anything neither a GameObject nor a Component, is ignored
			// silently here, whereas the engine logs a warning for a non-root object.
			if (null == go || null != go.transform_.parent_) return;
			detach(go.transform_);
			go.scene_ = dont_destroy_;
			dont_destroy_.roots.Add(go);
		}

		/// <summary>Pre-order walk; inactive subtrees are skipped unless asked for.</summary>
		internal static void walk(GameObject _go, bool _include_inactive, Action<GameObject> _visit)
		{
			if (!_include_inactive && !_go.activeInHierarchy) return;
			_visit(_go);
			foreach (var t in new List<Transform>(_go.transform_.children_)) walk(t.game_object_, _include_inactive, _visit);
		}

		/// <summary>Every live object of the loaded scenes, roots first in scene order.</summary>
		public static List<GameObject> all_objects(bool _include_inactive)
		{
			var list = new List<GameObject>();
			foreach (var s in all_scenes())
				foreach (var go in new List<GameObject>(s.roots)) walk(go, _include_inactive, list.Add);
			return list;
		}

		internal static T find_object_of_type<T>() where T : Object
		{
			foreach (var go in all_objects(false))
			{
				if (go is T) return go as T;
				foreach (var c in go.components_) if (c is T) return c as T;
			}
			return null;
		}

		// ------------------------------------------------------------------ components and life cycle
		internal static Component add_component(GameObject _go, Type _type)
		{
			var c = (Component)Activator.CreateInstance(_type, true);
			c.game_object_ = _go;
			_go.components_.Add(c);
			fill_placeholders(c, c.GetType(), _go);
			// Here and in on_active_changed only Awake is sent, with no OnEnable or OnDisable,
			// which the engine sends when a behaviour or its object becomes enabled or disabled.
			if (c is MonoBehaviour)
			{
				if (!_go.is_asset_) behaviours_.Add((MonoBehaviour)c);
				if (_go.activeInHierarchy && !_go.is_asset_) awake((MonoBehaviour)c);
			}
			return c;
		}

		static void awake(MonoBehaviour _b)
		{
			if (_b.awoken_ || _b.destroyed_) return;
			_b.awoken_ = true;
			send(_b, "Awake");
		}

		internal static void on_active_changed(GameObject _go, bool _was_active)
		{
			if (_go.is_asset_) return;
			bool now = _go.activeInHierarchy;
			if (now && !_was_active)
			{
				walk(_go, false, go =>
				{
					foreach (var c in new List<Component>(go.components_))
						if (c is MonoBehaviour && go.activeInHierarchy) awake((MonoBehaviour)c);
				});
			}
			else if (!now && _was_active)
			{
				foreach (var co in coroutines_) if (!co.owner_.gameObject.activeInHierarchy) co.done_ = true;
			}
		}

		static MethodInfo method(Type _type, string _name, int _args)
		{
			string key = _type.FullName + "." + _name + "/" + _args;
			MethodInfo m;
			if (!methods_.TryGetValue(key, out m))
			{
				for (var t = _type; null != t && null == m; t = t.BaseType)
				{
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == _name && mi.GetParameters().Length == _args) { m = mi; break; }
				}
				methods_[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message method (public or not) if the behaviour has one.</summary>
		public static object send(MonoBehaviour _b, string _name, params object[] _args)
		{
			var m = method(_b.GetType(), _name, _args.Length);
			if (null == m) return null;
			try { return m.Invoke(_b, _args); }
			catch (TargetInvocationException e) { log_exception(e.InnerException); return null; }
		}

		/// <summary>Sends a message to every awake, active behaviour (OnApplicationPause, OnApplicationQuit).</summary>
		public static void broadcast(string _name, params object[] _args)
		{
			foreach (var b in new List<MonoBehaviour>(behaviours_))
				if (!b.destroyed_ && b.awoken_ && b.isActiveAndEnabled) send(b, _name, _args);
		}

		/// <summary>What Application.Quit does: OnApplicationQuit to everyone, then the player stops.</summary>
		public static void quit()
		{
			if (quit_) return;
			quit_ = true;
			broadcast("OnApplicationQuit");
		}

		/// <summary>
		/// Takes effect within the call, children and OnDestroy included, whereas the engine's
		/// Destroy waits until the end of the current frame.
		/// </summary>
		internal static void destroy(Object _obj)
		{
			if (null == _obj || _obj.destroyed_) return;
			var go = _obj as GameObject;
			if (null != go)
			{
				foreach (var t in new List<Transform>(go.transform_.children_)) destroy(t.game_object_);
				foreach (var c in new List<Component>(go.components_)) if (!(c is Transform)) destroy(c);
				detach(go.transform_);
				go.destroyed_ = true;
				go.transform_.destroyed_ = true;
				return;
			}
			var comp = _obj as Component;
			if (null != comp)
			{
				// A Transform is skipped silently; the engine refuses to destroy it and logs an
				// error.
				if (comp is Transform) return;
				comp.game_object_.components_.Remove(comp);
				var b = comp as MonoBehaviour;
				if (null != b && b.awoken_) send(b, "OnDestroy");
				comp.destroyed_ = true;
				return;
			}
			_obj.destroyed_ = true;
		}

		// ------------------------------------------------------------------ serialized placeholders
		static bool is_serialized_by_scene(FieldInfo _f) { return null != _f.GetCustomAttribute<SerializeField>(); }

		/// <summary>
		/// Each [SerializeField] reference left null gets what the scene would hold: a child named
		/// after the field (an existing child of that name is used) carrying the field's component;
		/// a blank asset; an empty list; a new [Serializable] instance filled the same way.
		/// </summary>
		static void fill_placeholders(object _target, Type _type, GameObject _owner)
		{
			for (var t = _type; null != t && t.Assembly == typeof(Engine).Assembly && t.Namespace == null; t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((_target is Component && !is_serialized_by_scene(f)) || f.FieldType.IsValueType) continue;
					var value = f.GetValue(_target);
					if (null != value && !(value is Object && (Object)value == null)) continue;
					var made = placeholder(f.FieldType, f.Name, _owner);
					if (null != made) f.SetValue(_target, made);
				}
			}
		}

		static object placeholder(Type _type, string _name, GameObject _owner)
		{
			if (_type == typeof(GameObject) || typeof(Component).IsAssignableFrom(_type))
			{
				GameObject child = null;
				foreach (var t in _owner.transform_.children_) if (t.game_object_.name == _name) { child = t.game_object_; break; }
				if (null == child)
				{
					child = new GameObject(_name, true);
					child.transform_.parent_ = _owner.transform_;
					attach(child.transform_);
				}
				if (_type == typeof(GameObject)) return child;
				return child.GetComponent(_type) ?? add_component(child, _type);
			}
			if (typeof(Object).IsAssignableFrom(_type))
			{
				var asset = (Object)Activator.CreateInstance(_type, true);
				asset.name = _name;
				return asset;
			}
			if (_type == typeof(string)) return string.Empty;
			if (_type.IsArray) return Array.CreateInstance(_type.GetElementType(), 0);
			if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(_type);
			if (_type.IsSerializable && _type.IsClass && null != _type.GetConstructor(Type.EmptyTypes))
			{
				var o = Activator.CreateInstance(_type);
				foreach (var f in _type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (!f.FieldType.IsValueType && null == f.GetValue(o)) f.SetValue(o, placeholder(f.FieldType, f.Name, _owner));
				return o;
			}
			return null;
		}

		// ------------------------------------------------------------------ Instantiate
		internal static T instantiate<T>(T _original, Transform _parent, bool _has_parent) where T : Object
		{
			var src = _original is Component ? ((Component)(Object)_original).gameObject : _original as GameObject;
			if (null == src)
			{
				var copy = (Object)Activator.CreateInstance(_original.GetType(), true);
				copy_fields(_original, copy, _original.GetType(), new Dictionary<object, object>(), true);
				return (T)copy;
			}
			var map = new Dictionary<object, object>();
			var clone = clone_objects(src, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) copy_fields(pair.Key, pair.Value, pair.Key.GetType(), map, false);
			}
			if (!_has_parent) _parent = null;
			var all = new List<GameObject>();
			walk(clone, true, all.Add);
			foreach (var go in all) go.is_asset_ = false;
			clone.transform_.parent_ = _parent;
			attach(clone.transform_);
			set_scene(clone, clone.scene_, clone.is_asset_);
			foreach (var go in all)
				foreach (var c in go.components_) if (c is MonoBehaviour) behaviours_.Add((MonoBehaviour)c);
			on_active_changed(clone, false);
			return (T)map[_original];
		}

		static GameObject clone_objects(GameObject _src, Dictionary<object, object> _map)
		{
			var go = new GameObject(_src.name, true);
			go.tag = _src.tag;
			go.active_self_ = _src.active_self_;
			go.is_asset_ = true;
			var t = go.transform_;
			t.localPosition = _src.transform_.localPosition;
			t.localRotation = _src.transform_.localRotation;
			t.localScale = _src.transform_.localScale;
			((RectTransform)t).anchoredPosition = ((RectTransform)_src.transform_).anchoredPosition;
			((RectTransform)t).sizeDelta = ((RectTransform)_src.transform_).sizeDelta;
			_map[_src] = go;
			_map[_src.transform_] = t;
			foreach (var c in _src.components_)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.game_object_ = go;
				go.components_.Add(nc);
				_map[c] = nc;
			}
			foreach (var child in _src.transform_.children_)
			{
				var cc = clone_objects(child.game_object_, _map);
				cc.transform_.parent_ = t;
				t.children_.Add(cc.transform_);
			}
			return go;
		}

		/// <summary>
		/// Copies what the engine serializes: every field of its own components, and the public or
		/// [SerializeField] fields of the game's scripts; references into the copied hierarchy point
		/// at the copy.
		/// </summary>
		static void copy_fields(object _from, object _to, Type _type, Dictionary<object, object> _map, bool _all)
		{
			for (var t = _type; null != t && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine_type = null != t.Namespace && t.Namespace.StartsWith("UnityEngine");
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.Name == "game_object_" || f.Name == "awoken_" || f.Name == "started_") continue;
					if (!_all && !engine_type && !f.IsPublic && !is_serialized_by_scene(f)) continue;
					f.SetValue(_to, remap(f.GetValue(_from), _map));
				}
			}
		}

		static object remap(object _v, Dictionary<object, object> _map)
		{
			if (null == _v) return null;
			object mapped;
			if (_v is Object) return _map.TryGetValue(_v, out mapped) ? mapped : _v;
			var type = _v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)_v) list.Add(remap(item, _map));
				return list;
			}
			if (type.IsArray)
			{
				var src = (Array)_v;
				var arr = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; ++i) arr.SetValue(remap(src.GetValue(i), _map), i);
				return arr;
			}
			if (type.IsClass && type.IsSerializable && type != typeof(string) && null == type.Namespace)
			{
				var o = Activator.CreateInstance(type, true);
				copy_fields(_v, o, type, _map, false);
				return o;
			}
			return _v;
		}

		// ------------------------------------------------------------------ coroutines and Invoke
		internal static Coroutine start_coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			var co = new Coroutine { owner_ = _owner, routine_ = _routine, last_frame_ = frame_count };
			coroutines_.Add(co);
			step(co);
			return co;
		}

		internal static void log_exception(Exception _e)
		{
			exceptions_.Add(_e);
			Debug.LogError(_e.ToString());
		}

		static void step(Coroutine _co)
		{
			_co.last_frame_ = frame_count;
			bool more = false;
			try { more = _co.routine_.MoveNext(); }
			catch (Exception e) { log_exception(e); }
			if (!more) { _co.done_ = true; return; }
			// Any other yield, including a Coroutine or an AsyncOperation, resumes on the next
			// frame. The engine waits for a yielded Coroutine to finish and for an AsyncOperation
			// to complete.
			var w = _co.routine_.Current as WaitForSeconds;
			_co.wake_time_ = null == w ? 0f : Time.time + w.seconds_;
		}

		internal static void invoke(MonoBehaviour _b, string _method, float _delay)
		{
			invokes_.Add(new KeyValuePair<float, Action>(Time.time + _delay, () => { if (!_b.destroyed_) send(_b, _method); }));
		}

		// ------------------------------------------------------------------ the frame
		/// <summary>
		/// One frame of 1/targetFrameRate seconds: time, physics, due Invokes, Start then Update of
		/// every active behaviour, then the coroutines; the input set for this frame is cleared.
		/// </summary>
		public static void run_frame()
		{
			frame_count++;
			// Time advances by a fixed step, not by real elapsed time as in the engine. For
			// example, 60 gives 1/60 s, while 0 or a negative value, such as the engine's default
			// -1, falls back to 1/30 s.
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.advance(dt);
			Physics.step(Time.deltaTime);

			var due = invokes_.FindAll(i => i.Key <= Time.time);
			invokes_.RemoveAll(i => i.Key <= Time.time);
			foreach (var i in due)
			{
				try { i.Value(); }
				catch (Exception e) { log_exception(e); }
			}

			var list = new List<MonoBehaviour>(behaviours_);
			foreach (var b in list)
			{
				if (!b.destroyed_ && b.awoken_ && !b.started_ && b.isActiveAndEnabled) { b.started_ = true; send(b, "Start"); }
			}
			foreach (var b in list)
			{
				if (!b.destroyed_ && b.started_ && b.isActiveAndEnabled) send(b, "Update");
			}
			foreach (var co in new List<Coroutine>(coroutines_))
			{
				if (co.done_ || co.owner_.destroyed_ || !co.owner_.gameObject.activeInHierarchy) { co.done_ = true; continue; }
				if (co.last_frame_ < frame_count && Time.time >= co.wake_time_) step(co);
			}
			coroutines_.RemoveAll(c => c.done_);
			behaviours_.RemoveAll(b => b.destroyed_);
			Input.end_frame();
		}
	}
}
