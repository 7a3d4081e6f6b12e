/*
 * Flies one helicopter trip on a grid with columns 0 and 20 as the edges. DoTrip picks an edge and
 * a row, sends the aircraft to a random platform with a landing pad, and starts a path there.
 * DoStep moves one path cell per linear tween and calls itself from each tween's completion. At
 * the path's end AirState decides between waiting HeliServingTime and flying back, or sliding off
 * screen and reporting to ShipAndAircraftManager. A pause breaks the chain through waitingForPlay,
 * and Update restarts it.
 */
using System.Collections.Generic;
using ZENROZA;
using OS;
using UnityEngine;
using DG.Tweening;

public class AircraftCommander : MonoBehaviour
{
    /* UI */

    [Multiline]
    public string AirDebug;

    /* Puppets */

    private Transform container;

    private List<Point> currentPath;
    private int currentPathStep;
    /// <summary>
    /// Set when DoStep ran while play was stopped; Update clears it and calls DoStep once play
    /// resumes, so the step is neither lost nor doubled.
    /// </summary>
    private bool waitingForPlay;

    public enum State { GOING, SERVING, RETURNING, COMPLETING }

    public State AirState;

    public Point start;
    public Point end;

    private PlatformState target;

    public GameObject LeftAircraftAnim;
    public GameObject RightAircraftAnim;
    
    private OffshoreSafetyGameConfiguration cg;
    
    private void Awake()
    {
        cg = OffshoreSafetyManager.I.Configuration;
    }
	
    private void Update()
    {
		if (!OffshoreSafetyManager.I.IsPlaying())
			return;

        if (waitingForPlay)
        {
            waitingForPlay = false;
            DoStep();
        }

        AirDebug = "start " + start + " end " + end;
    }

    #region UFO trip
    public AudioSource Source;
    public void DoTrip()
    {
        bool isLeft = TT.BoolRND();
        
        int x = isLeft ? 0 : 20;

        int y = FindFreeEntry(x);

        start = new Point(x, y);

        target = FindTargetPlatformForHelicopter();
        target.HeliDockEngaged = true;
        end = target.Location; ;
        
        transform.position = VirtualGrid.I.FindPositionAtPoint( start);

        // Entering from x 0 shows RightAircraftAnim and entering from x 20 shows LeftAircraftAnim;
        // the pair is toggled again for the return leg.
        if (isLeft)
        {
            LeftAircraftAnim.SetActive(false);
            RightAircraftAnim.SetActive(true);
        }
        else
        {
            LeftAircraftAnim.SetActive(true);
            RightAircraftAnim.SetActive(false);
        }
        
        AirState = State.GOING;
        StartVoyage(start, end);
    }

    private void StartVoyage(Point from, Point to)
    {
        // DoStep increments before reading, so index 0 is never moved to: with a 4-cell path it
        // tweens to cells 1, 2 and 3, and the fourth call reaches Count and handles arrival.
        currentPathStep = 0;

        currentPath = VirtualGrid.AStarPath(from, to, true, true);

        DoStep();
    }

    /// <summary>
    /// Recurses on random platforms until one has a landing platform and is neither NOT_YET_BUILT
    /// nor ABANDONED.
    /// </summary>
    private static PlatformState FindTargetPlatformForHelicopter()
    {
        int i = UnityEngine.Random.Range(0, OffshoreSafetyManager.I.Platforms.Count);
        PlatformState ss = OffshoreSafetyManager.I.Platforms[i];
        if (!ss.HasLandingPlatform || ss.State == PlatformState.StateValue.NOT_YET_BUILT || ss.State == PlatformState.StateValue.ABANDONED)
        {
            return FindTargetPlatformForHelicopter();
        }
        else
        {
            return ss;
        }
    }
    

    private void DoStep()
    {
		// If play pauses mid-trip the chain waits here, and Update resumes it once play goes on.
		if (!OffshoreSafetyManager.I.IsPlaying())
		{
			waitingForPlay = true;
			return;
		}
        
        // The helicopter clip restarts at every cell, so it sounds for as long as the chain keeps
        // moving.
        Source.clip = OffshoreSafetyManager.I.Audios.HelicopterSound.clip;
        Source.Play();
        
        currentPathStep++;

        if (currentPathStep < currentPath.Count)
        {
            var point = currentPath[currentPathStep];
            var position = VirtualGrid.I.FindPositionAtPoint(point);
            
            // Keeps the current z so only x and y change; each leg lasts HeliCellSpeed seconds and
            // its completion triggers the next DoStep.
            transform.DOMove(new Vector3(position.x, position.y, transform.position.z), cg.HeliCellSpeed).SetEase(Ease.Linear)
                    .OnComplete(() =>
                                    {
                                        DoStep();
                                    });
        }
        else
        {
            switch (AirState)
            {
                case State.GOING:
                    {
                        AirState = State.SERVING;
                        DOVirtual.DelayedCall(cg.HeliServingTime, () =>
                                {
                                    //utilize the target
                                    AirState = State.RETURNING;

                                    // Flipping both anim objects turns the visible aircraft around
                                    // for the return leg, which runs from end back to start.
                                    LeftAircraftAnim.gameObject.SetActive(!LeftAircraftAnim.gameObject.activeSelf);
                                    RightAircraftAnim.gameObject.SetActive(!RightAircraftAnim.gameObject.activeSelf);
                                    
                                    StartVoyage(end, start);
                                });
                    }
                    break;

                case State.RETURNING:
                    {
                        AirState = State.COMPLETING;
                        // Exits 5 units further toward its entry side (x 0 is the left edge) over 4 seconds.
                        transform.DOMoveX(transform.position.x + (start.X == 0 ? -5 : 5), 4).OnComplete(() =>
                                {
                                    // Reports the served platform and this commander once the exit
                                    // slide finishes.
                                    ShipAndAircraftManager.I.AircraftMissionCompleted(target, this);
                                });
                    }

                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns a row from 0 to 20 inclusive, as the integer Random.Range excludes its upper bound.
    /// </summary>
    private static int FindFreeEntry(int x)
    {
        return UnityEngine.Random.Range(0, 21);
    }
}
