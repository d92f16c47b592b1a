// Stand-in for UnityEngine.Camera (Unity engine is not available here): Camera.main is the active camera tagged
// "MainCamera" (else the first active camera); screen point == world point (identity conversions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static Camera s_Main;
        public static Camera main
        {
            get
            {
                var m = s_Main;
                if (m is object && !m.m_Destroyed && m.m_Enabled && m.gameObject.CompareTag("MainCamera") && m.gameObject.activeInHierarchy && m.gameObject.IsInScene)
                    return m;
                s_Main = null;
                Camera first = null;
                foreach (var go in Engine.LiveGameObjects())
                {
                    if (!go.activeInHierarchy || !go.IsInScene) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam is null || !cam.m_Enabled) continue;
                    if (go.CompareTag("MainCamera")) { s_Main = cam; return cam; }
                    first ??= cam;
                }
                return first;
            }
        }
        public static Camera current => main;
        public static Camera[] allCameras
        {
            get
            {
                var l = new List<Camera>();
                foreach (var go in Engine.LiveGameObjects())
                    if (go.activeInHierarchy && go.IsInScene) { var c = go.GetComponent<Camera>(); if (c is object && c.m_Enabled) l.Add(c); }
                return l.ToArray();
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public RenderTexture targetTexture { get; set; }

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        public Vector3 ViewportToWorldPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        public Vector3 ScreenToViewportPoint(Vector3 position) => WorldToViewportPoint(position);
        public Vector3 ViewportToScreenPoint(Vector3 position) => ViewportToWorldPoint(position);
    }
}
