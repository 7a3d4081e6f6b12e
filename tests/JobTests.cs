/*
 * Plays the game end to end, one test per job. Each test starts from the fresh Game, save folder
 * and log that GameTest sets up, drives it with text commands such as click, wait and drag, and
 * then reads back the Game.Show text dump, fields of the singleton managers and ES2 keys. The
 * static helpers below reach shared game state through those singletons, so a test that builds a
 * second Game reads the new instances after the rebuild. Tests that need a quiet field call
 * NoRandomAccidents right after StartNewGame, before any wait lets time pass. Every test ends by
 * asserting StubRuntime.ExceptionCount is zero, so an exception thrown inside game code during any
 * wait fails the test even when the visible asserts pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using OS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENROZA;
using State = OS.PlatformState.StateValue;
using Kind = OS.PlatformState.TypeValue;

namespace Tests;

/// <summary>
/// One test per job, each played through the host's scenes and taps.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Read on each use, not cached, so after `Game = new Game()` it points at the manager of the
    /// new run.
    /// </summary>
    static OffshoreSafetyManager M => OffshoreSafetyManager.I;
    /// <summary>
    /// Indexing Created throws if the platform has no drawer, so a test using D also checks that
    /// the world generator drew that platform.
    /// </summary>
    static PlatformDrawer D(PlatformState p) => OffshoreWorldGenerator.I.Created[p];
    /// <summary>
    /// Platforms that exist on the sea and can be acted on; the two not-yet-built and the abandoned
    /// one are left out.
    /// </summary>
    static List<PlatformState> Built() => M.Platforms.Where(p => p.State != State.NOT_YET_BUILT && p.State != State.ABANDONED).ToList();
    /// <summary>
    /// Takes the first component of type T among all live objects; it throws if there is none.
    /// </summary>
    static T Find<T>() where T : Component => StubRuntime.AllObjects().SelectMany(o => o.GetComponents<T>()).First();
    /// <summary>
    /// Takes the first object with that name; it throws when no object matches.
    /// </summary>
    static GameObject Obj(string name) => StubRuntime.AllObjects().First(o => o.name == name);
    /// <summary>
    /// Sets the accident directly on the platform, with no random roll. The drawer's alert and the
    /// card title follow from this state.
    /// </summary>
    static Accident Strike(PlatformState p, AccidentType.AccidentTypeNameConst type) => p.CurrentAccident = new Accident(AccidentType.GetAccidentType(type), p);
    /// <summary>
    /// Rounds to three decimals so that float results of the screen fitting can be compared as
    /// exact tuples.
    /// </summary>
    static double R(float x) => Math.Round(x, 3);
    /// <summary>
    /// Pushes every platform's last accident check a million seconds ahead, so the random accident
    /// check does not come due within any test.
    /// </summary>
    static void NoRandomAccidents() { foreach (var p in M.Platforms) p.LastAccidentCandidateChecked = 1e6f; }

    /// <summary>Taps a platform on the sea: a press and a release (camera at its default size, so the card opens).</summary>
    void Open(PlatformState p) => Run($"click {p.ID} OnMouseDown", $"click {p.ID} OnMouseUp", "wait 2");

    /// <summary>
    /// Polls in half-second game-time steps until done() holds or the time runs out. For example,
    /// seconds = 15 allows at most 30 waits.
    /// </summary>
    void WaitUntil(Func<bool> done, float seconds)
    {
        // Between checks only Game.Wait advances game time; done() itself runs no game code.
        for (float t = 0; t < seconds && !done(); t += 0.5f) Game.Wait(0.5f);
        // Checks once more after the loop, so a condition still false at the limit fails with the
        // time in the message.
        Assert.True(done(), "condition not reached in " + seconds + " s");
    }

    // 1
    [Fact]
    public void Start_ShowsBuildLabel_AndEnablesContinueOnlyWithASave()
    {
        // Taken before any command, so this is the start panel as loaded, with no language chosen
        // and no save yet.
        var fresh = Game.Show();
        Assert.Contains("Canvas/StartPanel/Build: build 1.0.0", fresh);
        Assert.Contains("Canvas/StartPanel/Continue [disabled]", fresh);

        StartNewGame();
        Run("wait 1");
        // A new Game on the same persistentDataPath loads the save the first run wrote, which is
        // what enables Continue.
        Game = new Game();
        Assert.Contains("Canvas/StartPanel/Continue [button]", Game.Show());
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 2
    [Fact]
    public void Language_TranslatesIntroLabels_AndStartsTheAnimation()
    {
        // Before a language is set, labels show their raw keys, as the untranslated INTRO_SUBTITLE
        // below shows.
        var before = Game.Show();
        Assert.Contains("Canvas/StartPanel/Subtitle: INTRO_SUBTITLE", before);
        Assert.False(IntroSceneManager.I.IntroAnimations.gameObject.activeSelf);

        Run("click IntroSceneManager SetLanguage IT", "wait 1");
        var after = Game.Show();
        Assert.Contains("Canvas/StartPanel/Subtitle: La sicurezza in mare aperto", after);
        Assert.Contains("Canvas/StartPanel/NewGameButton/NewGameText: Nuova partita", after);
        Assert.Contains("Canvas/StartPanel/NewGameEasyButton/NewGameEasyText: Nuova partita (facile)", after);
        Assert.Contains("Canvas/StartPanel/Continue/ContinueText: Continua", after);
        Assert.Contains("Canvas/StartPanel/AboutText: Informazioni", after);
        // Choosing a language removes the language picker from the shown hierarchy entirely, not
        // just disables it.
        Assert.DoesNotContain("LanguagePick", after);
        Assert.True(IntroSceneManager.I.IntroAnimations.gameObject.activeInHierarchy);
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 3
    [Fact]
    public void NewGame_Easy_RunsEightTutorialStepsWithSiteLinkOnLast_ThenPlayOpensSea()
    {
        // Passing true to PrepareNewGame selects easy mode. The tutorial opens, but no game exists
        // yet until NewGame.
        Run("click IntroSceneManager SetLanguage EN", "wait 1", "click IntroSceneManager PrepareNewGame true", "wait 1");
        Assert.Contains("Canvas/Tutorial/TutorialText: Welcome!", Game.Show());
        Assert.False(ES2.Load<bool>("OffshoreSafetyGameExist"));
        // Step 1 is already showing, so seven more taps reach step 8. The site button must be
        // absent before each tap, that is on steps 1 to 7.
        for (int step = 2; step <= 8; step++)
        {
            Assert.DoesNotContain("GoToSiteButton", Game.Show());
            Run("click IntroSceneManager ShowTutorialNextStep", "wait 1");
        }
        var last = Game.Show();
        Assert.Contains("Canvas/Tutorial/TutorialText: Keep a good reputation long enough and you win.", last);
        Assert.Contains("Canvas/Tutorial/GoToSiteButton/GoToSiteText: Go to the site", last);
        Assert.Contains("Canvas/Tutorial/TutorialEnd/TutorialEndText: Play", last);
        // On the last step the next-step button is gone and only Play (TutorialEnd) can move on.
        Assert.DoesNotContain("Canvas/Tutorial/TutorialButton [button]", last);
        Run("click IntroSceneManager OpenSite SITE_URL");
        Assert.Contains("OpenURL https://example.org/offshore-safety", Log.ToString());

        Run("click IntroSceneManager NewGame", "wait 3");
        Assert.StartsWith("scene Sea", Game.Show());
        Assert.True(OffshoreSafetyManager.EasyMode);
        // Easy mode starts with a budget somewhere in 250 to 349, so the test checks the range,
        // not a fixed number.
        Assert.InRange(M.Player.Budget, 250, 349);
        Assert.True(ES2.Load<bool>("EasyMode"));

        // With the audio fade-in on, entering the scene fades the volume in to the kept level.
        SceneChanger.I.EnterSceneDoFadeInAudio = true;
        // The flag is set first because EnterScene reads it when it starts the fade.
        SceneChanger.I.EnterScene();
        // After 0.25 s the volume is partly faded in. After another 0.5 s the fade has finished at
        // the kept level.
        Run("wait 0.25");
        Assert.InRange(DG.DeAudio.DeAudioManager.globalVolume, 0.1f, 0.9f);
        Run("wait 0.5");
        Assert.Equal(GameManager.PersistedGlobalVolumeLevel, DG.DeAudio.DeAudioManager.globalVolume);
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 4
    [Fact]
    public void WorldGeneration_PlacesIslandsAndPlatformsOfEveryKind_AndSavesAtOnce()
    {
        StartNewGame();
        var ps = M.Platforms;
        // The field has ten platforms: four large, three medium and three small. The misspelled
        // MEDIIUM is the enum member as declared.
        Assert.Equal(new[] { 4, 3, 3 }, new[] { Kind.LARGE, Kind.MEDIIUM, Kind.SMALL }.Select(k => ps.Count(p => p.Type == k)));
        // No two platforms share a location.
        Assert.Equal(ps.Count, ps.Select(p => p.Location).Distinct().Count());
        var hidden = ps.Where(p => p.State == State.NOT_YET_BUILT).ToList();
        Assert.Equal(2, hidden.Count);
        // Unbuilt platforms still get a drawer, but its object stays inactive until the platform
        // is granted.
        Assert.All(hidden, p => Assert.False(D(p).gameObject.activeSelf));
        Assert.Equal(Kind.SMALL, Assert.Single(ps, p => p.State == State.ABANDONED).Type);
        // At least the first built large platform has a helipad; test 12 depends on some helipad
        // existing.
        Assert.True(ps.Except(hidden).First(p => p.Type == Kind.LARGE).HasLandingPlatform);
        Assert.Equal((3, 2), (M.SmallIslands.Count, M.MediumIslands.Count));
        var show = Game.Show();
        // Only platforms on the sea show a label, which is why the hidden ones are left out.
        Assert.All(ps.Except(hidden), p => Assert.Contains($"Elements/{p.ID}/Label: {p.DisplayName}", show));

        Assert.True(ES2.Load<bool>("OffshoreSafetyGameExist"));
        Assert.Equal(3, ES2.LoadList<string>("SmallIslandsSer").Count);
        Assert.Equal(2, ES2.LoadList<string>("MediumIslandsSer").Count);
        // Each platform's state is saved as the enum name under a key that holds its ID. The save
        // happens during StartNewGame, with no explicit Save call.
        Assert.All(ps, p => Assert.Equal(p.State.ToString(), ES2.Load<string>($"PlatformState_{p.ID}_StateValue")));
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 5
    [Fact]
    public void Continue_BringsBackWorldPlatformsAccidentPlayerWeatherMinistryAndTime()
    {
        StartNewGame();
        // Suspending every built platform and blocking random accidents keeps budget, reputation
        // and platform content still while the game runs, so the snapshot below matches after
        // reload.
        NoRandomAccidents();
        foreach (var p in Built()) p.State = State.SUSPENDED;
        var hit = Built().First();
        Strike(hit, AccidentType.AccidentTypeNameConst.SEVERE_STRUCTURAL_FAILURE);
        M.Player.Budget = 123;
        M.Player.Reputation = 4.2f;
        M.SeaForce = 9;
        // With a STABLE trend and three updates left, sea force 9 stays put and the HUD still
        // reads Storm after reload.
        WeatherManager.I.CurrentTrend = new WeatherManager.Trend { WeatherStateEvolution = WeatherManager.WeatherStateEvolutionConst.STABLE, UpdatesRemaining = 3 };
        M.MinistryRelationship.NegativeEpisode(0.7f);
        GameTimeManager.GameElapsedTime = 40;
        M.Save();
        // The short wait lets the save finish before the Game is replaced.
        Run("wait 0.2");
        // A snapshot of each platform as one string, so a single Equal compares the whole world in
        // order.
        var world = M.Platforms.Select(p => $"{p.ID} {p.Type} {p.Location} {p.State} {p.Personnel} {p.Age}").ToList();
        var episodes = M.MinistryRelationship.AllEpisodes.Select(e => (e.Impact, e.Positive)).ToList();

        Game = new Game();
        // This goes through Continue, not a new game, so everything asserted below comes from the
        // save.
        Run("click IntroSceneManager SetLanguage EN", "wait 1", "click IntroSceneManager ContinueGame", "wait 3");
        var show = Game.Show();
        Assert.StartsWith("scene Sea", show);
        Assert.Equal(world, M.Platforms.Select(p => $"{p.ID} {p.Type} {p.Location} {p.State} {p.Personnel} {p.Age}"));
        var back = M.Platforms.Single(p => p.ID == hit.ID);
        Assert.Equal(AccidentType.AccidentTypeNameConst.SEVERE_STRUCTURAL_FAILURE, back.CurrentAccident?.Type.Name);
        Assert.True(D(back).alert.gameObject.activeSelf);
        Assert.Contains("Canvas/HUD/Budget: 123", show);
        // Reputation may drift down a little while the game runs after reload, so only the range
        // 4.0 to 4.2 is checked.
        Assert.InRange(M.Player.Reputation, 4.0f, 4.2f);
        Assert.Contains("Canvas/HUD/Weather: Storm", show);
        Assert.Equal(episodes, M.MinistryRelationship.AllEpisodes.Select(e => (e.Impact, e.Positive)));
        Assert.True(GameTimeManager.GameElapsedTime >= 40);
        Assert.Equal(2, OffshoreTimeManager.I.MonthsElapsed);
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 6
    [Fact]
    public void FieldRunning_MonthsPassPlatformsProduceLoseReputationAndAccidentsStrike()
    {
        StartNewGame();
        var cg = M.Configuration;
        foreach (var p in M.Platforms)
        {
            // Every maintenance task is set 100 months overdue so that each counts as neglected.
            p.LastGeneralRevisionMonth = p.LastSimulationMonth = p.LastROVInspectionMonth = p.LastCorrosionPreventionMonth = -100;
            p.LastSealineMaintenanceMonth = p.LastMaritimeBeaconsMonth = p.LastLocalCheckMonth = -100;
            p.EquipSafetyLevel = TT.FinNum.Two; // seven tasks BAD (and NONE neutral): safety 25
            p.LastAccidentCandidateChecked = -100;
        }
        foreach (var p in Built()) p.State = State.IN_PRODUCTION;
        var empty = Built()[0];
        // Zero content on a producing platform checks that production is capped by what the
        // reservoir holds.
        empty.TotalContent = 0;
        M.LastAccidentActuallyHappened = -100;
        float budget = M.Player.Budget, reputation = M.Player.Reputation;

        // 25 s is more than one 20 s month, enough for at least one month tick, production income
        // and an accident.
        Run("wait 25");
        Assert.True(OffshoreTimeManager.I.MonthsElapsed >= 1);
        Assert.True(M.Player.Budget > budget);
        Assert.Equal(0, empty.TotalProduced); // an empty reservoir yields nothing
        // Exactly one accident is expected in this window, not one per platform.
        var hit = Assert.Single(M.Platforms, p => p.CurrentAccident != null);
        Assert.True(D(hit).alert.gameObject.activeSelf);
        Assert.Equal(M.Audios.Alarm.clip, D(hit).Source.clip);
        Assert.True(D(hit).Source.isPlaying);
        Assert.True(SeaSceneUIConfiguration.I.Zoom.color.a > 0);
        // The reputation loss exceeds a third of the accident's gravity, so production gains
        // cannot hide it.
        Assert.True(M.Player.Reputation < reputation - (float)hit.CurrentAccident.Type.Gravity / 3);
        Assert.Contains(M.MinistryRelationship.AllEpisodes, e => !e.Positive);
        var show = Game.Show();
        Assert.Contains($"Canvas/HUD/Production: {M.Platforms.Sum(p => p.TotalProduced)}", show);
        Assert.Contains($"Canvas/HUD/Budget: {(int)M.Player.Budget}", show);
        // The HUD shows reputation times ten, cut to an integer; for example 4.27 shows as 42.
        Assert.Contains($"Canvas/HUD/Reputation: {(int)(M.Player.Reputation * 10)}", show);
        var ui = SeaSceneUIConfiguration.I;
        // The three summary squares: two alert, one neutral, which matches the low safety set on
        // every platform above.
        Assert.Equal(new[] { cg.SafetyAlertColor, cg.SafetyAlertColor, cg.SafetyNeutralColor }, new[] { ui.Square1.color, ui.Square2.color, ui.Square3.color });
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 7
    [Fact]
    public void PlatformCard_TapZoomsToAFarPlatform_ThenOpensItsCard_LearnMore_Close()
    {
        StartNewGame();
        // The platform farthest from the world origin is picked so the camera has to move to reach
        // it.
        var far = Built().OrderByDescending(p => D(p).transform.position.magnitude).First();
        far.CurrentAccident = null;
        far.State = State.SUSPENDED; // so it does not produce while its card is read
        // ShowFullMap zooms out to size 19. The delta of 2 allows for a zoom still settling after
        // the wait.
        Run("click SeaSceneUIConfiguration ShowFullMap 0", "wait 2");
        Assert.Equal(19, Camera.main.orthographicSize, 2);

        // At full-map zoom the first tap does not open the card. It centres the camera on the
        // platform at size 8.
        Open(far);
        var target = D(far).transform.position;
        Assert.Equal((target.x, target.y, 8f), (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.orthographicSize));
        Assert.DoesNotContain("Canvas/Platform/", Game.Show());

        // The second tap, now at size 8, opens the card.
        Open(far);
        var card = Game.Show();
        Assert.Contains($"Canvas/Platform/PlatformName: {far.DisplayName}", card);
        Assert.Contains($"Canvas/Platform/RemainingBarrels: Reserves: {far.TotalContent}\\nExtracted: {far.TotalProduced}", card);
        Assert.Contains("Canvas/Platform/Title: Suspended", card);
        Assert.Contains($"Canvas/Platform/Values/Age: {far.Age}", card);
        Assert.Contains("Canvas/Platform/MainAction/MainActionText: Start production", card);
        Assert.DoesNotContain("Canvas/Platform/LearnMore [button]", card);
        var lit = PlatformCardManager.I.Safety.Containers.Count(c => c.SquareUI.color != M.Configuration.SafetyNeutralColor);
        // One lit square per started ten points of safety; for example, a level of 25 lights
        // ceil(2.5) = 3.
        Assert.Equal((int)Math.Ceiling(far.SecurityLevel() / 10f), lit);

        Run("click PlatformCardManager ClosePlatform", "wait 1");
        Assert.DoesNotContain("Canvas/Platform/", Game.Show());
        Assert.Equal(SeaSceneManager.Status.EXPLORING_WORLD, SeaSceneManager.I.GameStatus);

        var hurt = Built().First(p => p != far);
        Strike(hurt, AccidentType.AccidentTypeNameConst.MILD_INJURY);
        // With an accident set, the card title shows the accident name instead of the platform
        // state.
        Open(hurt);
        Assert.Contains("Canvas/Platform/Title: Mild injury", Game.Show());
        Run("click PlatformCardManager LearnMoreClick");
        Assert.Contains("OpenURL https://en.wikipedia.org/wiki/First_aid", Log.ToString());
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 8
    [Fact]
    public void Production_StopRestartWithBudget_AndTransformAnAbandonedPlatform()
    {
        StartNewGame();
        NoRandomAccidents();
        foreach (var p in Built()) p.State = State.SUSPENDED;
        var a = Built().First();
        a.State = State.IN_PRODUCTION;
        Open(a);
        // The main action on a producing platform suspends it, closes the card and saves the new
        // state at once.
        Run("click PlatformCardManager DoMainAction", "wait 1");
        Assert.Equal(State.SUSPENDED, a.State);
        Assert.DoesNotContain("Canvas/Platform/", Game.Show());
        Assert.Equal("SUSPENDED", ES2.Load<string>($"PlatformState_{a.ID}_StateValue"));

        var old = M.Platforms.Single(p => p.State == State.ABANDONED);
        M.Player.Budget = 100;
        var reputation = M.Player.Reputation;
        Open(old);
        Assert.Contains("Canvas/Platform/MainAction/MainActionText: Convert", Game.Show());
        // Converting the abandoned platform costs 80 of the 100 budget and adds about one point of
        // reputation.
        Run("click PlatformCardManager DoMainAction", "wait 1");
        Assert.Equal(State.IN_TRANSFORMATION, old.State);
        Assert.Equal(20, M.Player.Budget);
        Assert.InRange(M.Player.Reputation, reputation + 0.9f, reputation + 1.001f);

        Open(a);
        Run("click PlatformCardManager DoMainAction", "wait 1");
        // After the conversion 20 remains, below the 40 a restart costs, so the platform stays
        // suspended and the card shows a message.
        Assert.Contains("Canvas/Platform/Message: Not enough budget to restart production.", Game.Show());
        Assert.Equal(State.SUSPENDED, a.State);
        M.Player.Budget = 100;
        // Same card, same button, now with 100: the restart succeeds and leaves 100 - 40 = 60.
        Run("click PlatformCardManager DoMainAction");
        Assert.Equal(State.IN_PRODUCTION, a.State);
        Assert.Equal(60, M.Player.Budget);
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 9
    [Fact]
    public void Prevention_InfoThenDo_PaysRaisesReputationRecoloursCountsAndSaves_OrRefusesWithoutBudget()
    {
        StartNewGame();
        NoRandomAccidents();
        foreach (var p in Built()) p.State = State.SUSPENDED;
        var p0 = Built().First();
        // Ten months before the current month, so the message below reads MonthsElapsed + 10 and
        // the button shows the alert colour.
        p0.LastROVInspectionMonth = -10;
        Open(p0);
        // TT.Search finds the prevention button named after the action under the card's prevention
        // panel.
        var button = TT.Search(PlatformCardManager.I.MonitorPrevention, "ROV_INSPECTION").GetComponent<Image>();
        Assert.Equal(M.Configuration.DefaultButtonAlertBackground, button.color);

        Run("click PreventionActionManager ClickedForInfo ROV_INSPECTION", "wait 1");
        var info = Game.Show();
        Assert.Contains("Canvas/Platform/Title: ROV inspection", info);
        Assert.Contains($"Canvas/Platform/Message: {OffshoreTimeManager.I.MonthsElapsed + 10} months since the last ROV inspection.", info);
        Assert.Contains("Canvas/Platform/SecondaryAction/SecondaryActionText: Send the ROV", info);
        Assert.Contains("Canvas/Platform/LearnMore [button]", info);

        float budget = M.Player.Budget, reputation = M.Player.Reputation;
        int episodes = M.MinistryRelationship.AllEpisodes.Count;
        // Doing the ROV inspection costs 6, adds 0.2 to 0.25 reputation, clears the alert colour
        // and logs one positive ministry episode.
        Run("click PlatformCardManager DoMainAction", "wait 1");
        Assert.Equal(budget - 6, M.Player.Budget);
        Assert.InRange(M.Player.Reputation, reputation + 0.2f, reputation + 0.251f);
        Assert.Contains("Canvas/Platform/Message: ROV inspection done. Budget spent: 6.", Game.Show());
        Assert.Equal(M.Configuration.DefaultButtonBackground, button.color);
        Assert.Equal(episodes + 1, M.MinistryRelationship.AllEpisodes.Count);
        Assert.True(M.MinistryRelationship.AllEpisodes.Last().Positive);
        // The inspection month is saved as the current month.
        Assert.Equal(OffshoreTimeManager.I.MonthsElapsed, ES2.Load<int>($"PlatformState_{p0.ID}_LastROVInspectionMonth"));
        Run("click PreventionActionManager ClickedForInfo ROV_INSPECTION", "wait 1");
        // Opening the same action's info again shows it has now been done once.
        Assert.Contains("Canvas/Platform/MonitorPrevention/ROV_INSPECTION/Count: 1", Game.Show());

        M.Player.Budget = 0;
        // With the budget at zero, general maintenance is refused with a message and no cost.
        Run("click PreventionActionManager ClickedForInfo GENERAL_MAINTENANCE", "wait 1", "click PlatformCardManager DoMainAction", "wait 1");
        Assert.Contains("Canvas/Platform/Message: Not enough budget for the maintenance.", Game.Show());
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 10
    [Fact]
    public void Containment_CriteriaInOrder_Mismatch_NoPersonnel_NoBudget_SolvedOneThenAll_ClosedownShutsDown()
    {
        StartNewGame();
        NoRandomAccidents();
        var p = Built().First();
        p.State = State.IN_PRODUCTION;
        p.Personnel = 0;
        Strike(p, AccidentType.AccidentTypeNameConst.MAJOR_OIL_SPILL_FROM_PLATFORM);
        M.Player.Budget = 0;
        Open(p);
        var card = Game.Show();
        Assert.Contains("Canvas/Platform/Title: Major oil spill from the platform", card);
        Assert.Contains("Canvas/Platform/MonitorContainment/PLATFORM_CLOSEDOWN [button]", card);
        Assert.DoesNotContain("Canvas/Platform/MonitorPrevention/", card);
        // During an accident the card shows containment actions only; prevention and the main
        // action are hidden.
        Assert.DoesNotContain("Canvas/Platform/MainAction", card);
        Assert.False(M.IsPlaying());

        // Opens a containment action's info, does it, and returns the message, with half-second
        // waits for the card to update.
        string Contain(string action)
        {
            Run($"click ContainmentActionManager ClickedForInfo {action}", "wait 0.5", "click PlatformCardManager DoMainAction", "wait 0.5");
            return ContainmentActionManager.I.Message.text;
        }
        // Closedown is refused at zero budget before any order check, and nothing is spent.
        Assert.Equal("Not enough budget to close the platform down.", Contain("PLATFORM_CLOSEDOWN"));
        M.Player.Budget = 500;
        Assert.Equal("The platform is unmanned: there is no one to act.", Contain("LOCAL_INTERVENTION_TEAMS"));
        // Closedown done before its turn still costs 5. Budget trace: 500 - 5 - 100 - 50 - 5 =
        // 340, while the production stop costs nothing.
        Assert.Equal("Useful, but too early: something else comes first. Budget spent: 5", Contain("PLATFORM_CLOSEDOWN"));
        var reputation = M.Player.Reputation;
        // A wrong action costs its price and takes 0.1 reputation.
        Assert.Equal("This does not help with this accident. Budget spent: 100", Contain("SEALINE_REPAIR"));
        Assert.InRange(M.Player.Reputation, reputation - 0.101f, reputation - 0.099f);
        // The right first step also suspends the platform.
        Assert.Equal("Right move: now the next step.", Contain("TEMPORARY_PRODUCTION_STOP"));
        Assert.Equal(State.SUSPENDED, p.State);
        Assert.Equal("Right move: now the next step. Budget spent: 50", Contain("CAPPING_RECOVERY_DEVICES"));
        // The last correct step clears the accident and shuts the platform down.
        Assert.Equal("Accident contained! Budget spent: 5", Contain("PLATFORM_CLOSEDOWN"));
        Assert.Equal(340, M.Player.Budget);
        Assert.Null(p.CurrentAccident);
        Assert.Equal(State.SHUTDOWN, p.State);

        // After the result is shown, the card closes by itself within 3 s.
        Run("wait 3");
        Assert.DoesNotContain("Canvas/Platform/", Game.Show());
        Assert.True(M.IsPlaying());
        Assert.Equal("SHUTDOWN", ES2.Load<string>($"PlatformState_{p.ID}_StateValue"));
        // With the accident solved, its key is removed from the save, not just left empty.
        Assert.False(ES2.Exists($"PlatformState_{p.ID}_CurrentAccident"));
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 11
    [Fact]
    public void Weather_SeaForceFollowsTheTrend_UpdatesLabelTrendIconAndWaves()
    {
        StartNewGame();
        var w = WeatherManager.I;
        // A worsening trend with five updates left. One update in 15 s takes sea force from 8 to 9
        // (Storm) and the count from 5 to 4.
        w.CurrentTrend = new WeatherManager.Trend { WeatherStateEvolution = WeatherManager.WeatherStateEvolutionConst.WORSENING, UpdatesRemaining = 5 };
        M.SeaForce = 8;
        Run("wait 15");
        Assert.Equal(9, M.SeaForce);
        Assert.Equal(WeatherManager.SeaStateConst.STORM, w.SeaState);
        Assert.Contains("Canvas/HUD/Weather: Storm", Game.Show());
        var ui = SeaSceneUIConfiguration.I;
        Assert.Equal((true, false, false), (ui.WORSENING.gameObject.activeSelf, ui.STABLE.gameObject.activeSelf, ui.IMPROVING.gameObject.activeSelf));
        // The wave material offsets follow the sea state; at Storm they are 75 and 50.
        Assert.Equal((75f, 50f), (w.Waves._OffsetX, w.Waves._OffsetY));
        Assert.Equal(4, w.CurrentTrend.UpdatesRemaining);
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 12
    [Fact]
    public void Traffic_ShipsAndHelicoptersTravelToPlatformsAndBack()
    {
        StartNewGame();
        NoRandomAccidents();
        var traffic = ShipAndAircraftManager.I;
        // A ship may take up to 15 s of game time to appear.
        WaitUntil(() => traffic.ActiveShips.Count > 0, 15);
        var ship = traffic.ActiveShips[0];
        // The ship's end point is a platform's location, and that platform's ship dock is marked
        // taken.
        var target = M.Platforms.Single(p => p.Location.Equals(ship.end));
        Assert.True(target.ShipDockEngaged);
        // Ships start at an X of 0 or 20.
        Assert.Contains(ship.start.X, new[] { 0, 20 });
        Assert.Equal(ShipCommander.State.GOING, ship.VehicleState);

        WaitUntil(() => ship.VehicleState == ShipCommander.State.SERVING, 30);
        var dock = VirtualGrid.I.FindPositionAtPoint(ship.end);
        // While serving, the ship sits at the grid point of its target.
        Assert.Equal((dock.x, dock.y), (ship.transform.position.x, ship.transform.position.y));
        WaitUntil(() => ship.VehicleState == ShipCommander.State.COMPLETING, 40);
        var back = VirtualGrid.I.FindPositionAtPoint(ship.start); // then it sails off the edge
        Assert.Equal(back.y, ship.transform.position.y);
        // On the way back the ship holds the start row but goes past the start column's X, away
        // from the centre.
        Assert.True(Math.Abs(ship.transform.position.x) >= Math.Abs(back.x));
        // Waits until the ship compares equal to null, then checks it has left the active list.
        WaitUntil(() => ship == null, 10);
        Assert.DoesNotContain(ship, traffic.ActiveShips);

        var helipads = Built().Where(p => p.HasLandingPlatform).ToList();
        Assert.NotEmpty(helipads);
        WaitUntil(() => traffic.ActiveHelicopters.Count > 0, 30);
        var heli = traffic.ActiveHelicopters[0];
        // The helicopter goes to a platform with a helipad and marks that platform's heli dock as
        // taken.
        Assert.Contains(helipads, p => p.Location.Equals(heli.end) && p.HeliDockEngaged);
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 13
    [Fact]
    public void Ministry_InspectsPeriodically_AndGiftsAPlatformWhenBestFriends()
    {
        StartNewGame();
        NoRandomAccidents();
        // A negative episode of 5 comes first; the gift is only asserted after the positive
        // episode of 100 further down.
        M.MinistryRelationship.NegativeEpisode(5);
        // One second before 60; the two-second wait crosses it and the periodic inspection fires.
        GameTimeManager.GameElapsedTime = 59;
        Run("wait 2");
        Assert.Contains("Canvas/Messages/Subtext: Ministry inspection passed: no accidents in your field.", Game.Show());
        Run("click MessageManager CloseMessage", "wait 1");
        Assert.DoesNotContain("Canvas/Messages/", Game.Show());

        var hurt = Built().First();
        Strike(hurt, AccidentType.AccidentTypeNameConst.MILD_INJURY);
        // Another 61 s brings the next inspection, which fails because the accident is still open.
        GameTimeManager.GameElapsedTime += 61;
        Run("wait 1");
        Assert.Contains("Canvas/Messages/Subtext: Ministry inspection failed: an accident is still open.", Game.Show());
        Run("click MessageManager CloseMessage", "wait 1");

        var gift = M.Platforms.First(p => p.State == State.NOT_YET_BUILT);
        // A big positive episode turns the ministry's relationship into a gift of the first
        // unbuilt platform, which becomes suspended and visible.
        M.MinistryRelationship.PositiveEpisode(100);
        Run("wait 1");
        Assert.Contains($"Canvas/Messages/Subtext: The ministry appreciates your work and grants you a new platform: {gift.DisplayName}", Game.Show());
        Assert.Equal(State.SUSPENDED, gift.State);
        Assert.True(D(gift).gameObject.activeInHierarchy);
        // The gift message pauses play until it is closed.
        Assert.False(M.IsPlaying());
        Assert.Equal(1, ES2.Load<int>("MinistryGiftedPlatforms"));
        Assert.Equal("SUSPENDED", ES2.Load<string>($"PlatformState_{gift.ID}_StateValue"));
        Run("click MessageManager CloseMessage", "wait 1");
        Assert.True(M.IsPlaying());
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 14
    [Fact]
    public void WinAndLose_LowReputationLoses_LongEnoughPlayWins()
    {
        StartNewGame();
        M.Player.Reputation = 1.5f;
        Run("wait 6");
        Assert.Contains("Canvas/WinLosePanel/Text: After 0 months your reputation has fallen too low. The field is taken away from you.", Game.Show());
        Assert.True(WinLoseManager.I.LostLayer.gameObject.activeSelf);
        Assert.False(WinLoseManager.I.WonLayer.gameObject.activeSelf);
        // The lose text has its minRep placeholder filled in, so the raw name never shows.
        Assert.DoesNotContain("minRep", Game.Show());
        Assert.False(M.IsPlaying());
        // Losing deletes the save flag, so Continue will not offer a finished game.
        Assert.False(ES2.Load<bool>("OffshoreSafetyGameExist"));

        Game = new Game();
        StartNewGame();
        NoRandomAccidents();
        // Pushes the ministry relationship down so that no gift appears over the win.
        M.MinistryRelationship.NegativeEpisode(100);
        // 201 s of game time is shown as 10 months in the win text.
        GameTimeManager.GameElapsedTime = 201;
        Run("wait 6");
        Assert.Contains("Canvas/WinLosePanel/Text: You have run the field safely for 10 months. Well done!", Game.Show());
        Assert.True(WinLoseManager.I.WonLayer.gameObject.activeSelf);
        Assert.False(WinLoseManager.I.LostLayer.gameObject.activeSelf);
        Assert.False(M.IsPlaying());
        Assert.False(ES2.Load<bool>("OffshoreSafetyGameExist"));
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 15
    [Fact]
    public void ProgressPanel_ShowHideToggle_AndHidesItselfAfterFiveSeconds()
    {
        StartNewGame();
        var panel = (RectTransform)Find<ProgressInfoManager>().StateInfoPanel.transform;
        // Hidden is y = -600 and shown is y = 0.
        float Y() => panel.anchoredPosition.y;
        Assert.Equal(-600, Y());
        Run("click ProgressInfoManager Show", "wait 1");
        Assert.Equal(0, Y());
        Assert.Contains("Canvas/StateInfoPanel/StateInfo: You have run the field for 0 months.\\n\\nYour reputation is 50: keep it up.", Game.Show());
        Run("click ProgressInfoManager Hide", "wait 1");
        Assert.Equal(-600, Y());
        // Shown as 22, reputation times ten, which gets the dangerously-low wording.
        M.Player.Reputation = 2.2f; // just above the 20 needed to keep playing
        Run("click ProgressInfoManager Change", "wait 1");
        Assert.Equal(0, Y());
        Assert.Contains("Canvas/StateInfoPanel/StateInfo: You have run the field for 0 months.\\n\\nYour reputation is 22: dangerously low!", Game.Show());
        Run("click ProgressInfoManager Change", "wait 1");
        Assert.Equal(-600, Y());
        // Show opens the panel, and within 6 s it has hidden itself again.
        Run("click ProgressInfoManager Show", "wait 6");
        Assert.Equal(-600, Y());
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 16
    [Fact]
    public void SettingsAndMessages_PanelAudioCreditsSiteMapDragMessageQuitRestart()
    {
        StartNewGame();
        Run("click SeaSceneUIConfiguration OpenSettings", "wait 1.5");
        var settings = Game.Show();
        Assert.Contains("Canvas/Settings/AudioButton/AudioLabel: Audio ON", settings);
        Assert.Contains("Easy mode: off", settings);
        // Settings switch the scene to READING_INFO, and closing them returns to EXPLORING_WORLD.
        Assert.Equal(SeaSceneManager.Status.READING_INFO, SeaSceneManager.I.GameStatus);
        Run("click SettingsManager Audio", "wait 1");
        Assert.Contains("Canvas/Settings/AudioButton/AudioLabel: Audio OFF", Game.Show());
        // Audio OFF sets the listener volume to 0.
        Assert.Equal(0, AudioListener.volume);
        Run("click SettingsManager ShowCredits", "wait 1.5");
        Assert.Contains("Canvas/Settings/Credits/CreditText: Offshore Safety\\nA serious game", Game.Show());
        Run("click SettingsManager CloseCredits", "wait 1.5");
        Assert.DoesNotContain("Canvas/Settings/Credits/", Game.Show());
        Run("click SettingsManager OpenSite SITE_URL", "wait 1");
        Assert.Contains("OpenURL https://example.org/offshore-safety", Log.ToString());
        Run("click SeaSceneUIConfiguration CloseSettings", "wait 1");
        Assert.DoesNotContain("Canvas/Settings/", Game.Show());
        Assert.Equal(SeaSceneManager.Status.EXPLORING_WORLD, SeaSceneManager.I.GameStatus);

        Run("click SeaSceneUIConfiguration ShowFullMap 0", "wait 2");
        // The full map also centres the camera at the origin. A second ShowFullMap goes back to
        // size 8.
        Assert.Equal((0f, 0f, 19f), (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.orthographicSize));
        Run("click SeaSceneUIConfiguration ShowFullMap 0", "wait 2");
        Assert.Equal(8, Camera.main.orthographicSize);
        Run("drag 240 0");
        // A 240-pixel drag at size 8 moves the camera 240 * 2 * 8 / 1920 = 2 units, the other way
        // from the drag, so x = -2.
        Assert.Equal(-240 * 2 * 8f / 1920, Camera.main.transform.position.x, 3);

        // A message shown from code with the OK flag set carries an OK button, and closing it
        // resumes play.
        MessageManager.ShowMessage(null, "A message", true);
        Run("wait 0.5");
        Assert.Contains("Canvas/Messages/ButtonOk [button]", Game.Show());
        Run("click MessageManager CloseMessage", "wait 1");
        Assert.DoesNotContain("Canvas/Messages/", Game.Show());
        Assert.True(M.IsPlaying());

        Run("click SettingsManager Quit", "wait 1");
        // Quit only raises a flag, and the test goes on in the same game.
        Assert.True(StubRuntime.QuitRequested);
        Run("click SettingsManager Restart", "wait 2");
        Assert.StartsWith("scene Intro", Game.Show());
        // Restart goes back to the Intro scene and clears the save flag.
        Assert.False(ES2.Load<bool>("OffshoreSafetyGameExist"));
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }

    // 17
    [Fact]
    public void ScreenFit_WideHdAndThinScreens_ScaleOnceAndMatchCanvas()
    {
        // Each row gives a screen size and the values expected for it: background camera x and
        // size, background and horizon sprite scale, canvas scale and the canvas scaler's match
        // value.
        var screens = new[] { (w: 1920, h: 1080, x: "1.8", size: 6f, sprite: 0.8f, canvas: 0.8f, match: 1f),
                              (w: 1080, h: 1920, x: "1.62", size: 5f, sprite: 1f, canvas: 1f, match: 1f),
                              (w: 1080, h: 2400, x: "2.1", size: 6f, sprite: 0.8f, canvas: 1f, match: 0f) };
        foreach (var s in screens)
        {
            // A new Game for each screen size. The assertions read the objects of the current one.
            Game = new Game(s.w, s.h);
            // Fit reads five rounded values: camera size, background scale, horizon scale, canvas
            // scale and match.
            Run("wait 0.5");
            (double, double, double, double, double) Fit() => (R(Find<Camera>().orthographicSize), R(Obj("Background").transform.localScale.x),
                R(Obj("Horizon").transform.localScale.x), R(Obj("Canvas").transform.localScale.x), R(Find<CanvasScaler>().matchWidthOrHeight));
            var first = Fit();
            Assert.Equal((R(s.size), R(s.sprite), R(s.sprite), R(s.canvas), R(s.match)), first);
            Assert.Contains($"camera BackgroundCamera ({s.x}, 0, -10) size {s.size}", Game.Show());
            Run("wait 1");
            // Read again after another second must give the same values, which checks the scaling
            // is applied only once and does not build up.
            Assert.Equal(first, Fit());
            Assert.Contains($"camera BackgroundCamera ({s.x}, 0, -10) size {s.size}", Game.Show());
        }
        Assert.Equal(0, StubRuntime.ExceptionCount);
    }
}
