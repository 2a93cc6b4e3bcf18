using UnityEngine;

/// <summary>
/// Device messages and the game center sign-in.
/// </summary>
public static class SystemMsg
{
	/// <summary>
	/// The device's toast; printed here.
	/// </summary>
	public static void show_toast_msg( string _msg ) {
		Debug.Log( "Toast: " + _msg );
	}

	/// <summary>
	/// A success is remembered, so LogoMgr signs in by itself on the next launch.
	/// </summary>
	public static void try_game_center_login( System.Action<bool> _on_result ) {
		GOS_AppHelper.Instance.Init_GPGS_AGC( ( bool _result ) => {
			if( _result ) {
				PlayerPrefs.SetInt( "GameCenter", 1 );
			} else if( false == is_first_game_center_logon_try_ ) {
				// Past the first try the platform shows no sign-in page again, so the guide tells
				// where to sign in.
				InGameUIMgr.inst_.show_game_center_guide( true );
			}

			is_first_game_center_logon_try_ = false;
			_on_result( _result );
		} );
	}

	public static bool is_first_game_center_logon_try_ = true;
}
