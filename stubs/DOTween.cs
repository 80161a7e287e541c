// Stand-in for DOTween (DG.Tweening), which no registry serves: float tweens that move linearly, advanced by
// the host's DOTween.ManualUpdate each frame.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens here move floats, stepped by ManualUpdate; Ease holds only Linear and SetEase ignores
    /// its argument. DOTween offers many eases and applies the one set.
    /// </summary>
    public enum Ease { Linear }

    public class Tween
    {
        private readonly Action<float> _setter;
        private readonly float _from, _to, _duration;
        private float _elapsed;
        private Action _onComplete;

        internal Tween(float from, Action<float> setter, float to, float duration)
        {
            (_from, _setter, _to, _duration) = (from, setter, to, duration);
        }

        public Tween SetEase(Ease ease) => this;

        public Tween OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        /// <summary>Returns false once the tween has completed.</summary>
        internal bool Update(float deltaTime)
        {
            _elapsed += deltaTime;
            float t = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
            _setter(Mathf.Lerp(_from, _to, t));
            if (t < 1f)
                return true;

            _onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            Tween tween = new(getter(), setter, endValue, duration);
            _tweens.Add(tween);
            return tween;
        }

        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!tween.Update(deltaTime))
                    _tweens.Remove(tween);
            }
        }

        public static void KillAll() => _tweens.Clear();
    }
}
