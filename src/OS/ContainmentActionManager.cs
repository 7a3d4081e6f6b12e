/*
 * Runs the containment-action panel for the accident on the focused platform. A first click on a
 * containment option highlights its button and shows that option's title, explanation and cost,
 * with a secondary button to carry it out. A click on that button pays for the action and applies
 * it to the accident. ClickedForInfo parses the option name into FocusedContainment and dispatches
 * to a display method; ClickedForAction dispatches on that same field to a Do method, which checks
 * budget and sometimes personnel before AttemptSolve. AttemptSolve deducts the cost, reads the
 * accident's result, updates reputation, text and platform state, and saves.
 */
using System;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using ZENROZA;
using DG.DeAudio;

namespace OS {

    /// <summary>
    /// Public Image, text, button and audio fields are not assigned in the shown code, so they must
    /// be set before any click handler runs.
    /// </summary>
    public class ContainmentActionManager : MonoBehaviour {

        // The title image
        public Image TitleImage;
        // Title
        public TextMeshProUGUI Title;
        // Message
        public TextMeshProUGUI Message;
        // Audios
        public AudioConfiguration Audios;

        // Reference to last selected button
        public Image LastSelectedButton;

        // Old focused containment
        ContainmentActionType.ContainmentActionTypeNameConst OldFocusedContainment;
        // Focused containment
        public ContainmentActionType.ContainmentActionTypeNameConst FocusedContainment;

        // Expert button
        public Button SecondaryAction;
        // Expert action text
        public TextMeshProUGUI SecondaryActionText;

        // The accident to work with
        Accident accident;

        /// <summary>
        /// Icon child, tagged "MonitorActionIcon", of the button most recently passed to
        /// ClickedForInfo; it is re-pointed on every call and recoloured to show selection.
        /// </summary>
        Image ActionIcon;

        /// <summary>
        /// Cached once in Start; ClickedForAction and AttemptSolve read reputation amounts from it,
        /// so neither works before Start has run.
        /// </summary>
        GameMechanicsParams gmp;

        // Init reference
        public static ContainmentActionManager I;

        private void Awake()
        {
            I = this;
        }

        // Start is called before the first frame update
        void Start() {
            // The parameters object is read once here, so a later replacement of
            // OffshoreSafetyManager.I.GameMechanicsParams is not seen by this component.
            gmp = OffshoreSafetyManager.I.GameMechanicsParams;
        }
        
        /// <summary>
        /// containmentType must be the exact, case-sensitive name of a
        /// ContainmentActionTypeNameConst member, because Enum.Parse throws ArgumentException
        /// otherwise; the same string is also used to find the button under MonitorContainment.
        /// </summary>
        public void ClickedForInfo(string containmentType)
        {


            // Keep track of what we've selected before
            Image OldLastSelectedButton = LastSelectedButton;
            // The previous button is kept first so it can be reset below once the new one is
            // known.
            LastSelectedButton = TT.Search(PlatformCardManager.I.MonitorContainment, containmentType).GetComponent<Image>();

            // If the container image exists and is different than the last selected, reset it
            if (OldLastSelectedButton != null && OldLastSelectedButton != LastSelectedButton)
            {
                // A zero-duration fade makes the old button's image transparent at once, and its
                // icon returns to cyan, so only one option looks selected.
                OldLastSelectedButton.DOFade(0f, 0f);
                ActionIcon = TT.FindGameObjectChildWithTag(OldLastSelectedButton.gameObject, "MonitorActionIcon").GetComponent<Image>();
                ActionIcon.color = OffshoreSafetyManager.I.Configuration.Cyan;
            }

            // From here on ActionIcon refers to the newly clicked button's icon, which the toggle
            // below colours.
            ActionIcon = TT.FindGameObjectChildWithTag(LastSelectedButton.gameObject, "MonitorActionIcon").GetComponent<Image>();

            // Play the sound for clicked info
            DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ActionInfoClip, null, null, null);

            // Change the focused action
            PlatformCardManager.I.FocusedAction = PlatformCardManager.FocusedActionConst.WORKING_ON_CONTAINMENT;

            // Keep the old selected containment
            OldFocusedContainment = FocusedContainment;
            // Set to the new one
            FocusedContainment = (ContainmentActionType.ContainmentActionTypeNameConst)Enum.Parse(typeof(ContainmentActionType.ContainmentActionTypeNameConst), containmentType);

            // Turn on the image
            LastSelectedButton.color = OffshoreSafetyManager.I.Configuration.Cyan;

            // If this is the same contaiment, remove the selected one
            if (OldFocusedContainment == FocusedContainment)
            {
                // Clicking the focused option again deselects it: e.g. EVACUATION then EVACUATION
                // gives Old == new, so LearnMore hides, focus becomes NONE and the platform view
                // is refocused; a third click sees Old == NONE and selects EVACUATION again.
                PlatformCardManager.I.LearnMore.gameObject.SetActive(false);
                FocusedContainment = ContainmentActionType.ContainmentActionTypeNameConst.NONE;
                PlatformCardManager.I.FocusOn(PlatformCardManager.I.FocusedPlatform);
                ActionIcon.color = OffshoreSafetyManager.I.Configuration.Cyan;
                return;
            }
            else
            {
                // A dark blue icon marks the option as the active selection.
                ActionIcon.color = OffshoreSafetyManager.I.Configuration.DarkBlue;
            }


            // Each case fills the panel for one option; NONE or any value without a case leaves
            // the panel as it was.
            switch(FocusedContainment)
            {

                case ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS:
                    LocalIntervention();
                    break;
                
                case ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION:
                    Transfer();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE:
                    Helicopter();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.PLATFORM_CLOSEDOWN:
                    Closedown();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM:
                    ExtIntervene();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.CAPPING_RECOVERY_DEVICES:
                    ContBarr();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.SEALINE_REPAIR:
                    SealineRepair();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.TEMPORARY_PRODUCTION_STOP:
                    TmpStop();
                    break;

            }
        }

        /// <summary>
        /// The accident is read from the focused platform on every call and stored in the field,
        /// because AttemptSolve reads this.accident rather than taking it as a parameter.
        /// </summary>
        public void ClickedForAction()
        {
            // Take reference to the accident
            accident = PlatformCardManager.I.FocusedPlatform.CurrentAccident;
            // Dispatches on whatever FocusedContainment the last ClickedForInfo left; when it is
            // NONE no case matches and no action is attempted.
            switch (FocusedContainment)
            {
                case ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS:
                    DoLocalIntervention();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION:
                    DoTransfer();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE:
                    DoHelicopter();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.PLATFORM_CLOSEDOWN:
                    DoClosedown();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM:
                    DoExtIntervene();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.CAPPING_RECOVERY_DEVICES:
                    DoContBarr();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.SEALINE_REPAIR:
                    DoSealineRepair();
                    break;

                case ContainmentActionType.ContainmentActionTypeNameConst.TEMPORARY_PRODUCTION_STOP:
                    DoTmpStop();
                    break;
            }
            // This reputation episode is granted after the switch whatever happened inside it,
            // including an unaffordable action or no matching case.
            OffshoreSafetyManager.I.MinistryRelationship.PositiveEpisode(gmp.ContainmentEpisodeReputationValue);
        }
        

        /// <summary>
        /// Callers must check the budget first, because the cost is subtracted here
        /// unconditionally; unsolvedComment replaces the default text only for the two unsolved
        /// results, and callbackOnSuccess runs only on SOLVED_ALL.
        /// </summary>
        private void AttemptSolve(ContainmentActionType cat, string unsolvedComment = null, Action callbackOnSuccess = null) {

            

            OffshoreSafetyManager.I.Player.Budget -= cat.Cost;
            // The accident's state decides the outcome for this action type; the field accident
            // must already be set by ClickedForAction.
            ContainmentState.Result ans = this.accident.AccidentState.Did(cat);
            switch (ans)
            {
                case ContainmentState.Result.SOLVED_ALL:
                    DeAudioManager.Play(OffshoreSafetyManager.I.Audios.AccidentSolved);
                    // A full solve raises reputation by 1, while an unmatched action lowers it by
                    // 0.1 further down.
                    OffshoreSafetyManager.I.Player.Reputation++;


                    // With a cost of 50 the message reads the SOLVED_ALL_SPENT text, a space, then
                    // 50; a free action shows the plain text.
                    if (cat.Cost > 0)
                    {
                        Message.text = I18n.T("SOLVED_ALL_SPENT") +" " + cat.Cost;
                    } else
                    {
                        Message.text = I18n.T("SOLVED_ALL");
                    }

                    PlatformCardManager.I.Feedback(I18n.T("SOLVED_ALL"));
                    // Clearing the accident, ticking the platform and resetting
                    // LastAccidentCandidateChecked to the current game time happen before the
                    // callback, so the callback sees a platform with no accident.
                    PlatformCardManager.I.FocusedPlatform.CurrentAccident = null;
                    PlatformCardManager.I.FocusedPlatform.Tick();
                    PlatformCardManager.I.FocusedPlatform.LastAccidentCandidateChecked = GameTimeManager.GameElapsedTime;
                    // The callback runs before the SHUTDOWN check below, so the closedown
                    // callback's state change keeps MainAction from being re-enabled.
                    if (callbackOnSuccess != null)
                    {
                        callbackOnSuccess();
                    }

                    if (PlatformCardManager.I.FocusedPlatform.State != PlatformState.StateValue.SHUTDOWN)
                    {

                        PlatformCardManager.I.MainAction.interactable = true;
                    }

                    OffshoreSafetyManager.I.MinistryRelationship.PositiveEpisode(gmp.SolvedAccidentReputationValue);

                    // After 3 seconds the platform card is closed if some platform is still
                    // focused; the check is for any focused platform, not the one that was just
                    // solved.
                    DOVirtual.DelayedCall(3f, () => {
                        if (PlatformCardManager.I.FocusedPlatform != null)
                        {
                            PlatformCardManager.I.ClosePlatform();
                        }
                    });
                    break;
                // A partial solve only updates the text; the accident stays on the platform and
                // reputation is unchanged.
                case ContainmentState.Result.SOLVED_ONE:
                    if (cat.Cost > 0)
                    {
                        Message.text = I18n.T("SOLVED_ONE_SPENT") + " " + cat.Cost;
                    }
                    else
                    {
                        Message.text = I18n.T("SOLVED_ONE");
                    }
                    PlatformCardManager.I.Feedback(I18n.T("SOLVED_ONE"));
                    break;

                // The action fits the accident without solving anything yet, so there is no
                // reputation penalty here, unlike the no-match case.
                case ContainmentState.Result.NO_SOLVED_DOES_MATCH:
                    if (string.IsNullOrEmpty(unsolvedComment))
                    {
                        if (cat.Cost > 0)
                        {
                            unsolvedComment = I18n.T("NO_SOLVED_DOES_MATCH_SPENT") + " " + cat.Cost;
                        }
                        else
                        {
                            unsolvedComment = I18n.T("NO_SOLVED_DOES_MATCH");
                        }
                    }
                    Message.text = unsolvedComment;
                    PlatformCardManager.I.Feedback(I18n.T("NO_SOLVED_DOES_MATCH"));
                    break;
                // An action that does not fit the accident costs 0.1 reputation on top of the
                // money already spent.
                case ContainmentState.Result.NO_SOLVED_NO_MATCH:
                    if (string.IsNullOrEmpty(unsolvedComment))
                    {
                        if (cat.Cost > 0)
                        {
                            unsolvedComment = I18n.T("NO_SOLVED_NO_MATCH_SPENT") + " " + cat.Cost;
                        }
                        else
                        {
                            unsolvedComment = I18n.T("NO_SOLVED_NO_MATCH");
                        }
                    }

                    Message.text = unsolvedComment;
                    OffshoreSafetyManager.I.Player.Reputation -= 0.1f;
                    PlatformCardManager.I.Feedback(I18n.T("NO_SOLVED_NO_MATCH"));
                    break;
            }
            // Progress is saved after every attempt, whatever the result.
            OffshoreSafetyManager.I.Save(false);
        }

        



        /// <summary>
        /// The budget may equal the cost: with budget 100 and cost 100 the attempt runs and leaves
        /// 0; otherwise only noBudgetMessage is shown and nothing is charged. The parameter order
        /// differs from AttemptSolve, with the callback before the comment.
        /// </summary>
        private void DefaultAttemptSolveManagement(ContainmentActionType cat, string noBudgetMessage, Action callbackOnSuccess = null, string unsolvedComment = null) {
            if (OffshoreSafetyManager.I.Player.Budget >= cat.Cost)
            {
                AttemptSolve(cat, unsolvedComment, callbackOnSuccess);
               
            }
            else
            {
                Message.text = noBudgetMessage;
               
            }
        }

        /// <summary>
        /// Builds TextMeshPro rich text that puts the cost on a new line, bold at size 70, after
        /// inline sprite 12 tinted with a hex colour; a cost of 30 ends the markup with "30".
        /// </summary>
        public String PrintCost(int cost)
        {
            return "\n <b> <size=70><sprite=12 color=#3AE2FF>" + cost + "</size></b>";
        }
        
        /// <summary>
        /// Each display method follows this pattern: set the title and explanation, label the
        /// secondary button, check LearnMore for the option's label, show the button, then append
        /// the cost.
        /// </summary>
        private void LocalIntervention()
        {
            // Gets the containment currently being worked on
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            // Declare all UI Components
            Title.text = I18n.T("ACC_LOCAL");
            // The message is overwritten here and then extended with PrintCost, so the cost always
            // comes last.
            Message.text = I18n.T("ACC_LOCAL_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_LOCAL");

            // Activates secondary action Button
            SecondaryAction.gameObject.SetActive(true);

            // Prints the cost of the action in the message
            Message.text += PrintCost(cat.Cost);
        }
        

        /// <summary>
        /// A local intervention needs people on board: with zero personnel only a notice is shown
        /// and nothing is charged or attempted.
        /// </summary>
        private void DoLocalIntervention()
        {
            // Gets the containment currently being worked on
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            if (OffshoreSafetyManager.I.Player.Budget >= cat.Cost){
                if (PlatformCardManager.I.FocusedPlatform.Personnel == 0)
                {
                    Title.text = I18n.T("ACC_NO_ONE");
                    Message.text = I18n.T("ACC_NO_PERSONNEL");
                } else
                {
                    AttemptSolve(cat);
                }
            } else
            {
                Message.text = I18n.T("ACC_INTRUCTIONS_IMPOSSIBLE");
            }
            // The secondary button is hidden after every attempt or refusal; it shows again only
            // when a display method runs for an option.
            SecondaryAction.gameObject.SetActive(false);
        }


        /// <summary>
        /// Shows the transfer option with its cost; the money is spent only when DoTransfer runs.
        /// </summary>
        private void Transfer()
        {
            Title.text = I18n.T("ACC_TRANSFER");
            Message.text = I18n.T("ACC_TRANSFER_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_TRANSFER");

            SecondaryAction.gameObject.SetActive(true);

            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        /// <summary>
        /// Unlike local intervention, a transfer is still attempted and paid for when personnel is
        /// zero.
        /// </summary>
        private void DoTransfer()
        {
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            if (OffshoreSafetyManager.I.Player.Budget >= cat.Cost)
            {
                if (PlatformCardManager.I.FocusedPlatform.Personnel == 0)
                {
                    // The no-personnel text is passed as the unsolved comment, and then Title and
                    // Message are overwritten with it after AttemptSolve whatever the result, so
                    // the panel shows that text even on a solve.
                    AttemptSolve(cat, I18n.T("ACC_NO_PERSONNEL_ACCIDENT"));
                    Title.text = I18n.T("ACC_NO_ONE");
                    Message.text = I18n.T("ACC_NO_PERSONNEL_ACCIDENT");
                }
                else
                {
                    // A failed transfer shows ACC_TRANSFER_DONE_FAIL in place of the default
                    // unsolved text.
                    AttemptSolve(cat, I18n.T("ACC_TRANSFER_DONE_FAIL"));
                }
            }
            else
            {
                Message.text = I18n.T("ACC_TRANFER_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the helicopter option with its cost.
        /// </summary>
        void Helicopter()
        {
            Title.text = I18n.T("ACC_HELI");
            Message.text = I18n.T("ACC_HELI_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_HELI");

            SecondaryAction.gameObject.SetActive(true);

            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        /// <summary>
        /// Like local intervention, zero personnel blocks the attempt without charging anything;
        /// otherwise ACC_HELI_USELESS replaces the default unsolved text.
        /// </summary>
        void DoHelicopter()
        {
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            if (OffshoreSafetyManager.I.Player.Budget >= cat.Cost)
            {
                if (PlatformCardManager.I.FocusedPlatform.Personnel == 0)
                {
                    Title.text = I18n.T("ACC_NO_ONE");
                    Message.text = I18n.T("ACC_NO_PERSONNEL");
                }
                else
                {
                    AttemptSolve(cat, I18n.T("ACC_HELI_USELESS"));
                }
            }
            else
            {
                Message.text = I18n.T("ACC_HELI_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the external intervention option with its cost.
        /// </summary>
        void ExtIntervene()
        {
            Title.text = I18n.T("ACC_EXTERNAL");
            Message.text = I18n.T("ACC_EXTERNAL_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_EXTERNAL");

            SecondaryAction.gameObject.SetActive(true);

            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        /// <summary>
        /// This option has no personnel rule, so only the shared budget check applies.
        /// </summary>
        void DoExtIntervene()
        {
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            DefaultAttemptSolveManagement(cat, I18n.T("ACC_EXTERNAL_IMPOSSIBLE"));
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the capping and recovery option with its cost.
        /// </summary>
        void ContBarr()
        {
            Title.text = I18n.T("ACC_CONTAINMENT");
            Message.text = I18n.T("ACC_CONTAINMENT_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_CONTAINMENT");

            SecondaryAction.gameObject.SetActive(true);

            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        /// <summary>
        /// Uses only the shared budget check, with its own refusal text.
        /// </summary>
        void DoContBarr()
        {
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            DefaultAttemptSolveManagement(cat, I18n.T("ACC_CONTAINMENT_IMPOSSIBLE"));
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the closedown option with its cost.
        /// </summary>
        void Closedown()
        {
            Title.text = I18n.T("ACC_PLATFORM_CLOSEDOWN");
            Message.text = I18n.T("ACC_PLATFORM_CLOSEDOWN_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_PLATFORM_CLOSEDOWN");

            SecondaryAction.gameObject.SetActive(true);

            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        void DoClosedown()
        {
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            // The SHUTDOWN state is set only through the success callback.
            DefaultAttemptSolveManagement(cat, I18n.T("ACC_PLATFORM_CLOSEDOWN_IMPOSSIBLE"), () => {
                // Runs only on SOLVED_ALL, after the accident is cleared and the platform ticked,
                // so the shutdown state survives that tick.
                PlatformCardManager.I.FocusedPlatform.State = PlatformState.StateValue.SHUTDOWN;
            });
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the sealine repair option with its cost.
        /// </summary>
        void SealineRepair()
        {
            Title.text = I18n.T("ACC_SEALINE_REPAIR");
            Message.text = I18n.T("ACC_SEALINE_REPAIR_EXPLAIN");
            SecondaryActionText.text = I18n.T("ACC_DOIT");

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_SEALINE_REPAIR");

            SecondaryAction.gameObject.SetActive(true);

            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        /// <summary>
        /// Uses only the shared budget check, with its own refusal text.
        /// </summary>
        void DoSealineRepair()
        {
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            DefaultAttemptSolveManagement(cat, I18n.T("ACC_SEALINE_REPAIR_IMPOSSIBLE"));
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// A SUSPENDED platform gets the auto-blocked explanation and a hidden secondary button, so
        /// the stop cannot be carried out again, though the cost is still appended below.
        /// </summary>
        void TmpStop()
        {
            Title.text = I18n.T("ACC_TEMPSTOP");

            if (PlatformCardManager.I.FocusedPlatform.State == PlatformState.StateValue.SUSPENDED)
            {
                Message.text = I18n.T("ACC_TEMPSTOP_EXPLAIN_AUTOBLOCKED");
                SecondaryAction.gameObject.SetActive(false);
            }
            else
            {
                Message.text = I18n.T("ACC_TEMPSTOP_EXPLAIN");
                SecondaryActionText.text = I18n.T("ACC_DOIT");
                SecondaryAction.gameObject.SetActive(true);
            }

            // Check if there was info clicked to show LearnMore Button
            PlatformCardManager.I.CheckLearnMoreForLabel("ACC_TEMPSTOP");


            // The cost line is appended in both branches, including the blocked one.
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            Message.text += PrintCost(cat.Cost);
        }

        void DoTmpStop()
        {
            // Suspends production before the attempt, and only when the budget pays for it.
            ContainmentActionType cat = ContainmentActionType.AllContainmentActionTypes[FocusedContainment];
            // Production is suspended before AttemptSolve runs, so the accident's state is
            // evaluated on a platform that is already suspended.
            if (OffshoreSafetyManager.I.Player.Budget >= cat.Cost)
                PlatformCardManager.I.FocusedPlatform.SuspendProduction();
            DefaultAttemptSolveManagement(cat, I18n.T("ACC_TEMPSTOP_IMPOSSIBLE"));
            SecondaryAction.gameObject.SetActive(false);
        }

    }

}
