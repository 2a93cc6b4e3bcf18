/*
 * One row of a ranking list, filled from string values by set_data.
 */
using UnityEngine;
using UnityEngine.UI;

//! 랭킹 리스트에 들어 있는 아이템
public class RankDefaultItem : MonoBehaviour
{
    private const string DIST_FORAMT = "{0}m";

    [SerializeField]
    private Image country_ = null;
    [SerializeField]
    private Image bg_image_ = null;
    [SerializeField]
    private GameObject my_record_bg_ = null;
    [SerializeField]
    private Text rank_ = null;
    [SerializeField]
    private Text nick_ = null;
    [SerializeField]
    private Text distance_ = null;

    public void set_data(string _rank, string _nick, string _dist, string _country, bool _is_my_record)
    {
        this.gameObject.SetActive(true);

        // int.Parse throws FormatException if the rank is not numeric.
        int rank = int.Parse(_rank);

        // Ranks 3 and below, such as 1 to 3, get the highlighted background.
        if(3 >= rank)
        {
            this.bg_image_.enabled = true;
        }
        else
        {
            this.bg_image_.enabled = false;
        }

        this.my_record_bg_.SetActive(_is_my_record);

        this.rank_.text = _rank;
        this.nick_.text = _nick;
        // For example, "1234" is shown as "1234m".
        this.distance_.text = string.Format(DIST_FORAMT, _dist);

        // The flag is loaded by lower-cased code, so "AB" loads Atlas/Country/ab. Resources.Load
        // returns null when no such sprite exists.
        this.country_.sprite = Resources.Load<Sprite>(string.Format("Atlas/Country/{0}", _country.ToLower()));
    }
}
