using UnityEngine;

namespace TestDemos
{
    public class TestFroze : MonoBehaviour
    {
        public Animator animator;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                // Speed 0 holds the animator on its current frame, and 1 resumes normal playback.
                animator.speed = 0;
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                animator.speed = 1;
            }
        }
    }
}
