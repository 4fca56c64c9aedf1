// Stand-in for the tween package's animation component (DG.Tweening.DOTweenAnimation): a move
// of its transform's local position from where it starts to an end position over a duration.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public Vector3 endValueV3;
        Vector3 start;
        float progress;
        float direction;

        void Awake()
        {
            start = transform.localPosition;
        }

        void Update()
        {
            if (direction != 0f)
            {
                progress = Mathf.Clamp(progress + direction * Time.deltaTime / duration, 0f, 1f);
                transform.localPosition = Vector3.Lerp(start, endValueV3, progress);
            }
        }

        public void DOPlayForward()
        {
            direction = 1f;
        }

        public void DOPlayBackwards()
        {
            direction = -1f;
        }

        /// <summary>
        /// Puts the tween back at its start, not playing.
        /// </summary>
        public void DORestart(bool fromHere)
        {
            progress = 0f;
            direction = 0f;
            transform.localPosition = start;
        }
    }
}
