using System.Collections.Generic;

namespace ZENROZA
{
    /// <summary>
    /// A character's attitude built from positive and negative episodes. Each new episode first
    /// decays the older ones, so recent episodes weigh more. The state is the label of the highest
    /// boundary not above the share of positivity.
    /// </summary>
    public class CharacterTrait<T>
    {
        public class Boundary<L>
        {
            public L Label;
            public float BoundaryValue;
        }

        public class CharacterEpisode
        {
            public float DecayedImpact;
            public float Impact;
            public string Log;
            public bool Positive;
        }

        public float OldEpisodesDecay;
        public List<Boundary<T>> Boundaries;
        public List<CharacterEpisode> AllEpisodes;

        /// <summary>
        /// Labels are keyed by their lower bound on the positivity share (0 to 1).
        /// </summary>
        public CharacterTrait(Dictionary<float, T> labels, float oldEpisodesDecay)
        {
            OldEpisodesDecay = oldEpisodesDecay;
            Boundaries = new List<Boundary<T>>();
            foreach (var label in labels)
            {
                Boundaries.Add(new Boundary<T> { Label = label.Value, BoundaryValue = label.Key });
            }
            AllEpisodes = new List<CharacterEpisode>();
        }

        public void PositiveEpisode(float impact, string log = null)
        {
            AddEpisode(impact, log, true);
        }

        public void NegativeEpisode(float impact)
        {
            AddEpisode(impact, null, false);
        }

        void AddEpisode(float impact, string log, bool positive)
        {
            foreach (var episode in AllEpisodes)
            {
                episode.DecayedImpact *= OldEpisodesDecay;
            }
            AllEpisodes.Add(new CharacterEpisode { DecayedImpact = impact, Impact = impact, Log = log, Positive = positive });
        }

        public float HowMuchPositivityInPerc()
        {
            return Share(true);
        }

        public float HowMuchNegativityInPerc()
        {
            return Share(false);
        }

        float Share(bool positive)
        {
            float total = 0, part = 0;
            foreach (var episode in AllEpisodes)
            {
                total += episode.DecayedImpact;
                if (episode.Positive == positive) part += episode.DecayedImpact;
            }
            return total > 0 ? part / total : 0;
        }

        public T State()
        {
            float positivity = HowMuchPositivityInPerc();
            Boundary<T> found = null;
            foreach (var boundary in Boundaries)
            {
                if (boundary.BoundaryValue <= positivity && (found == null || boundary.BoundaryValue > found.BoundaryValue))
                {
                    found = boundary;
                }
            }
            return found == null ? default(T) : found.Label;
        }

        /// <summary>
        /// Writes the keys that OffshoreSafetyManager.LoadMinistry reads back, each entry's fields
        /// joined by "___".
        /// </summary>
        public void Save(string prefix)
        {
            ES2.Save<float>(OldEpisodesDecay, prefix + "_" + "oldEpisodesDecay");
            var boundaries = new List<string>();
            foreach (var boundary in Boundaries)
            {
                boundaries.Add(boundary.Label + "___" + boundary.BoundaryValue);
            }
            ES2.Save<string>(boundaries, prefix + "_" + "boundary");
            var episodes = new List<string>();
            foreach (var episode in AllEpisodes)
            {
                episodes.Add(episode.DecayedImpact + "___" + episode.Impact + "___" + episode.Log + "___" + episode.Positive);
            }
            ES2.Save<string>(episodes, prefix + "_" + "allEpisodes");
        }
    }
}
