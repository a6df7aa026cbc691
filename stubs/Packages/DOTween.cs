// Stand-in for DOTween (DG.Tweening): DOTween.To runs a float tween that the frame loop advances
// in scaled time; position is the seconds elapsed and active turns false once it is done.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public class Tween
    {
        public float position;
        public bool active = true;
    }

    public class Tweener : Tween
    {
        internal float from, to, duration;
        internal DOSetter<float> setter;
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new Tweener { from = getter(), to = endValue, duration = duration, setter = setter };
            tweens.Add(tween);
            return tween;
        }

        internal static void Advance(float deltaTime)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                t.position = UnityEngine.Mathf.Min(t.position + deltaTime, t.duration);
                float f = t.duration <= 0 ? 1 : t.position / t.duration;
                t.setter(t.from + (t.to - t.from) * f);
                if (f < 1) continue;
                t.active = false;
                tweens.Remove(t);
            }
        }
    }
}
