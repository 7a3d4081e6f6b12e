/*
 * Drives the platform detail card: FocusOn fills it from a PlatformState, then branches on whether
 * the platform has a current accident. With an accident, the game is paused and the containment
 * monitor is shown. Without one, the prevention monitor's buttons are coloured and counted.
 * UpdateMainAction maps the platform's state to card text and to a FocusedAction, and DoMainAction
 * later carries that action out when the main button is pressed. ClosePlatform resumes the game
 * and clears FocusedPlatform, so each FocusOn must come before any of the methods that read it.
 * The prevention and containment managers share selection state with this card, which is reset on
 * every focus.
 */
using DG.DeAudio;
using DG.Tweening;
using ZENROZA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OS
{
    public class PlatformCardManager : MonoBehaviour
    {
        public string DebugString;
        [Header("Configured")] public TextMeshProUGUI PlatformName;
        public TextMeshProUGUI RemainingBarrels;
        public Image TitleImage;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Message;
        public Button MainAction;
        public TextMeshProUGUI MainActionText;
        public TextMeshProUGUI HandleAccident;
        public Button SecondaryAction;
        public Button LearnMore;

        public TextMeshProUGUI LearnMoreText;

        public Image ProblemType;
        public Image ExtractionType;
        public TextMeshProUGUI Age;
        public TextMeshProUGUI Production;
        public TextMeshProUGUI SeaColumn;
        public TextMeshProUGUI TypeLabel;
        public TextMeshProUGUI AgeLabel;
        public TextMeshProUGUI ProductionLabel;
        public TextMeshProUGUI SeaColumnLabel;
        public TextMeshProUGUI ControlPanelLabel;
        public CanvasGroup FeedbackContainer;
        public TextMeshProUGUI FeedbackText;
        /// <summary>
        /// Holds the pending delayed hide of the feedback message, so that a newer message can
        /// cancel it.
        /// </summary>
        private Tween feedbackHide;
        public Button Close;
        [Header("UI zones")] public RectTransform Values;
        public RectTransform MonitorPrevention;
        public RectTransform MonitorContainment;

        [Header("Safety level")] public SafetyLevelDrawer Safety;
        /// <summary>
        /// Stays null while no card is open; ClosePlatform sets it back to null.
        /// </summary>
        [Header("Computed")] public PlatformState FocusedPlatform;
        /// <summary>
        /// CHANGE_PRODUCTION is resolved here from the platform state, while the two WORKING_ON
        /// values hand the click over to the prevention or containment manager. NONE makes the main
        /// button only play its sound.
        /// </summary>
        public enum FocusedActionConst { NONE, CHANGE_PRODUCTION, REFOCUS, WORKING_ON_PREVENTION, WORKING_ON_CONTAINMENT  };
        public FocusedActionConst FocusedAction;
        public string FocusedURL;
        private OffshoreSafetyGameConfiguration cg;

        public static PlatformCardManager I;
        public ContainmentActionType.ContainmentActionTypeNameConst FocusedContainment;

        void Awake()
        {
            // Set in Awake so that the static instance exists before any Start reads it;
            // CheckLearnMoreForLabel also writes through it.
            I = this;
        }

        void Start()
        {
            // Cached for UpdateMonitor's extraction sprites, so OffshoreSafetyManager.I must
            // already hold its configuration when this Start runs.
            cg = OffshoreSafetyManager.I.Configuration;
            // Hands the card's fixed labels to I18n.T once at start, since their text does not
            // depend on which platform is focused.
            I18n.T(new TextMeshProUGUI[] {
                TypeLabel, AgeLabel, ProductionLabel, SeaColumnLabel,
                ControlPanelLabel, LearnMoreText, HandleAccident
            });
        }

        void Update()
        {
            // Update only maintains DebugString for inspection and changes nothing on the card.
            if (FocusedPlatform == null)
            {
                DebugString = "no focused";
                return;
            }

            DebugString = "FocusedPlatform.Name " + FocusedPlatform.ID;
        }

        public void CheckLearnMoreForLabel(string label)
        {
            // Hidden first, so a label without a link, or with an empty one, leaves the button
            // off.
            LearnMore.gameObject.SetActive(false);
            // The link table is chosen by the current language, so the same label can open a
            // different page per language.
            var langData = I18n.LangKeyValue[$"LINK_{I18n.CurrentLanguage}"];
            if (langData.ContainsKey(label))
            {
                // Stored for LearnMoreClick, which opens this URL when the button is pressed.
                I.FocusedURL = langData[label];
                if (!string.IsNullOrEmpty(I.FocusedURL))
                {
                    LearnMore.gameObject.SetActive(true);
                }
            }
        }

        public void FocusOn(PlatformState focusedPlatform)
        {
            LearnMore.gameObject.SetActive(false);
            // Any prevention or containment selection from the previously focused platform is
            // cleared before the new one is shown.
            PreventionActionManager.I.FocusedPrevention = PreventiveActionType.PreventiveActionTypeNameConst.NONE;
            ContainmentActionManager.I.FocusedContainment = ContainmentActionType.ContainmentActionTypeNameConst.NONE;

            if (PreventionActionManager.I.LastSelectedButton != null)
            {
                // The last selected prevention button's icon goes back to the configured cyan, so
                // no button looks selected on the fresh card.
                var image = PreventionActionManager.I.LastSelectedButton.gameObject.FindGameObjectChildWithTag("MonitorActionIcon").GetComponent<Image>();
                image.color = OffshoreSafetyManager.I.Configuration.Cyan;
            }
            if (ContainmentActionManager.I.LastSelectedButton != null)
            {

                // A zero-duration fade hides the containment button's highlight at once, before
                // its icon also returns to cyan.
                ContainmentActionManager.I.LastSelectedButton.DOFade(0, 0);
                var image = ContainmentActionManager.I.LastSelectedButton.gameObject.FindGameObjectChildWithTag("MonitorActionIcon").GetComponent<Image>();
                image.color = OffshoreSafetyManager.I.Configuration.Cyan;
            }
            MainAction.gameObject.SetActive(true);
            HandleAccident.gameObject.SetActive(false); 

            FocusedAction = FocusedActionConst.NONE;
            SecondaryAction.gameObject.SetActive(false);
            // Assigned before UpdateSafety and the accident branch, because both read
            // FocusedPlatform.
            FocusedPlatform = focusedPlatform;
            PlatformName.text = FocusedPlatform.DisplayName;
            // Builds two lines; a platform with total 1000 and produced 250 shows the total label
            // with 1000, then the extracted label with 250.
            RemainingBarrels.text = I18n.T("PLATFORM_TOTAL_CONTENT")+" " + FocusedPlatform.TotalContent + "\n"
            + I18n.T("PLATFORM_EXTRACTED_CONTENT") +" "+ FocusedPlatform.TotalProduced;
            Values.gameObject.SetActive(true);
            TitleImage.gameObject.SetActive(false);

            // Refreshed on every focus, so the drawer matches the platform just shown and is
            // hidden for abandoned ones.
            UpdateSafety();

            if (FocusedPlatform.CurrentAccident != null)
            {
                // The accident type name serves both as the translation key for the title and as
                // the key for its learn-more link.
                Title.text = I18n.T( FocusedPlatform.CurrentAccident.Type.Name.ToString());
                Message.text = I18n.T( "PCARD_INTRO_ACCIDENT");
                CheckLearnMoreForLabel(FocusedPlatform.CurrentAccident.Type.Name.ToString());
                // The accident path pauses the game until ClosePlatform resumes it.
                AccidentManagement();
            }
            else
            {
                HandleAccident.gameObject.SetActive(false);
                MainAction.gameObject.SetActive(true);
                HandleAccident.gameObject.SetActive(false);
                // Passing false lets UpdateMainAction write the state title and message, since no
                // accident text needs to be kept.
                NoAccidentManagement(false);
            }
        }

        public void Feedback(string message)
        {
            FeedbackText.text = message;
            // Alpha is zeroed before the zero-duration fade to 1, so a new message appears at once
            // even if an old one was fading.
            FeedbackContainer.alpha = 0;
            FeedbackContainer.gameObject.SetActive(true);
            FeedbackContainer.DOFade(1, 0).OnComplete(() =>
            {
                // The fade-out of an earlier message still pending is dropped.
                feedbackHide?.Kill();
                // The message stays longer the longer it is: 20 characters give 1 + 20 × 0.2 = 5
                // seconds before a 0.2 s fade-out, which then deactivates the container.
                feedbackHide = DOVirtual.DelayedCall(1 + (message.Length * 0.2f),
                        () => FeedbackContainer.DOFade(0, 0.2f).OnComplete(() => FeedbackContainer.gameObject.SetActive(false)));
            });
        }

        void AccidentManagement()
        {

            // True keeps the accident title and message set by FocusOn, while the main action and
            // monitor values are still updated for the current state.
            UpdateMainAction(true);
            OffshoreSafetyManager.I.PauseGame();
            HandleAccident.gameObject.SetActive(true);  

            // After 3 seconds the Handle Accident label blinks 7 times: each fades it out over 0.5 s
            // and back in.
            DOVirtual.DelayedCall(3, () =>
            {
                HandleAccident.DOFade(0, 0.5f).SetLoops(14, LoopType.Yoyo);
            });

            MainAction.gameObject.SetActive(false);
            // The main button is hidden, but its text is still chosen by whether this accident
            // type makes production impossible.
            if (FocusedPlatform.CurrentAccident.Type.ProductionImpossible)
                MainActionText.text = I18n.T("PCARD_AUTO_BLOCKED");
            else
                MainActionText.text = I18n.T("PCARD_MANAGEMENT_DISABLED");

            // During an accident, the containment monitor replaces the prevention monitor.
            MonitorPrevention.gameObject.SetActive(false);
            MonitorContainment.gameObject.SetActive(true);
        }

        void NoAccidentManagement(bool messageReadOnly)
        {
            MonitorPrevention.gameObject.SetActive(true);
            MonitorContainment.gameObject.SetActive(false);

            // Each prevention button is matched to its action type by its GameObject name.
            var preventionButtons = MonitorPrevention.gameObject.FindGameObjectsChildrenWithTag("PreventionActionButton");
            foreach (var preventionButton in preventionButtons)
            {

                var countPrevention = 0;
                // Enum.Parse throws if a tagged button's name does not match a
                // PreventiveActionTypeNameConst member.
                var preventiveActionTypeName = (PreventiveActionType.PreventiveActionTypeNameConst)System.Enum.Parse(typeof(PreventiveActionType.PreventiveActionTypeNameConst), preventionButton.name);
                var buttonImage = preventionButton.GetComponent<Image>();
                if (preventiveActionTypeName == PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT)
                {
                    // With no personnel on the platform, the protective equipment button shows the
                    // default background instead of a state colour.
                    if (FocusedPlatform.Personnel == 0)
                        buttonImage.color = OffshoreSafetyManager.I.Configuration.DefaultButtonBackground;
                    else buttonImage.color = FocusedPlatform.GetStateColor(preventiveActionTypeName);
                }
                else buttonImage.color = FocusedPlatform.GetStateColor(preventiveActionTypeName);

                // Counts how many implemented actions on the platform match this button; two
                // matches show "2" on the button.
                foreach (var platformAction in FocusedPlatform.ActionsImplemented)
                {
                    if (platformAction.Name == preventiveActionTypeName)
                    {
                        countPrevention++;
                    }
                }
                
                var countText = preventionButton.GetComponentInChildren<TextMeshProUGUI>(true);
                if (countPrevention == 0)
                {
                    // An empty string keeps the counter blank for actions never implemented.
                    countText.text = "";
                }
                else
                {
                    countText.text = countPrevention.ToString();
                    Debug.Log("countText.text "+ countText.text);


                }
            }

            // Called after the buttons are coloured; messageReadOnly decides whether the title and
            // message are rewritten.
            UpdateMainAction(messageReadOnly);
        }

        public string PrintCost(int cost)
        {
            // Builds rich text for TextMeshPro: a new line, then bold size-70 text with sprite 12
            // tinted before the number, so a cost of 5 ends with the sprite followed by 5.
            return "\n" + " <b> " + $"<size=70><sprite=12 color=#3AE2FF>{cost}</size></b>";
        }

        public void UpdateMainAction(bool messageReadOnly)
        {
            // Only the production and suspended states refresh the monitor values. SHUTDOWN and
            // IN_TRANSFORMATION set no FocusedAction, so they keep the one set earlier.
            if (FocusedPlatform.State == PlatformState.StateValue.IN_PRODUCTION)
            {
                if (!messageReadOnly)
                {
                    Title.text = I18n.T( "PCARD_IN_PRODUCTION");
                    Message.text = I18n.T( "PCARD_CAN_STOP");
                }
                MainActionText.text = I18n.T( "PCARD_STOP");
                FocusedAction = FocusedActionConst.CHANGE_PRODUCTION;
                UpdateMonitor();
            }
            else if (FocusedPlatform.State == PlatformState.StateValue.SUSPENDED)
            {
                if (!messageReadOnly)
                {
                    Title.text = I18n.T( "PCARD_SUSPENDED");
                    Message.text = I18n.T( "PCARD_CAN_START_PRODUCTION");
                }
                MainActionText.text = I18n.T( "PCARD_START_PRODUCTION");
                FocusedAction = FocusedActionConst.CHANGE_PRODUCTION;
                UpdateMonitor();
            }
            else if (FocusedPlatform.State == PlatformState.StateValue.SHUTDOWN)
            {
                if (!messageReadOnly)
                {
                    Title.text = I18n.T( "PCARD_CLOSEDOWN");
                    Message.text = I18n.T( "PCARD_CLOSEDOWN_EXPLAIN");
                }
                // For a shut-down platform, the monitor, the values and the main button are all
                // hidden.
                MonitorPrevention.gameObject.SetActive(false);
                Values.gameObject.SetActive(false);
                MainAction.gameObject.SetActive(false);
            }
            else if (FocusedPlatform.State == PlatformState.StateValue.ABANDONED)
            {
                if (!messageReadOnly)
                {
                    Title.text = I18n.T( "PCARD_ABANDONED");
                    Message.text = I18n.T( "PCARD_CAN_TRANSFORM");
                }
                MonitorPrevention.gameObject.SetActive(false);
                Values.gameObject.SetActive(false);
                // An abandoned platform keeps its main button, which now offers transformation
                // through the CHANGE_PRODUCTION path.
                FocusedAction = FocusedActionConst.CHANGE_PRODUCTION;
                MainActionText.text = I18n.T( "PCARD_TRANSFORM");
            }
            else if (FocusedPlatform.State == PlatformState.StateValue.IN_TRANSFORMATION)
            {
                if (!messageReadOnly)
                {
                    Title.text = I18n.T( "PCARD_BEING_TRANSFORMED");
                    Message.text = I18n.T( "PCARD_PROCESS_ACTIVE");
                }
                MonitorPrevention.gameObject.SetActive(false);
                Values.gameObject.SetActive(false);
                MainAction.gameObject.SetActive(false);
                HandleAccident.gameObject.SetActive(false);
            }
        }

        public void ClosePlatform()
        {
            // Undoes the pause taken on an accident and hands the scene back to world exploration
            // before the panels fade out.
            OffshoreSafetyManager.I.ResumeGame();
            SeaSceneManager.I.GameStatus = SeaSceneManager.Status.EXPLORING_WORLD;
            // Cleared so that Update reports no focused platform and the card is not read again
            // until the next FocusOn.
            FocusedPlatform = null;
            DeAudioManager.Play(OffshoreSafetyManager.I.Audios.CloseClip);
            SeaSceneUIConfiguration.I.FadeOutPanels();
        }

        void UpdateMonitor()
        {
            // Both types together take the combined sprite first; a platform with neither type
            // leaves the sprite as it was.
            if (FocusedPlatform.ExtractionTypes.Contains(PlatformState.ExtractionType.GAS) && FocusedPlatform.ExtractionTypes.Contains(PlatformState.ExtractionType.OIL))
                ExtractionType.sprite = cg.OilAndGas;
            else if (FocusedPlatform.ExtractionTypes.Contains(PlatformState.ExtractionType.GAS))
                ExtractionType.sprite = cg.Gas;
            else if (FocusedPlatform.ExtractionTypes.Contains(PlatformState.ExtractionType.OIL))
                ExtractionType.sprite = cg.Oil;

            Age.text = FocusedPlatform.Age.ToString();
            // Both factors are truncated to whole numbers out of 3, so 2.7 displays as "2/3".
            Production.text = ((int)FocusedPlatform.HydrocarbonProductionFactor).ToString() + "/3";
            SeaColumn.text = ((int)FocusedPlatform.WaterColumnHeight).ToString() + "/3";
        }

        public void DoProductionAction()
        {
            // Forces the production path whatever FocusedAction currently holds, then runs the
            // shared main-action handling.
            FocusedAction = FocusedActionConst.CHANGE_PRODUCTION;
            DoMainAction();
        }

        public void DoMainAction()
        {
            DeAudioManager.Play(OffshoreSafetyManager.I.Audios.MainActionClip);
            switch (FocusedAction)
            {
                case FocusedActionConst.REFOCUS:
                    // Rebuilds the whole card for the same platform, which clears the selections
                    // and the text set by Refocus.
                    FocusOn(FocusedPlatform);
                    break;
                case FocusedActionConst.CHANGE_PRODUCTION:
                    if (FocusedPlatform.State == PlatformState.StateValue.IN_PRODUCTION)
                    {
                        // Stopping production costs nothing and closes the card straight away.
                        FocusedPlatform.SuspendProduction();
                        ClosePlatform();
                    }
                    else if (FocusedPlatform.State == PlatformState.StateValue.SUSPENDED)
                    {
                        // A budget exactly equal to the cost is enough: 100 against a cost of 100
                        // passes and leaves 0.
                        if (OffshoreSafetyManager.I.Player.Budget >= OffshoreSafetyManager.I.GameMechanicsParams.BudgetForActivatingProduction)
                        {
                            OffshoreSafetyManager.I.Player.Budget -= OffshoreSafetyManager.I.GameMechanicsParams.BudgetForActivatingProduction;
                            FocusedPlatform.InProduction();
                            ClosePlatform();
                        }
                        else
                        {
                            // When the budget falls short, the card stays open and only the
                            // message explains why.
                            Message.text = I18n.T( "PCARD_ACTIVATE_PRODUCTION_NEEDS_BUDGET");
                        }
                    }
                    else if (FocusedPlatform.State == PlatformState.StateValue.ABANDONED)
                    {
                        if (OffshoreSafetyManager.I.Player.Budget >= OffshoreSafetyManager.I.GameMechanicsParams.CostForTransformation)
                        {
                            OffshoreSafetyManager.I.Player.Budget -= OffshoreSafetyManager.I.GameMechanicsParams.CostForTransformation;
                            // Transformation costs budget but also adds reputation, and the
                            // platform then moves to IN_TRANSFORMATION.
                            OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.GainFortransformation;
                            FocusedPlatform.InTransformation();
                            ClosePlatform();
                        }
                        else Message.text = I18n.T( "PCARD_TOO_EXPENSIVE");
                    }
                    // The save runs after every CHANGE_PRODUCTION click, including ones refused
                    // for lack of budget.
                    OffshoreSafetyManager.I.Save(false);
                    break;
                case FocusedActionConst.WORKING_ON_PREVENTION:
                    // The prevention manager handles this click, using the selection state that
                    // FocusOn reset.
                    PreventionActionManager.I.ClickedForAction();
                    break;
                case FocusedActionConst.WORKING_ON_CONTAINMENT:
                    ContainmentActionManager.I.ClickedForAction();
                    break;

            }
        }

        public void UpdateSafety()
        {
            // Abandoned platforms hide the safety drawer; any other platform shows it again.
            Safety.gameObject.SetActive(FocusedPlatform.State != PlatformState.StateValue.ABANDONED);
            if (FocusedPlatform.State != PlatformState.StateValue.ABANDONED)
                SafetyLevelDrawer.RedrawSafetyLevel(Safety, FocusedPlatform.SecurityLevel());
        }


        public void LearnMoreClick()
        {
            // Opens whatever CheckLearnMoreForLabel last stored in FocusedURL.
            Application.OpenURL(FocusedURL);
        }

        public void Refocus()
        {
            // Turns the main button into an "OK" that runs FocusOn again for the focused platform
            // when pressed.
            FocusedAction = FocusedActionConst.REFOCUS;
            MainActionText.text = "OK";
        }
    }
}
