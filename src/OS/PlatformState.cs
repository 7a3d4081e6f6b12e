/*
 * Models one offshore platform in the simulation: its size, content, crew, maintenance dates and
 * accident history. Setup fills a new platform with random values, and Load restores one from ES2
 * keys that Save writes under the prefix "PlatformState_" plus ID, so one of the two must run
 * before Tick. Tick runs the per-step rules: it lowers the player's reputation when SecurityLevel
 * is low, produces hydrocarbons into the budget, and may roll a new accident. GetState rates each
 * preventive action by comparing the months since it was last done with the required interval in
 * GameMechanicsParams, and SecurityLevel and GetStateColor build on that rating.
 */
using System;
using System.Collections.Generic;
using ZENROZA;
using UnityEngine;
using Random = UnityEngine.Random;

namespace OS {
    public class PlatformState {

        public Point Location;

        
        /// <summary>
        /// Setup reads this in its switch and in the TotalContent formula, so it must be assigned
        /// before Setup. As an int, SMALL is 0, MEDIIUM 1 and LARGE 2.
        /// </summary>
        public TypeValue Type;

        /// <summary>
        /// Every save key is built from this, so it must be set before Load and stay the same
        /// between Save and Load; Setup also uses it as the I18n key for DisplayName.
        /// </summary>
        public string ID;

        public string DisplayName;
        
        public List<ExtractionType> ExtractionTypes;
        
        public StateValue State;

        public int Personnel;

        public bool HasLandingPlatform;

        public int Age;

        /// <summary>
        /// Cast to int, this is the exclusive upper bound of the production drawn on each tick.
        /// </summary>
        public TT.FinNum HydrocarbonProductionFactor;

        public TT.FinNum WaterColumnHeight;

        public TT.FinNum SeaLineHeight;
        
        public TT.FinNum EquipSafetyLevel;

        /// <summary>
        /// The reserve left to produce; Tick subtracts each tick's production and keeps it at zero
        /// or above.
        /// </summary>
        public int TotalContent;
        /// <summary>
        /// The Last...Month fields are compared with OffshoreTimeManager.I.MonthsElapsed in
        /// GetState; Setup puts each between -10 and -1.
        /// </summary>
        public int LastGeneralRevisionMonth;
        public int LastSimulationMonth;
        public int LastROVInspectionMonth;
        public int LastCorrosionPreventionMonth;
        public int LastSealineMaintenanceMonth;
        public int LastMaritimeBeaconsMonth;
        public int LastLocalCheckMonth;
        public int TotalProduced;
        /// <summary>
        /// Setup and Load create this empty, and Save does not write it.
        /// </summary>
        public List<PreventiveActionType> ActionsImplemented;
        public List<Accident> AllAccidents;

        /// <summary>
        /// Null means no ongoing accident; while set, Tick rolls no new accident, and an accident
        /// type with ProductionImpossible also stops production.
        /// </summary>
        public Accident CurrentAccident;

        public bool Enabled;

        public bool ShipDockEngaged;
        public bool HeliDockEngaged;

        /// <summary>
        /// Game time of the last accident roll; Tick rolls again only once more than
        /// AccidentMinimalInterval has passed since this value.
        /// </summary>
        public float LastAccidentCandidateChecked;

        /// <summary>
        /// Cached by Setup and Load; GetState reads the parameters again into a local of the same
        /// name instead.
        /// </summary>
        private GameMechanicsParams gmp;

        public enum StateValue {
            IN_PRODUCTION,
            SUSPENDED,
            SHUTDOWN,
            ABANDONED,
            IN_TRANSFORMATION,
            NOT_YET_BUILT,
        }

        /// <summary>
        /// Starting each event with an empty handler means it can be invoked without a null check
        /// even when nothing else subscribes.
        /// </summary>
        public event Action<PlatformState> PlatformDataChanged = state => { };


        public event Action<PlatformState> PlatformProducedMore = state => { };
        public event Action<PlatformState> PlatformAccidentFree = state => { };

        public enum ExtractionType {
            OIL,
            GAS
        }
        public enum TypeValue {
            SMALL,
            MEDIIUM,
            LARGE
        }

        /// <summary>
        /// Reads the manager's parameters and subscribes the sea scene UI to data changes before it
        /// draws random values. Load removes the handler before adding it, while this method only
        /// adds it.
        /// </summary>
        public void Setup(string id, bool isAbandoned = false) {
            gmp = OffshoreSafetyManager.I.GameMechanicsParams;
            PlatformDataChanged += SeaSceneUIConfiguration.I.PlatformDataChanged;
            
            AllAccidents = new List<Accident>();
            ActionsImplemented = new List<PreventiveActionType>();
            if (isAbandoned) {
                State = StateValue.ABANDONED;
            } else {
                State = TT.BoolRND() ? StateValue.SUSPENDED : StateValue.IN_PRODUCTION;
            }

            ID = id;
            DisplayName = I18n.T(id);

            // Sets the first check in the future: with an interval of 30, the value lands 10 to 40
            // seconds ahead, and the first roll waits until elapsed time exceeds it by more than
            // 30.
            LastAccidentCandidateChecked = GameTimeManager.GameElapsedTime + Random.Range(10f, 10f + gmp.AccidentMinimalInterval());

            // The int overload excludes its upper bound, so the age is 1 to 19.
            Age = Random.Range(1, 20); // years
            WaterColumnHeight = TT.RandomPosFinNum();
            
            ExtractionTypes = new List<ExtractionType>();
            // The int range excludes 4, so each of cases 0 to 3 is drawn; two of the four draws give
            // gas alone.
            switch (Random.Range(0, 4)) {
                case 0:
                    ExtractionTypes.Add(ExtractionType.GAS);
                    break;
                case 1:
                    ExtractionTypes.Add(ExtractionType.GAS);
                    break;
                case 2:
                    ExtractionTypes.Add(ExtractionType.OIL);
                    break;
                case 3:
                    ExtractionTypes.Add(ExtractionType.OIL);
                    ExtractionTypes.Add(ExtractionType.GAS);
                    break;
            }

            switch (Type) {
                case TypeValue.SMALL:
                    // A small platform gets either 3 or 4 crew or none; with no crew,
                    // MayGenerateAccident skips every accident type that involves humans.
                    Personnel = TT.BoolRND() ? Random.Range(3, 5) : 0;
                    HydrocarbonProductionFactor = TT.FinNum.One;
                    break;
                case TypeValue.MEDIIUM:
                    HydrocarbonProductionFactor = TT.FinNum.Two;
                    // Medium platforms get 5 to 9 crew, large ones 10 to 19 below.
                    Personnel = Random.Range(5, 10);
                    break;
                case TypeValue.LARGE:
                    HydrocarbonProductionFactor = TT.FinNum.Three;
                    Personnel = Random.Range(10, 20);
                    // The first large platform set up that stays visible (the generator hides the
                    // first ones created) always gets a landing platform, so the world has at least
                    // one helicopter base.
                    if(OffshoreWorldGenerator.I.AtLeastOneHelicopterBase || OffshoreSafetyManager.I.Platforms.Count < OffshoreSafetyManager.I.Configuration.NumberOfHiddenPlatforms) {
                            HasLandingPlatform = TT.BoolRND();
                    } else {
                        HasLandingPlatform = true;
                        OffshoreWorldGenerator.I.AtLeastOneHelicopterBase = true;
                    }
                    
                    break;
            }

            EquipSafetyLevel = TT.BoolRND() ? TT.FinNum.Zero : TT.FinNum.One;

            // Content grows with the size's int value: SMALL draws from Range(0, 1), so always
            // exactly 100, and LARGE draws from Range(0, 201), giving 100 to 300.
            TotalContent = 100 + Random.Range(0, 100 * (int)Type + 1);
            
            // Each date falls 1 to 10 months before month zero, so maintenance states start out
            // mixed.
            LastGeneralRevisionMonth = Random.Range(-10, 0);
            LastSimulationMonth = Random.Range(-10, 0);
            LastROVInspectionMonth = Random.Range(-10, 0);
            LastCorrosionPreventionMonth = Random.Range(-10, 0);
            LastSealineMaintenanceMonth = Random.Range(-10, 0);
            LastMaritimeBeaconsMonth = Random.Range(-10, 0);
            LastLocalCheckMonth = Random.Range(-10, 0);
        }
        
        /// <summary>
        /// Called once per game step. Both reputation checks can apply on the same tick: a security
        /// level of 25 costs 0.008 plus 0.02, which is 0.028.
        /// </summary>
        public void Tick() {

            if (SecurityLevel() < 60) {
                OffshoreSafetyManager.I.Player.Reputation -= 0.008f;
            }
            if (SecurityLevel() < 30) {
                OffshoreSafetyManager.I.Player.Reputation -= 0.02f;
            }
            
            // Only a platform in production produces or can have a new accident, but every state
            // still sends PlatformDataChanged at the end.
            if (State == StateValue.IN_PRODUCTION) {

                // Production runs while content remains, when there is no accident or the
                // accident still allows production.
                if ((CurrentAccident == null || !CurrentAccident.Type.ProductionImpossible) && TotalContent > 0) {
                    // The upper bound is exclusive, so with a factor of 1, or a TotalContent of 1,
                    // the draw is always 1.
                    var production = Random.Range(1, Math.Min((int)HydrocarbonProductionFactor, TotalContent));
                    TotalProduced += production;
                    TotalContent -= production;
                    if (TotalContent < 0) {
                        TotalContent = 0;
                    }

                    // The budget gain is this tick's production divided by the BudgetForProduction
                    // parameter.
                    OffshoreSafetyManager.I.Player.Budget += production / gmp.BudgetForProduction();
                    PlatformProducedMore(this);
                }

                if(CurrentAccident == null) {
                    // Sent on every producing-state tick with no accident, even when no content
                    // was produced.
                    PlatformAccidentFree(this);
                }
                
                // The timestamp is updated before the roll, so a roll that MayGenerateAccident
                // skips still waits another full interval.
                if (CurrentAccident == null && (GameTimeManager.GameElapsedTime - LastAccidentCandidateChecked > gmp.AccidentMinimalInterval())) {
                    LastAccidentCandidateChecked = GameTimeManager.GameElapsedTime;
                    MayGenerateAccident();
                }
            }

            PlatformDataChanged(this);
        }

        /// <summary>
        /// SuspendProduction, InProduction and InTransformation each set the state and notify
        /// listeners at once, so the UI shows the change without waiting for the next Tick.
        /// </summary>
        public void SuspendProduction() {
            State = StateValue.SUSPENDED;
            PlatformDataChanged(this);
        }

        public void InProduction() {
            State = StateValue.IN_PRODUCTION;
            PlatformDataChanged(this);
        }

        public void InTransformation() {
            State = StateValue.IN_TRANSFORMATION;
            PlatformDataChanged(this);
        }

        /// <summary>
        /// Chooses and starts at most one accident, weighting the allowed types by gravity and by
        /// weather.
        /// </summary>
        private void MayGenerateAccident() {
            
            // A cooldown shared by all platforms: after an accident anywhere, none starts on any
            // platform until the interval has passed.
            if(GameTimeManager.GameElapsedTime - OffshoreSafetyManager.I.LastAccidentActuallyHappened < gmp.AccidentMinimalInterval()) {
                return;
            }
            
            // Range(0, 5) returns 0 to 4, so one draw in five ends the roll here and four in five
            // go on.
            if (Random.Range(0, 5) < 1) {
                return;
            }
            
            // Any type among the last three accidents is left out, so the same type does not come
            // up again so soon.
            int AccidentHistoryWindow = 3;

            var previousAccidents = 0;
            var accidentHistory = new List<AccidentType>();
            if (AllAccidents.Count > 0) {
                
                // The list is reversed in place to walk from the newest accident, then reversed
                // back. Up to AccidentHistoryWindow recent types are excluded.
                AllAccidents.Reverse();
                foreach (var accident in AllAccidents) {
                    accidentHistory.Add(accident.Type);
                    previousAccidents++;
                    if (previousAccidents >= AccidentHistoryWindow) {
                        break;
                    }
                }

                AllAccidents.Reverse();
            }

            int totalLikelihood = 0;
            
            var likelihoods = new List<KeyValuePair<int, AccidentType>>();

            
            foreach (var possibleKind in AccidentType.AllAccidentTypes) {
                if (!accidentHistory.Contains(possibleKind)) {

                    // A platform with one extraction type gets only accident types listed for that
                    // type, while a platform with both oil and gas skips this filter.
                    if (ExtractionTypes.Count == 1 && !possibleKind.PossibleForPlatformTypes.Contains(ExtractionTypes[0])) {
                        continue;
                    }
                    
                    if (Personnel == 0 && possibleKind.InvolvesHumans) {
                        continue;
                    }
                    
                    // Lower gravity means higher weight. If Gravity casts to 1, a bad-weather type
                    // at sea state 2 weighs 3 plus 6, which is 9.
                    var likelihood = 4 - (int)possibleKind.Gravity;

                    if (possibleKind.FacilitatedByBadWeather) {
                        likelihood += (int)WeatherManager.I.SeaState * 3;
                    }
                    
                    totalLikelihood += likelihood;
                    // Each key is the running total, so the keys rise. Weights 3, 1 and 2 give
                    // keys 3, 4 and 6; a draw t from 0 to 5 picks the first key above t, so t = 3
                    // selects the second type.
                    likelihoods.Add(new KeyValuePair<int, AccidentType>(totalLikelihood, possibleKind));
                }
            }

            if (likelihoods.Count > 0) {
                // t lies below totalLikelihood, so some key always exceeds it.
                var t = Random.Range(0, totalLikelihood);
                foreach (var likelihood in likelihoods) {
                    if (likelihood.Key > t) {
                        Debug.Log("a new Accident");
                        CurrentAccident = new Accident(likelihood.Value, this);

                        // Starting an accident harms the ministry relationship by a severity
                        // derived from gravity, lowers reputation by gravity divided by 3, and
                        // stamps the shared cooldown time, and then the whole game is saved.
                        var severity = TT.FinNumPercDistrib(CurrentAccident.Type.Gravity);
                        OffshoreSafetyManager.I.MinistryRelationship.NegativeEpisode(severity);
                        OffshoreSafetyManager.I.Player.Reputation -= (float)CurrentAccident.Type.Gravity / 3;
                        OffshoreSafetyManager.I.LastAccidentActuallyHappened = GameTimeManager.GameElapsedTime;
                        
                        OffshoreSafetyManager.I.Save();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Starts at 100 and subtracts 5 for each NEUTRAL action and 10 for each BAD one, over
        /// every value of the enum: two BAD actions and one NEUTRAL give 75.
        /// </summary>
        public int SecurityLevel() {
            var res = 100;
            foreach (PreventiveActionType.PreventiveActionTypeNameConst action in Enum.GetValues(typeof(PreventiveActionType.PreventiveActionTypeNameConst))) {
                var state = GetState(action);
                switch (state) {
                    case PreventiveActionType.MaintenanceState.GOOD:
                        continue;
                    case PreventiveActionType.MaintenanceState.NEUTRAL:
                        res -= 5;
                        break;
                    case PreventiveActionType.MaintenanceState.BAD:
                        res -= 10;
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// Maps the maintenance state of one action to a button background colour from the
        /// configuration, with black for any other state.
        /// </summary>
        public Color GetStateColor(PreventiveActionType.PreventiveActionTypeNameConst type) {
            switch (GetState(type)) {
                case PreventiveActionType.MaintenanceState.BAD:
                    return OffshoreSafetyManager.I.Configuration.DefaultButtonAlertBackground;
                case PreventiveActionType.MaintenanceState.NEUTRAL:
                    return OffshoreSafetyManager.I.Configuration.DefaultButtonWarningBackground;
                case PreventiveActionType.MaintenanceState.GOOD:
                    return OffshoreSafetyManager.I.Configuration.DefaultButtonBackground;
            }

            return Color.black;
        }
        
        /// <summary>
        /// For a dated action, months since it was last done above the interval mean BAD, equal
        /// mean NEUTRAL and below mean GOOD. With an interval of 6 and month 10, a last date of 3
        /// gives 7, which is BAD, and a last date of 4 gives 6, which is NEUTRAL. Any action type
        /// without a case here stays NEUTRAL.
        /// </summary>
        public PreventiveActionType.MaintenanceState GetState(PreventiveActionType.PreventiveActionTypeNameConst type) {

            var gmp = OffshoreSafetyManager.I.GameMechanicsParams;
            
            PreventiveActionType.MaintenanceState result = PreventiveActionType.MaintenanceState.NEUTRAL;
            switch (type) {
                case PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION:
                    var corrTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastCorrosionPreventionMonth;
                    if (corrTimeDif > gmp.CorrosionPreventionRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (corrTimeDif == gmp.CorrosionPreventionRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING:
                    var simulationTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastSimulationMonth;
                    if (simulationTimeDif > gmp.SimulationRequiredInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (simulationTimeDif == gmp.SimulationRequiredInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT:
                    // Personal protective equipment depends on EquipSafetyLevel rather than a
                    // date: above One is GOOD, One is NEUTRAL and anything else is BAD.
                    if (EquipSafetyLevel > TT.FinNum.One) {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    } else if (EquipSafetyLevel == TT.FinNum.One) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE:
                    var genMainTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastGeneralRevisionMonth;
                    
                    if (genMainTimeDif > gmp.GeneralMaintenanceRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (genMainTimeDif == gmp.GeneralMaintenanceRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.SEALINE_MAINTENANCE:
                    var sealineTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastSealineMaintenanceMonth;
                    
                    if (sealineTimeDif > gmp.SealineMaintenanceRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (sealineTimeDif == gmp.SealineMaintenanceRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.ROV_INSPECTION:
                    var rovTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastROVInspectionMonth;
                    
                    if (rovTimeDif > gmp.ROVInspectionRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (rovTimeDif == gmp.ROVInspectionRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.MARITIME_BEACONS_MAINTENANCE:
                    var maritimGasTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastMaritimeBeaconsMonth;
                    
                    if (maritimGasTimeDif > gmp.MaritimebeaconRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (maritimGasTimeDif == gmp.MaritimebeaconRequiredRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
                case PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK:
                    var localCheckTimeDif = OffshoreTimeManager.I.MonthsElapsed - LastLocalCheckMonth;
                    
                    if (localCheckTimeDif > gmp.LocalCheckRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.BAD;
                    } else if (localCheckTimeDif == gmp.LocalCheckRevisionInterval) {
                        result = PreventiveActionType.MaintenanceState.NEUTRAL;
                    } else {
                        result = PreventiveActionType.MaintenanceState.GOOD;
                    }
                    break;
            }
            return result;
        }  
        
         /// <summary>
         /// Rebuilds the platform from saved keys; ID must already be set. Removing the UI handler
         /// before adding it leaves one subscription however often Load runs. DisplayName and
         /// LastAccidentCandidateChecked are not saved, so they keep whatever values they already
         /// hold.
         /// </summary>
         public void Load() {
            
            PlatformDataChanged -= SeaSceneUIConfiguration.I.PlatformDataChanged;
            PlatformDataChanged += SeaSceneUIConfiguration.I.PlatformDataChanged;

            gmp = OffshoreSafetyManager.I.GameMechanicsParams;
            
            AllAccidents = new List<Accident>();
            ActionsImplemented = new List<PreventiveActionType>();
            ExtractionTypes = new List<ExtractionType>();
            
            var s = ES2.Load<string>("PlatformState_" + ID + "_Location");
            Location = Point.FromString(s);
            
            var type = ES2.Load<string>("PlatformState_" + ID + "_Type");
            // Enum.Parse throws if the stored text is not a member name, so renaming a member
            // breaks older saves; the same holds for State.
            Type = (TypeValue) Enum.Parse(typeof(TypeValue), type);

            HasLandingPlatform = ES2.Load<bool>("PlatformState_" + ID + "_HasLandingPlatform");
            
            TotalProduced = ES2.Load<int>("PlatformState_" + ID + "_TotalProduced");
            
            var state = ES2.Load<string>("PlatformState_" + ID + "_StateValue");
            State = (StateValue) Enum.Parse(typeof(StateValue), state);
            
            // Saved as two flags, so after Load the list always holds GAS before OIL, whatever its
            // order was in Setup.
            if (ES2.Load<bool>("PlatformState_" + ID + "_GAS")) {
                ExtractionTypes.Add(ExtractionType.GAS);
            }

            if (ES2.Load<bool>("PlatformState_" + ID + "_OIL")) {
                ExtractionTypes.Add(ExtractionType.OIL);
            }

            Personnel = ES2.Load<int>("PlatformState_" + ID + "_Personnel");
            Age = ES2.Load<int>("PlatformState_" + ID + "_Age");
            TotalContent = ES2.Load<int>("PlatformState_" + ID + "_TotalContent");
            // Each FinNum round-trips through its int value, matching the casts in Save.
            HydrocarbonProductionFactor = (TT.FinNum) ES2.Load<int>("PlatformState_" + ID + "_HydrocarbonProductionFactor"); 
            WaterColumnHeight = (TT.FinNum) ES2.Load<int>("PlatformState_" + ID + "_WaterColumnHeight");
            SeaLineHeight = (TT.FinNum) ES2.Load<int>("PlatformState_" + ID + "_SeaLineHeight");
            
            LastGeneralRevisionMonth = ES2.Load<int>("PlatformState_" + ID + "_LastGeneralRevisionMonth");
            LastSealineMaintenanceMonth = ES2.Load<int>("PlatformState_" + ID + "_LastSealineMaintenanceMonth");
            LastMaritimeBeaconsMonth = ES2.Load<int>("PlatformState_" + ID + "_LastMaritimeBeaconsMonth");
            LastROVInspectionMonth = ES2.Load<int>("PlatformState_" + ID + "_LastROVInspectionMonth");
            LastCorrosionPreventionMonth = ES2.Load<int>("PlatformState_" + ID + "_LastCorrosionPreventionMonth");
            LastSimulationMonth = ES2.Load<int>("PlatformState_" + ID + "_LastSimulationMonth");
            LastLocalCheckMonth = ES2.Load<int>("PlatformState_" + ID + "_LastLocalCheckMonth");
            
            
            EquipSafetyLevel = (TT.FinNum) ES2.Load<int>("PlatformState_" + ID + "_EquipSafetyLevel");

            // Save deletes this key when there is no accident, so a missing key means none.
            if (ES2.Exists("PlatformState_" + ID + "_CurrentAccident")) {
                var accidentS = ES2.Load<string>("PlatformState_" + ID + "_CurrentAccident");
                    Debug.Log("restoring accident " + accidentS);
                    CurrentAccident = Accident.FromString(accidentS, this);
                    // The saved history below holds it already.
                    AllAccidents.Remove(CurrentAccident);
            }

            if (ES2.Exists("PlatformState_" + ID + "_AllAccidents")) {
                foreach (var accidentS in ES2.LoadList<string>("PlatformState_" + ID + "_AllAccidents")) {
                    // FromString adds the accident to AllAccidents.
                    Accident.FromString(accidentS, this);
                }
            }
         }
         
         /// <summary>
         /// Writes every key that Load reads, using the same prefix; ActionsImplemented,
         /// DisplayName and the dock flags are not written.
         /// </summary>
         public void Save() {
             
             ES2.Save(Location.ToString(), "PlatformState_" + ID + "_Location");
             
             ES2.Save(Type.ToString(), "PlatformState_" + ID + "_Type");
             ES2.Save(HasLandingPlatform , "PlatformState_" + ID + "_HasLandingPlatform");
             
             ES2.Save(TotalProduced, "PlatformState_" + ID + "_TotalProduced");
             
             ES2.Save(State.ToString(), "PlatformState_" + ID + "_StateValue");

             ES2.Save(ExtractionTypes.Contains(ExtractionType.GAS), "PlatformState_" + ID + "_GAS");
             ES2.Save(ExtractionTypes.Contains(ExtractionType.OIL), "PlatformState_" + ID + "_OIL");
             
             ES2.Save(Personnel, "PlatformState_" + ID + "_Personnel");
             ES2.Save(Age, "PlatformState_" + ID + "_Age");
             ES2.Save(TotalContent, "PlatformState_" + ID + "_TotalContent");
             ES2.Save((int)HydrocarbonProductionFactor, "PlatformState_" + ID + "_HydrocarbonProductionFactor");
             ES2.Save((int)WaterColumnHeight, "PlatformState_" + ID + "_WaterColumnHeight");
             ES2.Save((int)SeaLineHeight, "PlatformState_" + ID + "_SeaLineHeight");
             ES2.Save((int)EquipSafetyLevel, "PlatformState_" + ID + "_EquipSafetyLevel");
             ES2.Save(LastGeneralRevisionMonth, "PlatformState_" + ID + "_LastGeneralRevisionMonth");
             ES2.Save(LastSealineMaintenanceMonth, "PlatformState_" + ID + "_LastSealineMaintenanceMonth");
             ES2.Save(LastMaritimeBeaconsMonth, "PlatformState_" + ID + "_LastMaritimeBeaconsMonth");
             ES2.Save(LastROVInspectionMonth, "PlatformState_" + ID + "_LastROVInspectionMonth");
             ES2.Save(LastCorrosionPreventionMonth, "PlatformState_" + ID + "_LastCorrosionPreventionMonth");
             ES2.Save(LastSimulationMonth, "PlatformState_" + ID + "_LastSimulationMonth");
             ES2.Save(LastLocalCheckMonth, "PlatformState_" + ID + "_LastLocalCheckMonth");
             
             // Removing the key when there is no accident stops Load from restoring an old one.
             if (CurrentAccident != null) {
                ES2.Save(CurrentAccident.Serialize(), "PlatformState_" + ID + "_CurrentAccident");
             } else {
                ES2.Delete("PlatformState_" + ID + "_CurrentAccident");
             }
             
             // The history is written as a list of Accident.Serialize strings, which Load turns
             // back into accidents through Accident.FromString.
             if (AllAccidents.Count > 0) {
                 var history = new List<string>();
                 foreach (Accident accident in AllAccidents) {
                     history.Add(accident.Serialize());
                 }
                 ES2.Save(history, "PlatformState_" + ID + "_AllAccidents");
             }
         }
    }
}
