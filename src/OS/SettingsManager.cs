/*
 * Drives the settings screen buttons: audio toggle, credits panel, quit, restart and opening a
 * translated link. Awake publishes the instance as I. Start syncs the listener volume and audio
 * label, translates the labels, then appends a mode line. Every non-empty handler first calls
 * TT.MakeButtonSafeForOneSec before acting.
 */
using DG.DeAudio;
using DG.Tweening;
using ZENROZA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OS
{
	public class SettingsManager : MonoBehaviour
	{
		public TextMeshProUGUI AudioLabel;
		public CanvasGroup Credits;
		public TextMeshProUGUI CreditText;
		public TextMeshProUGUI CreditButton1Label;
		public TextMeshProUGUI CreditButton2Label;
		public TextMeshProUGUI SettingsTextLabel;
		public TextMeshProUGUI SettingsQuitLabel;
		public TextMeshProUGUI SettingsCreditsLabel;
		public TextMeshProUGUI SettingsReviewLabel;
		public TextMeshProUGUI GoToSiteLabel;

		public static SettingsManager I;
		void Awake()
		{
			I = this;
		}

		void Start ()
		{
			UpdatedAudioAndLabels();
			I18n.T(SettingsTextLabel, SettingsQuitLabel, SettingsCreditsLabel, CreditText, CreditButton1Label, CreditButton2Label, SettingsReviewLabel, GoToSiteLabel);
			// Non-production builds show DEBUG_MODE whatever the easy setting. Otherwise the
			// easy-mode flag picks between the two mode keys.
			SettingsTextLabel.text += "\n\n" + I18n.T(!OffshoreSafetyManager.I.IsProduction() ? "DEBUG_MODE" : (OffshoreSafetyManager.EasyMode ? "EASY_MODE_ON" : "EASY_MODE_OFF")) + "\n\n";
		}

		public void Audio()
		{
			TT.MakeButtonSafeForOneSec();
			// Any level above 0.1 counts as on and is muted to 0. A level of 0.1 or less, such as
			// 0.05, is set to full volume 1.
			if(GameManager.PersistedGlobalVolumeLevel > 0.1f)
			{
				GameManager.PersistedGlobalVolumeLevel = 0.0f;
			}
			else
			{
				GameManager.PersistedGlobalVolumeLevel = 1.0f;
			}
			UpdatedAudioAndLabels();
			DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ClickClip);
		}

		private void UpdatedAudioAndLabels()
		{
			AudioListener.volume = GameManager.PersistedGlobalVolumeLevel;
			AudioLabel.text = GameManager.PersistedGlobalVolumeLevel > 0.1f ? "Audio ON" : "Audio OFF";
		}

		public void ShowCredits()
		{
			TT.MakeButtonSafeForOneSec();
			Credits.alpha = 0;
			Credits.gameObject.SetActive (true);
			DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ClickClip);
			Credits.DOFade (1f, 1);
		}

		public void CloseCredits()
		{
			TT.MakeButtonSafeForOneSec();
			DeAudioManager.Play(OffshoreSafetyManager.I.Audios.CloseClip);
			Credits.DOFade(0f, 1f).OnComplete(() => { Credits.gameObject.SetActive(false); });
		}

		public void Quit()
		{
			TT.MakeButtonSafeForOneSec();
			Application.Quit();
		}

		public void Restart()
		{
			TT.MakeButtonSafeForOneSec();
			// All tweens are cleared before the delayed scene change is created, so that call is
			// not swept away with them.
			DOTween.Clear(false);
			ES2.Save(false, "OffshoreSafetyGameExist");
			GameManager.ResetGame();
			DOVirtual.DelayedCall(0.2f, () => { SceneChanger.ChangeScene("Intro"); });
		}

		public void OpenSite(string key)
		{
			TT.MakeButtonSafeForOneSec();
			Application.OpenURL(I18n.T(key));
		}

		public void SendReview()
		{
		}
    }
}
