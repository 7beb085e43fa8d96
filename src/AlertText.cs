using UnityEngine;
using UnityEngine.UI;

public class AlertText : MonoBehaviour
{

    public static AlertText Instance;

    [SerializeField]
    private GameObject GameObjectParent;

    [SerializeField]
    private Text TextAlert;

    /// <summary>
    /// Instance stays null until Start runs, so earlier callers would hit a null reference.
    /// </summary>
    void Start ()
    {
        Instance = this;
    }

    public void ShowTextAlert(string content, float time = 1f)
    {
        GameObjectParent.SetActive(true);
        TextAlert.text = content;
        // Each call schedules its own Hide, so an older timer can close a newer alert early.
        this.Invoke("Hide", time);
    }

    private void Hide()
    {
        GameObjectParent.SetActive(false);
    }
}
