// Stand-in for DOTween: DOShakePosition shakes a transform for its duration, then puts it back.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Vibrato and randomness are ignored here, and the shake always fades even when fadeOut is
        /// false; DOTween applies all three.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Shake shake = target.gameObject.AddComponent<Shake>();
            shake.origin = target.localPosition;
            shake.duration = duration;
            shake.strength = strength;
            shake.snapping = snapping;
            return new Tweener();
        }
    }

    public class Shake : MonoBehaviour
    {
        public Vector3 origin;
        public float duration, strength, elapsed;
        public bool snapping;

        void Update()
        {
            elapsed += Time.deltaTime;
            if (elapsed >= duration)
            {
                transform.localPosition = origin;
                Destroy(this);
                return;
            }
            float s = strength * (1f - elapsed / duration);
            Vector3 d = new Vector3(Random.Range(-s, s), Random.Range(-s, s), 0);
            if (snapping) d = new Vector3((int)d.x, (int)d.y, 0);
            transform.localPosition = origin + d;
        }
    }
}
