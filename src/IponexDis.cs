using UnityEngine;

/// <summary>
/// Start reads SystemInfo.deviceModel into a local and keeps no state.
/// </summary>
public class IponexDis : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        string localModel = SystemInfo.deviceModel;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
