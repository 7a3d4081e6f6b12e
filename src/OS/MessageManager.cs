using UnityEngine;
using TMPro;
using ZENROZA;
using DG.Tweening;
using UnityEngine.UI;

namespace OS
{
    public class MessageManager : MonoBehaviour
    {
        public CanvasGroup MessagePanel;
        public Image MessageImage;
        public TextMeshProUGUI Subtext;
        public TextMeshProUGUI ButtonLabel;
        public Button ButtonOk;

        private bool previousStateOfOverlayUI;
        
        /// <summary>
        /// Set in Awake; the static ShowMessage and CloseMessage reach every UI reference through
        /// it.
        /// </summary>
        public static MessageManager I;

        void Awake()
        {
            I = this;
        }
        
        void Start()
        {

        }
        
        void Update()
        {
            OffshoreSafetyManager.I.IsPlaying();
        }
        
        public static void ShowMessage(Sprite image, string message, bool pausePlay = false)
        {
            if (pausePlay)
            {
                OffshoreSafetyManager.I.SetPlayStateToPauseAndPauseTime();
            }
            // The OK button stays hidden for 0.2 s, the same length as the fade, so it cannot be
            // pressed before the panel is fully visible.
            I.ButtonOk.gameObject.SetActive(false);
            I.MessageImage.overrideSprite = image;
            I.Subtext.text = message;
            SeaSceneUIConfiguration.I.BackgroundMessage.gameObject.SetActive(true);
            // Resetting alpha to 0 makes every showing fade in from transparent, even if an
            // earlier fade left the panel at 1.
            I.MessagePanel.alpha = 0f;
            I.MessagePanel.gameObject.SetActive(true);
            I.MessagePanel.DOFade(1, 0.2f);
            DOVirtual.DelayedCall(0.2f, () =>
            {
                I.ButtonOk.gameObject.SetActive(true);
            });
           
        }

        // ButtonOK
        public void CloseMessage()
        {
            TT.MakeButtonSafeForOneSec();
            I.MessagePanel.gameObject.SetActive(false);
            SeaSceneUIConfiguration.I.BackgroundMessage.gameObject.SetActive(false);
            // Play resumes whenever the game is not playing on close, whether or not this message
            // was shown with pausePlay.
            if (!OffshoreSafetyManager.I.IsPlaying())
            {
                OffshoreSafetyManager.I.SetPlayStateToRunAndContinueTime();
            }
        }
        
    }
}
