/*
 * A scene-wide singleton that holds references shared by gameplay code and a path-keyed cache of
 * loaded resources. cache_object loads each path once and deactivates GameObject prefabs so that
 * their clones start inactive. instantiate_obj clones a cached entry under a parent, and callers
 * then position and activate it. precache_atlas fills a name-to-sprite map. inst_ is set in Awake
 * and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectMgr : MonoBehaviour 
{
    public static ObjectMgr inst_ = null;

    // 외부 공개 객체
    [SerializeField]
    public UnityEngine.EventSystems.EventTrigger tap_event_ = null;		
    [SerializeField]
    public GameObject screen_touch_block_obj_ = null;
    [SerializeField]
    public CamScript cam_script_ = null;

    // ---------------------------------------------------------------------------
    // 로드된 object를 모두 캐쉬해둘 Dictionary.
    // Scene Load시에 로드시켜놀 object들을 모두 캐쉬.

    private Dictionary<string, Object> cached_dic_ = null;

    [HideInInspector]
    public JumpBoardData jump_board_ = null;

    // to hide boat shadow
    [HideInInspector]
    public GameObject boat_destroy_ = null;

    [HideInInspector]
    public BalanceGuide balance_guide_ = null;

    [HideInInspector]
    public Dictionary<string, Sprite> map_item_icon_ = null;

    [HideInInspector]
    public LevelProduce level_produce_ = null;

    [HideInInspector]
    public GameObject win_effect_ = null;

    //////////////////////////////////////////////////////////////////////////
    void Awake()
    {
        inst_ = this;
        cached_dic_ = new Dictionary<string, Object>();
        map_item_icon_ = new Dictionary<string, Sprite>();                
    }
    void OnDestroy()
    {
        inst_ = null;
        if(null != cached_dic_)
        {
            cached_dic_.Clear();
            cached_dic_ = null;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    // 입력한 패스의 파일을 캐쉬한다.
    public bool cache_object(string _path)
    {
        // A duplicate path returns false without reloading. A failed load also returns false, so
        // the result alone cannot tell these two cases apart.
        if(true == cached_dic_.ContainsKey(_path))
        {
            return false;
        }

        Object obj = Resources.Load(_path);
        if(null == obj)
        {
            Debug.LogError(string.Format("Object Load Failed! - {0}", _path));
            return false;
        }

        GameObject go = obj as GameObject;
        if(null != go)
        {
            // The prefab is deactivated so every clone starts inactive until the caller calls
            // SetActive(true).
            go.SetActive(false);
        }

        cached_dic_.Add(_path, obj);

        return true;
    }

    public GameObject instantiate_obj(Transform _parent, string _key)
    {
        Object obj = null;
        // A key that was never cached returns null.
        if(false == cached_dic_.TryGetValue(_key, out obj))
        {
            return null;
        }

        GameObject go = Instantiate(obj, _parent) as GameObject;
        go.transform.SetParent(_parent);
        // Scale and rotation are reset to identity local values. Position is left for the caller
        // to set.
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    //////////////////////////////////////////////////////////////////////////
    // 캐시 되어있던 Object를 지운다.
    public bool uncache_object(string _key)
    {
        if(false == cached_dic_.ContainsKey(_key))
        {
            return false;
        }

        // Only the dictionary entry is dropped. Clones already instantiated from it remain in the
        // scene.
        cached_dic_.Remove(_key);
        return true;
    }

    // ---------------------------------------------------------------------------
    // 매니저 내부에서 미리 캐싱해놔야 할 이미지 (게임 시작전)
    public void precache_atlas(string _atlas_path)
    {
        var all_result = Resources.LoadAll<Sprite>(_atlas_path);
        foreach(var result in all_result)
        {
            // Dictionary.Add throws on a duplicate sprite name, so loading the same atlas twice or
            // two sprites with the same name raises an exception.
            map_item_icon_.Add(result.name, result);
        }
    }

    ///////////////////////////////////////////////////////////////////////////////////
    // property

    // return cam pos
    public Vector3 cam_pos
    {
        get
        {
            return cam_script_.transform.localPosition;
        }
    }
}
