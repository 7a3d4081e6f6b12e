/*
 * Handles scene transitions with a full-screen CanvasGroup overlay and optional global audio
 * fades. The first SceneChanger to Awake becomes the static instance I. On Start it can fade the
 * overlay from opaque to clear while raising the volume to the persisted level. ChangeScene kills
 * all tweens, then fades the overlay in and the audio out. It waits a configured delay before
 * loading, or loads at once when there is no instance or overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.DeAudio;
using System;
using DG.Tweening;

namespace ZENROZA
{
    public class SceneChanger : MonoBehaviour
    {
        public CanvasGroup MiddleScreen;
        public bool HandleAudio;
        public bool EnterSceneDoFade;
        public float EnterSceneFadeOutTime;
        public bool EnterSceneDoFadeInAudio;
        public float ExitSceneFadeOutTime;
        public float ExitSceneLoadWaitTime;

        public static SceneChanger I;

        void Awake()
        {
            if (I != null) return;
            I = this;
            // Throws when an overlay is assigned but both fade times add up to (approximately)
            // zero.
            if (Mathf.Approximately(ExitSceneFadeOutTime + EnterSceneFadeOutTime, 0) && MiddleScreen != null)
            {
                throw new Exception("SceneChanger not configured");
            }
        }

        void Start()
        {
            if (EnterSceneDoFade)
            {
                EnterScene();
            }
            else if (HandleAudio)
            {
                // Without an entry fade, the volume is restored to the persisted level
                // immediately.
                DeAudioManager.globalVolume = GameManager.PersistedGlobalVolumeLevel;
            }
        }

        public void EnterScene()
        {
            if (MiddleScreen != null)
            {
                MiddleScreen.alpha = 1;
                MiddleScreen.gameObject.SetActive(true);
                if (HandleAudio && EnterSceneDoFadeInAudio)
                {
                    DeAudioManager.globalVolume = 0;
                    // The audio tween uses the overlay's duration, so sound and picture finish
                    // fading together.
                    DOTween.To(() => DeAudioManager.globalVolume, x => DeAudioManager.globalVolume = x, GameManager.PersistedGlobalVolumeLevel, EnterSceneFadeOutTime);
                }
                MiddleScreen.DOFade(0, EnterSceneFadeOutTime).OnComplete(() => MiddleScreen.gameObject.SetActive(false));
            }
        }

        public void ChangeSceneAction(string sceneName)
        {
            ChangeScene(sceneName, false);
        }

        public static void ChangeScene(string sceneName, bool reloadSameScene = false)
        {
            // Asking for the active scene does nothing unless reloadSameScene is true.
            if (SceneManager.GetActiveScene().name == sceneName && !reloadSameScene)
            {
                Debug.Log("Already in scene " + sceneName);
                return;
            }
            // Passing false stops running tweens without completing them, so an unfinished entry
            // fade cannot fight the exit fade.
            DOTween.KillAll(false);
            if (I != null && I.MiddleScreen != null)
            {
                I.MiddleScreen.alpha = 0;
                I.MiddleScreen.gameObject.SetActive(true);
                if (I.HandleAudio)
                {
                    DOTween.To(() => DeAudioManager.globalVolume, x => DeAudioManager.globalVolume = x, 0, I.ExitSceneFadeOutTime);
                }
                I.MiddleScreen.DOFade(1, I.ExitSceneFadeOutTime).OnComplete(() =>
                {
                    // Passing true makes the load delay ignore Time.timeScale. Total time before
                    // loading is ExitSceneFadeOutTime plus ExitSceneLoadWaitTime, for example 0.5
                    // + 0.2 = 0.7 seconds.
                    DOVirtual.DelayedCall(I.ExitSceneLoadWaitTime, () => SceneManager.LoadScene(sceneName), true);
                });
            }
            else
            {
                // With no changer or no overlay, the scene loads immediately, with no fade and no
                // volume change.
                SceneManager.LoadScene(sceneName);
            }
        }
    }
}
