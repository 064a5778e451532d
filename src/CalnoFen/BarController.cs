/*
 * Sets a UI Image's fill amount, either at once or through a DOTween fill tween that lasts
 * fillTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using CalnoFen;
using DG.Tweening;

namespace CalnoFen
{
    public class BarController : Singleton<BarController>
    {
        public Image fillImg;

        [Range(0, 0.5f)]
        public float fillTime = 0.2f;

        public BarController()
        {
        }

        public void UpdateBar(float percent , bool animate = false)
        {
            if(!animate)
            {
                fillImg.fillAmount = percent;
            }
            else
            {
                // Stops any fill tween still running on this image, so a new tween is not mixed
                // with an older one.
                fillImg.DOKill();
                fillImg.DOFillAmount(percent, fillTime);
            }
        }
    }
}
