// Stand-in for DOTweenAnimation (DOTween Pro, Demigiant's tweening library): the animation
// component views carry, e.g. `DOTweenAnimation(id=shiquan_kaishi; duration=0.5)`. It animates
// nothing here; DORestart plays a tween lasting duration, as AnimationManager expects.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        public Tween tween;

        public void DORestart()
        {
            tween.Kill();
            Tweener t = new Tweener(this, () => new Vector3(), v => { }, new Vector3(), duration);
            tween = t;
        }
    }
}
