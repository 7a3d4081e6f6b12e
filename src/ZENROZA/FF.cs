/*
 * Animates a blur overlay in and out by tweening the `_Size` float of the overlay Image's material
 * with DOTween. A color filter image fades alongside it and finishes at 90% of the blur duration.
 * The optional callback runs when the blur tween completes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZENROZA
{
    public static class FF
    {
        public static void DoBlurPanel(RectTransform Blur, Image BlurColorFilter, float maxBlur, float fadeTo, float timeToBlur, Action callback = null)
        {
            Material blurMaterial = Blur.GetComponent<Image>().material;
            BlurColorFilter.DOFade(fadeTo, timeToBlur * 0.9f);
            // Resetting `_Size` before activation makes the blur ramp up from zero, even if an
            // earlier blur left the material at its maximum.
            blurMaterial.SetFloat("_Size", 0);
            Blur.gameObject.SetActive(true);
            DOTween.To(() => blurMaterial.GetFloat("_Size"), x => blurMaterial.SetFloat("_Size", x), maxBlur, timeToBlur).OnComplete(() => { callback?.Invoke(); });
        }

        public static void EndBlurPanel(RectTransform Blur, Image BlurColorFilter, float timeToUnBlur, Action callback = null)
        {
            Material blurMaterial = Blur.GetComponent<Image>().material;
            BlurColorFilter.DOFade(0f, timeToUnBlur * 0.9f);
            DOTween.To(() => blurMaterial.GetFloat("_Size"), x => blurMaterial.SetFloat("_Size", x), 0, timeToUnBlur).OnComplete(() =>
            {
                // The panel is deactivated only after the tween ends, so the blur stays visible
                // while it shrinks.
                Blur.gameObject.SetActive(false); callback?.Invoke();
            });
        }
    }
}
