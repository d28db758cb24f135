// Stand-in for the DOTween kit: tweens really move, turn and scale transforms over game time and
// call back at their end. A hidden runner object updates them each frame; a tween whose target
// is destroyed is dropped without calling back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void TweenCallback();
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    /// <summary>
    /// Only two of DOTween's many eases exist in this stub; OutQuad is the default here, as in
    /// DOTween.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public abstract class Tween
    {
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool completed;
        internal float elapsed;

        /// <summary>Moves the tween to a time from its start; true while it is alive.</summary>
        internal abstract bool Goto(float time);

        internal void Complete()
        {
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(Transform target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override bool Goto(float time)
        {
            if (target == null)
            {
                return false;
            }
            if (completed || time < 0)
            {
                return true;
            }
            if (apply == null)
            {
                apply = setup();
            }
            float p = duration <= 0 ? 1 : Math.Min(time / duration, 1);
            apply(ease == Ease.Linear ? p : 1 - (1 - p) * (1 - p));
            if (p >= 1)
            {
                Complete();
            }
            return true;
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> tweens = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        readonly HashSet<TweenCallback> called = new HashSet<TweenCallback>();
        float lastAppendAt;

        public Sequence Append(Tween t)
        {
            DOTween.Adopt(t);
            lastAppendAt = duration;
            tweens.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.duration;
            return this;
        }

        public Sequence Join(Tween t)
        {
            DOTween.Adopt(t);
            tweens.Add(new KeyValuePair<float, Tween>(lastAppendAt, t));
            duration = Math.Max(duration, lastAppendAt + t.duration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback));
            return this;
        }

        internal override bool Goto(float time)
        {
            if (completed)
            {
                return true;
            }
            foreach (KeyValuePair<float, Tween> t in tweens)
            {
                if (time >= t.Key)
                {
                    t.Value.Goto(time - t.Key);
                }
            }
            foreach (KeyValuePair<float, TweenCallback> c in callbacks)
            {
                // The set of delegates already called lets each callback delegate fire at most
                // once per sequence, by delegate equality, so the same callback appended twice
                // runs once here, whereas DOTween calls every appended callback.
                if (time >= c.Key && called.Add(c.Value) && c.Value != null)
                {
                    c.Value();
                }
            }
            if (time >= duration)
            {
                Complete();
            }
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                running.Clear();
                // The runner object is not marked DontDestroyOnLoad, unlike DOTween's own
                // component. After a scene load destroys it, the next Play clears every tween
                // still listed as running and makes a new runner.
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            }
            running.Add(tween);
            return tween;
        }

        /// <summary>A tween put into a sequence is played by the sequence.</summary>
        internal static void Adopt(Tween tween)
        {
            running.Remove(tween);
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                t.elapsed += deltaTime;
                bool alive;
                try
                {
                    alive = t.Goto(t.elapsed);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    alive = false;
                }
                if (!alive || t.completed)
                {
                    running.Remove(t);
                }
            }
        }
    }

    public class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = Vector3.Lerp(from, endValue, p);
            }));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 1, endValue, duration);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 2, endValue, duration);
        }

        static Tweener DOMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                float from = axis == 0 ? start.x : axis == 1 ? start.y : start.z;
                return p =>
                {
                    Vector3 v = target.position;
                    float value = from + (endValue - from) * p;
                    v = new Vector3(axis == 0 ? value : v.x, axis == 1 ? value : v.y, axis == 2 ? value : v.z);
                    target.position = v;
                };
            }));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation;
                Quaternion to = Quaternion.Euler(endValue);
                return p => target.rotation = Quaternion.Lerp(from, to, p);
            }));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, duration, () =>
            {
                float from = target.localScale.y;
                return p => { Vector3 v = target.localScale; v.y = from + (endValue - from) * p; target.localScale = v; };
            }));
        }
    }
}
