/*
 * Plays the main menu's opening sequence. Enabling the panel swaps the menu camera for the versus
 * camera, and Start runs a coroutine that tweens the title, both monsters, the VS image and the
 * button panel in one-second steps, then checks the daily login. A touch during the sequence calls
 * SkipAnimation, which stops the coroutine, snaps everything to the resting values recorded at its
 * start, and runs the same login check.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace Gyro
{
    public class MainPanel : MonoBehaviour
    {
	    public GameObject vsCamera;
        public GameObject menuCamera;

        public GameObject spinnerEffect;
        public Transform leftMonster;
        public Transform rightMonster;
        public Transform gameTitle;

        // -- Appearances -- //

        [Header("UI")]
        public CanvasGroup buttonPanel;
        public UnityEngine.UI.Image vsText;

        public UnityEvent firstLoginEvent;

        Vector3 m_TitleScale;
        Vector3 m_LeftPosition;
        Vector3 m_RightPosition;

        /// <summary>
        /// True only while PlayEnterAnimation is running, so Update lets a touch skip the sequence
        /// just once.
        /// </summary>
        bool m_PlayingAnimation;

        // -- Override MonoBehaviour functions -- //

        void Awake()
        {
            UserData.Create();
        }

		void OnEnable()
		{
			vsCamera.SetActive(true);
            menuCamera.SetActive(false);
		}

		void OnDisable()
		{
            if (vsCamera)
            {
                vsCamera.SetActive(false);
            }

            if (menuCamera)
            {
                menuCamera.SetActive(true);
            }
		}

		void Start()
        {
            StartCoroutine(PlayEnterAnimation());
        }


        // -- Private methods -- //

        void CheckDailyBonus()
        {
            DateTime today = DateTime.Today;
            // The login date is moved to today, saved and firstLoginEvent invoked only when the
            // last recorded login is before today.
            if (LoginData.Instance.IsLastLoginBeforeDate(today))
            {
                LoginData.Instance.UpdateLoginDate(today);
                LoginData.Instance.Save();

                firstLoginEvent.Invoke();
            }
        }

        private void ShowBannerAds()
        {
            if (FancyMob.IsBannerAdAvailable())
            {
                FancyMob.ShowBannerAd(true, null, null);
            }
            else
            {
                Debug.Log("广告不可用");
            }
        }

        // Play logo animation on enter.
        IEnumerator PlayEnterAnimation()
        {
            m_PlayingAnimation = true;

            // Record original position and scale.
            m_TitleScale = gameTitle.localScale;
            // The title starts at three times its resting size and bounces back to m_TitleScale;
            // for example, a scale of (1,1,1) starts at (3,3,3).
            gameTitle.localScale *= 3;

            // Seal current gyro.
            spinnerEffect.SetActive(false);

            // Each monster is pushed 40 world units outward along x and later bounces back to its
            // recorded position.
            Vector3 monsterDistance = new Vector3(40, 0, 0);
            m_LeftPosition = leftMonster.position;
            leftMonster.position = m_LeftPosition - monsterDistance;

            m_RightPosition = rightMonster.position;
            rightMonster.position = m_RightPosition + monsterDistance;

            buttonPanel.gameObject.SetActive(true);
            buttonPanel.alpha = 0;

            // Measure size
            Color vsClearColor = new Color(1, 1, 1, 0);
            vsText.color = vsClearColor;

            RectTransform vsTextRect = vsText.GetComponent<RectTransform>();
            Vector3 startScale = vsTextRect.localScale;
            // The VS image starts transparent at a tenth of its scale, and startScale keeps the
            // original scale as the target of the grow tween.
            vsTextRect.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            var normalWait = new WaitForSeconds(1.0f);

            // Wait one frame.
            yield return null;

            // Title arrives.
            gameTitle.DOScale(m_TitleScale, 1).SetEase(Ease.OutBounce);
            // Each step starts its tweens and then waits one second, matching the one-second tween
            // lengths, so the steps play one after another.
            yield return normalWait;

            // Title shakes.
            gameTitle.DOShakePosition(1.0f, 1f, 10, 90, false);
            yield return normalWait;

            leftMonster.DOMove(m_LeftPosition, 1).SetEase(Ease.OutBounce);
            rightMonster.DOMove(m_RightPosition, 1).SetEase(Ease.OutBounce);
            yield return normalWait;

            vsText.DOFade(1, 1.0f).SetEase(Ease.InOutCubic);
            vsTextRect.DOScale(startScale, 1).SetEase(Ease.OutBack);
            yield return normalWait;

            spinnerEffect.SetActive(true);
            // After fading in, the VS image pulses between full and 0.618 alpha forever, three
            // seconds each way.
            vsText.DOFade(0.618f, 3.0f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
            yield return normalWait;

            buttonPanel.DOFade(1, 1).SetEase(Ease.InOutCubic);

            CheckDailyBonus();
            m_PlayingAnimation = false;
        }

        // Show all of them now.
        void SkipAnimation()
        {
            StopAllCoroutines();

            gameTitle.localScale = m_TitleScale;
            leftMonster.position = m_LeftPosition;
            rightMonster.position = m_RightPosition;

            vsText.color = Color.white;
            vsText.GetComponent<RectTransform>().localScale = Vector3.one;

            spinnerEffect.SetActive(true);
            // Any running fade on the VS image is killed before the looping pulse restarts, so two
            // fades do not compete for its alpha.
            vsText.DOKill();
            vsText.DOFade(0.618f, 3.0f).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);

            buttonPanel.alpha = 1;

            CheckDailyBonus();
        }

        private void Update()
        {
            // Check if clicked.
            if (Input.touchCount > 0)
            {
                var screenTouch = Input.GetTouch(0);
                // Only the first touch's Began phase counts, and only while the sequence is
                // playing.
                if (screenTouch.phase == TouchPhase.Began && m_PlayingAnimation)
                {
                    SkipAnimation();
                    m_PlayingAnimation = false;
                }
            }
        }
    }
}
