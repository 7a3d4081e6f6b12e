/*
 * Keeps one static game clock: Update adds Time.deltaTime to GameElapsedTime only between
 * StartCounting or ResumeCounting and PauseCounting, and calls the subclass's OnUpdate each frame
 * regardless.
 */
using UnityEngine;

namespace ZENROZA
{
    /// <summary>
    /// Counts the game's own elapsed time, which stops while play is paused.
    /// </summary>
    public abstract class GameTimeManager : MonoBehaviour
    {
        public static float GameElapsedTime;
        public static GameTimeManager InjectedReferrableInstance;

        bool counting;

        public abstract void OnUpdate();

        public void StartCounting(float startTime)
        {
            GameElapsedTime = startTime;
            counting = true;
        }

        public void PauseCounting()
        {
            counting = false;
        }

        public void ResumeCounting()
        {
            counting = true;
        }

        void Update()
        {
            // GameElapsedTime is static and shared, so each counting instance adds its own frame
            // time.
            if (counting) GameElapsedTime += Time.deltaTime;
            OnUpdate();
        }
    }
}
