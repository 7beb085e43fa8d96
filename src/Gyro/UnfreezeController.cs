/*
 * Lets a frozen gyro break free from a FrozenEffect: a human player calls UnfreezeALittleBit once
 * per new touch, while an AI calls it once per frame until its budget runs out.
 */
using UnityEngine;

namespace Gyro
{
    public class UnfreezeController : MonoBehaviour
    {
        bool isPlayer = false;
        FrozenEffect frozenEffect;

        // for AI
        int countLeft = 0;

        public void SetupEffect(FrozenEffect effect, GameState.PlayerState player)
        {
            frozenEffect = effect;

            // Not player
            if (player.playerInfo.brain != GameSettings.GyroBrain.Player)
            {
                isPlayer = false;
                // The AI budget is a tenth of maxUnfreezeCount rounded down, so 25 gives 2 frames
                // and anything below 10 gives none.
                SetMaxUnfreezeCount(Mathf.FloorToInt(effect.maxUnfreezeCount * 0.1f));
            }
            else
            {
                isPlayer = true;
            }
        }

        public void SetMaxUnfreezeCount(int count)
        {
            countLeft = count;
        }

        void Update()
        {
            // for human player
            if (isPlayer)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    // Only the first touch's Began phase counts, so holding a finger down does not
                    // repeat the unfreeze.
                    if (touch.phase == TouchPhase.Began)
                    {
                        if (frozenEffect)
                        {
                            frozenEffect.UnfreezeALittleBit();
                        }
                    }
                }
            }

            // for AI
            else
            {
                if (countLeft > 0)
                {
                    if (frozenEffect)
                    {
                        frozenEffect.UnfreezeALittleBit();
                    }
                    countLeft--;
                }
            }
        }
    }
}
