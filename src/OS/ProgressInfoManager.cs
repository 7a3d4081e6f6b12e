/*
 * Slides a status panel in and out, and fills it on each show with months played, a reputation
 * line and a weather line. Start records the panel's starting y as the hidden position and marks
 * the panel hidden. Show moves it to y 0 and schedules Hide after five seconds, Hide moves it
 * back, and Change toggles between the two. The hidden flag makes a repeated Show or Hide do
 * nothing.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace OS {
    public class ProgressInfoManager : MonoBehaviour {

        public CanvasGroup StateInfoPanel;
        public TextMeshProUGUI StateInfo;
       
        float rectY;
        bool hidden;
        Tween autoHide;
        public void Start () {
        	rectY = StateInfoPanel.transform.GetComponent<RectTransform>().anchoredPosition.y;
        	hidden = true;
        }

        public void Show() {
            // The button guard runs before the hidden check, so it applies even when the call
            // changes nothing.
            ZENROZA.TT.MakeButtonSafeForOneSec();
            if (!hidden) return;
            hidden = false;

            Debug.Log("show");
            string playerState = "";
            // The reputation (times ten, as WinLoseManager compares it) is called low when it lies
            // within 3 of the minimum needed to keep playing, whether above or below it.
            if (Mathf.Abs(OffshoreSafetyManager.I.Player.Reputation*10 - OffshoreSafetyManager.I.GameMechanicsParams.MinimalReputationForContinuePlay()) < 3) {
                // For example, reputation 2.5 and a minimum of 27 give 25, a distance of 2, so the
                // low message shows 25.
                playerState = I18n.T("FEEDBACK_LOW_REP", ((int)(OffshoreSafetyManager.I.Player.Reputation*10)).ToString());
            } else {
                playerState = I18n.T("FEEDBACK_OK_REP", ((int)(OffshoreSafetyManager.I.Player.Reputation*10)).ToString());
            }
            string weatherState = "";
            // Moderate and strong breeze share one message, gale and storm another; any other sea
            // state leaves the weather line empty.
            switch (WeatherManager.I.SeaState) {
                case WeatherManager.SeaStateConst.UP_TO_MODERATE:
                    weatherState = I18n.T("FEEDBACK_MOD_WEATHER");
                    break;
                case WeatherManager.SeaStateConst.UP_TO_STRONG_BREEZE:
                    weatherState = I18n.T("FEEDBACK_MOD_WEATHER");
                    break;
                case WeatherManager.SeaStateConst.GALE:
                    weatherState = I18n.T("FEEDBACK_STRONG_WEATHER");
                    break;
                case WeatherManager.SeaStateConst.STORM:
                    weatherState = I18n.T("FEEDBACK_STRONG_WEATHER");
                    break;

            }
            StateInfo.text = I18n.T("FEEDBACK_KEPT_GOING_FOR", OffshoreTimeManager.I.MonthsElapsed.ToString())+"\n\n"+playerState+"\n\n"+weatherState;

            StateInfoPanel.transform.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);
            // A new show replaces the older auto-hide, so a Hide and quick Show stay up five seconds.
            autoHide?.Kill();
            autoHide = DOVirtual.DelayedCall(5, ()=>{
            	Hide();
            } );
        }

        public void Hide() {
            ZENROZA.TT.MakeButtonSafeForOneSec();
            // Hide leaves autoHide pending; when it fires on an already hidden panel it returns
            // here.
            if (hidden) return;
            hidden = true;

            Debug.Log("hide");
            StateInfoPanel.transform.GetComponent<RectTransform>().DOAnchorPosY(rectY, 0.5f);
        }
        public void Change() {
            ZENROZA.TT.MakeButtonSafeForOneSec();
            if (hidden) {
                Show();
            } else {
                Hide();
            }
        }

    }
}
