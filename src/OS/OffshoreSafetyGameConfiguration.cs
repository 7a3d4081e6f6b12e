/*
 * Holds the game's tuning values as a Unity ScriptableObject asset, edited in the inspector and
 * read at run time through OffshoreSafetyManager.I.Configuration. It groups world generation
 * counts, camera sizes, a colour palette, platform sprites, helicopter and ship prefabs and
 * timings, weather timing, and the icons and colours for platform data. It holds only data, and
 * the Header attributes affect only the inspector layout.
 */
using UnityEngine;

namespace OS {

    public class OffshoreSafetyGameConfiguration : ScriptableObject {

        [Header("World Generation")]
        public int MaxNumberOfActiveShips;
        public int NumberOfLargePlatforms;
        public int NumberOfMediumPlatforms;
        public int NumberOfSmallPlatforms;
        public int NumberOfSmallIslands;
        public int NumberOfMediumIslands;
        /// <summary>
        /// PlatformState.Setup compares the number of platforms created so far with this count, and
        /// a large platform made while that number is lower does not get the guaranteed landing
        /// platform.
        /// </summary>
        public int NumberOfHiddenPlatforms;
        
        [Header("Feel")]
        public float MaxCameraSize;
        public float DefaultCameraSize;

        [Header("Palette")] 
        public Color Red;
        public Color Green;
        public Color Cyan;
        public Color Yellow;
        public Color DarkBlue;
        /// <summary>
        /// PlatformState.GetStateColor shows a BAD maintenance state with this colour, NEUTRAL with
        /// the warning colour and GOOD with DefaultButtonBackground.
        /// </summary>
        public Color DefaultButtonAlertBackground;
        public Color DefaultButtonWarningBackground;
        public Color DefaultButtonBackground;

        [Header("Configuration")] 
        public Sprite LargePlatform;
        public Sprite LargePlatformLights;
        
        public Sprite MediumPlatform;
        public Sprite MediumPlatformLights;
        
        public Sprite SmallPlatform;
        public Sprite SmallPlatformLights;

        public AircraftCommander HelicopterPrefab;
        public float HelicopterActivationFrequencyInterval;
        public float HeliCellSpeed;
        public float HeliServingTime;
        
        public ShipCommander ShipPrefab;
        public float ShipActivationFrequencyInterval;
        public float ShipCellSpeed;
        public float ShipServingTime;

        public float WeatherChangeInterval;
        public int WeatherMinTurns;
        public int WeatherMaxTurns;

        [Header("Platform data")]
        public Color SafetyAlertColor;
        public Color SafetySafeColor;
        public Color SafetyNeutralColor;
        
        public Sprite TriangleBackground;
        public Sprite SquareBackground;
        public Sprite CircleBackground;
        
        public Sprite InTransformation;
        public Sprite Suspended;
        public Sprite Shutdown;
        public Sprite Unsafe;
        
        public Sprite Oil;
        public Sprite Gas;
        public Sprite OilAndGas;
    }
}
