using UnityEngine;

/// <summary>
/// Base of every dialog. The open dialog registers itself as InGameUIMgr's last menu, which the
/// back key closes through close_by_back_press().
/// </summary>
public abstract class UIMenuSequence : MonoBehaviour
{
	public abstract void close_by_back_press();

	protected void set_last_menu() {
		InGameUIMgr.inst_.set_last_menu_ui( this );
	}

	protected void clear_last_menu() {
		InGameUIMgr.inst_.clear_last_menu_ui();
	}
}
