/*
 * Drives the sea scene HUD: production, reputation and budget totals, and average safety across
 * platforms. It also runs the settings and platform panels with their blur, the map zoom toggle, a
 * pulsing accident warning, and the weather label with its trend icon. Start must run before the
 * map and safety methods, because they read cg. PlatformDataChanged keeps a set of platform IDs
 * with accidents, and Update reads the resulting flag to pulse the Zoom image. The first playing
 * frame forces one refresh with no platform and evolves the weather; OnDestroy detaches the
 * platform and weather handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Colorful;
using DG.Tweening;
using UnityEngine.UI;
using ZENROZA;
using System;

namespace OS {
    public class SeaSceneUIConfiguration : MonoBehaviour {

        public static SeaSceneUIConfiguration I;

        [Header("Configured")]
        public RectTransform FilterBlurSettings;
        public Image ColorFilterSettings;

        public RectTransform FilterBlurPlatform;
        public Image ColorFilterPlatform;
        public RectTransform BackgroundMessage;
        public RectTransform CentralUI;

        public CanvasGroup Platform;
        public CanvasGroup Settings;
        public CanvasGroup Messages;

        public Glitch mainCameraFX;

        public TextMeshProUGUI Weather, Production, Reputation, Budget, ProductionLabel, ReputationLabel, BudgetLabel;
        public Image Zoom;

        public Image Square1;
        public Image Square2;
        public Image Square3;
        public Image Square4;
        public Image Square5;


        [Header("Computed")]
        HashSet<string> havingAccident;
        bool accidentSomewhere;
        /// <summary>
        /// True while a pulse sequence is running, so Update starts at most one at a time.
        /// </summary>
        bool showingAccident;


        void Awake() {
            I = this;
        }

        void Start() {
            // Placeholders until the first PlatformDataChanged call replaces them.
            Production.text = "0";
            Reputation.text = "100";
            Budget.text = "100";

            // ShowFullMap, CloseMap and UpdateSafety all read cg, so they need this Start to have
            // run.
            cg = OffshoreSafetyManager.I.Configuration;

            havingAccident = new HashSet<string>();

            WeatherManager.I.WeatherChanged += this.WeatherChanged;

	         I18n.T(ProductionLabel, ReputationLabel, BudgetLabel);
  
        }


        public void OpenSettings() {
            ZENROZA.TT.MakeButtonSafeForOneSec();
            // READING_INFO turns camera drag off through the GameStatus setter; CloseSettings
            // restores EXPLORING_WORLD only after the blur has ended.
            SeaSceneManager.I.GameStatus = SeaSceneManager.Status.READING_INFO;

            DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.CloseClip);
            Platform.gameObject.SetActive(false);
            // Setting alpha to 0 before activation keeps the panel invisible until the blur
            // finishes and it fades in over 0.2 seconds.
            Settings.alpha = 0;
            Settings.gameObject.SetActive(true);
            FF.DoBlurPanel(FilterBlurSettings, ColorFilterSettings, 3, 0.5f, 0.4f, ()=>{
                Settings.DOFade(1f, 0.2f);
            });
        }
        public void CloseSettings() {
            ZENROZA.TT.MakeButtonSafeForOneSec();
            DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.CloseClip);
            Settings.gameObject.SetActive(false);
            FF.EndBlurPanel(FilterBlurSettings, ColorFilterSettings, 0.5f, ()=>{
                SeaSceneManager.I.GameStatus = SeaSceneManager.Status.EXPLORING_WORLD;
            });
        }

        /// <summary>
        /// True from the start of a zoom-out until a CloseMap tween completes; ShowFullMap opens or
        /// closes the map depending on it.
        /// </summary>
        bool fullMapping;
        Tween mapping;
        OffshoreSafetyGameConfiguration cg;

        public void ShowFullMap(float pauseTime) {
            ZENROZA.TT.MakeButtonSafeForOneSec();
            if (!fullMapping) {
                fullMapping = true;
                DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ExpandClip);
                // Centres the camera at x 0, y 0 over two seconds, keeping its z, while the size
                // grows to MaxCameraSize in one second.
                Camera.main.transform.DOMove(new Vector3(0, 0, Camera.main.transform.position.z), 2f);
                DOTween.To(()=> Camera.main.orthographicSize, (x)=> Camera.main.orthographicSize = x, cg.MaxCameraSize, 1f).SetEase(Ease.OutSine);
            } else {
                // Closing only restores the size; the camera keeps the position the full map moved
                // it to.
                CloseMap(cg.DefaultCameraSize);
                DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ExpandClip);
            }
        }

        public void CloseMap(float originalSize) {
            // The flag clears only on completion, so a call during the closing tween takes the
            // close branch again.
            DOTween.To(()=> Camera.main.orthographicSize, (x)=> Camera.main.orthographicSize = x, originalSize, 1f).SetEase(Ease.OutSine).OnComplete(()=>{
                fullMapping = false;
            });
        }


        // open platform panel

        public void OpenPlatform(PlatformDrawer focusedPlatform) {
            // The card is focused and the blur runs. After a further 0.3 seconds the panel fades
            // in over 0.4 seconds, then the icons tagged MonitorBorderIcon blink one after
            // another.
            Settings.gameObject.SetActive(false);
            PlatformCardManager.I.FocusOn(focusedPlatform.State);
            Platform.alpha = 0;
            Platform.gameObject.SetActive(true);
            FF.DoBlurPanel(FilterBlurPlatform, ColorFilterPlatform, 3, 0.5f, 0.4f, ()=>{
                DOVirtual.DelayedCall(0.3f, ()=>{
                    Platform.DOFade(1f, 0.4f).OnComplete(()=>{
                        var iconsObj = GameObject.FindGameObjectsWithTag("MonitorBorderIcon");
                        // Each icon waits 0.08 seconds longer than the one before, so three icons
                        // start blinking at 0.08, 0.16 and 0.24 seconds.
                        float t = 0.08f;
                        foreach (var action in iconsObj) {
                            DOVirtual.DelayedCall(t, ()=>{
                                var actionImg = action.GetComponent<Image>();
                                actionImg.DOFade(0, 0.2f).OnComplete(()=>{
                                    actionImg.DOFade(1, 0.1f);
                                });
                            });
                            t += 0.08f;
                        }
                    });
                });
                // The glitch starts as soon as the blur ends, running alongside the 0.3 second
                // wait, and stops half a second later.
                mainCameraFX.enabled = true;
                DOVirtual.DelayedCall(0.5f, ()=>{
                    mainCameraFX.enabled = false;
                });
            });
        }

        public void FadeOutPanels() {
            // Calls are ignored while a closing blur is still running; the flag clears when that
            // blur ends.
            if (fadingOutpanels) return;
            fadingOutpanels = true;

            DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.CloseClip);
            Platform.gameObject.SetActive(false);
            FF.EndBlurPanel(FilterBlurPlatform, ColorFilterPlatform, 0.5f, ()=>{
                fadingOutpanels = false;
            });
        }

        bool fadingOutpanels;
        bool didFirstRefresh;
        /// <summary>
        /// Totals are recomputed over every platform whatever the argument. The argument only
        /// updates the accident set, and null, as sent from Update, leaves accidentSomewhere
        /// unchanged.
        /// </summary>
        public void PlatformDataChanged(PlatformState whatever) {

            int total = 0;
            int safety = 0;
            foreach (var platform in OffshoreSafetyManager.I.Platforms) {
                total += platform.TotalProduced;
                safety += platform.SecurityLevel();
            }
            Production.text = ""+total;
            string newRep = ((int)(OffshoreSafetyManager.I.Player.Reputation*10)).ToString();
            // Glow fires only when the shown value changes: 2.34 and 2.36 both show 23, so the
            // second change gives no glow.
            if (newRep != Reputation.text) {
            	Reputation.text = newRep;
                Glow(Reputation);
            }
            Budget.text = ((int)OffshoreSafetyManager.I.Player.Budget)+"";
            // Integer average: safeties 70, 45 and 20 give 45, and (45 + 19) / 20 = 3 lights three
            // safe squares. An average of 0 gives level 0, and all squares stay neutral.
            var avgSafety = safety/OffshoreSafetyManager.I.Platforms.Count;

            // UpdateSafety takes levels 1 to 5: one square for each started 20 points, so an
            // average of 40 or below shows the alert colour.
            UpdateSafety((avgSafety + 19) / 20);
           
            if (whatever != null) {
                if (whatever.CurrentAccident != null) {
                    havingAccident.Add(whatever.ID);
                } else {
                    if (havingAccident.Contains(whatever.ID)) {
                        havingAccident.Remove(whatever.ID);
                    }
                }
                if (havingAccident.Count>0) {
                    accidentSomewhere = true;
                } else {
                    accidentSomewhere = false;
                }
            }

        }

        void Update() {
            if (OffshoreSafetyManager.I.IsPlaying() && !didFirstRefresh) {
                didFirstRefresh = true;
                PlatformDataChanged(null);
                WeatherManager.I.EvolveWeather();
            } else {
                if (OffshoreSafetyManager.I.IsPlaying()) {
                    // While accidents remain, each cycle fades to or holds 0.7 for half a second,
                    // dips to 0 and back in 0.4 seconds, and the next frame starts another cycle.
                    // Once the accidents clear, the last cycle fades the image out.
                    if (accidentSomewhere && !showingAccident) {
                        showingAccident = true;
                        Zoom.DOFade(0.7f, 0.5f).OnComplete(()=>{
                            Zoom.DOFade(0, 0.2f).OnComplete(()=>{
                                Zoom.DOFade(0.7f, 0.2f).OnComplete(()=>{
                                    showingAccident = false;
                                    if (!accidentSomewhere) {
                                        Zoom.DOFade(0, 0.5f);
                                    }
                                });
                            });
                        });                
                    }
                }
            }
        }

        /// <summary>
        /// All squares reset to neutral first. Levels 1 and 2 use the alert colour, 3 to 5 the safe
        /// colour, and any other value leaves all squares neutral.
        /// </summary>
        void UpdateSafety(int securityLevel) {
            Square1.color = cg.SafetyNeutralColor;
            Square2.color = cg.SafetyNeutralColor;
            Square3.color = cg.SafetyNeutralColor;
            Square4.color = cg.SafetyNeutralColor;
            Square5.color = cg.SafetyNeutralColor;
            switch (securityLevel) {
                case 1:
                    Square1.color = cg.SafetyAlertColor;
                    break;
                case 2:
                    Square1.color = cg.SafetyAlertColor;
                    Square2.color = cg.SafetyAlertColor;
                    break;
                case 3:
                    Square1.color = cg.SafetySafeColor;
                    Square2.color = cg.SafetySafeColor;
                    Square3.color = cg.SafetySafeColor;
                    break;
                case 4:
                    Square1.color = cg.SafetySafeColor;
                    Square2.color = cg.SafetySafeColor;
                    Square3.color = cg.SafetySafeColor;
                    Square4.color = cg.SafetySafeColor;
                    break;
                case 5:
                    Square1.color = cg.SafetySafeColor;
                    Square2.color = cg.SafetySafeColor;
                    Square3.color = cg.SafetySafeColor;
                    Square4.color = cg.SafetySafeColor;
                    Square5.color = cg.SafetySafeColor;
                    break;
            }
        }
        public static void Glow(TextMeshProUGUI atext) {
			var m = atext.fontMaterial;
			// Below 2 reputation (shown as below 20) the text and its glow turn red; the cyan
			// branch keeps whatever glow colour was last set.
			if (OffshoreSafetyManager.I.Player.Reputation<2) {
				atext.color = OffshoreSafetyManager.I.Configuration.Red;
				m.SetColor(ShaderUtilities.ID_GlowColor, OffshoreSafetyManager.I.Configuration.Red);
			} else {
				atext.color = OffshoreSafetyManager.I.Configuration.Cyan;
			}

			m.SetFloat(ShaderUtilities.ID_GlowPower, 0.3f);
			m.SetFloat(ShaderUtilities.ID_GlowOffset, 0.7f);
			m.SetFloat(ShaderUtilities.ID_GlowOuter, 0.5f);

            // The glow power then fades from 0.3 to 0 over two seconds.
            DOTween.To(()=> m.GetFloat(ShaderUtilities.ID_GlowPower), (float x)=> m.SetFloat(ShaderUtilities.ID_GlowPower, x), 0f, 2f);
        }


        void OnDestroy() {
            // Both handlers are detached so that events raised after destruction no longer call
            // this object.
            if (OffshoreSafetyManager.I != null) {
                foreach (var platform in OffshoreSafetyManager.I.Platforms) {
                    platform.PlatformDataChanged -= this.PlatformDataChanged;
                }
            }
	        WeatherManager.I.WeatherChanged -= this.WeatherChanged;                
        }

        void WeatherChanged() {
            // Only the icon matching the current trend is shown; an unmatched trend leaves all
            // three hidden.
            Weather.text = WeatherManager.I.WeatherLabel();
            STABLE.gameObject.SetActive(false);
            IMPROVING.gameObject.SetActive(false);
            WORSENING.gameObject.SetActive(false);
            switch (WeatherManager.I.CurrentTrend.WeatherStateEvolution) {
                case WeatherManager.WeatherStateEvolutionConst.STABLE:
                    STABLE.gameObject.SetActive(true);
                    break;
                case WeatherManager.WeatherStateEvolutionConst.IMPROVING:
                    IMPROVING.gameObject.SetActive(true);
                    break;
                case WeatherManager.WeatherStateEvolutionConst.WORSENING:
                    WORSENING.gameObject.SetActive(true);
                    break;
            }
        }

        public Image STABLE;
        public Image WORSENING;
        public Image IMPROVING;


    }

}
