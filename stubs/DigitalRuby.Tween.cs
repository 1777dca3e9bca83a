// Replacement for the DigitalRuby.Tween library (written from this game's calls, not the library's
// code): GameObject.Tween for float and Color, stepped each frame while its object is active, with
// progress each frame and completion once at the end. A tween started under a key that runs on the
// same object replaces it.
using System;
using System.Collections.Generic;
using DigitalRuby.Tween;
using UnityEngine;

namespace DigitalRuby.Tween
{
    public interface ITween<T>
    {
        T CurrentValue { get; }
    }

    public static class TweenScaleFunctions
    {
        public static readonly Func<float, float> Linear = t => t;
        public static readonly Func<float, float> QuadraticEaseOut = t => t * (2 - t);
    }

    internal interface IStep
    {
        bool Step();
    }

    internal class Tween<T> : ITween<T>, IStep
    {
        readonly T start, end;
        readonly float duration;
        readonly Func<float, float> scale;
        readonly Action<ITween<T>> progress, completion;
        readonly Func<T, T, float, T> lerp;
        float elapsed;

        public T CurrentValue { get; private set; }

        public Tween(T start, T end, float duration, Func<float, float> scale, Action<ITween<T>> progress,
            Action<ITween<T>> completion, Func<T, T, float, T> lerp)
        {
            this.start = start;
            this.end = end;
            this.duration = duration;
            this.scale = scale;
            this.progress = progress;
            this.completion = completion;
            this.lerp = lerp;
            CurrentValue = start;
        }

        /// <summary>One frame; true once it has ended.</summary>
        public bool Step()
        {
            elapsed += Time.deltaTime;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            CurrentValue = lerp(start, end, scale(t));
            progress?.Invoke(this);
            if (t < 1) return false;
            completion?.Invoke(this);
            return true;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        internal readonly Dictionary<object, IStep> tweens = new Dictionary<object, IStep>();

        void Update()
        {
            foreach (KeyValuePair<object, IStep> pair in new List<KeyValuePair<object, IStep>>(tweens))
            {
                // A tween replaced or ended by another's callback is skipped; one that ends is dropped
                // unless its completion started another under the same key.
                if (!tweens.TryGetValue(pair.Key, out IStep current) || current != pair.Value || !current.Step()) continue;
                if (tweens[pair.Key] == current) tweens.Remove(pair.Key);
            }
        }
    }
}

/// <summary>In the global namespace, so the calls need no using.</summary>
public static class GameObjectTweenExtensions
{
    public static ITween<float> Tween(this GameObject obj, object key, float start, float end, float duration,
        Func<float, float> scaleFunc, Action<ITween<float>> progress, Action<ITween<float>> completion = null)
    {
        return Start(obj, key, new Tween<float>(start, end, duration, scaleFunc, progress, completion, (a, b, t) => a + (b - a) * t));
    }

    public static ITween<Color> Tween(this GameObject obj, object key, Color start, Color end, float duration,
        Func<float, float> scaleFunc, Action<ITween<Color>> progress, Action<ITween<Color>> completion = null)
    {
        return Start(obj, key, new Tween<Color>(start, end, duration, scaleFunc, progress, completion,
            (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
    }

    static ITween<T> Start<T>(GameObject obj, object key, Tween<T> tween)
    {
        TweenRunner runner = obj.GetComponent<TweenRunner>() ?? obj.AddComponent<TweenRunner>();
        runner.tweens[key] = tween;
        return tween;
    }
}

