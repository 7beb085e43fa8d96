/*
 * Translates a small State enum into Animator parameter changes on the Animator fetched in Awake,
 * so callers never deal with parameter names or values.
 */
using UnityEngine;

namespace Gyro
{
    public class AnimationController : MonoBehaviour
    {
        public enum State
        {
            Idle,
            Attack,
            Appear,
            Still,
        }

        /// <summary>
        /// Hashes are computed once; Idle, Attack and Still set the integer "State" parameter to 0,
        /// 1 and 2, while Appear fires a trigger instead.
        /// </summary>
        static readonly int StateHash = Animator.StringToHash("State");
        static readonly int AppearHash = Animator.StringToHash("Appear");
        static readonly int StillHash = Animator.StringToHash("Still");

        Animator animator;

        public void EnterState(State state)
        {
            switch (state)
            {
                case State.Idle:
                    animator.SetInteger(StateHash, 0);
                    break;
                case State.Attack:
                    animator.SetInteger(StateHash, 1);
                    break;
                case State.Appear:
                    animator.SetTrigger(AppearHash);
                    break;
                case State.Still:
                    animator.SetInteger(StateHash, 2);
                    // Still also jumps straight into the Still state so the pose shows at once
                    // instead of waiting for a transition.
                    animator.Play(StillHash);
                    break;
            }
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
        }
    }
}
