using UnityEngine;

/// <summary>
/// Both Unity hooks are empty, so the component has no effect.
/// </summary>
public class IpadDis : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
