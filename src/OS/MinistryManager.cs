/*
 * Runs periodic ministry inspections of the offshore platforms, and gifts hidden platforms to the
 * player while the ministry relationship is at its best. Nothing happens until play is running and
 * the first activation time has passed. After that, all platforms are inspected once per interval,
 * and a pass adds a relationship bonus. Gifting is skipped while a platform card is focused, or
 * once the gift counter on OffshoreSafetyManager reaches the hidden platform count. The counter is
 * saved after each gift.
 */
using DG.Tweening;
using ZENROZA;
using UnityEngine;

namespace OS {
    public class MinistryManager : MonoBehaviour {

    	public Sprite GiftedPlatform1, GiftedPlatform2, GiftedPlatform3, CheckPassed, CheckFailed;

    	[TextArea]
    	public string ReputationDebug;

    	OffshoreSafetyGameConfiguration cg;
    	GameMechanicsParams gmp;

    	void Start () {
            cg = OffshoreSafetyManager.I.Configuration;
    		gmp = OffshoreSafetyManager.I.GameMechanicsParams;	
    	}

    	/// <summary>
    	/// Game time of the last inspection, starting at 0. With an interval of 30, inspections run
    	/// once elapsed time passes 30, then again past about 60, 90 and so on.
    	/// </summary>
    	float noAccidentsNowInspectionlastTime;

		void Update () {
			if (!OffshoreSafetyManager.I.IsPlaying()) return;
			if (GameTimeManager.GameElapsedTime < gmp.MinistryMinimalFirstActivationElapsed()) return;

			if (GameTimeManager.GameElapsedTime - gmp.MinistryNoAccidentInspectionCheck() > noAccidentsNowInspectionlastTime) {
				noAccidentsNowInspectionlastTime = GameTimeManager.GameElapsedTime;

				bool hasAccident = false; // one at least has an accident
				bool oneDangerous = false; // one at least dangerous (security level < 50)
				// The loop stops at the first platform with an accident, so a single accident
				// anywhere is enough to fail the check.
				foreach (var p in OffshoreSafetyManager.I.Platforms) {
					if (p.CurrentAccident != null) {
						hasAccident = true;
						oneDangerous |= p.SecurityLevel() < 50;
						break; // don't do another thing 
					}
				}
				// the ministry is happy if no platform has an accident
				if (!hasAccident && !oneDangerous) {
					OffshoreSafetyManager.I.MinistryRelationship.PositiveEpisode(gmp.MinistryPassedInspectionBonus());
					MessageManager.ShowMessage(CheckPassed, I18n.T("MINISTRY_CHECK_PASSED"));
				} 
				else {
					// the ministry is angry if one at least of your platforms has an accident
					MessageManager.ShowMessage(CheckFailed, I18n.T("MINISTRY_CHECK_FAILED"));
				}
			}
			if (PlatformCardManager.I.FocusedPlatform != null) return;
			if (OffshoreSafetyManager.I.MinistryGiftedPlatforms >= cg.NumberOfHiddenPlatforms) return;
            ReputationDebug = "State: "+OffshoreSafetyManager.I.MinistryRelationship.State()+" nperc:"+OffshoreSafetyManager.I.MinistryRelationship.HowMuchNegativityInPerc()+" pperc:"+OffshoreSafetyManager.I.MinistryRelationship.HowMuchPositivityInPerc();


			if ((GameTimeManager.GameElapsedTime - gmp.MinistryMinimalActivationInterval() > OffshoreSafetyManager.I.MinistryLastGiftedPlatform &&
                 OffshoreSafetyManager.I.MinistryRelationship.State() == "BEST_FRIENDS")) {

				// The counter and time move on even if the loop below finds no unbuilt platform.
				OffshoreSafetyManager.I.MinistryLastGiftedPlatform = GameTimeManager.GameElapsedTime;
				OffshoreSafetyManager.I.MinistryGiftedPlatforms++;

				// Counts above 3 keep these defaults, so a fourth gift would reuse the first image
				// and text.
				Sprite imageg = GiftedPlatform1;
				string textg = "MIN_WON_PLATFORM_1";
				switch (OffshoreSafetyManager.I.MinistryGiftedPlatforms) {
					case 1: imageg = GiftedPlatform1; textg = "MIN_WON_PLATFORM_1"; break;
					case 2: imageg = GiftedPlatform2; textg = "MIN_WON_PLATFORM_2"; break;
					case 3: imageg = GiftedPlatform3; textg = "MIN_WON_PLATFORM_3"; break;
				}

				// Only the first NOT_YET_BUILT platform in list order is gifted: it becomes
				// SUSPENDED, its world object is shown and its name is appended to the message.
				foreach (var p in OffshoreSafetyManager.I.Platforms) {
					if (p.State == PlatformState.StateValue.NOT_YET_BUILT) {
						p.State = PlatformState.StateValue.SUSPENDED;
						OffshoreWorldGenerator.I.Created[p].gameObject.SetActive(true);
						MessageManager.ShowMessage(imageg, I18n.T(textg)+p.DisplayName, true);
						break;
					}
				}
				OffshoreSafetyManager.I.Save(false);
			}

		}
    }
}
