// Stand-in for the DOTween tweening library: only the members the game calls.
// Tweens play as soon as they are made and advance in the frame loop by Time.deltaTime (scaled
// time), on a hidden runner object kept across scenes. They end exactly on their end value (shake
// and punch end where they began). A Sequence runs its parts in order; a tween appended to one waits
// for its turn. A tween whose target was destroyed stops (and so does its sequence). Ease: out-quad.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal bool done_;
        internal bool killed_;

        // Advances by _dt and leaves in _dt the time left over after the end.
        internal abstract void step(ref float _dt);

        internal void kill()
        {
            done_ = killed_ = true;
        }

        /// <summary>
        /// Returns the tween unchanged. DOTween's Play also resumes a paused tween, but every tween
        /// in this stub plays as soon as it is made and is never paused.
        /// </summary>
        public Tween Play()
        {
            return this;
        }
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target_;
        private readonly float duration_;
        private readonly Action on_start_;
        private readonly Action<float> on_step_;
        private float elapsed_;
        private bool started_;

        internal Tweener(UnityEngine.Object _target, float _duration, Action _on_start, Action<float> _on_step)
        {
            target_ = _target;
            duration_ = _duration;
            on_start_ = _on_start;
            on_step_ = _on_step;
            TweenRunner.add(this);
        }

        internal override void step(ref float _dt)
        {
            if (target_ == null)
            {
                kill();
                return;
            }
            if (!started_)
            {
                // Start values are taken when the tween starts, as a sequence reaches it.
                started_ = true;
                on_start_();
            }
            elapsed_ += _dt;
            if (elapsed_ < duration_)
            {
                float p = elapsed_ / duration_;
                on_step_(1f - (1f - p) * (1f - p));
                _dt = 0f;
                return;
            }
            _dt = elapsed_ - Math.Max(duration_, 0f);
            on_step_(1f);
            done_ = true;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<object> parts_ = new List<object>();
        private int next_;

        internal Sequence()
        {
            TweenRunner.add(this);
        }

        public Sequence Append(Tween _t)
        {
            TweenRunner.live_.Remove(_t);
            parts_.Add(_t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback _callback)
        {
            parts_.Add(_callback);
            return this;
        }

        internal override void step(ref float _dt)
        {
            while (!done_ && next_ < parts_.Count)
            {
                object part = parts_[next_];
                if (part is TweenCallback callback)
                {
                    next_++;
                    callback();
                    continue;
                }
                Tween t = (Tween)part;
                t.step(ref _dt);
                if (t.killed_)
                {
                    kill();
                    return;
                }
                if (!t.done_)
                {
                    return;
                }
                next_++;
            }
            done_ = true;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Stops every tween without completing it (no callbacks run). The game passes only false.
        public static int KillAll(bool complete = false)
        {
            int count = TweenRunner.live_.Count;
            foreach (Tween t in TweenRunner.live_)
            {
                t.kill();
            }
            TweenRunner.live_.Clear();
            return count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform _t, Vector3 _end, float _duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(_t, _duration, () => from = _t.localPosition, (p) => _t.localPosition = lerp(from, _end, p));
        }

        public static Tweener DOLocalMoveY(this Transform _t, float _end, float _duration)
        {
            float from = 0f;
            return new Tweener(_t, _duration, () => from = _t.localPosition.y, (p) =>
            {
                Vector3 v = _t.localPosition;
                v.y = lerp(from, _end, p);
                _t.localPosition = v;
            });
        }

        public static Tweener DOLocalMoveZ(this Transform _t, float _end, float _duration)
        {
            float from = 0f;
            return new Tweener(_t, _duration, () => from = _t.localPosition.z, (p) =>
            {
                Vector3 v = _t.localPosition;
                v.z = lerp(from, _end, p);
                _t.localPosition = v;
            });
        }

        public static Tweener DOLocalRotate(this Transform _t, Vector3 _end, float _duration)
        {
            Quaternion from = Quaternion.identity;
            return new Tweener(_t, _duration, () => from = _t.localRotation, (p) =>
            {
                if (p >= 1f)
                    _t.localEulerAngles = _end;
                else
                    _t.localRotation = Quaternion.Slerp(from, Quaternion.Euler(_end), p);
            });
        }

        public static Tweener DOLocalRotateQuaternion(this Transform _t, Quaternion _end, float _duration)
        {
            Quaternion from = Quaternion.identity;
            return new Tweener(_t, _duration, () => from = _t.localRotation,
                (p) => _t.localRotation = p >= 1f ? _end : Quaternion.Slerp(from, _end, p));
        }

        public static Tweener DOScale(this Transform _t, float _end, float _duration)
        {
            Vector3 from = Vector3.one;
            Vector3 end = new Vector3(_end, _end, _end);
            return new Tweener(_t, _duration, () => from = _t.localScale, (p) => _t.localScale = lerp(from, end, p));
        }

        /// <summary>
        /// _randomness is ignored in this stub. The scale follows a fixed, fading sine wave, where
        /// DOTween shakes in random directions.
        /// </summary>
        public static Tweener DOShakeScale(this Transform _t, float _duration, Vector3 _strength, int _vibrato = 10, float _randomness = 90f)
        {
            Vector3 from = Vector3.one;
            return new Tweener(_t, _duration, () => from = _t.localScale,
                (p) => _t.localScale = p >= 1f ? from : from + _strength * wiggle(p, _vibrato));
        }

        /// <summary>
        /// _randomness is ignored here. The offset is a fixed, fading sine wave on x and y, not
        /// DOTween's random shake directions.
        /// </summary>
        public static Tweener DOShakePosition(this Transform _t, float _duration, float _strength, int _vibrato = 10, float _randomness = 90f)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(_t, _duration, () => from = _t.localPosition,
                (p) => _t.localPosition = p >= 1f ? from : from + new Vector3(wiggle(p, _vibrato), wiggle(p, _vibrato + 1), 0f) * _strength);
        }

        /// <summary>
        /// _elasticity is ignored in this stub. The punch is the same fading sine wave as the
        /// shakes, whatever elasticity is given.
        /// </summary>
        public static Tweener DOPunchScale(this Transform _t, Vector3 _punch, float _duration, int _vibrato = 10, float _elasticity = 1f)
        {
            Vector3 from = Vector3.one;
            return new Tweener(_t, _duration, () => from = _t.localScale,
                (p) => _t.localScale = p >= 1f ? from : from + _punch * wiggle(p, _vibrato));
        }

        public static Tweener DOFade(this Image _image, float _end, float _duration)
        {
            float from = 0f;
            return new Tweener(_image, _duration, () => from = _image.color.a, (p) =>
            {
                Color c = _image.color;
                c.a = lerp(from, _end, p);
                _image.color = c;
            });
        }

        public static Tweener DOColor(this Material _material, Color _end, string _property, float _duration)
        {
            Color from = _end;
            return new Tweener(_material, _duration, () => from = _material.GetColor(_property), (p) =>
                _material.SetColor(_property, new Color(lerp(from.r, _end.r, p), lerp(from.g, _end.g, p), lerp(from.b, _end.b, p), lerp(from.a, _end.a, p))));
        }

        private static float lerp(float _from, float _to, float _p)
        {
            return _p >= 1f ? _to : _from + (_to - _from) * _p;
        }

        private static Vector3 lerp(Vector3 _from, Vector3 _to, float _p)
        {
            return new Vector3(lerp(_from.x, _to.x, _p), lerp(_from.y, _to.y, _p), lerp(_from.z, _to.z, _p));
        }

        // A fading back-and-forth wave: 0 at both ends.
        private static float wiggle(float _p, int _vibrato)
        {
            return MathF.Sin(_p * MathF.PI * 2f * Math.Max(_vibrato, 1)) * (1f - _p);
        }
    }

    // The hidden runner: advances every live tween each frame.
    internal class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> live_ = new List<Tween>();
        private static TweenRunner runner_;

        internal static void add(Tween _t)
        {
            if (runner_ == null)
            {
                GameObject go = new GameObject("[DOTween]");
                runner_ = go.AddComponent<TweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            live_.Add(_t);
        }

        private void Update()
        {
            foreach (Tween t in live_.ToArray())
            {
                float dt = Time.deltaTime;
                if (!t.done_)
                    t.step(ref dt);
            }
            live_.RemoveAll((t) => t.done_);
        }
    }
}
