/*
 * Draws one offshore platform from its PlatformState and turns clicks on it into camera moves or
 * an info panel. Setup needs State, Source and the tagged children in place; it caches the child
 * renderers, picks sprites by type and applies the current state. PlatformDataChanged,
 * PlatformProducedMore and PlatformAccidentFree ignore their argument and redraw from the State
 * field, and OnDestroy detaches them from State's events. Update works only while play is on: it
 * loops the alarm during an accident and keeps the message and rotor spinning while rotateMessage
 * is set.
 */
using System;
using DG.DeAudio;
using ZENROZA;
using OS;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Platform drawer.
/// </summary>
public class PlatformDrawer : MonoBehaviour
{
    #region Platform Member Data Variables
    public PlatformState State;
    public SafetyLevelDrawer Safety;
    public AudioSource Source;
    #endregion

    #region and Assets
    /// Drawing pieces
    public Transform alert;
    public Transform Production;
    public Transform Karma;
    
	/// Sprites
	private SpriteRenderer mainDrawing;
    private SpriteRenderer message;
    private SpriteRenderer lights;
    private SpriteRenderer transformation;
    private SpriteRenderer landing;
    private SpriteRenderer tapFX;

    ///Message and rotation
    private bool rotateMessage, rotarotatingMessage, rotarotatingRotor;

    ///animation
    private Animator animator;
    
    private float startedMouseDown;
    private DeAudioSource AlarmSource;
    #endregion

    #region Drawn Entities
	///Text labels, name and debug info
    public TextMeshPro platformLabel;
	private TextMeshPro debugText;
    #endregion

    /// <summary>
    /// Resources from some controller
    /// </summary> 
    private OffshoreSafetyGameConfiguration cg;
    

    /// Main method
    public void Setup()
    {
        cg = OffshoreSafetyManager.I.Configuration;

        Sprite mainSprite = null;
        Sprite lightsSprite = null;

        // A type outside these cases leaves both sprites null.
        switch (State.Type)
        {
            case PlatformState.TypeValue.LARGE:
                mainSprite = cg.LargePlatform;
                lightsSprite = cg.LargePlatformLights;
                break;

            case PlatformState.TypeValue.MEDIIUM:
                mainSprite = cg.MediumPlatform;
                lightsSprite = cg.MediumPlatformLights;
                break;

            case PlatformState.TypeValue.SMALL:
                mainSprite = cg.SmallPlatform;
                lightsSprite = cg.SmallPlatformLights;
                break;
        }

        gameObject.name = State.ID;

        mainDrawing = TT.FindGameObjectChildWithTag(gameObject, "PlatformMainDrawing").GetComponent<SpriteRenderer>();
        message = TT.FindGameObjectChildWithTag(gameObject, "PlatformMessage").GetComponent<SpriteRenderer>();
        lights = TT.FindGameObjectChildWithTag(gameObject, "PlatformLights").GetComponent<SpriteRenderer>();
        landing = TT.FindGameObjectChildWithTag(gameObject, "PlatformLanding").GetComponent<SpriteRenderer>();
        transformation = TT.FindGameObjectChildWithTag(gameObject, "PlatformTransformation").GetComponent<SpriteRenderer>();
        debugText = TT.FindGameObjectChildWithTag(gameObject, "PlatformDebug").GetComponent<TextMeshPro>();
        platformLabel= TT.FindGameObjectChildWithTag(gameObject, "PlatformLabel").GetComponent<TextMeshPro>();
        tapFX = TT.FindGameObjectChildWithTag(gameObject, "TapFX").GetComponent<SpriteRenderer>();
        // A zero-duration fade hides the tap flash at once; ShowPlatform flashes it later.
        tapFX.DOFade(0, 0);
        
        landing.gameObject.SetActive(State.HasLandingPlatform);

        mainDrawing.sprite = mainSprite;
        lights.sprite = lightsSprite;
        
        platformLabel.SetText(State.DisplayName);
		

        animator = GetComponentInChildren<Animator>();
        animator.SetInteger(TT.FLOW_STATE, 0);
        
        // Applies the current state, alert and safety squares.
        PlatformDataChanged(null);
    }

    private void Update()
    {
		if (!OffshoreSafetyManager.I.IsPlaying())
			return;
        // The alarm restarts whenever the source falls idle, so it loops as long as the accident
        // lasts.
        if (State.CurrentAccident != null && !Source.isPlaying)
        {
            Source.clip = OffshoreSafetyManager.I.Audios.Alarm.clip;
            Source.Play();
        }
        if (rotateMessage)
        {
            // Each flag blocks a new tween until the previous one completes, so turns run back to
            // back instead of stacking. The rotor's target angle is taken from the message's
            // rotation.
            if (!rotarotatingMessage)
            {
                rotarotatingMessage = true;
                message.transform.DORotate(message.transform.rotation.eulerAngles + new Vector3(0, 0, -120), 1).SetEase(Ease.Linear).OnComplete(() => { rotarotatingMessage = false; }); ;
            }
            
            if (!rotarotatingRotor)
            {
                rotarotatingRotor = true;
                transformation.transform.DORotate(message.transform.rotation.eulerAngles + new Vector3(0, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() => { rotarotatingRotor = false; });
            }
        }
    }
    #region User interaction with the platform, showing and tapping

    public void ShowPlatform()
    {
        
        tapFX.DOFade(1, 0.2f).OnComplete(() => tapFX.DOFade(0.0f, 0.5f));

		// At map zoom (camera size equal to MaxCameraSize) with the platform more than 2 units
		// from the camera, a tap zooms in to DefaultCameraSize and pans over one second.
		// Otherwise, for example when already zoomed in on it, the platform panel opens and the
		// status becomes READING_INFO.
		if (Mathf.Approximately(Camera.main.orthographicSize, cg.MaxCameraSize) &&
            Vector3.Distance(Camera.main.transform.position, transform.position) > 2)
        {
			DeAudioManager.Play( OffshoreSafetyManager.I.Audios.ActionInfoClip );
            SeaSceneUIConfiguration.I.CloseMap(cg.DefaultCameraSize);
            Camera.main.transform.DOMove(new Vector3( transform.position.x, transform.position.y, Camera.main.transform.position.z), 1);
        }
        else
        {
			DeAudioManager.Play( OffshoreSafetyManager.I.Audios.PlatformPanelClip );
            SeaSceneManager.I.GameStatus = SeaSceneManager.Status.READING_INFO;
            SeaSceneUIConfiguration.I.OpenPlatform(this);
        }
    }
    
    public void OnMouseDown() 
    {
        // Presses are ignored while a card is focused, leaving startedMouseDown at its earlier
        // time.
        if (PlatformCardManager.I.FocusedPlatform != null)
            return;

        startedMouseDown = Time.time;
    }

    public void OnMouseUp()
    {
        
        if (PlatformCardManager.I.FocusedPlatform != null)
            return;

        PointerEventData Pointer = new PointerEventData(EventSystem.current);
        Pointer.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var raycastResults = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(Pointer, raycastResults);
        
        // A UI hit tagged NoClickPropagate anywhere under the pointer swallows the click.
        foreach (RaycastResult result in raycastResults) 
        {
            if ("NoClickPropagate" == result.gameObject.tag)
                return;
        }
        // A press longer than 0.24 seconds counts as a drag: down at 3.0 and up at 3.3 gives 0.3,
        // so no panel opens.
        if (Time.time - startedMouseDown > 0.24f)
        {
            // drag?
            return;
        }
        
        // The status is checked again after 0.1 seconds, so the panel opens only if the game is
        // still in EXPLORING_WORLD.
        DOVirtual.DelayedCall(0.1f, () =>
                                        {
                                            if (SeaSceneManager.I.GameStatus != SeaSceneManager.Status.EXPLORING_WORLD)
                                                return;
                                            ShowPlatform();
                                        });
    }
	#endregion

    #region Platform Animations
    ///<summary>
    ///Showing the karma/production feedback and the state
    ///</summary>
    public void PlatformProducedMore(PlatformState uselessAsItsThis)
    {
        // Shows the production marker for 2 seconds; a second call within that time does not
        // extend it, because the first delayed call still hides it.
        Production.gameObject.SetActive(true);
        DOVirtual.DelayedCall(2, () =>
                                     {
                                         Production.gameObject.SetActive(false);
                                     });
    }

    public void PlatformAccidentFree(PlatformState uselessAsItsThis)
    {
        Karma.gameObject.SetActive(true);
        DOVirtual.DelayedCall(1.2f, () =>
                                    {
                                        Karma.gameObject.SetActive(false);
                                    });
    }
	
	
    public void PlatformDataChanged(PlatformState uselessAsItsThis)
    {
        // These resets come first so each case turns on only what it needs. Clearing rotateMessage
        // stops new spin tweens, but a running one finishes.
        transformation.gameObject.SetActive(false);
        lights.gameObject.SetActive(true);
        rotateMessage = false;
        // NOT_YET_BUILT matches no case and keeps just the resets.
        switch( State.State )
        {
            case  PlatformState.StateValue.ABANDONED:
				animator.SetInteger(TT.FLOW_STATE, 0);
                lights.gameObject.SetActive(false);
                message.gameObject.SetActive(false);
                // An abandoned platform also hides every safety square.
                foreach (SafetyLevelDrawer.ImageContainer container in Safety.Containers)
                    container.Square.gameObject.SetActive(false);
                break;

            case PlatformState.StateValue.IN_PRODUCTION:
                message.gameObject.SetActive(false);
                animator.SetInteger(TT.FLOW_STATE, 1);
                // A random speed from 0.8 to 1.2 keeps producing platforms from animating in step.
                animator.speed = UnityEngine.Random.Range(0.8f, 1.2f);
                lights.color = OffshoreSafetyManager.I.Configuration.Yellow;
                break;

            case PlatformState.StateValue.IN_TRANSFORMATION:
                transformation.gameObject.SetActive(true);
                animator.SetInteger(TT.FLOW_STATE, 0);
                message.sprite = cg.InTransformation;
                rotateMessage = true;
                message.gameObject.SetActive(true);
                message.DOColor(Color.white, 1);
                break;
                
            case PlatformState.StateValue.SUSPENDED:
                SuspendProduction();
                break;
                
            case PlatformState.StateValue.SHUTDOWN:
                animator.SetInteger(TT.FLOW_STATE, 0);
                message.sprite = cg.Suspended;
                message.gameObject.SetActive(true);
                message.DOColor(Color.white, 1);
                break;
        }
        if( State.CurrentAccident != null)
        {
            alert.gameObject.SetActive(true);
            // An accident whose type makes production impossible draws the suspended look over
            // whatever the state case drew.
            if (State.CurrentAccident.Type.ProductionImpossible)
            {
                SuspendProduction();
            }
        } else {
            alert.gameObject.SetActive(false);
        }
        
        SafetyLevelDrawer.RedrawSafetyLevel(Safety, State.SecurityLevel());
        
    }

    private void SuspendProduction()
    {
        animator.SetInteger(TT.FLOW_STATE, 0);
        message.sprite = cg.Suspended;
        message.gameObject.SetActive(true);
        message.DOColor(Color.white, 1);
        // Along with the suspended message, the lights fade to half alpha over half a second.
        lights.DOFade(0.5f, 0.5f);
    }

    #endregion
	

	/// Debug
	public void DebugMessage(string message)
    {
		// The debug label appears on first use and stays visible.
		debugText.gameObject.SetActive(true);
		debugText.text = message;
    }
    
    private void OnDestroy()
    {
        // Detaches the three handlers so State's events stop calling into a destroyed drawer; a
        // null State skips this.
        if(State != null) {
            State.PlatformDataChanged -= PlatformDataChanged;
            State.PlatformProducedMore -= PlatformProducedMore;
            State.PlatformAccidentFree -= PlatformAccidentFree;
        }    
    }
}
