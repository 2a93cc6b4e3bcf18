// Stand-in for the Unity engine's assets and built-in components: TextAsset, Sprite, AudioClip,
// AudioSource (no sound output), Material and MeshRenderer, TextMesh, Animator and Animation (they
// play nothing), and a minimal physics: Rigidbody with gravity and AddForce, each collider a
// horizontal plane at its object's height that a falling body stops on (OnCollisionEnter).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text = string.Empty;
	}
	public class Sprite : Object { }
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;
		bool playing_;
		float end_time_;
		public bool isPlaying { get { return playing_ && (loop || Time.realtimeSinceStartup < end_time_); } }
		public void Play()
		{
			playing_ = null != clip;
			end_time_ = Time.realtimeSinceStartup + (null == clip ? 0f : clip.length);
		}
		public void Stop() { playing_ = false; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors_ = new Dictionary<string, Color>();
		public Color GetColor(string _name)
		{
			Color c;
			return colors_.TryGetValue(_name, out c) ? c : Color.white;
		}
		public void SetColor(string _name, Color _color) { colors_[_name] = _color; }
	}

	public class Renderer : Component
	{
		[NonSerialized] Material material_;
		public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public void Play(string _state) { Play(_state, 0, 0f); }
		public void Play(string _state, int _layer, float _normalized_time) { }
		public void Play(int _state_hash) { }
	}

	public class Animation : Behaviour
	{
		public void Play() { }
		public void Rewind() { }
	}

	public class Collider : Component { }
	public class BoxCollider : Collider { }
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		const float mass = 1f;
		[NonSerialized] internal Collider contact_;

		/// <summary>A force over one physics step: the velocity changes by F / mass * 0.02.</summary>
		public void AddForce(Vector3 _force) { velocity += _force * (Time.fixedDeltaTime / mass); }
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// Moves every active body by its velocity under gravity. A body crossing a collider's
		/// plane from above stops on it; the first contact sends OnCollisionEnter to the body's
		/// scripts, resting on it sends nothing more.
		/// </summary>
		internal static void step(float _dt)
		{
			if (0f >= _dt) return;
			var objects = Engine.all_objects(false);
			var colliders = new List<Collider>();
			foreach (var go in objects)
				foreach (var c in go.components_) if (c is Collider) colliders.Add((Collider)c);

			foreach (var go in objects)
			{
				var rb = go.GetComponent<Rigidbody>();
				if (null == rb) continue;
				rb.velocity += gravity * _dt;
				var pos = go.transform.position;
				var next = pos + rb.velocity * _dt;
				Collider hit = null;
				float hit_y = float.MinValue;
				foreach (var c in colliders)
				{
					if (is_under(c.transform, go.transform)) continue;
					float y = c.transform.position.y;
					if (pos.y >= y && next.y < y && y > hit_y) { hit = c; hit_y = y; }
				}
				if (null != hit)
				{
					next.y = hit_y;
					rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
				}
				go.transform.position = next;
				if (null != hit && hit != rb.contact_)
				{
					rb.contact_ = hit;
					var collision = new Collision { collider = hit };
					foreach (var c in new List<Component>(go.components_))
						if (c is MonoBehaviour) Engine.send((MonoBehaviour)c, "OnCollisionEnter", collision);
				}
				else if (null == hit && null != rb.contact_ && next.y > rb.contact_.transform.position.y + 0.01f)
				{
					rb.contact_ = null;
				}
			}
		}
		static bool is_under(Transform _t, Transform _root)
		{
			for (; null != _t; _t = _t.parent) if (_t == _root) return true;
			return false;
		}
	}
}
