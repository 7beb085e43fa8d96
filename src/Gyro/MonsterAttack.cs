/*
 * Turns the monster's attack effects on and off; with startOnEvent an armed wait lets an animation
 * event call StartAttackEvent to show them, StopAttacking clears the wait, and Start hides the
 * effects initially.
 */
using UnityEngine;

namespace Gyro
{
    public class MonsterAttack : MonoBehaviour
    {
        public GameObject attackEffects;

        // use animation events
        public bool startOnEvent;
        bool waiting;

        public void WaitForStartEvent()
        {
            waiting = true;
        }

        public void StartAttacking()
        {
            attackEffects.SetActive(true);
        }

        public void StartAttackEvent()
        {
            if (waiting)
            {
                attackEffects.SetActive(true);
            }
        }

        public void StopAttacking()
        {
            attackEffects.SetActive(false);
            waiting = false;
        }

        void Start()
        {
            StopAttacking();
        }
    }
}
