/*
 * Defines the preventive action types with their costs and optimal counts, registered in a static
 * dictionary keyed by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreventiveActionType
{
	public enum PreventiveActionTypeNameConst
	{
		NONE,
		EMERGENCY_RESPONSE_TRAINING,
		PERSONAL_PROTECTIVE_EQUIPMENT,
		ROV_INSPECTION,
		CORROSION_PREVENTION,
		LOCAL_PLATFORM_CHECK,
		GENERAL_MAINTENANCE, 
		SEALINE_MAINTENANCE,
		MARITIME_BEACONS_MAINTENANCE
	}
	
	public PreventiveActionTypeNameConst Name;
	public int Cost;
	/// <summary>
	/// Every type Setup gives no value keeps int.MaxValue; Setup sets 3 for the two training and
	/// equipment types and 1 for LOCAL_PLATFORM_CHECK.
	/// </summary>
	public int OptimalNumber = int.MaxValue;
	public static Dictionary<PreventiveActionTypeNameConst, PreventiveActionType> AllPreventiveActionTypes;
	
	public enum MaintenanceState
	{
		GOOD, NEUTRAL, BAD
	}

	private PreventiveActionType(PreventiveActionTypeNameConst name)
	{
		Name = name;
		// Each instance registers itself, so the dictionary must exist before any constructor
		// runs, as Setup ensures.
		AllPreventiveActionTypes[Name] = this; 
	}

	public static void Setup()
	{
		// Replaces any earlier dictionary; NONE gets no entry.
		AllPreventiveActionTypes = new Dictionary<PreventiveActionTypeNameConst, PreventiveActionType>();
		var aa = new PreventiveActionType(PreventiveActionTypeNameConst.EMERGENCY_RESPONSE_TRAINING);
		aa.Cost = 5;
		aa.OptimalNumber = 3;

		var bb = new PreventiveActionType(PreventiveActionTypeNameConst.PERSONAL_PROTECTIVE_EQUIPMENT);
		bb.Cost = 5;
		bb.OptimalNumber = 3;

		var cc = new PreventiveActionType(PreventiveActionTypeNameConst.ROV_INSPECTION);
		cc.Cost = 6;

		var dd = new PreventiveActionType(PreventiveActionTypeNameConst.CORROSION_PREVENTION);
		dd.Cost = 25;
		
		var ee = new PreventiveActionType(PreventiveActionTypeNameConst.LOCAL_PLATFORM_CHECK);
		ee.Cost = 18;
		ee.OptimalNumber = 1;

		var ff = new PreventiveActionType(PreventiveActionTypeNameConst.GENERAL_MAINTENANCE);
		ff.Cost = 30;
		
		var gg = new PreventiveActionType(PreventiveActionTypeNameConst.SEALINE_MAINTENANCE);
		gg.Cost = 40;
		
		var hh = new PreventiveActionType(PreventiveActionTypeNameConst.MARITIME_BEACONS_MAINTENANCE);
		hh.Cost = 20;
	}

}
