// Stand-in for DOTween (DG.Tweening), the asset-store tween engine: the Transform tweens the scripts
// use. A tween reads its settings when it starts, on the first frame after it is made, and advances
// by Time.deltaTime each frame, driven by a behaviour of its own as the real engine is.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum AxisConstraint { None, Z }
    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        // Takes the start value; returns the length that a speed-based tween covers.
        internal Func<float> startup;
        // Sets the target at a point between start (0) and end (1).
        internal Action<float> apply;
        internal bool lookAt;
        float duration;
        float elapsed;
        bool speedBased;
        bool started;
        int loops = 1;
        int loop;
        LoopType loopType;
        TweenCallback onComplete;

        internal Tween(Transform target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        public Tween SetEase(Ease ease) { return this; }
        public Tween SetSpeedBased(bool isSpeedBased) { speedBased = isSpeedBased; return this; }
        public Tween SetLookAt(float lookAhead) { lookAt = true; return this; }
        public Tween SetOptions(bool closePath, AxisConstraint lockPosition, AxisConstraint lockRotation) { return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        // A completed tween is always removed.
        public Tween SetAutoKill(bool autoKillOnCompletion) { return this; }

        internal void Update(float deltaTime)
        {
            if (!started)
            {
                started = true;
                float length = startup();
                if (speedBased)
                {
                    duration = length / duration;
                }
            }
            elapsed += deltaTime;
            if (elapsed >= duration)
            {
                if (loops != -1 && loop + 1 >= loops)
                {
                    Apply(1);
                    DOTween.tweens.Remove(this);
                    onComplete?.Invoke();
                    return;
                }
                loop++;
                elapsed -= duration;
            }
            Apply(elapsed / duration);
        }

        // Yoyo plays every second loop backward.
        void Apply(float position)
        {
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - position : position);
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static void Add(Tween tween)
        {
            // A new scene gets a new driver; the tweens of the old one are gone with it.
            if (driver == null || !GameObject.scene.Contains(driver.gameObject))
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
        }

        public static int TotalPlayingTweens()
        {
            return tweens.Count;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tween in DOTween.tweens.ToList().Where(DOTween.tweens.Contains))
            {
                tween.Update(Time.deltaTime);
            }
        }
    }

    public static class ShortcutExtensions
    {
        // From the current position through the points in straight segments at constant speed.
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color gizmoColor)
        {
            Tween tween = new Tween(target, duration);
            Vector3[] points = null;
            float[] lengths = null;
            float total = 0;
            tween.startup = () =>
            {
                points = new[] { target.position }.Concat(path).ToArray();
                lengths = points.Skip(1).Select((point, i) => (point - points[i]).magnitude).ToArray();
                total = lengths.Sum();
                return total;
            };
            tween.apply = position =>
            {
                float distance = position * total;
                int i = 0;
                while (i < lengths.Length - 1 && distance > lengths[i])
                {
                    distance -= lengths[i];
                    i++;
                }
                Vector3 direction = points[i + 1] - points[i];
                target.position = position >= 1 ? points[points.Length - 1] : points[i] + direction * (lengths[i] > 0 ? distance / lengths[i] : 1);
                if (tween.lookAt && lengths[i] > 0)
                {
                    target.rotation = Quaternion.LookRotation(direction);
                }
            };
            return tween;
        }

        public static Tween DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Tween tween = new Tween(target, duration);
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.identity;
            tween.startup = () =>
            {
                from = target.rotation;
                to = Quaternion.LookRotation(towards - target.position);
                return 0;
            };
            tween.apply = position => target.rotation = position >= 1 ? to : Quaternion.Lerp(from, to, position);
            return tween;
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Tween tween = new Tween(target, duration);
            Vector3 from = Vector3.zero;
            tween.startup = () =>
            {
                from = target.localEulerAngles;
                return 0;
            };
            tween.apply = position => target.localEulerAngles = from + (endValue - from) * position;
            return tween;
        }

        // Kills the running tweens of the target without completing them.
        public static int DOKill(this Transform target)
        {
            return DOTween.tweens.RemoveAll(t => t.target == target);
        }
    }
}
