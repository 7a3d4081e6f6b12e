/*
 * Runs the sea scene: it registers itself and the world generator for setup, and starts the sea
 * audio. On first setup it shows the full map and zooms back to the default size a second later.
 * GameStatus controls camera drag, which is allowed only while exploring. Update starts play once,
 * when the framework reports it is set up, and then ticks every platform once per platform tick
 * period.
 */
using ZENROZA;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

namespace OS {
    public class SeaSceneManager : MonoBehaviour, Setuppable  {

        public enum Status {
            SETUPPING,
            EXPLORING_WORLD,
            READING_INFO,
        }
        Status gameStatus;
        public Status GameStatus {
            get { return gameStatus; }
            // Until SetupOnFirstUpdate assigns follow, setting the status only stores it.
            set {
                gameStatus = value;
                if (follow!=null) {
                    if (gameStatus == Status.EXPLORING_WORLD) {
                        follow.FollowDrag = true;
                    } else {
                        follow.FollowDrag = false;
                    }

                }
            }
        }



        public static SeaSceneManager I;

        FollowCamera follow;

    	private void Awake() {
    		if (I == null) {
    			I = this;
    			SetuppableHolder gh = new SetuppableHolder("SeaSceneManager");
                gh.IsGlobal = false;
                gh.Manager = this;
                
                launchedTheFirstTime = false;
    		}
    	}

    	// Use this for initialization  (we are no longer into Awake, because we need that Save saved everything)
    	void Start () {
            gmp = OffshoreSafetyManager.I.GameMechanicsParams;
            SetuppableHolder osg = new SetuppableHolder("OffshoreWorldGenerator");
            osg.IsGlobal = true;
            osg.Manager = OffshoreWorldGenerator.I;

            DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.Sea);
            DG.DeAudio.DeAudioManager.Play(OffshoreSafetyManager.I.Audios.SeaMusic);
        }

        public void SetupOnFirstUpdate() {
            // follow must be set before the status changes below so that the setter can turn drag
            // on.
            follow = Camera.main.GetComponent<FollowCamera>();
            GameStatus = Status.SETUPPING;
            GameStatus = Status.EXPLORING_WORLD;
            // The camera starts at full size and is centred by ShowFullMap, then after one second
            // it zooms in to DefaultCameraSize.
            Camera.main.orthographicSize = OffshoreSafetyManager.I.Configuration.MaxCameraSize;
            SeaSceneUIConfiguration.I.ShowFullMap(0f);
            DOVirtual.DelayedCall(1f, ()=>{
                SeaSceneUIConfiguration.I.CloseMap(OffshoreSafetyManager.I.Configuration.DefaultCameraSize);
            });
        }


    	float lastDidPlatformTick=0;
    	bool launchedGeneration;
        bool launchedTheFirstTime;
        GameMechanicsParams gmp;

    	void Update () {
            // start the play state once the framework is set up
            if (OffshoreSafetyManager.I.State == GameManager.ManagerState.FRAMEWORK_SETUPPED && !OffshoreSafetyManager.I.IsPlaying() && !launchedTheFirstTime) {
                OffshoreSafetyManager.I.SetPlayStateToRunAndFirstStartTime(GameTimeManager.GameElapsedTime);
                // The flag keeps this start call to one per scene, even while IsPlaying is still
                // false.
                launchedTheFirstTime = true;
            }
    		if (OffshoreSafetyManager.I.IsPlaying() && GameTimeManager.GameElapsedTime-lastDidPlatformTick > gmp.PlatformTickTime()) {
    			lastDidPlatformTick = GameTimeManager.GameElapsedTime;
    			foreach (var platform in OffshoreSafetyManager.I.Platforms) {
                    // Each platform ticks after a random delay of up to half the period, so with a
                    // 4 second period the ticks spread over 0 to 2 seconds. The foreach variable
                    // is captured per iteration, so each call ticks its own platform.
                    DOVirtual.DelayedCall(UnityEngine.Random.Range(0, gmp.PlatformTickTime()/2f), ()=>{
    				   platform.Tick();
                    });
    			}
    		}
    	}
    }
}
