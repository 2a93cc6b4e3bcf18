using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music and the effects, each on an AudioSource of its own. create_instance() makes the
/// one instance, kept across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static void create_instance() {
		if( null != s_Inst ) {
			return;
		}

		GameObject obj = new GameObject( "SoundManager" );
		DontDestroyOnLoad( obj );
		s_Inst = obj.AddComponent<SoundManager>();
		s_Inst.bgm_ = obj.AddComponent<AudioSource>();
	}

	public void PlayBGM( string _path, bool _loop ) {
		bgm_.clip = SoundData.get_sound( _path );
		bgm_.loop = _loop;
		bgm_.mute = is_mute_;
		bgm_.Play();
		_CurrBGM = _path;
	}

	public void StopBGM() {
		bgm_.Stop();
		_CurrBGM = string.Empty;
	}

	/// <summary>
	/// Effects are 2D sounds, so the position does not change how they sound.
	/// </summary>
	public void PlayEffect( Vector3 _position, string _path, bool _loop = false, float _volume = 1f ) {
		play( gameObject, _path, _loop, _volume );
	}

	/// <summary>
	/// The sound plays on the target's object; the returned id stops it through StopSound().
	/// </summary>
	public string PlayEffectAttach( Transform _target, string _path, bool _loop, float _volume ) {
		return play( _target.gameObject, _path, _loop, _volume );
	}

	/// <summary>
	/// An id whose sound has already ended is ignored.
	/// </summary>
	public void StopSound( string _id ) {
		AudioSource source = null;

		if( false == sounds_.TryGetValue( _id, out source ) ) {
			return;
		}

		sounds_.Remove( _id );

		// The source is already gone when its object was destroyed.
		if( null != source ) {
			source.Stop();
			Destroy( source );
		}
	}

	/// <summary>
	/// Sounds started later take the same setting.
	/// </summary>
	public void SetMute( bool _mute ) {
		is_mute_ = _mute;
		bgm_.mute = _mute;

		foreach( AudioSource source in sounds_.Values ) {
			source.mute = _mute;
		}
	}

	string play( GameObject _owner, string _path, bool _loop, float _volume ) {
		AudioSource source = _owner.AddComponent<AudioSource>();
		source.clip = SoundData.get_sound( _path );
		source.loop = _loop;
		source.volume = _volume;
		source.mute = is_mute_;
		source.Play();

		string id = (++last_id_).ToString();
		sounds_.Add( id, source );
		return id;
	}

	/// <summary>
	/// Drops the sounds that have ended (a missing clip ends at once) and those whose object is gone.
	/// </summary>
	void Update() {
		ended_.Clear();

		foreach( KeyValuePair<string, AudioSource> sound in sounds_ ) {
			if( null == sound.Value || false == sound.Value.isPlaying ) {
				ended_.Add( sound.Key );
			}
		}

		foreach( string id in ended_ ) {
			StopSound( id );
		}
	}

	public static SoundManager s_Inst = null;
	public string _CurrBGM = string.Empty;

	AudioSource bgm_;
	bool is_mute_ = false;
	int last_id_ = 0;
	Dictionary<string, AudioSource> sounds_ = new Dictionary<string, AudioSource>();
	List<string> ended_ = new List<string>();
}
