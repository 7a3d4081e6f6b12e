/*
 * Holds shared UI tuning as a ScriptableObject asset: a desktop scale factor, fade and
 * text-writing timings, and a named colour palette, all in public fields that other components
 * read.
 */
using UnityEngine;
using DG.DeInspektor.Attributes;

namespace OS
{
	public class GlobalUISettings : ScriptableObject
	{
		/// <summary>
		/// EasyResizer scales its roots and sprites by this on wide screens and grows the camera
		/// size by one minus it.
		/// </summary>
		[DeHeader("Desktop / Mobile", "000000FF", "C8931DFF", FontStyle.Bold, 11)] 
		public float DesktopReduceBy;

		[DeHeader("Fades", "000000FF", "C8931DFF", FontStyle.Bold, 11)] 
		public float FadeFast;
		public float FadeMedium;
		public float FadeButton;
		public float FadeSlow;

		[DeHeader("Text", "000000FF", "C8931DFF", FontStyle.Bold, 11)] 
		public float TextCharWriteSpeedFast;
		public float TextCharWriteSpeedSlow;
		public float TextCharInducedPause;


		[DeHeader("Palette colors", "000000FF", "C8931DFF", FontStyle.Bold, 11)] 
		public Color Dark;
		public Color Yellowish;
		public Color Brownish;
		public Color Blueish, PaleBlueish;
		public Color Reddish, PaleReddish;
		public Color Greenish, PaleGreenish;
		public Color Napoli;
		public Color Firebrick;
		public Color Teal;
	}
}
