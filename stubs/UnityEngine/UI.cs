// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events; not Unity's code): images, text,
// buttons and the grid layout, with only the members that the scripts and the example use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        [NonSerialized] public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    /// <summary>Fills rows left to right from the upper left; constraintCount is the number of rows.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public int constraintCount = 1;

        internal static void LayoutAll()
        {
            foreach (GridLayoutGroup grid in Engine.All<GridLayoutGroup>())
                if (grid.enabled && grid.gameObject.activeInHierarchy) grid.Layout();
        }

        /// <summary>
        /// Unlike Unity's GridLayoutGroup, this stub has no spacing, padding or child alignment,
        /// and it anchors each cell at its centre, where Unity anchors laid-out children at the
        /// upper left.
        /// </summary>
        void Layout()
        {
            List<Transform> cells = transform.children.FindAll(cell => cell.gameObject.activeSelf);
            int rows = Math.Max(1, constraintCount);
            int columns = Math.Max(1, (cells.Count + rows - 1) / rows);
            RectTransform area = (RectTransform)transform;
            for (int i = 0; i < cells.Count; i++)
            {
                RectTransform cell = (RectTransform)cells[i];
                cell.sizeDelta = cellSize;
                cell.anchorMin = cell.anchorMax = new Vector2(0.5f, 0.5f);
                cell.localPosition = new Vector3(-area.sizeDelta.x / 2 + cellSize.x * (i % columns + 0.5f),
                    area.sizeDelta.y / 2 - cellSize.y * (i / columns + 0.5f), cell.localPosition.z);
            }
        }
    }
}
