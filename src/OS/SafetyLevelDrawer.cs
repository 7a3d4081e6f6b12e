/*
 * Colours a row of squares to match a security level, each square being a UI image, a world sprite
 * or both.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OS {
	public class SafetyLevelDrawer : MonoBehaviour {

        [System.Serializable]
        public class ImageContainer {
            public Image SquareUI;
            public SpriteRenderer Square;
            public void ChangeColor(Color c) {
                if (SquareUI != null) SquareUI.color = c;  // tutorial rapresentation
                if (Square != null) Square.color = c; // in-game rapresentation
            }
        }
    	public List<ImageContainer> Containers;

    	void Start () {
    		
    	}

        public static void RedrawSafetyLevel(SafetyLevelDrawer safety, int securityLevel) {
            OffshoreSafetyGameConfiguration cg = OffshoreSafetyManager.I.Configuration;
            // Square i is lit while level/10 exceeds i, in the alert colour below 30: level 25
            // lights three alert squares, 30 lights three safe ones, 0 lights none.
            float asd = securityLevel/10f;
            int i = 0;
            foreach (var c in safety.Containers) {
                if (asd > i) {
                    c.ChangeColor(asd < 3 ? cg.SafetyAlertColor : cg.SafetySafeColor);
                } else {
                    c.ChangeColor(cg.SafetyNeutralColor);
                }
                i++;
            }
        }
	}
}
