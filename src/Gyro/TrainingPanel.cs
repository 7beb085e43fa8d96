/*
 * Tutorial overlay that steps through PopupAnimation pages, with _currentPage starting at -1.
 * Screen touches advance the early pages, ShowNewPhase opens the next page from outside, and
 * ShowOverTips marks the end so that the next touch loads the Menu scene. Opening a page shows the
 * background and, after 1s, the touch tips and button. Dismissing hides the tips at once and the
 * background 0.5s later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Gyro
{
    public class TrainingPanel : MonoBehaviour
    {
        public GameObject touchScreen;
        public GameObject touchTips;
        public PopupAnimation[] pages;

        private int _currentPage = -1;
        private WaitForSeconds _pageWait;
        private WaitForSeconds _showTipsWait;
        private Button _touchButton;
        private bool _guideOver;

        public void GoToMainMenu()
        {
            SceneManager.LoadScene("Menu");
        }

        public void HandleScreenTouch()
        {
            // While _currentPage is below 2, a touch opens the next page. After ShowOverTips, a
            // touch loads the menu. Otherwise a touch only closes the current page, leaving the
            // next one to ShowNewPhase. For example, at page 1 a touch opens page 2, and at page 2
            // a touch dismisses it.
            if (_currentPage < 2) {
                ShowNextGuidePage();
            }
            else if (_guideOver) {
                GoToMainMenu();
            }
            else {
                DismissCurrentPage();
            }
        }

        public void ShowNewPhase()
        {
            _currentPage++;
            PresentCurrentPage();
        }

        public void ShowOverTips()
        {
            _guideOver = true;
            StartCoroutine(PresentOverPage());
        }

        private void SetTouchTipsVisible(bool visible)
        {
            touchTips.SetActive(visible);
            // Disabling the Button keeps the screen from taking touches while the tips are hidden.
            _touchButton.enabled = visible;
        }

        private void SetBackgroundVisible(bool visible)
        {
            touchScreen.SetActive(visible);
        }

        private void StartGuide()
        {
            pages[_currentPage].Open();
        }

        private void ShowNextGuidePage()
        {
            if (_currentPage + 1 < pages.Length) {
                StartCoroutine(PresentNextPage());
            }
            else {
                Debug.LogError("There is no next page!");
            }
        }

        private IEnumerator PresentNextPage()
        {
            // The current page is closed before the index moves, and the next page opens 0.5s
            // later.
            DismissCurrentPage();

            _currentPage++;

            yield return _pageWait;

            PresentCurrentPage();
        }

        private void PresentCurrentPage()
        {
            SetBackgroundVisible(true);
            pages[_currentPage].Open();
            StartCoroutine(PresentTouchTips());
        }

        private void DismissCurrentPage()
        {
            pages[_currentPage].Close(true);

            StartCoroutine(DismissTouchTips());
        }

        private IEnumerator PresentOverPage()
        {
            SetBackgroundVisible(true);

            // On the end screen the background appears at once, and the tips and button appear
            // after 3s.
            yield return new WaitForSeconds(3f);
            SetTouchTipsVisible(true);
        }

        private IEnumerator PresentTouchTips()
        {
            yield return _showTipsWait;
            SetTouchTipsVisible(true);
        }

        private IEnumerator DismissTouchTips()
        {
            SetTouchTipsVisible(false);

            yield return _pageWait;
            SetBackgroundVisible(false);
        }

        private void Awake()
        {
            _touchButton = touchScreen.GetComponent<Button>();
            
            SetBackgroundVisible(false);
            SetTouchTipsVisible(false);

            // These wait objects are created once and reused by every coroutine.
            _pageWait = new WaitForSeconds(0.5f);
            _showTipsWait = new WaitForSeconds(1f);
        }
    }
}
