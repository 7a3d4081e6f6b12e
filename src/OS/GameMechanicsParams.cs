/*
 * Holds tuning values for the game's mechanics as a Unity ScriptableObject asset, edited in the
 * Inspector. Most settings come in production, easy-production and debug variants, each stored as
 * its own serialized field. The accessor methods pick one variant at call time by reading
 * OffshoreSafetyManager.I.IsInProduction and the static OffshoreSafetyManager.EasyMode. Because
 * the choice is made on every call rather than cached, flipping either flag takes effect on the
 * next read. Maintenance and per-episode reputation values have a single public field and are read
 * directly.
 */
using UnityEngine;

namespace OS
{
    public class GameMechanicsParams : ScriptableObject
    {
        //if first time intervals are too long in production the game will be really boring

        [Header("Global mechanics")]
        [SerializeField]
        private int PlaySecondsThatMakeAMonthProduction;

        [SerializeField]
        private int PlaySecondsThatMakeAMonthProductionEasy;

        [SerializeField]
        private int PlaySecondsThatMakeAMonthDebug;

        [Header("Maintenance")]
        public int GeneralMaintenanceRequiredRevisionInterval;

        public int MaritimebeaconRequiredRevisionInterval;
        public int SealineMaintenanceRequiredRevisionInterval;
        public int ROVInspectionRequiredRevisionInterval;
        public int LocalCheckRevisionInterval;
        public int CorrosionPreventionUsefulMinimalDistance;
        public int CorrosionPreventionRequiredRevisionInterval;
        public int SimulationRequiredInterval;
        public int CostForTransformation;
        public int GainFortransformation;

        [Header("")]
        [SerializeField]
        private float ReputationIncreaseMaintenanceProduction;

        [SerializeField]
        private float ReputationIncreaseMaintenanceProductionEasy;


        [Header("Accidents")]
        [SerializeField]
        private float AccidentMinimalIntervalProduction;

        [SerializeField]
        private float AccidentMinimalIntervalProductionEasy;

        [SerializeField]
        private float AccidentMinimalIntervalDebug;

        [Header("")]
        public float PreventionEpisodeReputationValue;
        public float ContainmentEpisodeReputationValue;
        public float SolvedAccidentReputationValue;

        [Header("Production")]
        public float PlatformTickTimeProduction;
        public float PlatformTickTimeProductionEasy;
        public float PlatformTickTimeDebug;

        [Header("")]
        [SerializeField]
        private float InitialBudgetBaseProduction;

        [SerializeField]
        private float InitialBudgetBaseEasy;

        /// <summary>
        /// Unlike the other budget values, BudgetForActivatingProduction has a single value with no
        /// mode-dependent accessor.
        /// </summary>
        public float BudgetForProductionProduction;
        public float BudgetForProductionProductionEasy;
        public float BudgetForProductionDebug;
        public float BudgetForActivatingProduction;

        [Header("Ministry")]
        [SerializeField]
        private float MinistryMinimalFirstActivationElapsedProduction;

        [SerializeField]
        private float MinistryMinimalFirstActivationElapsedDebug;

        [Header("")]
        [SerializeField]
        private float MinistryMinimalActivationIntervalProduction;

        [SerializeField]
        private float MinistryMinimalActivationIntervalDebug;

        [Header("")]
        [SerializeField]
        private float MinistryNoAccidentInspectionCheckProduction;

        [SerializeField]
        private float MinistryNoAccidentInspectionCheckDebug;

        [Header("")]
        [SerializeField]
        private float MinistryPassedInspectionBonusProduction;

        [SerializeField]
        private float MinistryPassedInspectionBonusDebug;

        [Header("Win Lose")]
        [SerializeField]
        private int MinimalReputationForContinuePlayProduction;

        [SerializeField]
        private int MinimalReputationForContinuePlayDebug;

        [Header("")]
        [SerializeField]
        private int MinimalDurationForVictoryProduction;

        [SerializeField]
        private int MinimalDurationForVictoryDebug;

        /// <summary>
        /// Returns the production value when OffshoreSafetyManager.I.IsInProduction is true and the
        /// debug value otherwise; the next five methods follow the same two-way pattern.
        /// </summary>
        public float MinistryMinimalFirstActivationElapsed()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
                return MinistryMinimalFirstActivationElapsedProduction;
            return MinistryMinimalFirstActivationElapsedDebug;
        }

        public float MinistryMinimalActivationInterval()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
                return MinistryMinimalActivationIntervalProduction;
            return MinistryMinimalActivationIntervalDebug;
        }

        public float MinistryNoAccidentInspectionCheck()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
                return MinistryNoAccidentInspectionCheckProduction;
            return MinistryNoAccidentInspectionCheckDebug;
        }

        public float MinistryPassedInspectionBonus()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
                return MinistryPassedInspectionBonusProduction;
            return MinistryPassedInspectionBonusDebug;
        }

        /// <summary>
        /// The backing fields are int, so the result is widened to float; for example, a stored 40
        /// is returned as 40f.
        /// </summary>
        public float MinimalReputationForContinuePlay()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
                return MinimalReputationForContinuePlayProduction;
            return MinimalReputationForContinuePlayDebug;
        }

        public float MinimalDurationForVictory()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
                return MinimalDurationForVictoryProduction;
            return MinimalDurationForVictoryDebug;
        }

        /// <summary>
        /// Picks among three values: production easy, production normal, or debug. EasyMode is
        /// consulted only inside the production branch, so outside production
        /// AccidentMinimalIntervalDebug is returned whether or not easy mode is on.
        /// </summary>
        public float AccidentMinimalInterval()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
            {
                if (OffshoreSafetyManager.EasyMode)
                    return AccidentMinimalIntervalProductionEasy;
                else return AccidentMinimalIntervalProduction;
            }
            else
                return AccidentMinimalIntervalDebug;
        }

        public float PlatformTickTime()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
            {
                if (OffshoreSafetyManager.EasyMode)
                    return PlatformTickTimeProductionEasy;
                else return PlatformTickTimeProduction;

            }
            else
                return PlatformTickTimeDebug;
        }

        public float BudgetForProduction()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
            {
                if (OffshoreSafetyManager.EasyMode)
                    return BudgetForProductionProductionEasy;
                else return BudgetForProductionProduction;
            }
            else
                return BudgetForProductionDebug;
        }

        /// <summary>
        /// Unlike the three-way accessors, this checks only EasyMode and never IsInProduction, so a
        /// debug session still gets InitialBudgetBaseEasy or InitialBudgetBaseProduction depending
        /// on easy mode.
        /// </summary>
        public float InitialBudget()
        {
            if (OffshoreSafetyManager.EasyMode)
                return InitialBudgetBaseEasy;
            else return InitialBudgetBaseProduction;
        }

        /// <summary>
        /// Makes the same two-way choice on EasyMode alone as InitialBudget, so there is no debug
        /// value for the maintenance reputation gain.
        /// </summary>
        public float ReputationIncreaseMaintenance()
        {
            if (OffshoreSafetyManager.EasyMode)
                return ReputationIncreaseMaintenanceProductionEasy;
            else return ReputationIncreaseMaintenanceProduction;
        }

        /// <summary>
        /// Traced: IsInProduction true with EasyMode true gives
        /// PlaySecondsThatMakeAMonthProductionEasy. IsInProduction true with EasyMode false gives
        /// PlaySecondsThatMakeAMonthProduction. IsInProduction false gives
        /// PlaySecondsThatMakeAMonthDebug. This is the only three-way accessor that returns int.
        /// </summary>
        public int PlaySecondsThatMakeAMonth()
        {
            if (OffshoreSafetyManager.I.IsInProduction)
            {
                if (OffshoreSafetyManager.EasyMode)
                    return PlaySecondsThatMakeAMonthProductionEasy;
                else return PlaySecondsThatMakeAMonthProduction;
            }
            else
                return PlaySecondsThatMakeAMonthDebug;
        }


    }
}
