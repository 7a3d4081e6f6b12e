/*
 * Simulates the weather as an integer sea force on OffshoreSafetyManager, moved by a trend that
 * lasts a random number of updates. While playing, Update calls EvolveWeather every
 * WeatherChangeInterval of game time. EvolveWeather picks a new trend when the current one runs
 * out, steps and clamps the force, maps it to a SeaState band and wave shader settings, and raises
 * WeatherChanged. Save and Restore persist the force and trend through ES2 keys.
 */
using DG.DeInspektor.Attributes;
using UnityEngine;

namespace OS
{
	public class WeatherManager : MonoBehaviour
	{
		public enum SeaStateConst	{ UP_TO_MODERATE = 0, UP_TO_STRONG_BREEZE = 1, GALE = 2, STORM = 3	}

		public enum WeatherStateEvolutionConst	{ WORSENING, IMPROVING, STABLE }
		public class Trend
		{
			public WeatherStateEvolutionConst WeatherStateEvolution;
			public int UpdatesRemaining;
		}

		public SeaStateConst SeaState;
		public Trend CurrentTrend;
		private float lastWeatherUpdated;
		/// <summary>
		/// Starts with an empty handler so it can be invoked when nothing has subscribed.
		/// </summary>
		public event System.Action WeatherChanged = () => {};

		public _2dxFX_Distortion Waves;
		public static WeatherManager I;

		void Awake()
		{
			I = this;
		}

		private OffshoreSafetyGameConfiguration cg;
		void Update()
		{ 
			if(!OffshoreSafetyManager.I.IsPlaying()) return;

			if(cg == null) cg = OffshoreSafetyManager.I.Configuration;

			if(ZENROZA.GameTimeManager.GameElapsedTime - lastWeatherUpdated > cg.WeatherChangeInterval)
			{
				lastWeatherUpdated = ZENROZA.GameTimeManager.GameElapsedTime;
				EvolveWeather();
			}
		}

		public void EvolveWeather()
		{
			// Syncs SeaState with the current force first, so the storm check below sees a force
			// that was changed elsewhere or restored.
			UpdateSeaState();

			if(CurrentTrend == null || CurrentTrend.UpdatesRemaining <= 0)
			{
				var cg = OffshoreSafetyManager.I.Configuration;
				if(CurrentTrend == null)
				{
					// The first trend also resets the force to 2, which is in the calm band.
					OffshoreSafetyManager.I.SeaForce = 2;
					// Random.Range with ints excludes the maximum, so 0 to 2 covers the three
					// trend values.
					CurrentTrend = new Trend()
					{
						UpdatesRemaining = Random.Range(cg.WeatherMinTurns, cg.WeatherMaxTurns),
						WeatherStateEvolution = (WeatherStateEvolutionConst)Random.Range(0, 3),
					};
				}
				else
				{
					// Once the force is in the storm band, the new trend is forced to improve.
					CurrentTrend = new Trend()
					{
						UpdatesRemaining = Random.Range(cg.WeatherMinTurns, cg.WeatherMaxTurns),
						WeatherStateEvolution = SeaState == SeaStateConst.STORM ? WeatherStateEvolutionConst.IMPROVING : (WeatherStateEvolutionConst)Random.Range(0, 3),
					};
				}
			}

			switch(CurrentTrend.WeatherStateEvolution)
			{
				case WeatherStateEvolutionConst.IMPROVING: --OffshoreSafetyManager.I.SeaForce; break;
				case WeatherStateEvolutionConst.WORSENING: ++OffshoreSafetyManager.I.SeaForce; break;
				case WeatherStateEvolutionConst.STABLE: break;
			}
			// A force of 8 that worsens becomes 9, which maps to STORM. Any further worsening is
			// held at 9.
			if(OffshoreSafetyManager.I.SeaForce < 0) 	OffshoreSafetyManager.I.SeaForce = 0;
			if(OffshoreSafetyManager.I.SeaForce > 9) 	OffshoreSafetyManager.I.SeaForce = 9;

			UpdateSeaState();
			CurrentTrend.UpdatesRemaining -= 1;

			WeatherChanged();
		}

		private void UpdateSeaState()
		{
			// Bands: 0–2 moderate, 3–5 strong breeze, 6–8 gale, 9 storm.
			if(OffshoreSafetyManager.I.SeaForce < 3) 		SeaState = SeaStateConst.UP_TO_MODERATE;
			else if(OffshoreSafetyManager.I.SeaForce < 6) 	SeaState = SeaStateConst.UP_TO_STRONG_BREEZE;
			else if(OffshoreSafetyManager.I.SeaForce < 9) 	SeaState = SeaStateConst.GALE;
			else 											SeaState = SeaStateConst.STORM; 

			switch(SeaState)
			{
				case SeaStateConst.UP_TO_MODERATE:
					Waves._OffsetX = 34f;
					Waves._OffsetY = 13f;
					Waves.AutoPlaySpeedX = 0.3f;
					break;
				case SeaStateConst.UP_TO_STRONG_BREEZE:
					Waves._OffsetX = 42f;
					Waves._OffsetY = 20f;
					Waves.AutoPlaySpeedX = 0.4f;
					break;
				case SeaStateConst.GALE:
					Waves._OffsetX = 50f;
					Waves._OffsetY = 25f;
					Waves.AutoPlaySpeedX = 0.5f;
					break;
				case SeaStateConst.STORM:
					Waves._OffsetX = 75f;
					Waves._OffsetY = 50f;
					Waves.AutoPlaySpeedX = 0.6f;
					break;
			}
		}

		public string WeatherLabel()
		{
			string label = "";
			switch(SeaState)
			{
				case SeaStateConst.UP_TO_MODERATE: 			label = I18n.T("W_CALM"); 	break;
				case SeaStateConst.UP_TO_STRONG_BREEZE: 	label = I18n.T("W_BREEZE"); break;
				case SeaStateConst.GALE: 					label = I18n.T("W_GALE"); 	break;
				case SeaStateConst.STORM: 					label = I18n.T("W_STORM"); 	break;
			}

			return label;
		}

		public void Restore()
		{
			OffshoreSafetyManager.I.SeaForce = ES2.Load<int>("WeatherManager_SeaForce");
			// Without a saved trend, the current one is left as it is, and a missing one is
			// created on the next evolve.
			if(ES2.Exists("WeatherManager_UpdatesRemaining"))
			{
				CurrentTrend = new Trend()
				{
					UpdatesRemaining = ES2.Load<int>("WeatherManager_UpdatesRemaining"),
				};
				var state = ES2.Load<string>("WeatherManager_WeatherStateEvolution");
				// The trend is stored as its enum name and parsed back from that string.
				CurrentTrend.WeatherStateEvolution = (WeatherStateEvolutionConst)System.Enum.Parse(typeof(WeatherStateEvolutionConst), state);
			}
		}

		public void Save()
		{
			ES2.Save(OffshoreSafetyManager.I.SeaForce,	"WeatherManager_SeaForce");
			if(CurrentTrend != null)
			{
				ES2.Save(CurrentTrend.UpdatesRemaining, 	"WeatherManager_UpdatesRemaining");
				ES2.Save(CurrentTrend.WeatherStateEvolution.ToString(), 	"WeatherManager_WeatherStateEvolution");
			}
		}

		[DeMethodButton] public void DoEvolve()
		{
			EvolveWeather();
		}
	}
}
