/*
 * Tests accident drawing, containment, maintenance scoring, platform setup and save/load rules by
 * driving the game's singletons after a fresh StartNewGame in each test. A shared Tasks table
 * pairs each time-based preventive action with the names of its PlatformState month field and its
 * GameMechanicsParams interval field, and those fields are read and written by reflection.
 * AllGood, Draw and Working prepare a platform and then force one accident check. Draw seeds
 * UnityEngine.Random, so each seed gives a repeatable draw, and the statistical tests loop over
 * fixed seed ranges instead of sampling freely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OS;
using UnityEngine;
using Xunit;
using ZENROZA;
using Random = UnityEngine.Random;
using Name = OS.AccidentType.AccidentTypeNameConst;
using Prev = PreventiveActionType.PreventiveActionTypeNameConst;
using Cont = OS.ContainmentActionType.ContainmentActionTypeNameConst;

namespace Tests;

/// <summary>Rules of accidents, containment and platform state, through the game's own classes.</summary>
public class RuleTests : GameTest
{
    static OffshoreSafetyManager M => OffshoreSafetyManager.I;

    // Every time-based maintenance task: its action, the platform's month field, the interval field.
    static readonly (Prev Action, string Month, string Interval)[] Tasks =
    {
        (Prev.GENERAL_MAINTENANCE, "LastGeneralRevisionMonth", "GeneralMaintenanceRequiredRevisionInterval"),
        (Prev.MARITIME_BEACONS_MAINTENANCE, "LastMaritimeBeaconsMonth", "MaritimebeaconRequiredRevisionInterval"),
        (Prev.SEALINE_MAINTENANCE, "LastSealineMaintenanceMonth", "SealineMaintenanceRequiredRevisionInterval"),
        (Prev.ROV_INSPECTION, "LastROVInspectionMonth", "ROVInspectionRequiredRevisionInterval"),
        (Prev.LOCAL_PLATFORM_CHECK, "LastLocalCheckMonth", "LocalCheckRevisionInterval"),
        (Prev.CORROSION_PREVENTION, "LastCorrosionPreventionMonth", "CorrosionPreventionRequiredRevisionInterval"),
        (Prev.EMERGENCY_RESPONSE_TRAINING, "LastSimulationMonth", "SimulationRequiredInterval"),
    };

    /// <summary>
    /// Looks up a public field by name. A misspelt name makes GetField return null, and SetValue
    /// then throws NullReferenceException.
    /// </summary>
    static void SetMonth(PlatformState p, string field, int month) => typeof(PlatformState).GetField(field).SetValue(p, month);

    /// <summary>Every task done this month and the best equipment: all GOOD.</summary>
    static void AllGood(PlatformState p)
    {
        // Stores the current month as the last-done month, so zero months have elapsed and every
        // task is below its interval, which is the GOOD case.
        foreach (var t in Tasks) SetMonth(p, t.Month, OffshoreTimeManager.I.MonthsElapsed);
        // The top equipment level. The test of the security level shows that Two is also GOOD for
        // protective equipment.
        p.EquipSafetyLevel = TT.FinNum.Three;
    }

    /// <summary>One accident check of the platform's Tick, with both cooldowns long past.</summary>
    static Name? Draw(PlatformState p, int seed)
    {
        // Forces production state so that Tick runs an accident check instead of skipping the
        // platform.
        p.State = PlatformState.StateValue.IN_PRODUCTION;
        // Clears any previous accident, so a non-null result can only come from this Tick.
        p.CurrentAccident = null;
        // Moving both timestamps 1000 back clears the per-platform and the global cooldowns, so
        // the draw is gated only by chance.
        p.LastAccidentCandidateChecked = GameTimeManager.GameElapsedTime - 1000;
        M.LastAccidentActuallyHappened = GameTimeManager.GameElapsedTime - 1000;
        // Reseeding before Tick makes the same seed produce the same outcome across calls, which
        // lets tests compare conditions over identical seed sequences.
        Random.InitState(seed);
        p.Tick();
        return p.CurrentAccident?.Type.Name;
    }

    /// <summary>
    /// Changes platform 0 in place and returns that same object, so later tests in the same game
    /// see these settings.
    /// </summary>
    static PlatformState Working(List<PlatformState.ExtractionType> types, int personnel)
    {
        var p = M.Platforms[0];
        p.ExtractionTypes = types;
        p.Personnel = personnel;
        return p;
    }

    [Fact]
    public void OneCriterionMetByAnyOfItsAlternativesSolvesAll()
    {
        StartNewGame();
        // The constructor takes the type's AND-list of criteria. A single action that meets one
        // alternative of each criterion is enough for SOLVED_ALL.
        var injury = new ContainmentState(AccidentType.GetAccidentType(Name.MILD_INJURY).ContainmentCriteriaInAnd);
        Assert.Equal(ContainmentState.Result.SOLVED_ALL, injury.Did(ContainmentActionType.AllContainmentActionTypes[Cont.LOCAL_INTERVENTION_TEAMS]));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void TaskIsGoodBeforeItsIntervalNeutralAtItBadPastIt(int task)
    {
        StartNewGame();
        var (action, month, intervalField) = Tasks[task];
        var p = M.Platforms[0];
        OffshoreTimeManager.I.MonthsElapsed = 30;
        // For example, with an interval of 6, a last month of 25 means 5 elapsed (GOOD), 24 means
        // exactly 6 (NEUTRAL) and 23 means 7 (BAD).
        var interval = (int)typeof(GameMechanicsParams).GetField(intervalField).GetValue(M.GameMechanicsParams);
        SetMonth(p, month, 30 - interval + 1);
        Assert.Equal(global::PreventiveActionType.MaintenanceState.GOOD, p.GetState(action));
        SetMonth(p, month, 30 - interval);
        Assert.Equal(global::PreventiveActionType.MaintenanceState.NEUTRAL, p.GetState(action));
        SetMonth(p, month, 30 - interval - 1);
        Assert.Equal(global::PreventiveActionType.MaintenanceState.BAD, p.GetState(action));
    }

    [Fact]
    public void SecurityLevelTakesFivePerNeutralAndTenPerBadTask()
    {
        StartNewGame();
        var p = M.Platforms[0];
        OffshoreTimeManager.I.MonthsElapsed = 30;
        AllGood(p);
        // NONE has no case of its own and stays NEUTRAL.
        Assert.Equal(global::PreventiveActionType.MaintenanceState.NEUTRAL, p.GetState(Prev.NONE));
        // All tasks are GOOD, so 95 instead of 100 matches NONE's NEUTRAL costing five.
        Assert.Equal(95, p.SecurityLevel());
        p.EquipSafetyLevel = TT.FinNum.Two;
        Assert.Equal(global::PreventiveActionType.MaintenanceState.GOOD, p.GetState(Prev.PERSONAL_PROTECTIVE_EQUIPMENT));
        Assert.Equal(95, p.SecurityLevel());
        p.EquipSafetyLevel = TT.FinNum.One;
        Assert.Equal(global::PreventiveActionType.MaintenanceState.NEUTRAL, p.GetState(Prev.PERSONAL_PROTECTIVE_EQUIPMENT));
        // Protective equipment moves from GOOD to NEUTRAL: 95 - 5 = 90.
        Assert.Equal(90, p.SecurityLevel());
        p.EquipSafetyLevel = TT.FinNum.Zero;
        Assert.Equal(global::PreventiveActionType.MaintenanceState.BAD, p.GetState(Prev.PERSONAL_PROTECTIVE_EQUIPMENT));
        // NEUTRAL to BAD costs a further five: 90 - 5 = 85.
        Assert.Equal(85, p.SecurityLevel());
        // Exactly one interval elapsed makes general maintenance NEUTRAL: 85 - 5 = 80.
        p.LastGeneralRevisionMonth = 30 - M.GameMechanicsParams.GeneralMaintenanceRequiredRevisionInterval;
        Assert.Equal(80, p.SecurityLevel());
        // Thirty months since the ROV inspection is treated as BAD: 80 - 10 = 70.
        p.LastROVInspectionMonth = 0;
        Assert.Equal(70, p.SecurityLevel());
    }

    [Theory]
    [InlineData(new[] { PlatformState.ExtractionType.GAS }, 5)]
    [InlineData(new[] { PlatformState.ExtractionType.OIL, PlatformState.ExtractionType.GAS }, 0)]
    public void DrawnAccidentFitsThePlatformsExtractionAndPersonnel(PlatformState.ExtractionType[] types, int personnel)
    {
        StartNewGame();
        var p = Working(types.ToList(), personnel);
        var drawn = new List<AccidentType>();
        for (int seed = 0; seed < 300; seed++)
        {
            // Clears the history each round, so the exclusion of recent accident types cannot
            // remove candidates from the pool.
            p.AllAccidents.Clear();
            if (Draw(p, seed) is Name n) drawn.Add(AccidentType.GetAccidentType(n));
        }
        // More than a third of the seeds must produce an accident. Otherwise the checks below
        // would pass on too few samples.
        Assert.True(drawn.Count > 100, $"only {drawn.Count} accidents in 300 draws");
        // Only a single-type platform is checked per type, because on a mixed platform an accident
        // may fit either type.
        if (types.Length == 1)
            Assert.All(drawn, t => Assert.Contains(types[0], t.PossibleForPlatformTypes));
        if (personnel == 0)
            Assert.All(drawn, t => Assert.False(t.InvolvesHumans, t.Name + " involves humans"));
    }

    [Fact]
    public void DrawExcludesTheLastThreeAccidentTypesButNotTheFourthBack()
    {
        StartNewGame();
        var p = Working(new List<PlatformState.ExtractionType> { PlatformState.ExtractionType.OIL, PlatformState.ExtractionType.GAS }, 5);
        // Order matters. The last three entries are the most recent ones and must be excluded,
        // while the first is the fourth back and stays eligible.
        var history = new[] { Name.MINOR_MECHANICAL_FAILURE, Name.MINOR_ELECTRICAL_FAILURE, Name.MINOR_STRUCTURAL_FAILURE, Name.POSSIBLE_COLLISION };
        var drawn = new List<Name>();
        for (int seed = 0; seed < 300; seed++)
        {
            p.AllAccidents.Clear();
            // Constructing an Accident adds it to the platform's AllAccidents. The save test's
            // expected list shows this too.
            foreach (var n in history) new Accident(AccidentType.GetAccidentType(n), p);
            if (Draw(p, seed) is Name d) drawn.Add(d);
        }
        Assert.DoesNotContain(Name.MINOR_ELECTRICAL_FAILURE, drawn);
        Assert.DoesNotContain(Name.MINOR_STRUCTURAL_FAILURE, drawn);
        Assert.DoesNotContain(Name.POSSIBLE_COLLISION, drawn);
        Assert.Contains(Name.MINOR_MECHANICAL_FAILURE, drawn);
    }

    [Fact]
    public void BadWeatherMakesWeatherFacilitatedAccidentsLikelier()
    {
        StartNewGame();
        var p = Working(new List<PlatformState.ExtractionType> { PlatformState.ExtractionType.OIL, PlatformState.ExtractionType.GAS }, 5);
        // Sets the shared sea state and reruns the same 400 seeds, so only the weather differs
        // between the two samples.
        double WeatherShare(WeatherManager.SeaStateConst sea)
        {
            WeatherManager.I.SeaState = sea;
            var drawn = new List<AccidentType>();
            for (int seed = 0; seed < 400; seed++)
            {
                p.AllAccidents.Clear();
                if (Draw(p, seed) is Name n) drawn.Add(AccidentType.GetAccidentType(n));
            }
            // If there are zero draws this divides by zero and gives NaN, and the comparison below
            // then fails.
            return drawn.Count(t => t.FacilitatedByBadWeather) / (double)drawn.Count;
        }
        var calm = WeatherShare(WeatherManager.SeaStateConst.UP_TO_MODERATE);
        var storm = WeatherShare(WeatherManager.SeaStateConst.STORM);
        Assert.True(storm > calm + 0.2, $"weather-facilitated share: calm {calm:0.00}, storm {storm:0.00}");
    }

    [Fact]
    public void SetupDrawsGasOilAndOilAndGasPlatforms()
    {
        StartNewGame();
        var kinds = new List<string>();
        for (int i = 0; i < 200; i++)
        {
            var p = new PlatformState { Type = PlatformState.TypeValue.MEDIIUM };
            p.Setup("ATHENA");
            // Orders by enum value before joining, so "OIL+GAS" depends on OIL coming before GAS
            // in the enum.
            kinds.Add(string.Join("+", p.ExtractionTypes.OrderBy(e => e)));
        }
        Assert.Contains("GAS", kinds);
        Assert.Contains("OIL", kinds);
        Assert.Contains("OIL+GAS", kinds);
        // Every one of the 200 setups must be one of the three combinations, with no empty or
        // other mix.
        Assert.Equal(200, kinds.Count(k => k is "GAS" or "OIL" or "OIL+GAS"));
    }

    [Fact]
    public void HelicopterBaseIsGuaranteedToTheFirstLargePlatformLeftVisible()
    {
        StartNewGame();
        var generator = OffshoreWorldGenerator.I;
        // Copies the list before it is cleared, so the hidden platforms can be put back later.
        var world = M.Platforms.ToList();
        generator.AtLeastOneHelicopterBase = false;
        M.Platforms.Clear(); // the first platforms created are the hidden ones
        // With no platforms registered, this one counts as hidden, and a hidden large platform
        // does not set the helicopter-base guarantee.
        new PlatformState { Type = PlatformState.TypeValue.LARGE }.Setup("APHRODITE");
        Assert.False(generator.AtLeastOneHelicopterBase);
        // Restores exactly the hidden count, so the next setup is the first visible platform.
        M.Platforms.AddRange(world.Take(M.Configuration.NumberOfHiddenPlatforms));
        var visible = new PlatformState { Type = PlatformState.TypeValue.LARGE };
        visible.Setup("ARTEMIS");
        Assert.True(visible.HasLandingPlatform);
        Assert.True(generator.AtLeastOneHelicopterBase);
    }

    [Fact]
    public void PlatformSaveLoadKeepsItsAccidentsExactly()
    {
        StartNewGame();
        var p = M.Platforms.First(x => x.State != PlatformState.StateValue.ABANDONED);
        p.AllAccidents.Clear();
        new Accident(AccidentType.GetAccidentType(Name.MINOR_MECHANICAL_FAILURE), p);
        new Accident(AccidentType.GetAccidentType(Name.POSSIBLE_COLLISION), p);
        p.CurrentAccident = new Accident(AccidentType.GetAccidentType(Name.SMALL_FIRE), p);
        p.Save();
        // A new instance with only the ID is enough for Load to find the saved data.
        var q = new PlatformState { ID = p.ID };
        q.Load();
        Assert.Equal(Name.SMALL_FIRE, q.CurrentAccident.Type.Name);
        // SMALL_FIRE appears last because constructing the current accident also adds it to the
        // history.
        Assert.Equal(new[] { Name.MINOR_MECHANICAL_FAILURE, Name.POSSIBLE_COLLISION, Name.SMALL_FIRE }, q.AllAccidents.Select(a => a.Type.Name));
        Assert.Equal((p.Location, p.Type, p.State, p.Personnel, p.TotalContent), (q.Location, q.Type, q.State, q.Personnel, q.TotalContent));
        Assert.Equal(p.ExtractionTypes.OrderBy(e => e), q.ExtractionTypes.OrderBy(e => e));
        // Saving the loaded platform again and loading it keeps the same history.
        q.Save();
        q.Load();
        // Still 3 rather than 6, so Load replaces the history instead of appending to the list it
        // already has.
        Assert.Equal(3, q.AllAccidents.Count);
    }

    [Fact]
    public void PlatformSaveLoadKeepsEveryMaintenanceMonth()
    {
        StartNewGame();
        var p = M.Platforms.First(x => x.State != PlatformState.StateValue.ABANDONED);
        OffshoreTimeManager.I.MonthsElapsed = 12;
        // Gives distinct months 3 to 9, so a save that swapped two fields would show up as a
        // mismatch.
        for (int i = 0; i < Tasks.Length; i++) SetMonth(p, Tasks[i].Month, 3 + i);
        p.Save();
        var q = new PlatformState { ID = p.ID };
        q.Load();
        // Pairs each value with its field name, so a failure names the field that changed.
        Assert.All(Tasks, t => Assert.Equal((t.Month, typeof(PlatformState).GetField(t.Month).GetValue(p)), (t.Month, typeof(PlatformState).GetField(t.Month).GetValue(q))));
        Assert.Equal(p.SecurityLevel(), q.SecurityLevel());
    }
}
