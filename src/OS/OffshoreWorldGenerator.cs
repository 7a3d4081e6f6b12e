/*
 * Lays out the sea map on a grid, either randomly or from saved data. At startup a saved-game flag
 * decides the path. If a save exists, the manager loads basic state, Restore rebuilds islands and
 * platforms, and the manager then loads the player and ministry. Otherwise the starting reputation
 * and budget are set and Generate runs. Generation places medium islands, then large, medium and
 * small platforms, then small islands. Each pick is rejected if it lies within distance 3 of any
 * point already in Taken. Each placed item sets VirtualGrid cost 1 at its cells.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;
using ZENROZA;

namespace OS
{
  public class OffshoreWorldGenerator : MonoBehaviour, Setuppable
  {
    public static OffshoreWorldGenerator I;

    void Awake()
    {
      I = this;
    }

    /// <summary>
    /// Every occupied point; random picks closer than distance 3 to any entry are discarded.
    /// </summary>
    public List<ZENROZA.Point> Taken;

    /// <summary>
    /// Links each platform to its drawer, so hidden platforms can be deactivated later.
    /// </summary>
    public Dictionary<PlatformState, PlatformDrawer> Created;

    /// <summary>
    /// A new platform's ID is the name at index Platforms.Count, in declaration order.
    /// </summary>
    enum PLATFORM_NAMES
    {
      APHRODITE, ATHENA, ARTEMIS, ARES, APOLLO, DEMETER, DIONYSUS, HADES, HERA, HERMES, POSEIDON, ZEUS, HEPHAESTUS, CRONUS, NIKE, HELIOS, NEMESIS, PERSEPHONE
    }


    public bool AtLeastOneHelicopterBase;



    public void Restore()
    {
      this.Taken = new List<ZENROZA.Point>();
      this.Created = new Dictionary<PlatformState, PlatformDrawer>();

      //first medium islands

      List<string> medium_s = ES2.LoadList<string>("MediumIslandsSer");
      foreach (var ms in medium_s)
      {
        var point = Point.FromString(ms);
        CreateMediumIsland(point);
        this.Taken.Add(point);
        // As in generation, the east and west neighbours are blocked too.
        foreach (var side in new[] { point + Point.East, point + Point.West })
          if (VirtualGrid.I.IsPointInGrid(side)) VirtualGrid.I.SetCost(side, 1);
      }

      // Names are tried in enum order, and only those with a saved Location key are rebuilt. A
      // not-yet-built platform is recreated, then hidden.
      foreach (OffshoreWorldGenerator.PLATFORM_NAMES V in System.Enum.GetValues(typeof(OffshoreWorldGenerator.PLATFORM_NAMES)).Cast<PLATFORM_NAMES>())
      {
        if (ES2.Exists(nameof(PlatformState) + "_" + V + "_" + nameof(PlatformState.Location)))
        {
          PlatformState platformState = new PlatformState();
          platformState.ID = V.ToString();
          platformState.DisplayName = I18n.T(platformState.ID);
          platformState.Load();
          OffshoreSafetyManager.I.Platforms.Add(platformState);
          this.CreatePlatformDrawer(platformState);
          if (platformState.State == PlatformState.StateValue.NOT_YET_BUILT)
          {
            Created[platformState].gameObject.SetActive(false);
          }
          this.Taken.Add(platformState.Location);
        }

      }

     // then all others
      List<string> small_s = ES2.LoadList<string>("SmallIslandsSer");
      foreach (var ms in small_s)
      {
        var point = Point.FromString(ms);
        CreateSmallIsland(point);
        this.Taken.Add(point);
      }

    }

    public void Generate()
    {

      this.AtLeastOneHelicopterBase = false;

      this.Taken = new List<ZENROZA.Point>();
      this.Created = new Dictionary<PlatformState, PlatformDrawer>();
      OffshoreSafetyGameConfiguration setup = OffshoreSafetyManager.I.Configuration;
      //first medium islands
      this.GenerateMediumIsland(setup.NumberOfMediumIslands);

      //then all others
      this.GeneratePlatformsOfType(PlatformState.TypeValue.LARGE, setup.NumberOfLargePlatforms);
      this.GeneratePlatformsOfType(PlatformState.TypeValue.MEDIIUM, setup.NumberOfMediumPlatforms);
      this.GeneratePlatformsOfType(PlatformState.TypeValue.SMALL, setup.NumberOfSmallPlatforms, true);

      // The first NumberOfHiddenPlatforms keys of Created are hidden, so this count must not
      // exceed the platforms created.
      for (int i = 0; i < setup.NumberOfHiddenPlatforms; ++i)
      {
        var entries = Created.Keys.ToList();
        PlatformState ps = entries[i];
        ps.State = PlatformState.StateValue.NOT_YET_BUILT;
        Created[ps].gameObject.SetActive(false);
      }
      
      //at the end
      this.GenerateSmallIsland(setup.NumberOfSmallIslands);

      // alsoSetup makes the save include the island lists, which are written only here.
      OffshoreSafetyManager.I.Save(alsoSetup: true);

    }


    void GenerateMediumIsland(int tot)
    {
      int c = 0;
      // The loop ends only once tot valid points are found; it has no limit on attempts.
      while (c < tot)
      {
        // Range with ints excludes the maximum, so coordinates run from 0 to 20.
        Point rndp = new Point(UnityEngine.Random.Range(0, 21), UnityEngine.Random.Range(0, 21));
        bool ok = true;
        foreach (var t in this.Taken)
        {
          if (t.Distance(rndp) < 3)
          {
            ok = false;
            break;
          }
        }
        if (ok)
        {
          CreateMediumIsland(rndp);
          this.Taken.Add(rndp);

          // The east and west neighbours are blocked and marked taken, so later picks also keep
          // clear of them.
          var ea = rndp + Point.East;
          if (VirtualGrid.I.IsPointInGrid(ea))
          {
            VirtualGrid.I.SetCost(ea, 1);
            this.Taken.Add(ea);
          }
          var we = rndp + Point.West;
          if (VirtualGrid.I.IsPointInGrid(we))
          {
            VirtualGrid.I.SetCost(we, 1);
            this.Taken.Add(we);
          }
          this.Taken.Add(rndp + Point.West);
          c++;
        }
      }

    }

    void GenerateSmallIsland(int tot)
    {
      int c = 0;
      while (c < tot)
      {
        Point rndp = new Point(UnityEngine.Random.Range(0, 21), UnityEngine.Random.Range(0, 21));
        bool ok = true;
        foreach (var t in this.Taken)
        {
          if (t.Distance(rndp) < 3)
          {
            ok = false;
            break;
          }
        }
        if (ok)
        {
          CreateSmallIsland(rndp);
          this.Taken.Add(rndp);
          c++;
        }
      }
    }

    /// <summary>
    /// Adding to the manager's list is what lets Save write this island for Restore.
    /// </summary>
    static void CreateSmallIsland(Point rndp)
    {


      var new_island = GameObject.Instantiate(SeaWorldElements.I.SmallIslandPrefab, SeaWorldElements.I.ElementsRoot);
      new_island.transform.position = VirtualGrid.I.FindPositionAtPoint(rndp);
      VirtualGrid.I.SetCost(rndp, 1);
      OffshoreSafetyManager.I.SmallIslands.Add(rndp);
    }

    static void CreateMediumIsland(Point rndp)
    {


      var new_island = GameObject.Instantiate(SeaWorldElements.I.MediumIslandPrefab, SeaWorldElements.I.ElementsRoot);
      new_island.transform.position = VirtualGrid.I.FindPositionAtPoint(rndp);
      VirtualGrid.I.SetCost(rndp, 1);
      OffshoreSafetyManager.I.MediumIslands.Add(rndp);
    }

    void GeneratePlatformsOfType(PlatformState.TypeValue type, int tot, bool firstIsAbandoned = false)
    {
      bool firstCreated = false;
      int c = 0;
      while (c < tot)
      {
        // Coordinates run from 1 to 19, keeping platforms off the outermost rows and columns used
        // by islands.
        Point rndp = new Point(UnityEngine.Random.Range(1, 20), UnityEngine.Random.Range(1, 20));
        bool ok = true;
        foreach (var t in this.Taken)
        {
          if (t.Distance(rndp) < 3)
          {
            ok = false;
            break;
          }
        }
        if (ok)
        {
          PlatformState platformState = new PlatformState();


          platformState.Location = rndp;



          platformState.Type = type;


          var id = ((PLATFORM_NAMES)OffshoreSafetyManager.I.Platforms.Count).ToString();


          // Only the first platform of a call with firstIsAbandoned gets true passed to Setup; all
          // later ones get false.
          if (firstIsAbandoned && firstCreated== false)
          {
            platformState.Setup(id, true);
            firstCreated = true;
          }
          else
          {
            platformState.Setup(id, false);
          }


          OffshoreSafetyManager.I.Platforms.Add(platformState);
          this.CreatePlatformDrawer(platformState);

          this.Taken.Add(rndp);
          c++;
        }
      }
    }

    /// <summary>
    /// The drawer is set up before its handlers subscribe to the platform's three events. The
    /// platform cell and the three cells north of it are then blocked on the grid.
    /// </summary>
    void CreatePlatformDrawer(PlatformState platformState)
    {


      var pd = PlatformDrawer.Instantiate(SeaWorldElements.I.PlatformPrefab, SeaWorldElements.I.ElementsRoot);
      pd.transform.position = VirtualGrid.I.FindPositionAtPoint(platformState.Location);

      pd.State = platformState;

      pd.Setup();

      platformState.PlatformDataChanged += pd.PlatformDataChanged;
      platformState.PlatformProducedMore += pd.PlatformProducedMore;
      platformState.PlatformAccidentFree += pd.PlatformAccidentFree;

      Created[platformState] = pd;

      VirtualGrid.I.SetCost(platformState.Location, 1);
      VirtualGrid.I.SetCost(platformState.Location + Point.North, 1);
      VirtualGrid.I.SetCost(platformState.Location + Point.North + Point.East, 1);
      VirtualGrid.I.SetCost(platformState.Location + Point.North + Point.West, 1);

    }

    public void SetupOnFirstUpdate()
    {
      OffshoreSafetyManager.I.Player = new PlayerState();



      // A missing key and a stored false both lead to a new game.
      if (ES2.Exists("OffshoreSafetyGameExist") &&
      ES2.Load<bool>("OffshoreSafetyGameExist"))
      {
        OffshoreSafetyManager.I.LoadBeforePlatforms();
        this.Restore();
        OffshoreSafetyManager.I.LoadAfterPlatforms();
      }
      else
      {
        // Budget is the initial budget plus a random 0 to 99.
        OffshoreSafetyManager.I.Player.Reputation = 5;
        OffshoreSafetyManager.I.Player.Budget = OffshoreSafetyManager.I.GameMechanicsParams.InitialBudget() + UnityEngine.Random.Range(0, 100);
        GameTimeManager.GameElapsedTime = 0;
        this.Generate();
      }
    }



  }

}
