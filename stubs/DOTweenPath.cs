// Stand-in for DOTween's DOTweenPath component (DG.Tweening), which is not served by any registry here.
// It keeps whether the path plays, from its start when autoPlay is set; it draws and moves nothing.
namespace DG.Tweening
{
    public class DOTweenPath : UnityEngine.Behaviour
    {
        public bool autoPlay = true;
        public bool isPlaying { get; private set; }

        public void DOPlay() { isPlaying = true; }

        public void DOPause() { isPlaying = false; }

        void Start() { if (autoPlay) DOPlay(); }
    }
}
