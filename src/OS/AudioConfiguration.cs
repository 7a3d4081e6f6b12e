using DG.DeAudio;
using UnityEngine;

namespace OS
{
    /// <summary>
    /// The game's sounds and music.
    /// </summary>
    public class AudioConfiguration : ScriptableObject
    {
        public DeAudioClipData Sea;
        public DeAudioClipData SeaMusic;
        public DeAudioClipData ClickClip;
        public DeAudioClipData CloseClip;
        public DeAudioClipData ExpandClip;
        public DeAudioClipData ActionInfoClip;
        public DeAudioClipData PlatformPanelClip;
        public DeAudioClipData MainActionClip;
        public DeAudioClipData ReputationUpClip;
        public DeAudioClipData ReputationDownClip;
        public DeAudioClipData AccidentSolved;
        public DeAudioClipData ShipSound;
        public DeAudioClipData HelicopterSound;
        public DeAudioClipData Alarm;
    }
}
