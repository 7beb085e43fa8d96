using UnityEngine;

/// <summary>
/// Has no behaviour; attaching it changes nothing at runtime.
/// </summary>
public class BannerShow : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
}
