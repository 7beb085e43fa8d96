/*
 * Stays alive across scene loads and passes application pause, resume and quit events on to the
 * Analytics calls.
 */
using UnityEngine;
namespace Umeng
{
    public class UmengAndroidLifeCycleCallBack : MonoBehaviour
    {

        void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
        }

        #region Platform
        void OnApplicationPause(bool isPause)
        {
            // Unity passes true when the app is paused and false when it resumes.
            if (isPause)
            {
                Analytics.onPause();
            }
            else
            {
                Analytics.onResume();
            }
        }

        void OnApplicationQuit()
        {
            Analytics.onKillProcess();
        }
        #endregion
    }
}
