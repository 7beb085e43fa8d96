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
        // A newer alert cancels the older one's Hide, so it is shown for its own time.
        CancelInvoke("Hide");
        Invoke("Hide", time);
    }

    private void Hide()
    {
        GameObjectParent.SetActive(false);
    }
}
