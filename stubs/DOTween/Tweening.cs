// Replacement for the DOTween tween library (DG.Tweening): a small working version with the members the game calls.
// Tweens change their targets over time, advanced by a runner object kept across scenes, so only engine frames move them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>No ease chosen: tweens use the default, an out-quad.</summary>
        Unset,
        Linear,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        /// <summary>Each axis turns the short way round.</summary>
        Fast,
        /// <summary>Each axis turns by the full difference, beyond 360 degrees if asked.</summary>
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool done;
        internal float elapsed;
        private bool m_Started;

        protected Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>Delay plus all loops (one loop when it loops for ever).</summary>
        internal float Full
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        internal bool Dead
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>
        /// Puts the tween at a time since it began (delay included): reads the start values once the
        /// delay is over and fires OnComplete when the end is reached.
        /// </summary>
        internal void Goto(float time)
        {
            if (Dead)
            {
                return;
            }
            if (time < delay)
            {
                if (m_Started)
                {
                    Render(0, 0);
                }
                done = false;
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            float t = time - delay;
            int loop = duration > 0 ? (int)(t / duration) : 0;
            float p = duration > 0 ? t / duration - loop : 1;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                p = 1;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1 - p;
            }
            Render(loop, p);
            if (loops >= 0 && time >= Full)
            {
                if (!done)
                {
                    done = true;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            }
            else
            {
                done = false;
            }
        }

        internal abstract void Startup();

        /// <summary>Shows loop number <paramref name="loop"/> at progress p (0..1, already turned for yoyo).</summary>
        internal abstract void Render(int loop, float p);

        public void Kill(bool complete = false)
        {
            if (complete && !killed && loops >= 0)
            {
                Goto(Full);
            }
            killed = true;
            DOTween.tweens.Remove(this);
        }

        /// <summary>Waits in a coroutine until the tween completes or is killed.</summary>
        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForTween(this);
        }

        private class WaitForTween : CustomYieldInstruction
        {
            private readonly Tween m_Tween;

            public WaitForTween(Tween tween)
            {
                m_Tween = tween;
            }

            public override bool keepWaiting
            {
                get { return !m_Tween.done && !m_Tween.killed; }
            }
        }
    }

    /// <summary>A tween of one value of one target.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> m_Startup;
        private Action<float> m_Set;

        /// <param name="startup">Reads the start value when the tween starts and returns the setter for an eased progress.</param>
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            m_Startup = startup;
        }

        internal override void Startup()
        {
            m_Set = m_Startup();
        }

        internal override void Render(int loop, float p)
        {
            m_Set(Evaluate(ease, p));
        }

        private static float Evaluate(Ease ease, float p)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InBack:
                    return p * p * ((s + 1) * p - s);
                case Ease.OutBack:
                    p -= 1;
                    return p * p * ((s + 1) * p + s) + 1;
                default:
                    return p * (2 - p);
            }
        }
    }

    /// <summary>Tweens played one after another on a timeline; it owns them, so they leave the runner.</summary>
    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        private float m_Pos;
        private int m_Loop;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            m_Items.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.Full;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Render(int loop, float p)
        {
            if (loop != m_Loop)
            {
                float end = loopType == LoopType.Yoyo && m_Loop % 2 == 1 ? 0 : duration;
                Sweep(m_Pos, end);
                m_Pos = end;
                if (loopType == LoopType.Restart)
                {
                    Sweep(duration, 0);
                    m_Pos = 0;
                }
                m_Loop = loop;
            }
            float pos = p * duration;
            Sweep(m_Pos, pos);
            m_Pos = pos;
        }

        /// <summary>Moves the timeline from one time to another, updating the items it passes in that direction's order.</summary>
        private void Sweep(float from, float to)
        {
            float lo = Math.Min(from, to);
            float hi = Math.Max(from, to);
            for (int i = 0; i < m_Items.Count; i++)
            {
                KeyValuePair<float, Tween> item = m_Items[to >= from ? i : m_Items.Count - 1 - i];
                if (item.Key <= hi && item.Key + item.Value.Full >= lo)
                {
                    item.Value.Goto(to - item.Key);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner s_Runner;

        static DOTween()
        {
            Host.Resetting += () =>
            {
                tweens.Clear();
                s_Runner = null;
            };
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Queues a new tween (it plays from the runner's next update), creating the runner if there is none.</summary>
        internal static void Add(Tween t)
        {
            if (s_Runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                s_Runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.Dead)
                {
                    t.Kill();
                    continue;
                }
                t.elapsed += dt;
                t.Goto(t.elapsed);
                if (t.done)
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    /// <summary>The hidden object, kept across scenes, whose frames advance every tween.</summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <param name="loops">Number of loops, -1 for ever.</param>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Tweens play on their own; kept for the callers that ask.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (endValue - from) * p;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Shakes the scale around its start value, vibrato times, ending where it began.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p =>
                {
                    // The randomness argument is ignored here: every axis gets the same sine
                    // offset, unlike DOTween, whose shake pushes the scale in random directions.
                    float amount = strength * (float)Math.Sin(p * vibrato * 2 * Math.PI) * (fadeOut ? 1 - p : 1);
                    target.localScale = from + new Vector3(amount, amount, amount);
                };
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = from + (endValue - from) * p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = from + (endValue - from) * p;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.x = from + (endValue - from) * p;
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.y = from + (endValue - from) * p;
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 change = endValue - from;
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(ShortAngle(change.x), ShortAngle(change.y), ShortAngle(change.z));
                }
                return p => target.localEulerAngles = from + change * p;
            });
        }

        private static float ShortAngle(float degrees)
        {
            return ((degrees % 360 + 540) % 360) - 180;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return p => target.anchoredPosition = from + (endValue - from) * p;
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return p =>
                {
                    Vector2 v = target.anchoredPosition;
                    v.x = from + (endValue - from) * p;
                    target.anchoredPosition = v;
                };
            });
        }

        /// <summary>Fades the alpha of the image's color.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * p;
                    target.color = c;
                };
            });
        }

        /// <summary>Kills the tweens playing on this target (not those inside a sequence).</summary>
        public static void DOKill(this Component target)
        {
            // This DOKill takes no complete flag and returns nothing, unlike DOTween's, which can
            // complete the tweens it kills and returns how many it killed.
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (t.target == (object)target)
                {
                    t.Kill();
                }
            }
        }
    }
}
