/*
 * Caches sound clips by path, loading each path at most once through Util.load_sound.
 * preacache_sound walks SOUND_LIST to fill the cache ahead of time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's sound clips, each loaded once; a missing clip is kept as null.
/// </summary>
public static class SoundData
{
	public static void preacache_sound() {
		foreach( string path in SOUND_LIST ) {
			get_sound( path );
		}
	}

	public static AudioClip get_sound( string _path ) {
		// ContainsKey, not a null check, guards the load, so a path whose clip is null is still
		// cached and never loaded again.
		if( false == clips_.ContainsKey( _path ) ) {
			clips_.Add( _path, Util.load_sound( _path ) );
		}

		return clips_[_path];
	}

	static readonly string[] SOUND_LIST = {
		"Sound/Acceleration",
		"Sound/Air_wind",
		"Sound/Bounce",
		"Sound/Bounce_coin",
		"Sound/Break",
		"Sound/Button_click",
		"Sound/Change_gear",
		"Sound/Collect_button",
		"Sound/Drop_box",
		"Sound/Jump",
		"Sound/Level_up",
		"Sound/Lobby_Seaside",
		"Sound/Spin_intro",
		"Sound/Start",
		"Sound/Turbo",
		"Sound/Upgrade",
	};

	static Dictionary<string, AudioClip> clips_ = new Dictionary<string, AudioClip>();
}
