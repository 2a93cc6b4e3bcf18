/*
 * Places a panel at the gear UI's position and fills its four labels with localized text each time
 * it is shown. Hiding it only deactivates the object.
 */
using UnityEngine;

public class GearGuideUI : MonoBehaviour 
{
    /// <summary>
    /// These are localization ids passed to get_localize_str, with an empty string as the fallback.
    /// </summary>
    private const int CRAZY_ID = 10000076;
    private const int PERFECT_ID = 10000077;
    private const int GOOD_ID = 10000078;
    private const int OK_ID = 10000079;

    [SerializeField]
    private UnityEngine.UI.Text txt_crazy_;
    [SerializeField]
    private UnityEngine.UI.Text txt_perfect_;
    [SerializeField]
    private UnityEngine.UI.Text txt_good_;
    [SerializeField]
    private UnityEngine.UI.Text txt_ok_;


    public void show(bool _bshow)
    {        
        if(_bshow)
        {
            // The labels are refreshed on every show, so a language change is picked up the next
            // time the panel opens.
            transform.position = InGameUIMgr.inst_.gear_ui.transform.position;
            txt_crazy_.text = JsonDataMgr.inst_.get_localize_str(CRAZY_ID, string.Empty);
            txt_perfect_.text = JsonDataMgr.inst_.get_localize_str(PERFECT_ID, string.Empty);
            txt_good_.text = JsonDataMgr.inst_.get_localize_str(GOOD_ID, string.Empty);
            txt_ok_.text = JsonDataMgr.inst_.get_localize_str(OK_ID, string.Empty);
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(_bshow);
        }
    }
}
