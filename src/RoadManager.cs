using UnityEngine;
using System.Collections.Generic;
using System;

public class RoadManager : MonoBehaviour 
{
    // const & readOnly
    public const float ROAD_DIST = 200f;
    private const int ROAD_CACHE_COUNT = 3;	////////// 도로를 매번 생성하지 않고, 3개를 로딩시켜놓고 쓴다.
    private const int MARK_COUNT_MAX = 30;

    // 길이 체크를 위한 데이터
    public class MarkerData 
    {
        public GameObject go_;
        public float dist_;
    }

	private List<MarkerData> dist_marker_list_ = null;
	private MarkerData best_score_ = null;
	
	private List<string> cached_roads_ = null;      //< 로드될 도로들
	private List<Transform> road_list_ = null;		//< 이동시킬 도로들

	//////////////////////////////////////////////////////////////////
	// Function

	void Awake()
	{
		// Seeded from milliseconds, so there are only 1000 possible seeds.
		UnityEngine.Random.InitState(DateTime.Now.Millisecond);

        dist_marker_list_ = new List<MarkerData>();

        cached_roads_ = new List<string>();
		road_list_ = new List<Transform>();
	}

	void Start()
	{

	}
	
	public void add_road_prefab_name(string _name)
	{
		cached_roads_.Add(_name);
	}

	// 게임 로드.
	public void on_load_game()
	{
		prepare_road_obj(road_list_, cached_roads_);
        on_reset_game();
	}

	// 게임 재시작 - 마커 위치 초기화.
	public void on_reset_game()
	{
        Vector3 pos = Vector3.zero;
        foreach(var item in dist_marker_list_)
        {
            pos.z = item.dist_;
            item.go_.transform.localPosition = pos;
            if(false == item.go_.activeSelf)
            {
                item.go_.SetActive(true);
            }
        }
	}

    public void on_boat_pos_reset()
    {
        // The move runs before refilling, so the new segment's z of ROAD_DIST × Count lands at the
        // end (400).
        move_road_obj(road_list_);
        prepare_road_obj(road_list_, cached_roads_);
        update_result_dist_marker_view();   // 마커 위치 갱신.
    }

    public void try_remove_marker()
    {
        // Removes at most one marker per call, oldest first.
        if(MARK_COUNT_MAX < dist_marker_list_.Count)
        {
            // A pruned best marker no longer carries the best effect.
            if(best_score_ == dist_marker_list_[0])
            {
                best_score_ = null;
            }
            GameObject.Destroy(dist_marker_list_[0].go_);
            dist_marker_list_.RemoveAt(0);
        }
    }
    
	public void add_result_dist_marker(float _z_pos, float _result_dist, bool _is_best)
    {        
        // 마커 생성
        MarkerData data = new MarkerData();
        data.go_ = ObjectMgr.inst_.instantiate_obj(transform, Def.DIST_MARKER);
        data.dist_ = _result_dist;

        // 마커 위치 조정 - 도로 생성 위치로 배치.
        var zpos = _z_pos % ROAD_DIST;
        Vector3 mark_pos = new Vector3(0.0f, 0.0f, zpos);
        data.go_.transform.localPosition = mark_pos;
        data.go_.SetActive(true);

        // 길이 노출
        GameObject font_go = Util.find_game_object(data.go_, "font");
        TextMesh distance_font = font_go.GetComponent<TextMesh>();
        // Distance truncated to whole meters.
        distance_font.text = string.Format("{0:0}M", (int)_result_dist);

        // 리스트에 넣기.
        dist_marker_list_.Add(data);

        // best foating effect
        if(true == _is_best)
		{
			// Only one marker shows the best effect; the previous best's effect is turned off.
			if(null != best_score_)
			{
				GameObject best_effect = Util.find_game_object(best_score_.go_, "best");
				best_effect.SetActive(false);
			}
			
			best_score_ = data;
            var effect = Util.find_game_object(best_score_.go_, "best");
			effect.SetActive(true);
		}
    }

	// 사용할 도로 모델 생성.
	private void prepare_road_obj(List<Transform> _objs, List<string> _names)
	{
		// 도로가 ROAD_CACHE_COUNT 개 미만일 경우.
		while(ROAD_CACHE_COUNT > _objs.Count)
		{
			// -1 when no road names are registered, which leaves fewer than three segments.
			int idx = get_random_index(_names.Count);	// 도로 [RANDOM] 선택
            if(-1 == idx)
            {
                return;
            }
            string name = _names[idx];

			var go_road = ObjectMgr.inst_.instantiate_obj(transform, name); // 도로 생성
            // Each new segment is placed after the existing ones: 0, 200, 400.
            go_road.transform.localPosition = new Vector3(0.0f, 0.0f, (ROAD_DIST*_objs.Count)); // 도로 넣기

            go_road.SetActive(true);
			_objs.Add(go_road.transform);
        }
	}

	// 지난 도로 삭제 후 남은 도로 이동
	private void move_road_obj(List<Transform> _objs)
	{		
		if(0 >= _objs.Count)
		{
			return;
		}

		// 지날만큼 지났으니까 지워
		GameObject.Destroy(_objs[0].gameObject);
		// The front segment is destroyed, and the rest move back one segment length.
		_objs.RemoveAt(0);

		// 다음 도로 등장!
		Vector3 offset = new Vector3(0.0f, 0.0f, (-1.0f * ROAD_DIST));
		foreach(var item in _objs)
		{
			item.localPosition += offset;
		}
	}

	private int get_random_index(int _count)
	{
		if(0 >= _count)
		{
			return -1;
		}

		if(1 == _count)
		{
			return 0;
		}

		// Range with int arguments excludes the maximum, so 0..count-1.
		return UnityEngine.Random.Range(0, _count);
	}
    
    // 도로의 길이와, 마커까지의 z거리가 달라서
    // 도로의 위치를 체크해 가면서 움직여 줘야 한다. 
    private void update_result_dist_marker_view()
    {
        // loop
        var pos = Vector3.zero;
        foreach(var item in dist_marker_list_)
        {
            if(item.go_.activeSelf)
            {
                pos = item.go_.transform.localPosition;
                pos.z -= ROAD_DIST;
                item.go_.transform.localPosition = pos;
                if(0f > pos.z)
                {                    
                    item.go_.SetActive(false);
                }
            }            
        }
    }
}
