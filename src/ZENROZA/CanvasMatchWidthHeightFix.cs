/*
 * Every frame, sets the attached CanvasScaler to match height when width/height exceeds 0.5
 * (1080x1920 gives 0.5625) and to match width otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENROZA
{
    public class CanvasMatchWidthHeightFix : MonoBehaviour
    {
        void Update()
        {
            var scaler = GetComponent<CanvasScaler>();
            if ((float)Screen.width / (float)Screen.height > 1f / 2f)
            {
                scaler.matchWidthOrHeight = 1;
            }
            else
            {
                scaler.matchWidthOrHeight = 0;
            }
        }
    }
}
