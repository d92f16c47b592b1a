// Stand-in for UnityEngine.Canvas, CanvasGroup and RectTransformUtility (Unity engine is not available here):
// values are stored; screen point == world point, so the utility conversions are identities.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public bool overrideSorting { get; set; }
        public Canvas rootCanvas
        {
            get
            {
                Canvas r = this;
                for (var t = transform?.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c is object) r = c; }
                return r;
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0f);
            // Always true here; Unity returns false when the screen ray misses the rectangle's
            // plane.
            return true;
        }
        /// <summary>
        /// cam is ignored; Unity projects through a given camera.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}
