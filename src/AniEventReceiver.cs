/*
 * Passes animation events on to game objects: the end of an input animation goes to the linked
 * boat, and a level-up box bounce plays a drop sound at the camera.
 */
using UnityEngine;

public class AniEventReceiver : MonoBehaviour 
{
    [HideInInspector]
    public BoatController boat_ = null;

    //////////////////////////////////////////////////////////////////////////////////////////
    // Function

    public void on_ani_end() 
    {
        if(null != boat_)
        {
            boat_.on_input_animation_end();
        }
    }

    public void on_level_up_box_bounce(int _count)
    {
        // Volume falls as the bounce count rises: a count of 1 gives 0.6 and a count of 2 gives
        // 0.3.
        SoundManager.s_Inst.PlayEffectAttach(ObjectMgr.inst_.cam_script_.transform, "Sound/Drop_box", false, 0.6f/_count);
    }
}
