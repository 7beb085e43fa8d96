// Stand-in for DOTween's shortcut extension methods (DG.Tweening): the ones the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Tween.Lerp(a.x, b.x, p), Tween.Lerp(a.y, b.y, p), Tween.Lerp(a.z, b.z, p));
        }

        // Kills the tweens running on target where they are; the next tick drops them.
        public static void DOKill(this Component target)
        {
            foreach (Tween t in DOTween.running)
            {
                if (t.target == target)
                {
                    t.killed = true;
                }
            }
        }

        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds the moved position to whole
        /// numbers when snapping is true.
        /// </summary>
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tween(target, duration, t =>
            {
                Vector3 start = target.position;
                t.distance = Vector3.Distance(start, endValue);
                return p => target.position = Lerp(start, endValue, p);
            });
        }

        /// <summary>
        /// This shortcut and every one below set no distance, so with SetSpeedBased the duration
        /// becomes 0 and the tween ends on its first step, unlike DOTween, where these tweens can
        /// also be speed-based.
        /// </summary>
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                float start = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    target.localPosition = new Vector3(Tween.Lerp(start, endValue, p), v.y, v.z);
                };
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                Vector3 start = target.localScale;
                return p => target.localScale = Lerp(start, endValue, p);
            });
        }

        // A uniform scale on all three axes.
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Each angle turns the short way round and lands on the end value given.
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                Vector3 start = target.localEulerAngles;
                Vector3 end = new Vector3(start.x + Turn(start.x, endValue.x), start.y + Turn(start.y, endValue.y),
                    start.z + Turn(start.z, endValue.z));
                return p => target.localEulerAngles = p >= 1f ? endValue : Lerp(start, end, p);
            });
        }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        // Shakes the local position along x and y around where it started (vibrato shakes over the
        // duration, fading out when asked) and ends back there. No randomness, so runs repeat.
        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato,
            float randomness, bool snapping, bool fadeOut = true)
        {
            return new Tween(target, duration, t =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    if (p >= 1f)
                    {
                        target.localPosition = start;
                        return;
                    }
                    float amplitude = strength * (fadeOut ? 1f - p : 1f);
                    float angle = p * vibrato * 2f * MathF.PI;
                    // The path is a fixed circle whose y swing is half the x swing, and snapping
                    // and randomness are ignored, while DOTween picks random shake directions from
                    // randomness and rounds to whole units when snapping is true.
                    target.localPosition = new Vector3(start.x + amplitude * MathF.Sin(angle), start.y + amplitude * MathF.Cos(angle) * 0.5f, start.z);
                };
            });
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                Vector2 start = target.anchoredPosition;
                return p => target.anchoredPosition = Lerp(start, endValue, p);
            });
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                float start = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, Tween.Lerp(start, endValue, p));
                };
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                float start = target.alpha;
                return p => target.alpha = Tween.Lerp(start, endValue, p);
            });
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            return new Tween(target, duration, t =>
            {
                Color start = target.color;
                return p => target.color = new Color(Tween.Lerp(start.r, endValue.r, p), Tween.Lerp(start.g, endValue.g, p),
                    Tween.Lerp(start.b, endValue.b, p), Tween.Lerp(start.a, endValue.a, p));
            });
        }
    }
}
