// Replacement for the WordSearch tween helper (written from this game's calls, not the library's
// code): moves one axis of a transform's position (anchoredPosition once SetUseRectTransform(true))
// or scale from one value to another over a duration in milliseconds, stepped each frame. A new tween
// of the same axis on the same transform replaces the running one.
using System.Collections.Generic;
using UnityEngine;

namespace WordSearch
{
    /// <summary>
    /// Each factory call builds a tween that registers itself under its axis in a Runner component,
    /// which is added to the target on first use. The Runner's Update steps every registered tween
    /// once a frame, looping over a copy so finished ones can be removed mid-loop. Progress is
    /// elapsed seconds over duration, clamped to 0–1 and eased as t² (EaseIn) or t(2−t) (EaseOut).
    /// A duration of zero or less finishes on the first frame.
    /// </summary>
    public class Tween
    {
        public enum TweenStyle { Linear, EaseIn, EaseOut }

        public enum LoopType { None }

        internal enum Axis { PositionX, PositionY, ScaleX, ScaleY }

        readonly Transform target;
        readonly Axis axis;
        readonly TweenStyle style;
        readonly float from, to, duration;
        bool useRectTransform;
        float elapsed;

        Tween(Transform target, Axis axis, TweenStyle style, float from, float to, float duration)
        {
            this.target = target;
            this.axis = axis;
            this.style = style;
            this.from = from;
            this.to = to;
            this.duration = duration / 1000f;
            Runner runner = target.GetComponent<Runner>() ?? target.gameObject.AddComponent<Runner>();
            runner.tweens[axis] = this;
        }

        /// <summary>The bool is false in every call of this game and changes nothing here.</summary>
        public static Tween PositionX(Transform target, TweenStyle style, float from, float to, float duration, bool flag = false, LoopType loopType = LoopType.None)
        {
            return new Tween(target, Axis.PositionX, style, from, to, duration);
        }

        public static Tween PositionY(Transform target, TweenStyle style, float from, float to, float duration, bool flag = false, LoopType loopType = LoopType.None)
        {
            return new Tween(target, Axis.PositionY, style, from, to, duration);
        }

        public static Tween ScaleX(Transform target, TweenStyle style, float from, float to, float duration, LoopType loopType = LoopType.None)
        {
            return new Tween(target, Axis.ScaleX, style, from, to, duration);
        }

        public static Tween ScaleY(Transform target, TweenStyle style, float from, float to, float duration, LoopType loopType = LoopType.None)
        {
            return new Tween(target, Axis.ScaleY, style, from, to, duration);
        }

        public Tween SetUseRectTransform(bool value)
        {
            useRectTransform = value;
            return this;
        }

        /// <summary>One frame; true once it has ended.</summary>
        bool Step()
        {
            elapsed += Time.deltaTime;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            float eased = style == TweenStyle.EaseIn ? t * t : style == TweenStyle.EaseOut ? t * (2 - t) : t;
            float value = from + (to - from) * eased;
            RectTransform rect = (RectTransform)target;
            if (axis == Axis.ScaleX || axis == Axis.ScaleY)
            {
                Vector3 scale = target.localScale;
                if (axis == Axis.ScaleX) scale.x = value;
                else scale.y = value;
                target.localScale = scale;
            }
            else if (useRectTransform)
            {
                Vector2 position = rect.anchoredPosition;
                if (axis == Axis.PositionX) position.x = value;
                else position.y = value;
                rect.anchoredPosition = position;
            }
            else
            {
                Vector3 position = target.localPosition;
                if (axis == Axis.PositionX) position.x = value;
                else position.y = value;
                target.localPosition = position;
            }
            return t >= 1;
        }

        internal class Runner : MonoBehaviour
        {
            internal readonly Dictionary<Axis, Tween> tweens = new Dictionary<Axis, Tween>();

            void Update()
            {
                foreach (KeyValuePair<Axis, Tween> pair in new List<KeyValuePair<Axis, Tween>>(tweens))
                    if (pair.Value.Step()) tweens.Remove(pair.Key);
            }
        }
    }
}
