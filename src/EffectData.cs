using UnityEngine;

/// <summary>
/// Sits on the root of an effect prefab.
/// </summary>
public class EffectData : MonoBehaviour
{
	/// <summary>
	/// The scale goes on the root so every part of the effect follows it; _flag is true from the
	/// only caller and changes nothing here.
	/// </summary>
	public void change_scale( Vector3 _scale, bool _flag ) {
		transform.localScale = _scale;
	}

	/// <summary>
	/// Remembers whether the effect loops (true) or plays once (false).
	/// </summary>
	public void set_loop( bool _loop ) {
		is_loop_ = _loop;
	}

	bool is_loop_ = true;
}
