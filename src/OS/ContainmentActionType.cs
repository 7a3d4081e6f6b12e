/*
 * Keeps one shared record per containment action, holding its cost, in a static dictionary keyed
 * by the action's enum name. Setup must run before any lookup: it replaces the dictionary, then
 * each private constructor call registers its instance there before its cost is set.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using ZENROZA;

namespace OS
{
    public class ContainmentActionType
    {

        public ContainmentActionTypeNameConst Name;
        public int Cost;

        public static Dictionary<ContainmentActionTypeNameConst, ContainmentActionType> AllContainmentActionTypes;

        public enum ContainmentActionTypeNameConst
        {
            /// <summary>
            /// Setup registers no entry for NONE, so indexing the dictionary with it throws
            /// KeyNotFoundException.
            /// </summary>
            NONE,
            LOCAL_INTERVENTION_TEAMS,
            EXTERNAL_INTERVENTION_TEAM,
            EVACUATION,
            HELICOPTER_RESCUE,
            PLATFORM_CLOSEDOWN,
            CAPPING_RECOVERY_DEVICES,
            TEMPORARY_PRODUCTION_STOP,
            SEALINE_REPAIR
        }

        /// <summary>
        /// The instance stores itself in the dictionary, so AllContainmentActionTypes must already
        /// exist; a repeated name replaces the earlier entry.
        /// </summary>
        private ContainmentActionType(ContainmentActionTypeNameConst name)
        {
            Name = name; 
            AllContainmentActionTypes[Name] = this;
        }

        public static void Setup()
        {
            AllContainmentActionTypes = new Dictionary<ContainmentActionTypeNameConst, ContainmentActionType>();


            // The cost is set after registration, but the dictionary holds this same object, so
            // the stored entry gets the cost.
            new ContainmentActionType(ContainmentActionTypeNameConst.LOCAL_INTERVENTION_TEAMS).Cost = 5;
            new ContainmentActionType(ContainmentActionTypeNameConst.EXTERNAL_INTERVENTION_TEAM).Cost = 40;
            new ContainmentActionType(ContainmentActionTypeNameConst.EVACUATION).Cost = 50;
            new ContainmentActionType(ContainmentActionTypeNameConst.HELICOPTER_RESCUE).Cost = 5;
            new ContainmentActionType(ContainmentActionTypeNameConst.PLATFORM_CLOSEDOWN).Cost = 5;
            new ContainmentActionType(ContainmentActionTypeNameConst.TEMPORARY_PRODUCTION_STOP).Cost = 0;
            new ContainmentActionType(ContainmentActionTypeNameConst.CAPPING_RECOVERY_DEVICES).Cost = 50;
            new ContainmentActionType(ContainmentActionTypeNameConst.SEALINE_REPAIR).Cost = 100;


        }
    }
}
