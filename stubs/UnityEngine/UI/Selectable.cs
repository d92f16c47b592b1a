// Stand-in for UnityEngine.UI.Selectable and Button (Unity UI is not available here).
// A Button's onClick is a UnityEvent; Press() is how the player loop's `click` command (Engine.Execute)
// reaches it: only while the button is active in the hierarchy, enabled and interactable (its own flag and
// the CanvasGroups above it), as in Unity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable, and no enabled CanvasGroup above (up to one with ignoreParentGroups) says otherwise.</summary>
        public bool IsInteractable() => interactable && GroupsAllow(g => g.interactable);

        // Can a pointer reach it? Not through an enabled CanvasGroup that stops raycasts.
        internal bool RaycastReachable() => GroupsAllow(g => g.blocksRaycasts);

        // Every enabled CanvasGroup from here up (to one with ignoreParentGroups) lets it through.
        private bool GroupsAllow(System.Func<CanvasGroup, bool> allows)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!allows(g)) return false;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        /// <summary>Can a click reach this button now?</summary>
        public bool CanBeClicked()
        {
            return this != null && isActiveAndEnabled && IsInteractable() && RaycastReachable();
        }

        /// <summary>A click: invokes onClick if the button can be clicked; false if it could not.</summary>
        public bool Press()
        {
            if (!CanBeClicked()) return false;
            onClick.Invoke();
            return true;
        }
    }
}
