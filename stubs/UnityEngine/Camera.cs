// Stand-in for UnityEngine.Camera (Unity engine is not available here): Camera.main is the active camera tagged
// "MainCamera" (else the first active camera); screen point == world point (identity conversions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{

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
                // Untagged fallback; Unity's Camera.main gives null when no camera is tagged
                // MainCamera.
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

        public float depth { get; set; }

        /// <summary>
        /// Both conversions are identities here; Unity projects through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}
