// Replacement for the unitycoder MobilePaint plug-in (written from this game's calls, not the
// plug-in's code): a component that holds the drawing canvas, a white Texture2D the size of the
// screen, registers itself in PaintManager when it wakes, and gives a copy of the canvas.
using UnityEngine;

namespace unitycoder_MobilePaint
{
    public static class PaintManager
    {
        public static MobilePaint mobilePaint;
    }

    public class MobilePaint : MonoBehaviour
    {
        Texture2D canvas;

        void Awake()
        {
            canvas = new Texture2D(Screen.width, Screen.height);
            Color32[] pixels = canvas.GetPixels32();
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            canvas.SetPixels32(pixels);
            PaintManager.mobilePaint = this;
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
