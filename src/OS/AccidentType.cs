/*
 * Builds and holds a fixed catalogue of offshore-platform accident kinds as shared static data.
 * Setup must run before anything else touches the class: it replaces the static list and then
 * creates one instance per enum value, and the constructor adds each new instance to that list.
 * Each instance records which extraction types it can hit, which preventive actions count against
 * it, whether bad weather and people are involved, a gravity value, whether production stops, and
 * a list of containment groups. GetAccidentType then finds an instance by its enum name with a
 * linear scan of the shared list.
 */
using System.Collections.Generic;
using static ZENROZA.TT;

namespace OS
{
	/// <summary>
	/// One accident kind plus the static registry of every kind. Instances are only built inside
	/// Setup, one per enum member, so each name maps to exactly one shared object that callers read
	/// but should not rebuild.
	/// </summary>
	public class AccidentType
	{
		/// <summary>
		/// Setup creates one AccidentType for each of these 19 members, in this same order. A
		/// member added here gets no instance until Setup also builds one, and GetAccidentType
		/// would return null for it.
		/// </summary>
		public enum AccidentTypeNameConst
		{
			MILD_INJURY,
			SERIOUS_INJURY,
			MINOR_MECHANICAL_FAILURE,
			SEVERE_MECHANICAL_FAILURE,
			MINOR_ELECTRICAL_FAILURE,
			SEVERE_ELECTRICAL_FAILURE,
			MINOR_STRUCTURAL_FAILURE,
			SEVERE_STRUCTURAL_FAILURE,
			HAZARDOUS_SUBSTANCES_RELEASED,
			SMALL_OIL_SPILL_FROM_PLATFORM,
			MAJOR_OIL_SPILL_FROM_PLATFORM,
			SMALL_OIL_SPILL_FROM_SEALINE,
			MAJOR_OIL_SPILL_FROM_SEALINE,
			GAS_LEAK,
			SMALL_FIRE,
			SERIOUS_FIRE_NO_INJURED,
			SERIOUS_FIRE_AND_INJURED,
			POSSIBLE_COLLISION,
			ACTUAL_COLLISION_WITH_INJURED
		}

		/// <summary>
		/// Lookup key compared by GetAccidentType. It is set in the constructor, before the object
		/// initializer in Setup fills the other fields.
		/// </summary>
		public AccidentTypeNameConst Name;

        /// <summary>
        /// In Setup this is GAS and OIL for fourteen kinds, OIL only for the four oil-spill kinds,
        /// and GAS only for GAS_LEAK.
        /// </summary>
        public List<PlatformState.ExtractionType> PossibleForPlatformTypes;
        
        /// <summary>
        /// A HashSet, so the order of entries in Setup does not matter and a repeated action would
        /// be stored only once.
        /// </summary>
        public HashSet<PreventiveActionType.PreventiveActionTypeNameConst> PreventedBy;
        /// <summary>
        /// True for twelve of the nineteen kinds built in Setup and false for the other seven.
        /// </summary>
        public bool FacilitatedByBadWeather;
        /// <summary>
        /// True for seven kinds in Setup: both injuries, gas leak, all three fires and the actual
        /// collision.
        /// </summary>
        public bool InvolvesHumans;

        /// <summary>
        /// Setup uses only FinNum.One, Two and Three here: five kinds get One, nine get Two and
        /// five get Three.
        /// </summary>
        public FinNum Gravity;

        /// <summary>
        /// Laid out as a conjunction of ContainmentAtom groups, each naming alternative actions.
        /// For MAJOR_OIL_SPILL_FROM_PLATFORM the three groups read as TEMPORARY_PRODUCTION_STOP and
        /// CAPPING_RECOVERY_DEVICES and either EXTERNAL_INTERVENTION_TEAM or PLATFORM_CLOSEDOWN.
        /// </summary>
        public List<ContainmentAtom> ContainmentCriteriaInAnd;

		/// <summary>
		/// Null until Setup assigns it. Because the constructor adds to it, creating an
		/// AccidentType before Setup throws a NullReferenceException. Calling Setup again swaps in
		/// a new list, and instances from the earlier run can no longer be found by
		/// GetAccidentType.
		/// </summary>
		public static List<AccidentType> AllAccidentTypes;
		/// <summary>
		/// Registration happens here, not in Setup. With object-initializer syntax, the constructor
		/// body runs first, so each instance is already in the list while its remaining fields are
		/// still default.
		/// </summary>
		public AccidentType(AccidentTypeNameConst name) {
			Name = name;
			AllAccidentTypes.Add(this);
		}

		/// <summary>
		/// Builds the whole catalogue, once per call. Each block below creates an instance and sets
		/// every field through an object initializer. The local variables only hold the result,
		/// because the constructor has already stored each instance in AllAccidentTypes.
		/// </summary>
		public static void Setup()
		{
            // Resetting first is what lets the constructors below add to a fresh list, so a second
            // call does not produce duplicate entries.
            AllAccidentTypes = new List<AccidentType>();


            // The only kind whose single containment group accepts three alternatives, so any one
            // of the two team actions or HELICOPTER_RESCUE is enough.
            AccidentType a1;
			// Mild injury
			a1 = new AccidentType (AccidentTypeNameConst.MILD_INJURY){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = true,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT
				},
                // -AND-
                ContainmentCriteriaInAnd = new List<ContainmentAtom>
                {
                    new ContainmentAtom
                    {
	                    ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
	                    {
	                        ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
	                        ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
	                        ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE,
	                    }
                    }
                }
            };


			// Same gravity as MILD_INJURY but marked as favoured by bad weather. It adds two
			// preventive actions, and its single group drops LOCAL_INTERVENTION_TEAMS, leaving
			// external team or helicopter.
			AccidentType a2;
			// Serious injury C2
			a2 = new AccidentType (AccidentTypeNameConst.SERIOUS_INJURY){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = true,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT	,
					PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING		,
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE				,
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
							ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE,
						}
					}
				},
			};


			// A single group with a single option, so LOCAL_INTERVENTION_TEAMS is the only action
			// listed that meets it.
			AccidentType a3;
			// Minor mechanical failure C1
			a3 = new AccidentType (AccidentTypeNameConst.MINOR_MECHANICAL_FAILURE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.One,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE				,
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
						}
					}
				},
			};
			     

			// Gravity Two with three preventive actions, but containment narrows to
			// EXTERNAL_INTERVENTION_TEAM alone. A local team is not listed here.
			AccidentType a4;
			// Severe mechanical failure C2
			a4 = new AccidentType (AccidentTypeNameConst.SEVERE_MECHANICAL_FAILURE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE,
                    PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK,
                    PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING,
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				},
			};
			     

			// Same preventive set as the minor mechanical failure, but its one group accepts
			// either the local or the external team.
			AccidentType a5;
			// Minor electrical failure C1
			a5 = new AccidentType (AccidentTypeNameConst.MINOR_ELECTRICAL_FAILURE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.One,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				},
			};


			// Matches SEVERE_MECHANICAL_FAILURE in gravity, preventive set and containment. It
			// differs only in FacilitatedByBadWeather being false. The preventive entries appear
			// in a different order, which the HashSet ignores.
			AccidentType a6;
			// Severe electrical failure C2
			a6 = new AccidentType (AccidentTypeNameConst.SEVERE_ELECTRICAL_FAILURE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE,
                    PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING,
                    PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK,
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
                            ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				},
			};


			// The only gravity-One kind prevented solely by CORROSION_PREVENTION. Its single group
			// takes either team.
			AccidentType a7;
			// Minor structural failure C1
			a7 = new AccidentType (AccidentTypeNameConst.MINOR_STRUCTURAL_FAILURE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.One,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				},
			};


			// One of three kinds with ProductionImpossible true, and the first in Setup with two
			// containment groups. EVACUATION and EXTERNAL_INTERVENTION_TEAM are each required,
			// since each sits alone in its own group.
			AccidentType a8;
			// Severe structural failure
			a8 = new AccidentType (AccidentTypeNameConst.SEVERE_STRUCTURAL_FAILURE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Three,
				ProductionImpossible = true,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION,
					PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING,
                    PreventiveActionType.PreventiveActionTypeNameConst.ROV_INSPECTION,
                    PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK,
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				}
			};
			     

			// Gravity Three, yet it keeps production possible and needs only one group met by
			// either team. That is lighter containment than the other gravity-Three kinds.
			AccidentType a9;
			// Hazardous substances released C3
			a9 = new AccidentType (AccidentTypeNameConst.HAZARDOUS_SUBSTANCES_RELEASED){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.Three,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION,
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE,
                    PreventiveActionType.PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK,
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				},
			};
			        

			// The first OIL-only kind. Its two groups mean a team alone is not enough. For
			// example, LOCAL_INTERVENTION_TEAMS leaves the TEMPORARY_PRODUCTION_STOP group unmet.
			AccidentType a10;
			// Small oil spill from platform C1
			a10 = new AccidentType (AccidentTypeNameConst.SMALL_OIL_SPILL_FROM_PLATFORM){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.One,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION,
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE
				},
                // -AND-
                ContainmentCriteriaInAnd = new List<ContainmentAtom>
                {
                    new ContainmentAtom
                    {
	                    // A group with one entry makes that action mandatory for this kind.
	                    ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
	                    {
		                ContainmentActionType.ContainmentActionTypeNameConst.TEMPORARY_PRODUCTION_STOP
	                    }
                    },
                    new ContainmentAtom
                    {
	                    ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
	                    {
	                        ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
	                        ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
	                    }
                    },
                }
            };
			        

			// Three groups. Production stop and capping devices are both fixed requirements, while
			// the last group can be met by an external team or by PLATFORM_CLOSEDOWN.
			AccidentType a11;
			// Major oil spill from platform C2
			a11 = new AccidentType (AccidentTypeNameConst.MAJOR_OIL_SPILL_FROM_PLATFORM){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.CORROSION_PREVENTION,
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE,
                    PreventiveActionType.PreventiveActionTypeNameConst.ROV_INSPECTION,
                    PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.TEMPORARY_PRODUCTION_STOP
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.CAPPING_RECOVERY_DEVICES
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
                            ContainmentActionType.ContainmentActionTypeNameConst.PLATFORM_CLOSEDOWN,
						}
					}
				},
			};
			       

			// OIL only with gravity Two. It is prevented only by SEALINE_MAINTENANCE and has one
			// group whose sole option is SEALINE_REPAIR.
			AccidentType a12;
			// Small oil spill from sealine
			a12 = new AccidentType (AccidentTypeNameConst.SMALL_OIL_SPILL_FROM_SEALINE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.SEALINE_MAINTENANCE
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.SEALINE_REPAIR
						}
					},
				}
			};
			       

			// Needs three separate actions, one per single-option group: capping devices, an
			// external team and sealine repair. Unlike the platform spill, no production stop is
			// listed.
			AccidentType a13;
			// Major oil spill from sealine C2
			a13 = new AccidentType (AccidentTypeNameConst.MAJOR_OIL_SPILL_FROM_SEALINE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.SEALINE_MAINTENANCE,
					PreventiveActionType.PreventiveActionTypeNameConst.ROV_INSPECTION,
					PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.CAPPING_RECOVERY_DEVICES
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.SEALINE_REPAIR
						}
					},
				},
			};
			        

			// The only GAS-only kind in the catalogue. Gravity Three with two mandatory groups,
			// evacuation and an external team, while prevention rests on GENERAL_MAINTENANCE
			// alone.
			AccidentType a14;
			// Gas leak C3
			a14 = new AccidentType (AccidentTypeNameConst.GAS_LEAK){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS},
				InvolvesHumans = true,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Three,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM
						}
					}
				},
			};
			         

			// Involves humans and is favoured by bad weather, yet containment is one group met by
			// either team.
			AccidentType a15;
			// Small fire
			a15 = new AccidentType (AccidentTypeNameConst.SMALL_FIRE){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = true,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				}
			};
			        

			// InvolvesHumans is true here too, and ProductionImpossible is true. Its first group
			// accepts EVACUATION or HELICOPTER_RESCUE, and the second requires an external team.
			AccidentType a16;
			// Serious fire – no injured C2
			a16 = new AccidentType (AccidentTypeNameConst.SERIOUS_FIRE_NO_INJURED){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = true,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Two,
				ProductionImpossible = true,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE,
					PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						// Either of these two actions meets this group, unlike
						// SERIOUS_FIRE_AND_INJURED, where they sit in separate groups and are both
						// required.
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION,
							ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE,
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				}
			};
			        

			// Splits helicopter rescue and evacuation into separate groups, so both are required
			// together with an external team. That makes three mandatory actions.
			AccidentType a17;
			// Serious fire and injured C3
			a17 = new AccidentType (AccidentTypeNameConst.SERIOUS_FIRE_AND_INJURED){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = true,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Three,
				ProductionImpossible = true,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.GENERAL_MAINTENANCE,
					PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE,
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION,
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM,
						}
					}
				}
			};
            

			// Gravity One, prevented only by MARITIME_BEACONS_MAINTENANCE, and contained only by
			// LOCAL_INTERVENTION_TEAMS.
			AccidentType a18;
			// Possible collison (from other vessel) C1
			a18 = new AccidentType (AccidentTypeNameConst.POSSIBLE_COLLISION){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = false,
				FacilitatedByBadWeather = false,
				Gravity = FinNum.One,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.MARITIME_BEACONS_MAINTENANCE
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS,
						}
					}
				}
			};
			

			// Same three mandatory groups as SERIOUS_FIRE_AND_INJURED, but ProductionImpossible
			// stays false here.
			AccidentType a19;
			// Actual collision with injured C3
			a19 = new AccidentType (AccidentTypeNameConst.ACTUAL_COLLISION_WITH_INJURED){ 
                PossibleForPlatformTypes = new List<PlatformState.ExtractionType>{PlatformState.ExtractionType.GAS, PlatformState.ExtractionType.OIL},
				InvolvesHumans = true,
				FacilitatedByBadWeather = true,
				Gravity = FinNum.Three,
				ProductionImpossible = false,
				PreventedBy = new HashSet<PreventiveActionType.PreventiveActionTypeNameConst>
				{
					PreventiveActionType.PreventiveActionTypeNameConst.MARITIME_BEACONS_MAINTENANCE,
					PreventiveActionType.PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING
				},
				// -AND-
				ContainmentCriteriaInAnd = new List<ContainmentAtom>
				{
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.HELICOPTER_RESCUE
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EVACUATION,
						}
					},
					new ContainmentAtom
					{
						ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>
						{
							ContainmentActionType.ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM
						}
					}
				}
			};
			         
		}


		/// <summary>
		/// Walks AllAccidentTypes in insertion order and returns the first instance whose Name
		/// matches. With 19 entries the scan is short. Calling it before Setup makes the foreach
		/// throw, because the list is still null.
		/// </summary>
		public static AccidentType GetAccidentType(AccidentTypeNameConst accidentTypeName)
		{
			foreach (AccidentType ac in AllAccidentTypes) {
				if (ac.Name == accidentTypeName) {
					return ac;
				}
			}

			// Reached only when no registered instance carries that name. That can happen for an
			// enum value cast from an integer with no matching member. Callers must handle null.
			return null; // Not found.
		}

		/// <summary>
		/// One alternative group within ContainmentCriteriaInAnd. It holds the actions that, per
		/// the OR naming, can each stand in for the others.
		/// </summary>
		public class ContainmentAtom
		{
			/// <summary>
			/// Starts as an empty list, so an atom built without an initializer has a non-null
			/// list. Every atom in Setup replaces it with a list of one to three actions.
			/// </summary>
			public List<ContainmentActionType.ContainmentActionTypeNameConst> ContainmentSatisfiedByOR = new List<ContainmentActionType.ContainmentActionTypeNameConst>();
		}


		/// <summary>
		/// Set in each Setup block even though it is declared here. It is true for exactly three
		/// kinds: SEVERE_STRUCTURAL_FAILURE, SERIOUS_FIRE_NO_INJURED and SERIOUS_FIRE_AND_INJURED.
		/// </summary>
		public bool ProductionImpossible;		// True if production is shut down for this type of accident.
	}
}
