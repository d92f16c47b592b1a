// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine is not available here): no navmesh; while enabled,
// active and not stopped, it moves its transform straight toward the destination at `speed` (scaled time) each
// frame, stopping at stoppingDistance, and turns it to face the way it goes (updateRotation).
using System;
using UnityEngine;

namespace UnityEngine.AI
{

    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;
        Vector3 m_Velocity;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public float height { get; set; } = 2f;

        public Vector3 destination
        {
            get => m_HasPath ? m_Destination : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }
        public void Move(Vector3 offset) { transform.position += offset; }
        public void Stop() { isStopped = true; }

        internal override bool EngineTicks => true;
        internal override void EngineOnDisable() { m_Velocity = Vector3.zero; m_HasPath = false; }
        internal override void EngineTick(float dt)
        {
            if (!m_HasPath || isStopped || dt <= 0f) { m_Velocity = Vector3.zero; return; }
            var t = transform;
            Vector3 pos = t.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            float stopAt = Math.Max(stoppingDistance, 0.0001f);
            if (dist <= stopAt) { m_Velocity = Vector3.zero; return; }
            // Full speed applies from the first frame and the turn below snaps; a Unity agent
            // accelerates by acceleration and turns at angularSpeed.
            float step = Math.Min(speed * dt, dist - Math.Max(stoppingDistance, 0f));
            if (step <= 0f) { m_Velocity = Vector3.zero; return; }
            Vector3 dir = to / dist;
            m_Velocity = dir * (step / dt);
            // With updatePosition off the agent never advances, since each tick starts from the
            // transform; Unity keeps moving its internal nextPosition.
            if (updatePosition) t.position = pos + dir * step;
            if (updateRotation)
            {
                var flat = new Vector3(dir.x, 0f, dir.z);
                if (flat.sqrMagnitude > 1e-8f) t.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
