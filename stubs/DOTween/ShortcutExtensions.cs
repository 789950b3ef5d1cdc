// Stand-in for DOTween's shortcut extensions on Transform, Image and Component (DOTween is not here).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut reads its start value when the tween starts (after its delay) and sets the
    /// target's value from start towards end by the eased progress, which may overshoot (Back eases).
    /// Single-axis shortcuts change only their axis, so tweens on other axes do not fight.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return VectorTween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return VectorTween(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, false);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.localScale.z, z =>
            {
                Vector3 s = target.localScale;
                s.z = z;
                target.localScale = s;
            }, endValue, false);
        }

        /// <summary>
        /// Fast turns the shortest way to the given euler angles; the AxisAdd modes add the angles
        /// to the start rotation about world or local axes (full turns included).
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            return TweenManager.Add(target, duration, () =>
            {
                start = target.rotation;
                startEuler = target.eulerAngles;
            }, e =>
            {
                switch (mode)
                {
                    case RotateMode.WorldAxisAdd:
                        target.rotation = Quaternion.Euler(endValue * e) * start;
                        break;
                    case RotateMode.LocalAxisAdd:
                        target.rotation = start * Quaternion.Euler(endValue * e);
                        break;
                    case RotateMode.FastBeyond360:
                        target.rotation = Quaternion.Euler(startEuler + (endValue - startEuler) * e);
                        break;
                    default:
                        target.rotation = Slerp(start, Quaternion.Euler(endValue), e);
                        break;
                }
            });
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = Quaternion.identity;
            return TweenManager.Add(target, duration, () => start = target.localRotation,
                e => target.localRotation = Slerp(start, endValue, e));
        }

        /// <summary>
        /// Jumps numJumps times (each arc jumpPower high) while moving to endValue.
        /// </summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // This gives a Tweener, while DOTween's DOLocalJump gives a Sequence.
            Vector3 start = Vector3.zero;
            int jumps = Math.Max(numJumps, 1);
            return TweenManager.Add(target, duration, () => start = target.localPosition, e =>
            {
                Vector3 p = start + (endValue - start) * e;
                float phase = e * jumps - (float)Math.Floor(e * jumps);
                if (e < 1f)
                {
                    p.y += jumpPower * 4f * phase * (1f - phase);
                }
                target.localPosition = snapping ? Snap(p) : p;
            });
        }

        /// <summary>
        /// Moves from the current local position through the waypoints in straight lines at an
        /// even speed.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration)
        {
            Vector3[] points = new Vector3[path.Length + 1];
            float[] lengths = new float[path.Length + 1];
            return TweenManager.Add(target, duration, () =>
            {
                points[0] = target.localPosition;
                Array.Copy(path, 0, points, 1, path.Length);
                for (int i = 1; i < points.Length; i++)
                {
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                }
            }, e =>
            {
                float total = lengths[lengths.Length - 1];
                float distance = total * e;
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < distance)
                {
                    i++;
                }
                float segment = lengths[i] - lengths[i - 1];
                float f = segment > 0 ? (distance - lengths[i - 1]) / segment : 1f;
                target.localPosition = points[i - 1] + (points[i] - points[i - 1]) * f;
            });
        }

        /// <summary>
        /// Changes only the alpha of the image's color.
        /// </summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return AxisTween(target, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, false);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = Color.white;
            return TweenManager.Add(target, duration, () => start = target.color, e => target.color = new Color(
                start.r + (endValue.r - start.r) * e,
                start.g + (endValue.g - start.g) * e,
                start.b + (endValue.b - start.b) * e,
                start.a + (endValue.a - start.a) * e));
        }

        /// <summary>
        /// Kills the tweens whose target is this component; with complete, each first jumps to its
        /// end and fires OnComplete. Returns how many were killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        /// <summary>
        /// Sends the tweens whose target is this component to their end and fires their OnComplete.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            // withCallbacks is ignored here; in DOTween it affects only the internal callbacks of
            // Sequences, which this stub does not have.
            return TweenManager.Complete(target);
        }

        private static Tweener AxisTween(object target, float duration, Func<float> getter, Action<float> setter, float endValue, bool snapping)
        {
            float start = 0;
            return TweenManager.Add(target, duration, () => start = getter(), e =>
            {
                float value = start + (endValue - start) * e;
                setter(snapping ? (float)Math.Round(value) : value);
            });
        }

        private static Tweener VectorTween(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, bool snapping)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.Add(target, duration, () => start = getter(), e =>
            {
                Vector3 value = start + (endValue - start) * e;
                setter(snapping ? Snap(value) : value);
            });
        }

        private static Vector3 Snap(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }

        // Spherical interpolation the short way round; t may run past 0..1 for Back eases.
        private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            double sign = 1;
            if (dot < 0)
            {
                dot = -dot;
                sign = -1;
            }
            double wa;
            double wb;
            if (dot > 0.9995)
            {
                wa = 1 - t;
                wb = t * sign;
            }
            else
            {
                double angle = Math.Acos(Math.Min(dot, 1));
                double sin = Math.Sin(angle);
                wa = Math.Sin((1 - t) * angle) / sin;
                wb = Math.Sin(t * angle) / sin * sign;
            }
            double x = wa * a.x + wb * b.x;
            double y = wa * a.y + wb * b.y;
            double z = wa * a.z + wb * b.z;
            double w = wa * a.w + wb * b.w;
            double length = Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion((float)(x / length), (float)(y / length), (float)(z / length), (float)(w / length));
        }
    }
}
