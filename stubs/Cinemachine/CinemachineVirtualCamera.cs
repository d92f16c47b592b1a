// Stand-in for the Cinemachine package (not available here). The game's files only import the namespace;
// this one plain type gives it something to hold: a virtual camera keeps its Follow/LookAt targets.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
    }
}
