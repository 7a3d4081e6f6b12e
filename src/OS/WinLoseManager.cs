/*
 * Checks every five seconds of game time whether the current game has ended, and shows the win or
 * loss panel. A loss comes first, when ten times the player's reputation falls below the minimum
 * needed to keep playing. Otherwise, reaching the minimal month count ends the game: a loss if
 * reputation is negative and a win if not. Either ending pauses play, fades the panel in and sets
 * the OffshoreSafetyGameExist key to false.
 */
using DG.DeInspektor.Attributes;
using UnityEngine;
using DG.Debugging;
using DG.Tweening;
using TMPro;

namespace OS
{
	public class WinLoseManager : MonoBehaviour
	{
		public CanvasGroup WinLosePanel;
		public RectTransform LostLayer;
		public RectTransform WonLayer;
		public TextMeshProUGUI Text;
		public float lastChecked;

		public static WinLoseManager I;
		public TextMeshProUGUI Debugger;
		void Start()
		{
			Delogger.Log("WinLoseManager");
		}
		void Awake()
		{
			I = this;
		}

		void Update()
		{
			if(!OffshoreSafetyManager.I.IsPlaying()) return;

			if(ZENROZA.GameTimeManager.GameElapsedTime - lastChecked > 5f)
			{
				lastChecked = ZENROZA.GameTimeManager.GameElapsedTime;
				HasWonOrLost();
			}
		}

		public void HasWonOrLost()
		{
			var minRep = OffshoreSafetyManager.I.GameMechanicsParams.MinimalReputationForContinuePlay();
			var playerRep = OffshoreSafetyManager.I.Player.Reputation;

			// Shows the compared values, with <br> breaking lines in TextMeshPro.
			Debugger.text = "minRep -> " + minRep + "<br>playerRep ->" + playerRep * 10 + "<br>MonthsElapsed ->" + OffshoreTimeManager.I.MonthsElapsed.ToString();

			// A reputation of 0.3 scales to 3, so with a minimum of 5 the game is lost. The return
			// then skips the victory check.
			if(playerRep * 10 < minRep)
			{
				OffshoreSafetyManager.I.SetPlayStateToPauseAndPauseTime();

				LostLayer.gameObject.SetActive(true);
				WonLayer.gameObject.SetActive(false);

				Text.text = I18n.T("LOST_LOW_REPUTATION", OffshoreTimeManager.I.MonthsElapsed.ToString());

				WinLosePanel.alpha = 0f;
				WinLosePanel.gameObject.SetActive(true);

				WinLosePanel.DOFade(1f, 1f).OnComplete(() =>  
				{    
					ES2.Save(false, "OffshoreSafetyGameExist");
				});

				return;
			}
			
			if(OffshoreTimeManager.I.MonthsElapsed >= OffshoreSafetyManager.I.GameMechanicsParams.MinimalDurationForVictory())
			{
				ES2.Save(false, "OffshoreSafetyGameExist");

				OffshoreSafetyManager.I.SetPlayStateToPauseAndPauseTime();

				if(playerRep < 0f)
				{
					Text.text = I18n.T("LOST_LOW_REPUTATION", OffshoreTimeManager.I.MonthsElapsed.ToString());
					LostLayer.gameObject.SetActive(true);
					WonLayer.gameObject.SetActive(false);
				}
				else 
				{
					Text.text = I18n.T("WON_HIGH_REPUTATION", OffshoreTimeManager.I.MonthsElapsed.ToString());
					LostLayer.gameObject.SetActive(false);
					WonLayer.gameObject.SetActive(true);
				}

				WinLosePanel.alpha = 0f;
				WinLosePanel.gameObject.SetActive(true);

				WinLosePanel.DOFade(1f, 1f).OnComplete(() =>  
				{    
					ES2.Save(false, "OffshoreSafetyGameExist");
				});
			}
		}
	}
}
