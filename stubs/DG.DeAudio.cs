// Stand-in for Demigiant's DeAudio (DG.DeAudio), DeInspektor attributes (DG.DeInspektor.Attributes)
// and Delogger (DG.Debugging). Audio is silent: Play only hands back a source.
using System;
using UnityEngine;

namespace DG.DeAudio
{
    [Serializable]
    public class DeAudioClipData
    {
        public AudioClip clip;
    }

    public class DeAudioSource { }

    public static class DeAudioManager
    {
        public static float globalVolume = 1f;

        /// <summary>
        /// Ignores clip, volume, pitch and loop and returns a new source each call; DeAudio plays
        /// the clip with them.
        /// </summary>
        public static DeAudioSource Play(DeAudioClipData clipData, float? volume = null, float? pitch = null, bool? loop = null) => new DeAudioSource();
    }
}

namespace DG.DeInspektor.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class DeHeaderAttribute : Attribute
    {
        public DeHeaderAttribute(string header, string textColor, string bgColor, FontStyle fontStyle, int fontSize) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DeEmptyAlertAttribute : Attribute
    {
        public DeEmptyAlertAttribute(bool alertIfEmpty) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DeMethodButtonAttribute : Attribute { }
}

namespace DG.Debugging
{
    public static class Delogger
    {
        public static void Log(object message) => Debug.Log(message);
    }
}
