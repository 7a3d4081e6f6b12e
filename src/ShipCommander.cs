/*
 * Runs one supply ship trip on the grid. DoTrip picks an edge row whose grid cost is near zero,
 * claims a platform with a free ship dock, and paths to it. DoStep moves one cell per linear tween
 * and raises the cost of cells the ship occupies, which later entries then avoid. At the path's
 * end VehicleState chooses between waiting ShipServingTime and sailing back, or sliding off screen
 * and reporting to ShipAndAircraftManager.
 */
using ZENROZA;
using OS;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

public class ShipCommander : MonoBehaviour
{
    /* UI */

    [Multiline]
    public string ShipDebug;

    /* Puppets */

    private SpriteRenderer ShipContainerRender2;
    public Sprite[] ShipAlternatives;
    public SpriteRenderer LeftTrail;
    public SpriteRenderer RightTrail;

    private System.Collections.Generic.List<Point> currentPath;
    private int currentPathStep;

    public enum State { GOING, SERVING, RETURNING, COMPLETING }

    public State VehicleState;
    
    public Point start;
    public Point end;
    
    private PlatformState target;
	
    private bool left;
    
    private OffshoreSafetyGameConfiguration cg;
    
    private void Awake()
    {
        cg = OffshoreSafetyManager.I.Configuration;
        
        ShipContainerRender2 = TT.FindGameObjectChildWithTag(gameObject, "VehicleContainer").transform.GetComponent<SpriteRenderer>();
        // One random sprite is chosen per commander, so ShipAlternatives must not be empty.
        int i = Random.Range(0, ShipAlternatives.Length);
        ShipContainerRender2.sprite = ShipAlternatives[i];
    }

    private void Update()
    {
		if (!OffshoreSafetyManager.I.IsPlaying())
			return;


        ShipDebug = "start " + start + " end " + end;
    }

    #region UFO trip

    public void DoTrip()
    {
        // Kept in a field because the return leg and the exit slide reuse the entry side.
        left = TT.BoolRND();
        int x = left ? 0 : 20;

        int y = FindFreeEntry(x);

        start = new Point(x, y);

        target = FindTargetPlatformForShip();
        target.ShipDockEngaged = true;
        end = target.Location;

        transform.position = VirtualGrid.I.FindPositionAtPoint( start);
       
        // Zero-duration rotations snap at once; a 180 degree turn about y mirrors the sprite for a
        // ship entering from the left.
        ShipContainerRender2.transform.DORotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
        if (left)
        {
            ShipContainerRender2.transform.DORotate(new Vector3(0, 180, 0), 0, RotateMode.Fast);
            LeftTrail.gameObject.SetActive(false);
            RightTrail.gameObject.SetActive(true);
        }
        else
        {
            ShipContainerRender2.transform.DORotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
            LeftTrail.gameObject.SetActive(true);
            RightTrail.gameObject.SetActive(false);
        }
        
        VehicleState = State.GOING;
        StartVoyage(start, end);
    }

    private void StartVoyage(Point from, Point to)
    {
        currentPathStep = 0;

        currentPath = VirtualGrid.AStarPath(from, to, true, false);

        DoStep();
    }

    private static PlatformState FindTargetPlatformForShip()
    {
        int i = UnityEngine.Random.Range(0, OffshoreSafetyManager.I.Platforms.Count);
        PlatformState ss = OffshoreSafetyManager.I.Platforms[i];
        // Recurses on random platforms until one has no engaged ship dock and is neither
        // NOT_YET_BUILT nor ABANDONED, so two ships don't claim the same platform while the flag
        // stays set.
        if (ss.ShipDockEngaged || ss.State == PlatformState.StateValue.NOT_YET_BUILT || ss.State == PlatformState.StateValue.ABANDONED)
        {
            return FindTargetPlatformForShip();
        }
        else
        {
            return ss;
        }
    }
    

    private void DoStep()
    {
        // This is the cell being left. Only costs below 0.6 drop to 0, so higher costs set
        // elsewhere survive the ship passing.
        Point lastStep = currentPath[currentPathStep];

        if (VirtualGrid.I.Cost(lastStep) < 0.6f)
            VirtualGrid.I.SetCost(lastStep, 0);

        currentPathStep++;

        if (currentPathStep < currentPath.Count)
        {
            var point = currentPath[currentPathStep];

            // The next cell is raised to at least 0.5 while the ship heads into it. A cell at 0
            // becomes 0.5 here and returns to 0 when left; a cell at 0.8 is untouched both times.
            if (VirtualGrid.I.Cost(point) < 0.5f)
				VirtualGrid.I.SetCost(point, 0.5f);

			Vector3 position = VirtualGrid.I.FindPositionAtPoint(point);
            transform.DOMove(new Vector3(position.x, position.y, transform.position.z), cg.ShipCellSpeed).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    DoStep();
                });
                
        }
        else
        {
            switch (VehicleState)
            {
                case State.GOING:
                    {
                        VehicleState = State.SERVING;
                        LeftTrail.gameObject.SetActive(false);
                        RightTrail.gameObject.SetActive(false);
                        
                        // The ship sound plays through DeAudioManager only when the container
                        // carries an AudioSource.
                        if ( ShipContainerRender2.GetComponent<AudioSource>() != null )
                        {
							  DG.DeAudio.DeAudioManager.Play( OffshoreSafetyManager.I.Audios.ShipSound );
                        }
                            
                            DOVirtual.DelayedCall(cg.ShipServingTime, () =>
                                {
                                    VehicleState = State.RETURNING;
                                    
                                    // The return leg swaps which trail shows, while the sprite
                                    // keeps its entry-side facing.
                                    ShipContainerRender2.transform.DORotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
                                    if (left)
                                    {
                                        ShipContainerRender2.transform.DORotate(new Vector3(0, 180, 0), 0, RotateMode.Fast);
                                        LeftTrail.gameObject.SetActive(true);
                                        RightTrail.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        ShipContainerRender2.transform.DORotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
                                        LeftTrail.gameObject.SetActive(false);
                                        RightTrail.gameObject.SetActive(true);
                                    }
                                    StartVoyage(end, start);
                                });
                    }
                   
                    break;

                case State.RETURNING:
                    {
                        VehicleState = State.COMPLETING;
                        // Slides 5 units past the entry edge over 4 seconds, then reports
                        // completion.
                        transform.DOMoveX(transform.position.x + ( left ? -5 : 5), 4).OnComplete(() =>
                                {
                                    ShipAndAircraftManager.I.ShipMissionCompleted(target, this);
                                });
                    }

                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Retries random rows 0 to 20 at column x until one costs below 0.1; cells a ship has marked
    /// at 0.5 fail this test.
    /// </summary>
    private static int FindFreeEntry(int x)
    {
        var y = UnityEngine.Random.Range(0, 21);

        if (VirtualGrid.I.Cost(new Point(x, y)) < 0.1f)
            return y;

        return FindFreeEntry(x);
    }
}
