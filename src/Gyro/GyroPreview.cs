/*
 * Shows the equipped gyro as a high-detail model under anchor whenever this object is enabled,
 * rebuilding it only when the equipped id differs from the last one loaded.
 */
using UnityEngine;

namespace Gyro
{
    public class GyroPreview : MonoBehaviour
    {
        public GyroDatabase database;
        public Transform anchor;

        string loadedId;
        GameObject gyro;

        void OnEnable()
        {
            ReloadEquippedGyro();
        }

        void ReloadEquippedGyro()
        {
            string currentGyroId = UserData.Instance.GetEquippedGyroId();
            if (loadedId == currentGyroId)
            {
                return;
            }

            GyroInfo info = database.GetEntry(currentGyroId);
            if (info == null)
            {
                Debug.LogError("Info is null!");
                return;
            }

            // need destroy old one?
            if (gyro)
            {
                Destroy(gyro);
                gyro = null;
            }

            // create a new one!
            GameObject prefab = info.gyroHighPrefab;
            if (prefab)
            {
                gyro = Instantiate<GameObject>(prefab, anchor);
                // The id is recorded only after instantiation, so a missing prefab leaves it
                // unchanged and the next enable retries, though the old model is already gone.
                loadedId = currentGyroId;
            }
        }
    }
}
