/*
 * Drives the prevention-action panel of the focused platform. A monitor button calls
 * ClickedForInfo with an action name, which highlights that button and fills the panel with the
 * matching info method: months since the action was last done, its cost, and a secondary action
 * button. Pressing the secondary button calls ClickedForAction, which runs the matching Do method
 * and then records a reputation episode, refreshes safety, recolors the button and saves. The two
 * entry points share FocusedPrevention, LastSelectedButton and ActionIcon, so ClickedForInfo must
 * run before ClickedForAction. Each Do method checks the budget, may add reputation, stamps the
 * current month, logs the action, charges its cost and hides the secondary button.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using DG.DeAudio;
using UnityEngine.UI;

namespace OS
{
    public class PreventionActionManager: MonoBehaviour
    {
        public Image TitleImage;
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Message;
        public Button SecondaryAction;
        public TextMeshProUGUI SecondaryActionText;
        /// <summary>
        /// The prevention currently open in the panel. NONE means the panel was closed by clicking
        /// the same button twice.
        /// </summary>
        public PreventiveActionType.PreventiveActionTypeNameConst FocusedPrevention;

        /// <summary>
        /// The Image of the monitor button picked most recently. It is recolored after info clicks
        /// and after actions.
        /// </summary>
        public Image LastSelectedButton;
        public static PreventionActionManager I;
        /// <summary>
        /// Cached in Start, so ClickedForAction relies on Start having run after
        /// OffshoreSafetyManager.I exists.
        /// </summary>
        private GameMechanicsParams gmp;
        /// <summary>
        /// The icon inside LastSelectedButton. It is set by ClickedForInfo and turned back to cyan
        /// by ClickedForAction or a toggle-off.
        /// </summary>
        private Image ActionIcon;
        void Awake()
        {
            I = this;
        }
        
        void Start()
        {
            gmp = OffshoreSafetyManager.I.GameMechanicsParams;
        }

        /// <summary>
        /// preventionType must be the exact name of a PreventiveActionTypeNameConst member. The
        /// same string is also used to find the button under MonitorPrevention.
        /// </summary>
        public void ClickedForInfo(string preventionType)
        {
            var old = LastSelectedButton;
            LastSelectedButton = ZENROZA.TT.Search(PlatformCardManager.I.MonitorPrevention, preventionType).GetComponent<Image>();
            // When another button was selected before, its icon goes back to cyan, so only the
            // current selection shows a white icon.
            if (old != null && old != LastSelectedButton)
            {
                ActionIcon = ZENROZA.TT.FindGameObjectChildWithTag(old.gameObject, "MonitorActionIcon").GetComponent<Image>();
                ActionIcon.color = OffshoreSafetyManager.I.Configuration.Cyan;
            }
            ActionIcon = ZENROZA.TT.FindGameObjectChildWithTag(LastSelectedButton.gameObject, "MonitorActionIcon").GetComponent<Image>();
            
            DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ActionInfoClip);
            PlatformCardManager.I.FocusedAction = PlatformCardManager.FocusedActionConst.WORKING_ON_PREVENTION;
            // The previous focus is saved before parsing so that a repeated click on the same
            // button can be detected below.
            var oldPrevention = FocusedPrevention;
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not in the enum.
            FocusedPrevention = (PreventiveActionType.PreventiveActionTypeNameConst)System.Enum.Parse(typeof(PreventiveActionType.PreventiveActionTypeNameConst), preventionType);

            // Personal protective equipment on a platform with no personnel has no state to show,
            // so the button takes the default background instead of a state color.
            if(FocusedPrevention == PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT && PlatformCardManager.I.FocusedPlatform.Personnel == 0)
            {
                LastSelectedButton.color = OffshoreSafetyManager.I.Configuration.DefaultButtonBackground;
            }
            else
            {
                LastSelectedButton.color = PlatformCardManager.I.FocusedPlatform.GetStateColor(FocusedPrevention);
            }
            
            // Hide Panel
            if (oldPrevention == FocusedPrevention){
                PlatformCardManager.I.LearnMore.gameObject.SetActive(false);
                FocusedPrevention = PreventiveActionType.PreventiveActionTypeNameConst.NONE;
                PlatformCardManager.I.FocusOn(PlatformCardManager.I.FocusedPlatform);
                ActionIcon.color = OffshoreSafetyManager.I.Configuration.Cyan;
                return;
            }
            
            // Reached only when a new prevention was opened; the white icon marks it as selected.
            ActionIcon.color = Color.white;

            // Each named prevention has its own info method. NONE matches no case and leaves the
            // panel text unchanged.
            switch (FocusedPrevention)
            {
                case PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING:
                    Simulate();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT:
                    Equipment();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.ROV_INSPECTION:
                    Rov();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION:
                    CorrosionPrevention();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK:
                    LocalPlatformCheck();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE:
                    GeneralMaintenance();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.SEALINE_MAINTENANCE:
                    SealineMaintenance();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.MARITIME_BEACONS_MAINTENANCE:
                    MaritimeMaintenance();
                    break;
            }
            
        }

        /// <summary>
        /// Uses the FocusedPrevention set by ClickedForInfo; with NONE, no Do method runs, but the
        /// steps after the switch still do.
        /// </summary>
        public void ClickedForAction()
        {
            switch (FocusedPrevention)
            {
                case PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING:
                    DoSimulate();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT:
                    DoEquip();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.ROV_INSPECTION:
                    DoRov();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION:
                    DoCorrosionPrevention();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK:
                    DoLocalPlatformCheck();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE:
                    DoGeneralMaintenance();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.SEALINE_MAINTENANCE:
                    DoSealineMaintenance();
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.MARITIME_BEACONS_MAINTENANCE:
                    DoMaritimeMaintenance();
                    break;
            }
            // These follow steps run after the Do method whether it succeeded or failed for lack
            // of budget.
            OffshoreSafetyManager.I.MinistryRelationship.PositiveEpisode(gmp.PreventionEpisodeReputationValue, null);
            PlatformCardManager.I.UpdateSafety();
            // The color is read after UpdateSafety and the Do method's changes, so it shows the
            // state after the action.
            LastSelectedButton.color = PlatformCardManager.I.FocusedPlatform.GetStateColor(FocusedPrevention);
            
            ActionIcon.color = OffshoreSafetyManager.I.Configuration.Cyan;
            
            OffshoreSafetyManager.I.Save(false);

        }
        
        /// <summary>
        /// Builds a rich-text line for TextMeshPro: a newline, then a bold size-70 tinted sprite
        /// followed by the number. For cost 50 the text ends in "...&gt;50&lt;/size&gt;&lt;/b&gt;".
        /// Every info method and DoEquip append it to Message.
        /// </summary>
        public string PrintCost(int cost)
        {
            return "\n " + "<b> <size=70><sprite=12 color=#3AE2FF>" + cost + "</size></b>";
        }
        
        /// <summary>
        /// Months since the last general revision are MonthsElapsed minus LastGeneralRevisionMonth.
        /// With month 14 and last revision 9, the message starts with "5" followed by the localized
        /// suffix.
        /// </summary>
        public void GeneralMaintenance()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastGeneralRevisionMonth;
            Title.text = I18n.T("PCARD_GENERAL_MAINTENANCE");
            Message.text = months + I18n.T("PCARD_MONTHS_SINCE_GENERAL_MAINTENANCE"); 
            Message.text += PrintCost(action.Cost);
            
            SecondaryActionText.text = I18n.T("PCARD_DO_MAINTENANCE"); 
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_GENERAL_MAINTENANCE");
            SecondaryAction.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Reputation is added only when this maintenance comes early. The other Do methods instead
        /// reward a prevention whose state is BAD.
        /// </summary>
        public void DoGeneralMaintenance()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            // A budget equal to the cost is enough, and it leaves exactly 0.
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                // With last revision 10 and interval 6, 16 > 14 at month 14 gives the bonus. At
                // month 16, 16 > 16 is false, so there is no bonus.
                if (PlatformCardManager.I.FocusedPlatform.LastGeneralRevisionMonth + OffshoreSafetyManager.I.GameMechanicsParams.GeneralMaintenanceRequiredRevisionInterval > OffshoreTimeManager.I.MonthsElapsed)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                
                // The revision month is reset after the bonus test, so the test uses the previous
                // revision.
                PlatformCardManager.I.FocusedPlatform.LastGeneralRevisionMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_MAINTENANCE_DONE") + " " +  action.Cost + ".";
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_MAINTENANCE_NOT_POSSIBLE");
            }
            // Hidden on success and on failure, so trying again needs a new ClickedForInfo.
            SecondaryAction.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Shows months since LastSimulationMonth, the cost and the training button, in the same
        /// pattern as GeneralMaintenance.
        /// </summary>
        public void Simulate()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastSimulationMonth;
            Title.text = I18n.T("PCARD_EMERGENCY_RESPONSE_TRAINING");
            Message.text = months + I18n.T("PCARD_MONTHS_SINCE_EMERGENCY_RESPONSE_TRAINING"); 
            Message.text += PrintCost(action.Cost);
            
            SecondaryActionText.text = I18n.T("PCARD_DO_EMERGENCY_RESPONSE_TRAINING"); 
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_EMERGENCY_RESPONSE_TRAINING");
            SecondaryAction.gameObject.SetActive(true);
        }
        
        public void DoSimulate()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                // The state is read before this method changes the platform, so the bonus depends
                // on the state before the training.
                if (PlatformCardManager.I.FocusedPlatform.GetState(FocusedPrevention) == PreventiveActionType.MaintenanceState.BAD)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                
                PlatformCardManager.I.FocusedPlatform.LastSimulationMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_SIMULATION_DONE");
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_SIMULATION_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);   
        }

        /// <summary>
        /// The equip button is offered only when the platform has personnel. The cost line is
        /// appended in both branches.
        /// </summary>
        public void Equipment()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            Title.text = I18n.T("PCARD_EQUIP_PERSONNEL");
            if (PlatformCardManager.I.FocusedPlatform.Personnel > 0)
            {
                // EquipSafetyLevel is cast to int and shown out of 3, for example "... 2/3".
                Message.text = I18n.T("PCARD_IMPROVE_EQUIP") + ' ' + (int)PlatformCardManager.I.FocusedPlatform.EquipSafetyLevel + "/3";
                SecondaryActionText.text = I18n.T("PCARD_DO_EQUIP");
                SecondaryAction.gameObject.SetActive(true);
            }
            else
            {
                Message.text = I18n.T("PCARD_NO_PERSONNEL");
                SecondaryAction.gameObject.SetActive(false);
            }
            
            Message.text += PrintCost(action.Cost);
            
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_EQUIP_PERSONNEL");
        }
        
        /// <summary>
        /// Unlike the info methods, this one does not show months. It raises the equipment level
        /// one step per purchase.
        /// </summary>
        public void DoEquip()
        {
            
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];

            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                // The personnel check is inside the budget check, so with too little budget the
                // "impossible" message appears even when nobody is aboard. Without personnel,
                // nothing is charged.
                if(PlatformCardManager.I.FocusedPlatform.Personnel == 0)
                {
                    Title.text = I18n.T("PCARD_NO_ONE"); 
                    Message.text = I18n.T("PCARD_NO_ONE_EXPLAIN"); 
                }
                else
                {
                    // The bonus is tested against the level before the increase, so it applies to
                    // the purchase made at level Two.
                    if (PlatformCardManager.I.FocusedPlatform.EquipSafetyLevel == ZENROZA.TT.FinNum.Two)
                    {
                        OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                    }
                    
                    PlatformCardManager.I.FocusedPlatform.EquipSafetyLevel =ZENROZA.TT.IncreaseFinNum(PlatformCardManager.I.FocusedPlatform.EquipSafetyLevel);
                    OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                    PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                    Message.text = I18n.T("PCARD_EQUIP_DONE") + ' ' + (int)PlatformCardManager.I.FocusedPlatform.EquipSafetyLevel + "/3" + I18n.T("PCARD_EQUIP_DONE_SPENT");
                    PlatformCardManager.I.Feedback("*" + action.Cost + "*");
                }
            }
            else
            {
                Message.text = I18n.T("PCARD_EQUIP_IMPOSSIBLE");
            }
            // Appended after every outcome, including the done and impossible messages.
            Message.text += PrintCost(action.Cost);
            SecondaryAction.gameObject.SetActive(false);
        }
        
        
        /// <summary>
        /// Months since LastSealineMaintenanceMonth, cost and a maintenance button, in the same way
        /// as the other info methods.
        /// </summary>
        public void SealineMaintenance()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastSealineMaintenanceMonth;
            Title.text = I18n.T("PCARD_SEALINE_MAINTENANCE");
            Message.text = months + I18n.T("PCARD_MONTHS_SINCE_SEALINE_MAINTENANCE"); 
            Message.text += PrintCost(action.Cost);
            
            SecondaryActionText.text = I18n.T("PCARD_DO_MAINTENANCE"); 
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_SEALINE_MAINTENANCE");
            SecondaryAction.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Sets the title again before acting, unlike DoRov, DoLocalPlatformCheck and
        /// DoCorrosionPrevention.
        /// </summary>
        public void DoSealineMaintenance()
        {
            Title.text = I18n.T("PCARD_SEALINE_MAINTENANCE");
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                // Reputation rises only when the sealine state was BAD before this maintenance.
                if (PlatformCardManager.I.FocusedPlatform.GetState(FocusedPrevention) == PreventiveActionType.MaintenanceState.BAD)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                
                PlatformCardManager.I.FocusedPlatform.LastSealineMaintenanceMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_SEALINE_MAINTENANCE_DONE") + " " +  action.Cost + ".";
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_SEALINE_MAINTENANCE_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Uses LastMaritimeBeaconsMonth for the months shown.
        /// </summary>
        public void MaritimeMaintenance()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastMaritimeBeaconsMonth;
            Title.text = I18n.T("PCARD_MARITIME_BEACONS_MAINTENANCE");
            Message.text = months + I18n.T("PCARD_MONTHS_SINCE_MARITIME_BEACONS_MAINTENANCE"); 
            Message.text += PrintCost(action.Cost);
            SecondaryActionText.text = I18n.T("PCARD_DO_MAINTENANCE"); 
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_MARITIME_BEACONS_MAINTENANCE");
            SecondaryAction.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Same flow as DoSealineMaintenance, using LastMaritimeBeaconsMonth.
        /// </summary>
        public void DoMaritimeMaintenance()
        {
            Title.text = I18n.T("PCARD_MARITIME_BEACONS_MAINTENANCE");
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                if (PlatformCardManager.I.FocusedPlatform.GetState(FocusedPrevention) == PreventiveActionType.MaintenanceState.BAD)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                PlatformCardManager.I.FocusedPlatform.LastMaritimeBeaconsMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_MARITIME_BEACONS_MAINTENANCE_DONE") + " " +  action.Cost + ".";
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_MARITIME_BEACONS_MAINTENANCE_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Uses LastROVInspectionMonth for the months shown.
        /// </summary>
        public void Rov()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastROVInspectionMonth;
            Title.text = I18n.T("PCARD_ROV");
            Message.text = months + I18n.T("PCARD_ROV_PASSED"); ;
            Message.text += PrintCost(action.Cost);
            SecondaryActionText.text = I18n.T("PCARD_ROV_DO");
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_ROV");
            SecondaryAction.gameObject.SetActive(true);
        }

        /// <summary>
        /// Budget check, BAD-state bonus, stamp LastROVInspectionMonth, log, charge, then hide the
        /// button.
        /// </summary>
        public void DoRov()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                 if (PlatformCardManager.I.FocusedPlatform.GetState(FocusedPrevention) == PreventiveActionType.MaintenanceState.BAD)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                PlatformCardManager.I.FocusedPlatform.LastROVInspectionMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_ROV_DONE") + " " +  action.Cost + ".";
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_ROV_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Uses LastLocalCheckMonth for the months shown.
        /// </summary>
        public void LocalPlatformCheck()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastLocalCheckMonth;
            Title.text = I18n.T("PCARD_LOCAL_PLATFORM_CHECK");
            Message.text = months + I18n.T("PCARD_LOCAL_PLATFORM_CHECK_PASSED"); ;
            Message.text += PrintCost(action.Cost);
            SecondaryActionText.text = I18n.T("PCARD_LOCAL_PLATFORM_CHECK_DO");
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_LOCAL_PLATFORM_CHECK");
            SecondaryAction.gameObject.SetActive(true);
        }

        /// <summary>
        /// Same flow as DoRov, using LastLocalCheckMonth.
        /// </summary>
        public void DoLocalPlatformCheck()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                if (PlatformCardManager.I.FocusedPlatform.GetState(FocusedPrevention) == PreventiveActionType.MaintenanceState.BAD)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                PlatformCardManager.I.FocusedPlatform.LastLocalCheckMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_LOCAL_PLATFORM_CHECK_DONE") + " " +  action.Cost + ".";
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_LOCAL_PLATFORM_CHECK_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }

        /// <summary>
        /// Uses LastCorrosionPreventionMonth for the months shown.
        /// </summary>
        public void CorrosionPrevention()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            var months = OffshoreTimeManager.I.MonthsElapsed - PlatformCardManager.I.FocusedPlatform.LastCorrosionPreventionMonth;
            Title.text = I18n.T("PCARD_CORROSION");
            Message.text = months + I18n.T("PCARD_CORROSION_PASSED"); ;
            Message.text += PrintCost(action.Cost);
            SecondaryActionText.text = I18n.T("PCARD_CORROSION_DO");
            PlatformCardManager.I.CheckLearnMoreForLabel("PCARD_CORROSION");
            SecondaryAction.gameObject.SetActive(true);
        }

        /// <summary>
        /// Same flow as DoRov, using LastCorrosionPreventionMonth.
        /// </summary>
        public void DoCorrosionPrevention()
        {
            var action = PreventiveActionType.AllPreventiveActionTypes[FocusedPrevention];
            if(OffshoreSafetyManager.I.Player.Budget >= action.Cost)
            {
                 if (PlatformCardManager.I.FocusedPlatform.GetState(FocusedPrevention) == PreventiveActionType.MaintenanceState.BAD)
                {
                    OffshoreSafetyManager.I.Player.Reputation += OffshoreSafetyManager.I.GameMechanicsParams.ReputationIncreaseMaintenance();
                }
                PlatformCardManager.I.FocusedPlatform.LastCorrosionPreventionMonth = OffshoreTimeManager.I.MonthsElapsed;
                PlatformCardManager.I.FocusedPlatform.ActionsImplemented.Add(action);
                OffshoreSafetyManager.I.Player.Budget -= action.Cost;
                Message.text = I18n.T("PCARD_CORROSION_DONE") + action.Cost + ".";
                PlatformCardManager.I.Feedback("*" + action.Cost + "*");
            }
            else
            {
                Message.text = I18n.T("PCARD_CORROSION_IMPOSSIBLE");
            }
            SecondaryAction.gameObject.SetActive(false);
        }
        
    }
}
