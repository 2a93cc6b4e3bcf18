// Stand-in for the iTween tweening library: only the members the game calls.
// ScaleTo adds an iTween component to the target (or reuses the one there) that tweens its
// localScale and removes itself when done, landing exactly on the end scale; "pingPong" swings back
// and forth until the component is destroyed. Eases: "linear" and "easeOutBounce".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from_;
    private Vector3 to_;
    private float time_;
    private float elapsed_;
    private bool bounce_;
    private bool ping_pong_;
    private bool ignore_time_scale_;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Hashtable a = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        Vector3 from = target.transform.localScale;
        tween.from_ = from;
        tween.to_ = new Vector3(get_float(a, "x", from.x), get_float(a, "y", from.y), get_float(a, "z", from.z));
        tween.time_ = get_float(a, "time", 1f);
        tween.elapsed_ = 0f;
        tween.bounce_ = string.Equals(a["easetype"] as string, "easeOutBounce", StringComparison.OrdinalIgnoreCase);
        tween.ping_pong_ = tween.time_ > 0f && string.Equals(a["looptype"] as string, "pingPong", StringComparison.OrdinalIgnoreCase);
        tween.ignore_time_scale_ = a["ignoretimescale"] is bool b && b;
    }

    private void Update()
    {
        elapsed_ += ignore_time_scale_ ? Time.unscaledDeltaTime : Time.deltaTime;
        while (ping_pong_ && elapsed_ >= time_)
        {
            elapsed_ -= time_;
            Vector3 turn = to_;
            to_ = from_;
            from_ = turn;
        }
        if (elapsed_ < time_)
        {
            float p = elapsed_ / time_;
            transform.localScale = from_ + (to_ - from_) * (bounce_ ? out_bounce(p) : p);
            return;
        }
        transform.localScale = to_;
        Destroy(this);
    }

    private static float get_float(Hashtable _args, string _key, float _default)
    {
        return _args.ContainsKey(_key) ? Convert.ToSingle(_args[_key]) : _default;
    }

    private static float out_bounce(float _p)
    {
        if (_p < 1f / 2.75f)
            return 7.5625f * _p * _p;
        if (_p < 2f / 2.75f)
            return 7.5625f * (_p -= 1.5f / 2.75f) * _p + 0.75f;
        if (_p < 2.5f / 2.75f)
            return 7.5625f * (_p -= 2.25f / 2.75f) * _p + 0.9375f;
        return 7.5625f * (_p -= 2.625f / 2.75f) * _p + 0.984375f;
    }
}
