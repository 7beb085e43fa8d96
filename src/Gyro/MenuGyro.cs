/*
 * Builds a menu display of one gyro and its monster from high-detail prefabs and switches it
 * between a normal and a gray look. LoadGyroWithInfo instantiates both models and caches their
 * gray-material, animation and audio components, any of which may be absent; the other methods act
 * only on components that were found.
 */
using UnityEngine;

namespace Gyro
{
    public class MenuGyro : MonoBehaviour
    {
        public Transform monsterAnchor;

        public GyroInfo gyroInfo;

        AnimationController monsterAnimator;
        AudioSource monsterAudio;
        GrayMaterialController gyroGrayController;
        GrayMaterialController monsterGrayController;

        /// <summary>
        /// A null info leaves everything as it was; calling again adds new instances without
        /// removing earlier ones, and the cached components then point at the latest.
        /// </summary>
        public void LoadGyroWithInfo(GyroInfo info)
        {
            // GyroInfo
            if (info == null)
            {
                return;
            }
            gyroInfo = info;

            // gyro
            GameObject gyroPrefab = info.gyroHighPrefab;
            if (gyroPrefab)
            {
                GameObject gyro = Instantiate<GameObject>(gyroPrefab, transform);
                if (gyro)
                {
                    gyroGrayController = gyro.GetComponent<GrayMaterialController>();
                }
            }

            // monster
            GameObject monsterPrefab = info.monsterHighPrefab;
            if (monsterPrefab)
            {
                GameObject monster = Instantiate<GameObject>(monsterPrefab, monsterAnchor);
                if (monster)
                {
                    monsterAnimator = monster.GetComponent<AnimationController>();
                    monsterGrayController = monster.GetComponent<GrayMaterialController>();
                    monsterAudio = monster.GetComponent<AudioSource>();
                }
            }
        }

        /// <summary>
        /// Gray also stops the gyro's spin when its rotator sits on the same object as the gray
        /// controller and freezes the monster in its still pose; normal resumes both and returns
        /// the monster to idle.
        /// </summary>
        public void SetGrayLook(bool isGray)
        {
            // gyro gray
            if (gyroGrayController)
            {
                if (isGray)
                {
                    gyroGrayController.BecomeGray();
                }
                else
                {
                    gyroGrayController.BecomeNormal();
                }

                // rotate on gyro
                Fancy.RotateLocalEulerAngles rotator = gyroGrayController.GetComponent<Fancy.RotateLocalEulerAngles>();
                if (rotator)
                {
                    rotator.enabled = !isGray;
                }
            }

            // monster gray
            if (monsterGrayController)
            {
                if (isGray)
                {
                    monsterGrayController.BecomeGray();
                }
                else
                {
                    monsterGrayController.BecomeNormal();
                }
            }

            // animation
            if (monsterAnimator)
            {
                if (isGray)
                {
                    monsterAnimator.EnterState(AnimationController.State.Still);
                }
                else
                {
                    monsterAnimator.EnterState(AnimationController.State.Idle);
                }
            }
        }

        public void PlayAppearAnimation()
        {
            if (monsterAnimator)
            {
                monsterAnimator.EnterState(AnimationController.State.Appear);

                // The sound plays only when an animator was found, keeping it paired with the
                // appear animation.
                if (monsterAudio)
                {
                    monsterAudio.Play();
                }
            }
        }

        public void StopSound()
        {
            if (monsterAudio)
            {
                monsterAudio.Stop();
            }
        }

        public void SetMonsterVisible(bool visible)
        {
            if (monsterAnimator)
            {
                // Hides the object that carries the AnimationController, so a monster without one
                // cannot be hidden this way.
                monsterAnimator.gameObject.SetActive(visible);
            }
        }
    }
}
