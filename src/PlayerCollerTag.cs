/*
 * When the player touches a plane-tagged collider, hides the battle HUD if it is showing, creates
 * the failure window on first use, shows it and stops camera following.
 */
using UnityEngine;

public class PlayerCollerTag : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "plane")
        {
            if (GameMainUI.gcom_battleui != null && GameMainUI.gcom_battleui.isShowing)
            {
                GameMainUI.gcom_battleui.Hide();
            }
            if (GameMainUI.gcom_failedui == null)
            {
                GameMainUI.gcom_failedui = new FailedUI();
            }
            GameMainUI.gcom_failedui.Show();
            CameraManage.GetInstance().isFollowPlayer = false;
        }
    }
}
