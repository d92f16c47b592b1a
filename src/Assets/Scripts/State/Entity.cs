using UnityEngine;

namespace State
{
    /// <summary>
    /// 状态机实体
    /// </summary>
    public class Entity : MonoBehaviour
    {
        private AiState currentState;

        private void Awake()
        {
            // Awake is private, so subclasses hook initialisation through OnInit.
            OnInit();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void OnInit()
        {
        }

        protected virtual void Update()
        {
            if (currentState != null)
            {
                currentState.onDoIt(this);
            }
        }

        /// <summary>
        /// 切换状态
        /// </summary>
        public void GotoNextState(AiState nextState)
        {
            // The old state exits before the new one enters; passing null leaves no state, and
            // Update then does nothing.
            if (currentState != null)
            {
                currentState.onExit(this);
            }
            currentState = nextState;
            if (currentState != null)
            {
                currentState.onEnter(this);
            }
        }

        public AiState GetCurrentState()
        {
            return currentState;
        }
    }
}
