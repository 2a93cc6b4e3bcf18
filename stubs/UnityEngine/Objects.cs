// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform (every
// Transform may serve as a RectTransform), Behaviour and MonoBehaviour with its coroutines and
// Invoke. Plain: no rendering. The life cycle and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	/// <summary>
	/// Models objects with destruction-aware equality, game objects holding a component list and a
	/// transform hierarchy, and behaviours. Scene membership, activation effects, Destroy,
	/// Instantiate and coroutines are handed to Engine.
	/// </summary>
	public class Object
	{
		string name_ = string.Empty;
		internal bool destroyed_;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = a is null || a.destroyed_, b_null = b is null || b.destroyed_;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name; the engine's Object.ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// Destroys at once, whereas the engine defers destruction to the end of the current frame.
		/// </summary>
		public static void Destroy(Object _obj) { Engine.destroy(_obj); }
		public static void DontDestroyOnLoad(Object _obj) { Engine.dont_destroy_on_load(_obj); }
		public static T Instantiate<T>(T _original) where T : Object { return Engine.instantiate(_original, null, false); }
		public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return Engine.instantiate(_original, _parent, true); }
		public static T FindObjectOfType<T>() where T : Object { return Engine.find_object_of_type<T>(); }
	}

	public sealed class GameObject : Object
	{
		internal Transform transform_;
		internal List<Component> components_ = new List<Component>();
		internal bool active_self_ = true;
		internal bool is_asset_;
		internal Engine.SceneData scene_;
		string tag_ = "Untagged";

		public GameObject(string _name) : this(_name, false) { Engine.add_root(this); }
		internal GameObject(string _name, bool _bare)
		{
			name = _name;
			transform_ = new RectTransform();
			transform_.game_object_ = this;
			components_.Add(transform_);
		}

		public Transform transform { get { return transform_; } }
		public string tag { get { return tag_; } set { tag_ = value; } }
		public bool activeSelf { get { return active_self_; } }
		public bool activeInHierarchy
		{
			get { return active_self_ && !destroyed_ && (null == transform_.parent_ || transform_.parent_.game_object_.activeInHierarchy); }
		}

		public void SetActive(bool _value)
		{
			if (_value == active_self_) return;
			bool was = activeInHierarchy;
			active_self_ = _value;
			Engine.on_active_changed(this, was);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components_) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components_) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public Component GetComponent(Type _type)
		{
			foreach (var c in components_) if (_type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool _include_inactive = false)
		{
			var list = new List<T>();
			Engine.walk(this, _include_inactive, go => { foreach (var c in go.components_) if (c is T) list.Add((T)(object)c); });
			return list.ToArray();
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type _type) { return Engine.add_component(this, _type); }
	}

	public class Component : Object
	{
		internal GameObject game_object_;
		public GameObject gameObject { get { return game_object_; } }
		public Transform transform { get { return game_object_.transform_; } }
		public override string name { get { return game_object_.name; } set { game_object_.name = value; } }
		public string tag { get { return game_object_.tag; } set { game_object_.tag = value; } }
		public T GetComponent<T>() { return game_object_.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool _include_inactive = false) { return game_object_.GetComponentsInChildren<T>(_include_inactive); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, unlike the engine's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && null != game_object_ && game_object_.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal List<Transform> children_ = new List<Transform>();
		Vector3 local_position_ = Vector3.zero;
		Quaternion local_rotation_ = Quaternion.identity;
		Vector3 local_scale_ = Vector3.one;

		public Vector3 localPosition { get { return local_position_; } set { local_position_ = value; } }
		public Quaternion localRotation { get { return local_rotation_; } set { local_rotation_ = value; } }
		public Vector3 localScale { get { return local_scale_; } set { local_scale_ = value; } }
		public Vector3 localEulerAngles { get { return local_rotation_.eulerAngles; } set { local_rotation_ = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return null == parent_ ? local_position_ : parent_.TransformPoint(local_position_); }
			set { local_position_ = null == parent_ ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return null == parent_ ? local_rotation_ : parent_.rotation * local_rotation_; }
			set { local_rotation_ = null == parent_ ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		Vector3 lossy_scale { get { return null == parent_ ? local_scale_ : Vector3.Scale(parent_.lossy_scale, local_scale_); } }

		public Vector3 TransformPoint(Vector3 _p)
		{
			var v = local_rotation_ * Vector3.Scale(local_scale_, _p) + local_position_;
			return null == parent_ ? v : parent_.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 _p)
		{
			var v = null == parent_ ? _p : parent_.InverseTransformPoint(_p);
			v = Quaternion.Inverse(local_rotation_) * (v - local_position_);
			return new Vector3(v.x / local_scale_.x, v.y / local_scale_.y, v.z / local_scale_.z);
		}

		public void Rotate(float _x, float _y, float _z) { local_rotation_ = local_rotation_ * Quaternion.Euler(_x, _y, _z); }

		public Transform parent { get { return parent_; } set { SetParent(value, true); } }
		public void SetParent(Transform _parent) { SetParent(_parent, true); }
		public void SetParent(Transform _parent, bool _world_position_stays)
		{
			if (_parent == parent_) return;
			Vector3 pos = position, scale = lossy_scale;
			Quaternion rot = rotation;
			bool was = game_object_.activeInHierarchy;
			Engine.detach(this);
			parent_ = _parent;
			Engine.attach(this);
			if (_world_position_stays)
			{
				position = pos;
				rotation = rot;
				var ps = null == parent_ ? Vector3.one : parent_.lossy_scale;
				local_scale_ = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			Engine.on_active_changed(game_object_, was);
		}
		public IEnumerator GetEnumerator() { return new List<Transform>(children_).GetEnumerator(); }
	}

	/// <summary>
	/// Every object's transform is one of these, so GetComponent&lt;RectTransform&gt;() always finds it.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
		/// <summary>
		/// The corner is always at 0, 0 with sizeDelta as the size. In the engine the corner is
		/// offset by the pivot, and sizeDelta equals the size only when the anchors coincide.
		/// </summary>
		public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
	}

	public class YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds_;
		public WaitForSeconds(float _seconds) { seconds_ = _seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner_;
		internal IEnumerator routine_;
		internal float wake_time_;
		internal int last_frame_;
		internal bool done_;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken_;
		internal bool started_;

		public Coroutine StartCoroutine(IEnumerator _routine) { return Engine.start_coroutine(this, _routine); }
		public void StopCoroutine(Coroutine _routine) { if (null != _routine) _routine.done_ = true; }
		public void Invoke(string _method, float _delay) { Engine.invoke(this, _method, _delay); }
	}
}
