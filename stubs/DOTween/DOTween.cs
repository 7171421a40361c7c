// Stand-in for DOTween (DG.Tweening): a small time-based tween engine that Engine advances each frame, with the shortcuts the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onRewind;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal float position;
        internal bool playing = true;
        internal bool backwards;
        /// <summary>
        /// autoKill starts false here, so a completed tween stays in the list unless SetAutoKill is
        /// called; DOTween kills completed tweens by default.
        /// </summary>
        internal bool autoKill;
        internal bool killed;
        internal bool started;
        internal bool nested;
        private int loop;

        internal Tween()
        {
            DOTween.tweens.Add(this);
        }

        internal float fullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal void Goto(float to)
        {
            position = to;
            if (!started)
            {
                started = true;
                Startup();
            }
            float local = to;
            if (duration > 0)
            {
                int current = (int)Math.Min(Math.Floor(to / duration), loops < 0 ? int.MaxValue : loops - 1);
                if (current > loop && loopType == LoopType.Restart)
                    NewLoop();
                loop = current;
                local = to - current * duration;
                if (loopType == LoopType.Yoyo && current % 2 == 1)
                    local = duration - local;
            }
            Apply(local);
        }

        internal void Rewind()
        {
            if (started && position > 0)
                Goto(0);
            loop = 0;
            NewLoop();
        }

        internal virtual void Startup()
        {
        }

        internal virtual void Apply(float time)
        {
        }

        internal virtual void NewLoop()
        {
        }

        internal void Update(float dt)
        {
            if (!playing || killed)
                return;
            float to = position + (backwards ? -dt : dt);
            if (!backwards && to >= fullDuration)
            {
                Goto(fullDuration);
                playing = false;
                onComplete?.Invoke();
                killed = autoKill;
            }
            else if (backwards && to <= 0)
            {
                Goto(0);
                playing = false;
                onRewind?.Invoke();
            }
            else
            {
                Goto(to);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup() => startup();
        internal override void Apply(float time) => apply(duration > 0 ? time / duration : 1);
    }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private float last = -1;

        public Sequence Append(Tween t)
        {
            t.nested = true;
            items.Add((duration, t, null));
            duration += t.fullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override void NewLoop() => last = -1;

        internal override void Apply(float time)
        {
            if (time >= last)
            {
                foreach (var (at, tween, callback) in items.ToList())
                {
                    if (callback != null && last < at && at <= time)
                        callback();
                    else if (tween != null && at <= time && at + tween.fullDuration >= last)
                        tween.Goto(Math.Min(time - at, tween.fullDuration));
                }
            }
            else
            {
                foreach (var (at, tween, _) in Enumerable.Reverse(items))
                {
                    if (tween != null && tween.started && at <= last && at + tween.fullDuration >= time)
                        tween.Goto(Math.Clamp(time - at, 0, tween.fullDuration));
                }
            }
            last = time;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) => Make(getter, setter, endValue, duration, Color.Lerp);

        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener { duration = duration, startup = () => start = getter(), apply = f => setter(lerp(start, endValue, f)) };
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.Where(t => !t.nested).ToList())
                t.Update(dt);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t.backwards = false;
            t.playing = true;
        }

        public static void PlayBackwards(this Tween t)
        {
            t.backwards = true;
            t.playing = true;
        }

        /// <summary>
        /// includeDelay and changeDelayTo are ignored here; DOTween uses them to replay or replace
        /// a tween's delay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t.killed)
                return;
            t.Rewind();
            t.PlayForward();
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => DOTween.Make(() => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) => DOTween.Make(() => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp);
        /// <summary>
        /// snapping is ignored here and in DOLocalMoveY; in DOTween it rounds the moved values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => DOTween.Make(() => target.localPosition.x, x => target.localPosition.x = x, endValue, duration, Mathf.Lerp);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => DOTween.Make(() => target.localPosition.y, y => target.localPosition.y = y, endValue, duration, Mathf.Lerp);
        public static Tweener DOFade(this Graphic target, float endValue, float duration) => DOTween.Make(() => target.color.a, a => target.color.a = a, endValue, duration, Mathf.Lerp);

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            var moved = Vector3.zero;
            return DOTween.Make(() => Vector3.zero, v =>
            {
                target.position += v - moved;
                moved = v;
            }, byValue, duration, Vector3.Lerp);
        }

        /// <summary>
        /// Only endValue.z is used, and x and y are set to zero; DOTween rotates all three axes.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // Turns the short way round, as DOTween's default rotate mode does.
            return DOTween.Make(() => target.localRotation.eulerAngles.z, z => target.localRotation = Quaternion.Euler(0, 0, z), endValue.z, duration,
                (from, to, f) => from + ((to - from + 540) % 360 - 180) * f);
        }
    }
}
