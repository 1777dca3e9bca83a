// Replacement for the unitycoder MobilePaint plug-in (written from this game's calls, not the
// plug-in's code): a component that holds the drawing canvas, a white Texture2D the size of the
// screen, and registers itself in PaintManager when it wakes. Each frame it paints the fingers'
// strokes on the canvas with one round brush: a dot where a touch begins, and a line from the
// finger's last point on each move, until the touch ends. It gives a copy of the canvas.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace unitycoder_MobilePaint
{
    public static class PaintManager
    {
        public static MobilePaint mobilePaint;
    }

    public class MobilePaint : MonoBehaviour
    {
        const int brushRadius = 10;
        static readonly Color32 brushColor = new Color32(0, 0, 0, 255);

        Texture2D canvas;
        Color32[] pixels;
        readonly Dictionary<int, Vector2> lastPoints = new Dictionary<int, Vector2>();

        void Awake()
        {
            canvas = new Texture2D(Screen.width, Screen.height);
            pixels = canvas.GetPixels32();
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            canvas.SetPixels32(pixels);
            PaintManager.mobilePaint = this;
        }

        void Update()
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    lastPoints.Remove(touch.fingerId);
                    continue;
                }
                if (touch.phase != TouchPhase.Began && touch.phase != TouchPhase.Moved) continue;
                Vector2 from = touch.position;
                if (touch.phase == TouchPhase.Moved && lastPoints.TryGetValue(touch.fingerId, out Vector2 last)) from = last;
                PaintLine(from, touch.position);
                lastPoints[touch.fingerId] = touch.position;
                canvas.SetPixels32(pixels);
            }
        }

        /// <summary>Every canvas pixel within the brush's radius of the line from a to b (a dot when they meet).</summary>
        void PaintLine(Vector2 a, Vector2 b)
        {
            Vector2 line = b - a;
            float length2 = line.x * line.x + line.y * line.y;
            int left = Math.Max(0, (int)Math.Floor(Math.Min(a.x, b.x)) - brushRadius);
            int right = Math.Min(canvas.width - 1, (int)Math.Ceiling(Math.Max(a.x, b.x)) + brushRadius);
            int bottom = Math.Max(0, (int)Math.Floor(Math.Min(a.y, b.y)) - brushRadius);
            int top = Math.Min(canvas.height - 1, (int)Math.Ceiling(Math.Max(a.y, b.y)) + brushRadius);
            for (int y = bottom; y <= top; y++)
                for (int x = left; x <= right; x++)
                {
                    Vector2 p = new Vector2(x, y) - a;
                    float along = length2 == 0 ? 0 : Math.Clamp((p.x * line.x + p.y * line.y) / length2, 0, 1);
                    if ((p - line * along).magnitude <= brushRadius) pixels[y * canvas.width + x] = brushColor;
                }
        }

        /// <summary>The canvas as it is now; the mode is accepted as the callers pass it.</summary>
        public Texture2D GetScreenshot(int mode)
        {
            Texture2D copy = new Texture2D(canvas.width, canvas.height);
            copy.SetPixels32(canvas.GetPixels32());
            return copy;
        }
    }
}
