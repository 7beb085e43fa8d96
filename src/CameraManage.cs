using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The top battle's camera: it moves between the menu view (where it starts) and the battle view,
/// starts the battle on arrival and, while isFollowPlayer, keeps its offset to GameMainUI's player.
/// </summary>
public class CameraManage : MonoBehaviour
{
    private static CameraManage instance;

    public bool isFollowPlayer;
    public Vector3 battlePosition = new Vector3(0f, 4f, -4f);
    public float moveTime = 1f;

    Vector3 menuPosition;
    Vector3 offset;

    public static CameraManage GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        menuPosition = transform.position;
    }

    void LateUpdate()
    {
        if (!isFollowPlayer)
        {
            return;
        }
        GameObject player = GameMainUI.GetInstance().player;
        if (player)
        {
            transform.position = player.transform.position + offset;
        }
    }

    /// <summary>
    /// To the battle view, then the battle starts as a revive restarts it (FailedUI.OnFuHuo).
    /// </summary>
    public void OnMoveActionToGame()
    {
        StopAllCoroutines();
        StartCoroutine(MoveTo(battlePosition, () =>
        {
            offset = transform.position - GameMainUI.GetInstance().player.transform.position;
            isFollowPlayer = true;
            InputManager.GetInstance().isBattle = true;
            if (GameMainUI.gcom_battleui == null)
            {
                GameMainUI.gcom_battleui = new BattleUI();
            }
            GameMainUI.gcom_battleui.Show();
        }));
    }

    public void OnMoveGameToAction()
    {
        isFollowPlayer = false;
        StopAllCoroutines();
        StartCoroutine(MoveTo(menuPosition, null));
    }

    IEnumerator MoveTo(Vector3 target, Action arrived)
    {
        Vector3 from = transform.position;
        for (float t = 0f; t < moveTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, target, t / moveTime);
            yield return null;
        }
        transform.position = target;
        arrived?.Invoke();
    }
}
