// Stand-in for Unity's UI, event and scene packages: Text, Image, Button, Toggle; EventTrigger with
// its entries (the player's tap sends PointerDown); SceneManager running the scene builders the
// player registers. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = string.Empty;
	}
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}
	public class Button : Selectable { }
	public class Toggle : Selectable
	{
		public bool isOn;
		/// <summary>A click on the toggle flips it.</summary>
		public void OnPointerClick(EventSystems.BaseEventData _data = null) { isOn = !isOn; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 _arg);
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls_ = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> _call) { calls_.Add(_call); }
		public void Invoke(T0 _arg) { foreach (var c in new List<UnityAction<T0>>(calls_)) c(_arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerClick }
	public class BaseEventData { }
	public class EventSystem : MonoBehaviour
	{
		public int pixelDragThreshold = 10;
	}
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		public void OnPointerDown(BaseEventData _data)
		{
			foreach (var e in new List<Entry>(triggers)) if (EventTriggerType.PointerDown == e.eventID) e.callback.Invoke(_data);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Engine.SceneData data_;
		public bool isLoaded { get { return null != data_ && data_.loaded; } }
	}

	public static class SceneManager
	{
		/// <summary>The player registers how each scene is built; LoadScene runs it.</summary>
		public static void register_scene(string _name, Action _builder) { Engine.builders_[_name] = _builder; }
		public static void LoadScene(string _name, LoadSceneMode _mode = LoadSceneMode.Single)
		{
			Engine.load_scene(_name, LoadSceneMode.Single == _mode);
		}
		public static Scene GetSceneByName(string _name) { return new Scene { data_ = Engine.find_scene(_name) }; }
		public static bool SetActiveScene(Scene _scene)
		{
			if (!_scene.isLoaded) return false;
			Engine.active_scene_ = _scene.data_;
			return true;
		}
		public static AsyncOperation UnloadSceneAsync(string _name)
		{
			var scene = Engine.find_scene(_name);
			if (null != scene) Engine.unload_scene(scene);
			return new AsyncOperation();
		}
	}
}

namespace UnityEngine.Networking
{
	// The scripts name this namespace without using a member.
	static class NamespaceInUse { }
}

namespace UnityEngine.Assertions
{
	// The scripts name this namespace without using a member.
	static class NamespaceInUse { }
}
