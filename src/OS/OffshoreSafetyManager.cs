/*
 * Holds the game's global state and its persistence, and registers itself as the shared instance
 * at startup. It picks a language if none is set, then loads the translations. It builds the empty
 * island and platform lists and the ministry relationship trait. Loading has two halves that
 * bracket the platform rebuild: time, easy mode and weather come before it, and the player and
 * ministry come after it. Saving is deferred one coroutine step and writes the same ES2 keys, plus
 * the island layout when asked. Ministry data is read back from strings split on "___".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZENROZA;
using TMPro;
using System.Collections.Generic;
using System;

namespace OS
{
  public class OffshoreSafetyManager : GameManager, Setuppable
  {

    [Header("Configuration")]
    public OffshoreSafetyGameConfiguration Configuration;
    public GameMechanicsParams GameMechanicsParams;
    public AudioConfiguration Audios;
    public bool IsInProduction;

    [Header("Computed")]
    public bool GameSetupped;
    /// <summary>
    /// Persisted under the "OffshoreSafety" prefix, both in LoadBeforePlatforms and SaveCoroutine.
    /// </summary>
    public float LastAccidentActuallyHappened;


    [Header("Computed and persisted")]
    public PlayerState Player;
    public List<Point> SmallIslands;
    public List<Point> MediumIslands;
    public List<PlatformState> Platforms;
    /// <summary>
    /// Static, so it is shared across instances; persisted under the bare key "EasyMode".
    /// </summary>
    public static bool EasyMode = false;
    public int MinistryGiftedPlatforms;
    public float MinistryLastGiftedPlatform;
    public CharacterTrait<string> MinistryRelationship;
    public int SeaForce;

    [Header("Other")]
    public static OffshoreSafetyManager I;

    public override GameManager GetConcreteInstance()
    {
      return I;
    }

    public override void SetConcreteInstance()
    {
      I = this;

      SetuppableHolder sh = new SetuppableHolder(nameof(OffshoreSafetyManager));
      sh.IsGlobal = true;
      sh.Manager = this;

      GameManager.PersistedGlobalVolumeLevel = 1f;



      // Only when no language is stored yet, one of "IT" or "EN" is chosen at random through
      // TT.BoolRND.
      if (String.IsNullOrEmpty(I18n.CurrentLanguage))
      {

        if (TT.BoolRND())
        {
          I18n.CurrentLanguage = "IT";
        }
        else
        {
          I18n.CurrentLanguage = "EN";
        }
      }

      // Translations load once: production reads the CSV resource named "I18n", while other builds
      // start a download coroutine instead.
      if (!I18n.Setupped)
      {
        if (IsProduction())
        {
          I18n.LoadCSV(nameof(I18n));
        }
        else
        {
          StartCoroutine(I18n.DownloadCSVCoroutine("YOUR_SPREADSHEET_ID", true, null));
        }
      }

    }

    // Start is called before the first frame update
    public override void OnStart()
    {

    }

    public override bool IsProduction()
    {
      return IsInProduction;
    }



    public void SetupOnFirstUpdate()
    {
      PreventiveActionType.Setup();
      ContainmentActionType.Setup();
      AccidentType.Setup();
      // These lists start empty here, so Restore or Generate fills them from nothing through
      // CreateSmallIsland, CreateMediumIsland and the platform code.
      this.SmallIslands = new List<Point>();
      this.MediumIslands = new List<Point>();
      this.Platforms = new List<PlatformState>();


      // The keys are thresholds from 0 to 0.7, each paired with a label; LoadMinistry later
      // replaces the trait's boundaries and episodes with saved values.
      Dictionary<float, string> l = new Dictionary<float, string>();
      l[0.7f] = "BEST_FRIENDS";
      l[0.5f] = "FRIENDLY";
      l[0.2f] = "SO_SO";
      l[0f] = "BAD";

      this.MinistryRelationship = new CharacterTrait<string>(l, 0.97f);
    }

    // Update is called once per frame
    public override void OnUpdate()
    {
    }

    public void LoadBeforePlatforms()
    {
      // These keys match SaveCoroutine: time values use the "OffshoreSafety" prefix, while
      // MinistryGiftedPlatforms and EasyMode use bare names.
      GameTimeManager.GameElapsedTime = ES2.Load<float>("OffshoreSafety" + nameof(GameTimeManager.GameElapsedTime));
      this.LastAccidentActuallyHappened = ES2.Load<float>("OffshoreSafety" + nameof(this.LastAccidentActuallyHappened));
      this.MinistryGiftedPlatforms = ES2.Load<int>(nameof(this.MinistryGiftedPlatforms));
      EasyMode = ES2.Load<bool>(nameof(EasyMode));
      WeatherManager.I.Restore();
    }

    public void LoadAfterPlatforms()
    {
      // LoadMinistry overwrites fields of the trait created in SetupOnFirstUpdate, so that setup
      // must have run first.
      this.Player.Load();
      LoadMinistry();
    }

    public void Save(bool alsoSetup = false)
    {
      StartCoroutine(SaveCoroutine(alsoSetup));
    }

    IEnumerator<int> SaveCoroutine(bool alsoSetup = false)
    {
      // Yielding first means Save returns at once and every write happens on the coroutine's next
      // step.
      yield return 0;
      // The world generator checks this flag at startup to choose between restoring and
      // generating.
      ES2.Save<bool>(true, "OffshoreSafetyGameExist");
      ES2.Save<float>(GameTimeManager.GameElapsedTime, "OffshoreSafety" + nameof(GameTimeManager.GameElapsedTime));
      ES2.Save<float>(this.LastAccidentActuallyHappened, "OffshoreSafety" + nameof(this.LastAccidentActuallyHappened));
      this.Player.Save();
      WeatherManager.I.Save();
      // Each platform writes its own keys; Restore finds platforms again by their Location key.
      foreach (var pl in this.Platforms)
      {
        pl.Save();
      }
      ES2.Save<int>(this.SeaForce, nameof(this.SeaForce));

      ES2.Save<int>(this.MinistryGiftedPlatforms, nameof(this.MinistryGiftedPlatforms));
      ES2.Save<bool>(EasyMode, nameof(EasyMode));

      // LoadMinistry reads keys beginning with "Ministry_", the same prefix passed here.
      this.MinistryRelationship.Save("Ministry");

      // Generate passes true. Points are stored via ToString and read back with Point.FromString
      // in Restore.
      if (alsoSetup)
      {
        List<string> sli = new List<string>();
        foreach (var sl in this.SmallIslands)
        {
          sli.Add(sl.ToString());
        }
        ES2.Save<string>(sli, "SmallIslandsSer");

        List<string> mli = new List<string>();
        foreach (var sl in this.MediumIslands)
        {
          mli.Add(sl.ToString());
        }
        ES2.Save<string>(mli, "MediumIslandsSer");
      }

    }

    public void LoadMinistry()
    {
      // Boundaries are stored as "label___value" and episodes as
      // "decayedImpact___impact___log___positive". For example, "BAD___0" gives Label BAD and
      // BoundaryValue 0. A string with too few parts throws.
      string[] spl = new string[] { "___" };

      CharacterTrait<string> ct = OffshoreSafetyManager.I.MinistryRelationship;
      ct.OldEpisodesDecay = (float)ES2.Load<float>("Ministry" + "_" + "oldEpisodesDecay");
      List<string> boundaries = ES2.LoadList<string>("Ministry" + "_" + "boundary");
      ct.Boundaries = new List<CharacterTrait<string>.Boundary<string>>();
      foreach (var b in boundaries)
      {
        var parts = b.Split(spl, StringSplitOptions.None);
        var bound = new CharacterTrait<string>.Boundary<string>();
        bound.Label = parts[0];
        bound.BoundaryValue = Single.Parse(parts[1]);
        ct.Boundaries.Add(bound);
      }
      ct.AllEpisodes = new List<CharacterTrait<string>.CharacterEpisode>();
      List<string> episodes = ES2.LoadList<string>("Ministry" + "_" + "allEpisodes");
      foreach (var ep in episodes)
      {
        var parts = ep.Split(spl, StringSplitOptions.None);
        var episode = new CharacterTrait<string>.CharacterEpisode();
        episode.DecayedImpact = Single.Parse(parts[0]);
        episode.Impact = Single.Parse(parts[1]);
        episode.Log = parts[2];
        episode.Positive = Boolean.Parse(parts[3]);
        ct.AllEpisodes.Add(episode);
      }
    }
  }
}
