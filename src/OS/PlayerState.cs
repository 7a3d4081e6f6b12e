/*
 * Holds the player's production level, reputation, budget and overall safety level. Save and Load
 * move these to and from ES2 under fixed keys that match one to one. Reputation is a property that
 * plays an up or down sound on every change.
 */
using System;
using UnityEngine;
using DG.DeAudio;

namespace OS
{
    [Serializable]
    public class PlayerState
    {
        public int ProductionLevel;

        private float reputation;
        /// <summary>
        /// Each change, including a += from game code, goes through this setter and plays the
        /// matching sound.
        /// </summary>
        public float Reputation
        {
            set
            {
                // Setting the current value plays nothing. For example, going from 40 to 35 plays
                // the down clip, and going from 35 to 40 plays the up clip; the field is stored
                // after the sound is chosen.
                if (value != reputation)
                {
                    if (reputation > value)
                    {
                        DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ReputationDownClip);
                    }
                    else
                    {
                        DeAudioManager.Play(OffshoreSafetyManager.I.Audios.ReputationUpClip);
                    }
                    reputation = value;
                }
            }
            get
            {
                return reputation;
            }
        }
        public float Budget;

        public int OverallSafetyLevel;

        public void Save()
        {
            ES2.Save(ProductionLevel, "ProductionLevel");
            ES2.Save(Reputation, "Reputation");
            ES2.Save(Budget, "Budget");
            ES2.Save(OverallSafetyLevel, "OverallSafetyLevel");
        }

        /// <summary>
        /// Reputation is assigned through its setter, so loading a value different from the current
        /// one also plays a reputation sound.
        /// </summary>
        public void Load()
        {
            ProductionLevel = ES2.Load<int>("ProductionLevel");
            Reputation = ES2.Load<float>("Reputation");
            Budget = ES2.Load<float>("Budget");
            OverallSafetyLevel = ES2.Load<int>("OverallSafetyLevel");
        }
    }

}
