using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// Switches between full-screen panels: push shows this panel over another, pop goes back to it.
    /// </summary>
    public class PanelAnimation : MonoBehaviour
    {
        private GameObject m_FromPanel;

        public void PushPanel(GameObject from)
        {
            m_FromPanel = from;
            gameObject.SetActive(true);
            if (from)
            {
                from.SetActive(false);
            }
        }

        public void PopPanel()
        {
            if (m_FromPanel)
            {
                m_FromPanel.SetActive(true);
                m_FromPanel = null;
            }
            gameObject.SetActive(false);
        }
    }
}
