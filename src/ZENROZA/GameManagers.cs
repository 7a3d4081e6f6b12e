/*
 * Runs a persistent game manager singleton that drives a once-per-scene setup pass over registered
 * Setuppable holders. The first manager to Awake becomes the instance and survives scene loads.
 * Managers in later scenes only re-arm the survivor's setup pass and then destroy themselves. On
 * the next Update the pass sets up global holders once for the whole game and scene holders each
 * time. It then marks the framework as set up, which lets OnUpdate run. Play-state methods also
 * start, resume or pause GameTimeManager counting.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.DeAudio;
using UnityEngine.SceneManagement;

namespace ZENROZA 
{
    [RequireComponent(typeof(GameTimeManager))]
    public abstract class GameManager : MonoBehaviour
    {
        public enum ManagerState { SETUPPING, PAUSED_GLOBALLY, LOADING_SCENE, FRAMEWORK_SETUPPED }
        public enum PlayStateConst { FRAMEWORK_SETUPPING, PAUSED, RUNNING}
        public static string Build;
        /// <summary>
        /// Holders register here through their constructor. Global holders stay in the list with
        /// Setupped set, while scene holders are removed once they are set up.
        /// </summary>
        public static List<SetuppableHolder> Setups = new List<SetuppableHolder>();

        public static GameManager InjectedReferrableInstance;
        public static float PersistedGlobalVolumeLevel;
    
        /// <summary>
        /// Cleared in both Awake branches, so the setup pass runs on the first Update after each
        /// scene load.
        /// </summary>
        bool didOneLoopInThisSceneAwake = false;

        public ManagerState State;
        [SerializeField]
        private PlayStateConst PlayState;

        public bool FrameworkDebug = false;

        public abstract GameManager GetConcreteInstance();
        public abstract void SetConcreteInstance();
        public abstract void OnUpdate();
        public abstract void OnStart();
        public abstract bool IsProduction();

        void Awake()
        {
            // If the resource is missing or is not a TextAsset, the cast yields null and reading
            // `.text` throws.
            Build = (Resources.Load("ol.build") as TextAsset).text;
            // A null result means no manager survives from an earlier scene, so this object
            // becomes the singleton.
            if (GetConcreteInstance() == null)
            {
                I18n.Setupped = false;
                this.SetConcreteInstance();
                InjectedReferrableInstance = GetConcreteInstance();
                State = ManagerState.SETUPPING;
                PlayState = PlayStateConst.FRAMEWORK_SETUPPING;
                this.CallOnAwakeNewInstanceEnableGlobalInjectedSetup();
            }
            else
            {
                // This is a duplicate arriving with a newly loaded scene: it re-arms the
                // persistent instance's setup pass before removing itself.
                GetConcreteInstance().CallOnAwakeExistingInstanceResetLoadedSceneManagers();
                Destroy(gameObject); // Force using singleton scene object
            }
        }


        public void Start()
        {
            OnStart();
            if (!IsProduction())
            {
                Debug.Log("Development release");
            }
        }

        public void Update()
        {
            this.CallOnUpdateSetupsManagers();
            // OnUpdate is held back until the setup pass has finished at least once.
            if (State != ManagerState.FRAMEWORK_SETUPPED) return;
            OnUpdate();
        }

        void CallOnAwakeNewInstanceEnableGlobalInjectedSetup()
        {
            this.didOneLoopInThisSceneAwake = false;
            // DontDestroyOnLoad only works on root GameObjects, hence the exception for a parented
            // manager.
            if (transform.parent != null)
            {
                throw new System.Exception("If you want DontDestroyOnLoad it must be a root object");
            }
            DontDestroyOnLoad(gameObject);
        }

        void CallOnAwakeExistingInstanceResetLoadedSceneManagers()
        {
            this.didOneLoopInThisSceneAwake = false;
        
        }

        public void CallOnUpdateSetupsManagers()
        {
            if (this.didOneLoopInThisSceneAwake) return;
            this.didOneLoopInThisSceneAwake = true;
            foreach (SetuppableHolder s in Setups) // I would rather set up this way since the error instanced in a update component can be traced
            {
                // The Setupped flag keeps each global holder from being set up again in later
                // scenes.
                if (!s.Setupped && s.IsGlobal)
                {
                    s.Manager.SetupOnFirstUpdate();
                    s.Setupped = true;
                }
                
            }
            // Now I setup those not global, if not forcing the 
            // setup execution with DontDestroyOnLoad in awake in the component then reset the audio/time
            // because some manager could already be setup, this managers are those with reference in the 
            // editor so they will not be destroyed with the scene and will not run there setup again.
            DeAudioManager.globalVolume = 1;
            // The loop walks over a copy because removing from Setups while enumerating it
            // directly would throw.
            foreach (SetuppableHolder s in new List<SetuppableHolder>(Setups))
            {
                if (!s.IsGlobal)
                {
                    if (this.FrameworkDebug)
                    {
                        Debug.Log("Setting up a scene manager: " + s.Manager.GetType());
                    }
                    s.Manager.SetupOnFirstUpdate();
                    // After removal, a holder with the same Id can register again in the next
                    // scene and be set up there.
                    Setups.Remove(s);
                }
            }
            State = ManagerState.FRAMEWORK_SETUPPED;
        }

        public void SetPlayStateToSetup()
        {
            PlayState = PlayStateConst.FRAMEWORK_SETUPPING;
        }

        public void SetPlayStateToRunAndFirstStartTime()
        {
            SetPlayStateToRunAndFirstStartTime(0);
        }

        /// <summary>
        /// The startTime value is handed to GameTimeManager as the point its counting starts from.
        /// </summary>
        public void SetPlayStateToRunAndFirstStartTime(float startTime)
        {
            PlayState = PlayStateConst.RUNNING;
            GameTimeManager.InjectedReferrableInstance.StartCounting(startTime);
        }

        public void SetPlayStateToRunAndContinueTime()
        {
            PlayState = PlayStateConst.RUNNING;
            GameTimeManager.InjectedReferrableInstance.ResumeCounting();
        }

        public void SetPlayStateToPauseAndPauseTime()
        {
            PlayState = PlayStateConst.PAUSED;
            GameTimeManager.InjectedReferrableInstance.PauseCounting();
        }

        /// <summary>
        /// Both conditions must hold: the setup pass has run and the play state is RUNNING.
        /// </summary>
        public bool IsPlaying()
        {
            return State == ManagerState.FRAMEWORK_SETUPPED && PlayState == PlayStateConst.RUNNING;
        }

        public static void ResetGame()
        {
            // Replacing the list drops every registered holder, including globals, so newly
            // constructed holders will be set up again.
            GameManager.Setups = new List<SetuppableHolder>();
            Destroy(GameManager.InjectedReferrableInstance.gameObject);
        }

        /// <summary>
        /// Unlike SetPlayStateToPauseAndPauseTime, this changes only the play state and leaves
        /// GameTimeManager counting.
        /// </summary>
        public void PauseGame()
        {
            PlayState = PlayStateConst.PAUSED;
        }

        public void ResumeGame()
        {
            PlayState = PlayStateConst.RUNNING;
        }
    }

    /// <summary>
    /// Registers itself into GameManager.Setups by Id as soon as it is constructed.
    /// </summary>
    public class SetuppableHolder  // Used to, in scene setup, use the framework scene setup lifetime, while not using the GameManager
    {
        public readonly string Id;
        public bool IsGlobal;
        public Setuppable Manager;
        public bool Setupped;
        public SetuppableHolder(string Id)
        {
            this.Id = Id;
            this.AddIfMissing();
        }

        /// <summary>
        /// When a holder with the same Id is already listed, this instance is not added, so only
        /// the existing holder's Manager gets set up.
        /// </summary>
        public void AddIfMissing()
        {
            foreach (SetuppableHolder X in GameManager.Setups)
            {
                if (X.Id == this.Id)
                {
                    return;
                }
            }
            GameManager.Setups.Add(this);
        }

    }
}
