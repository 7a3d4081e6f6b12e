/*
 * Spawns ships and helicopters into the sea scene while the game is playing, and removes them when
 * their trips end. Update caches the configuration and, on its first playing frame, counts the
 * helicopter capacity. After that it adds at most one ship and one helicopter per frame, each only
 * when below its cap and after its interval has passed. The mission-completed methods free the
 * platform's dock flag, drop the commander from its list and destroy it.
 */
using DG.DeInspektor.Attributes;
using UnityEngine;
using System.Collections.Generic;
using ZENROZA;

namespace OS
{
	public class ShipAndAircraftManager : MonoBehaviour
	{
		public Sprite LeftShip;
		public Sprite RightShip;

		public Transform RightAircraft;
		public Transform LeftAircraft;

		private float lastActivatedShipOn;
		private float lastActivatedHeliOn;

		private int maxNumberOfHelicopters;

		public List<ShipCommander> ActiveShips;
		public List<AircraftCommander> ActiveHelicopters;

		public static ShipAndAircraftManager I;
		void Awake()
		{
			I = this;
		}

		void Start()
		{
			ActiveShips = new List<ShipCommander>();
			ActiveHelicopters = new List<AircraftCommander>();
			maxNumberOfHelicopters = -1;
		}

		private OffshoreSafetyGameConfiguration cg;
		void Update()
		{ 
			if(!OffshoreSafetyManager.I.IsPlaying()) return;
			  
			if(cg == null) cg = OffshoreSafetyManager.I.Configuration;

			// The -1 set in Start marks the count as not yet computed. Each platform with a
			// landing pad that is neither unbuilt nor abandoned allows one helicopter.
			if(maxNumberOfHelicopters < 0)
			{
				maxNumberOfHelicopters = 0;
				foreach(var state in OffshoreSafetyManager.I.Platforms)
				{
					if(state.HasLandingPlatform && state.State != PlatformState.StateValue.NOT_YET_BUILT && state.State != PlatformState.StateValue.ABANDONED)
					{
						maxNumberOfHelicopters += 1;
					}
				}
			}

			// With an interval of 30 and the last spawn at 100, the next ship comes once elapsed
			// time passes 130.
			if(ActiveShips.Count < cg.MaxNumberOfActiveShips && (GameTimeManager.GameElapsedTime - cg.ShipActivationFrequencyInterval) > lastActivatedShipOn)
			{
				lastActivatedShipOn = GameTimeManager.GameElapsedTime;

				var ship = Instantiate(cg.ShipPrefab, SeaWorldElements.I.ElementsRoot);
				ActiveShips.Add(ship);
				ship.DoTrip();
			}

			if(ActiveHelicopters.Count < maxNumberOfHelicopters && (GameTimeManager.GameElapsedTime - cg.HelicopterActivationFrequencyInterval) > lastActivatedHeliOn)
			{
				lastActivatedHeliOn = GameTimeManager.GameElapsedTime;

				var heli = Instantiate(cg.HelicopterPrefab, SeaWorldElements.I.ElementsRoot);
				ActiveHelicopters.Add(heli);
				heli.DoTrip();
			}
		} 

		public void ShipMissionCompleted(PlatformState pstate, ShipCommander shipCommander)
		{
			pstate.ShipDockEngaged = false;
			ActiveShips.Remove(shipCommander);
			Destroy(shipCommander.gameObject);
		}


		public void AircraftMissionCompleted(PlatformState pstate, AircraftCommander airCommander)
		{
			pstate.HeliDockEngaged = false;
			ActiveHelicopters.Remove(airCommander);
			Destroy(airCommander.gameObject);
		}
    }
}
