using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localized text of string_id_ on the Text beside it.
/// </summary>
public class LocalizeText : MonoBehaviour
{
	public int string_id_;

	void Start() {
		RefreshLocalizeText();
	}

	public void RefreshLocalizeText() {
		GetComponent<Text>().text = JsonDataMgr.inst_.get_localize_str( string_id_ );
	}
}
