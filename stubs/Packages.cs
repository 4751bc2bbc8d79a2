// Stand-ins for the outside packages that the game uses: TextMeshPro (TMPro), Spine (Spine.Unity)
// and DOTween (DG.Tweening). A DOMove tween moves its transform over scaled time, then calls back;
// a DOTweenAnimation remembers whether it plays.
using System;
using System.Collections;
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public float fontSize;
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public SpineAttachment(bool currentSkinOnly = false)
        {
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tween = new Tweener();
            Engine.StartCoroutine(null, Move(target, endValue, duration, tween));
            return tween;
        }

        static IEnumerator Move(Transform target, Vector3 endValue, float duration, Tweener tween)
        {
            Vector3 start = target.position;
            for (float time = 0; time < duration;)
            {
                yield return null;
                time += Time.deltaTime;
                // The object moves linearly here, while DOTween eases with OutQuad by default.
                target.position = start + (endValue - start) * Math.Min(1, time / duration);
            }
            tween.onComplete?.Invoke();
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying;

        public void DOPlay()
        {
            isPlaying = true;
        }

        /// <summary>
        /// The fromHere argument is ignored here, unlike in DOTween.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            isPlaying = true;
        }

        public void DOPause()
        {
            isPlaying = false;
        }
    }
}
