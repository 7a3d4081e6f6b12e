/*
 * Tests text lookup, ministry relationship scoring, grid pathfinding, weather evolution, win/lose
 * checks, the safety HUD, the platform card and helicopter traffic. Every test except the I18n one
 * starts a new game, and the I18n test loads its own CSV text directly. The traffic test advances
 * real game time with Game.Wait and closes messages through Run commands.
 */
using System.Collections.Generic;
using System.Linq;
using OS;
using UnityEngine;
using Xunit;
using ZENROZA;

namespace Tests;

/// <summary>Rules of texts, ministry, grid, weather, tuning, win/lose, HUD and traffic.</summary>
public class RuleWorldTests : GameTest
{
    static OffshoreSafetyManager M => OffshoreSafetyManager.I;

    [Fact]
    public void I18nReadsQuotedCommasLineBreaksPlaceholdersAndShortRows()
    {
        // Row A has quoted commas and a CRLF ending, B has a br tag, C has a %% placeholder, and D
        // is a short row with no IT cell.
        I18n.LoadCSVText("KEY,EN,IT\n" +
                         "A,\"one, two\",\"uno, due\"\r\n" +
                         "B,line<br>next,riga\n" +
                         "C,%% months,%% mesi\n" +
                         "D,only english\n");
        I18n.CurrentLanguage = "EN";
        Assert.Equal("one, two", I18n.T("A"));
        Assert.Equal("line\nnext", I18n.T("B"));
        Assert.Equal("3 months", I18n.T("C", "3"));
        Assert.Equal("only english", I18n.T("D"));
        // An unknown key comes back unchanged.
        Assert.Equal("UNKNOWN_KEY", I18n.T("UNKNOWN_KEY"));
        I18n.CurrentLanguage = "IT";
        Assert.Equal("uno, due", I18n.T("A"));
        Assert.Equal("3 mesi", I18n.T("C", "3"));
        // A row with no cell for the current language returns the key itself instead of falling
        // back to EN.
        Assert.Equal("D", I18n.T("D"));
    }

    [Fact]
    public void MinistryEpisodesDecayWithEachNewOne()
    {
        StartNewGame();
        var r = M.MinistryRelationship;
        r.AllEpisodes.Clear();
        r.PositiveEpisode(1f);
        // Each new episode multiplies every earlier episode's DecayedImpact by 0.97 and leaves
        // Impact unchanged.
        r.NegativeEpisode(1f);
        Assert.Equal(0.97f, r.AllEpisodes[0].DecayedImpact, 5);
        Assert.Equal(1f, r.AllEpisodes[0].Impact);
        // Positivity is the positive decayed impact over the total: 0.97 / (0.97 + 1) ≈ 0.49,
        // which falls in SO_SO.
        Assert.Equal(0.97f / 1.97f, r.HowMuchPositivityInPerc(), 5);
        Assert.Equal("SO_SO", r.State());
        r.NegativeEpisode(1f);
        // A third episode decays the first again (0.97²) and the second once.
        Assert.Equal(0.97f * 0.97f, r.AllEpisodes[0].DecayedImpact, 5);
        Assert.Equal(0.97f, r.AllEpisodes[1].DecayedImpact, 5);
    }

    [Theory]
    [InlineData(7, 3, "BEST_FRIENDS")]
    [InlineData(69, 31, "FRIENDLY")]
    [InlineData(1, 1, "FRIENDLY")]
    [InlineData(49, 51, "SO_SO")]
    [InlineData(1, 4, "SO_SO")]
    [InlineData(19, 81, "BAD")]
    [InlineData(0, 1, "BAD")]
    public void MinistryStateFollowsItsBounds(int positive, int negative, string state)
    {
        StartNewGame();
        var r = M.MinistryRelationship;
        // Sets decayed impacts directly, so the share is positive / (positive + negative). The
        // cases 0.7, 0.69, 0.5, 0.49, 0.2 and 0.19 place the bounds at 0.7, 0.5 and 0.2, each
        // inclusive on its lower side.
        r.AllEpisodes = new List<CharacterTrait<string>.CharacterEpisode>
        {
            new() { Impact = positive, DecayedImpact = positive, Positive = true },
            new() { Impact = negative, DecayedImpact = negative, Positive = false },
        };
        Assert.Equal(state, r.State());
    }

    [Fact]
    public void AStarPathRespectsBlockedCells()
    {
        StartNewGame();
        var g = VirtualGrid.I;
        // Resets every cell to open, so costs left by the new game's world do not bend the path.
        for (int x = 0; x < VirtualGrid.Size; x++)
            for (int y = 0; y < VirtualGrid.Size; y++) g.SetCost(new Point(x, y), 0);
        // A wall at column 5 with one gap at the top.
        for (int y = 0; y < VirtualGrid.Size - 1; y++) g.SetCost(new Point(5, y), 1);
        Point from = new Point(0, 0), to = new Point(10, 0);

        var round = VirtualGrid.AStarPath(from, to, false, false);
        Assert.Equal(from, round[0]);
        Assert.Equal(to, round[^1]);
        Assert.All(round, p => Assert.True(g.Cost(p) < 1f, $"{p} is blocked"));
        Assert.Contains(new Point(5, 20), round);
        // Consecutive points differ by exactly one step on one axis, so the path moves only
        // between orthogonal neighbours.
        for (int i = 1; i < round.Count; i++)
            Assert.Equal(1, System.Math.Abs(round[i].X - round[i - 1].X) + System.Math.Abs(round[i].Y - round[i - 1].Y));

        // A blocked goal is entered only with the first flag.
        g.SetCost(to, 1);
        // With the goal blocked and neither flag set, the result is just the start point.
        Assert.Equal(new List<Point> { from }, VirtualGrid.AStarPath(from, to, false, false));
        Assert.Equal(to, VirtualGrid.AStarPath(from, to, true, false)[^1]);

        // A closed wall is crossed only with the second flag, straight across.
        g.SetCost(new Point(5, 20), 1);
        g.SetCost(to, 0);
        // The first flag does not open wall cells. With the gap closed, the result is again the
        // start alone.
        Assert.Equal(new List<Point> { from }, VirtualGrid.AStarPath(from, to, true, false));
        var crossing = VirtualGrid.AStarPath(from, to, false, true);
        // Eleven points are x 0 to 10 on row 0, a straight line through the wall.
        Assert.Equal(11, crossing.Count);
        Assert.Equal(to, crossing[^1]);
    }

    [Fact]
    public void SeaForceStaysInZeroToNineAndAStormTurnsToImproving()
    {
        StartNewGame();
        var w = WeatherManager.I;
        M.SeaForce = 9;
        w.CurrentTrend = new WeatherManager.Trend { WeatherStateEvolution = WeatherManager.WeatherStateEvolutionConst.WORSENING, UpdatesRemaining = 3 };
        w.EvolveWeather();
        // Worsening at force 9 holds at 9 (STORM) instead of going past the top.
        Assert.Equal((9, WeatherManager.SeaStateConst.STORM), (M.SeaForce, w.SeaState));
        M.SeaForce = 0;
        w.CurrentTrend = new WeatherManager.Trend { WeatherStateEvolution = WeatherManager.WeatherStateEvolutionConst.IMPROVING, UpdatesRemaining = 3 };
        w.EvolveWeather();
        // Improving at force 0 holds at 0.
        Assert.Equal((0, WeatherManager.SeaStateConst.UP_TO_MODERATE), (M.SeaForce, w.SeaState));
        M.SeaForce = 9;
        w.CurrentTrend = new WeatherManager.Trend { WeatherStateEvolution = WeatherManager.WeatherStateEvolutionConst.WORSENING, UpdatesRemaining = 0 };
        w.EvolveWeather();
        Assert.Equal(WeatherManager.WeatherStateEvolutionConst.IMPROVING, w.CurrentTrend.WeatherStateEvolution);
        // A worsening trend with no updates left turns to IMPROVING and lowers the force from 9 to
        // 8, which is GALE.
        Assert.Equal((8, WeatherManager.SeaStateConst.GALE), (M.SeaForce, w.SeaState));
    }

    [Theory]
    [InlineData(2f, 9, "none", null)]
    [InlineData(-0.5f, 10, "lost", "After 10 months your reputation has fallen too low. The field is taken away from you.")]
    public void WinAndLoseThresholds(float reputation, int months, string outcome, string text)
    {
        StartNewGame();
        var wl = WinLoseManager.I;
        // The first case has high reputation before month 10 and ends in no result. The second has
        // negative reputation at month 10 and ends in a loss.
        M.Player.Reputation = reputation;
        OffshoreTimeManager.I.MonthsElapsed = months;
        wl.HasWonOrLost();
        // The panel shows only when there is an outcome, and play stops at the same time.
        Assert.Equal(outcome != "none", wl.WinLosePanel.gameObject.activeSelf);
        Assert.Equal(outcome == "none", M.IsPlaying());
        if (outcome == "none") return;
        Assert.Equal(outcome == "lost", wl.LostLayer.gameObject.activeSelf);
        Assert.Equal(outcome == "won", wl.WonLayer.gameObject.activeSelf);
        Assert.Equal(text, wl.Text.text);
    }

    [Theory]
    [InlineData(0, "SSSSS")] // 95: five squares
    [InlineData(6, "AANNN")] // 35: two squares in the alert colour
    public void HudLightsOneSquarePerStartedTwentySafetyPoints(int badTasks, string squares)
    {
        StartNewGame();
        OffshoreTimeManager.I.MonthsElapsed = 30;
        foreach (var p in M.Platforms)
        {
            p.LastGeneralRevisionMonth = p.LastMaritimeBeaconsMonth = p.LastSealineMaintenanceMonth = p.LastROVInspectionMonth =
                p.LastLocalCheckMonth = p.LastCorrosionPreventionMonth = p.LastSimulationMonth = 30;
            p.EquipSafetyLevel = TT.FinNum.Three;
            // Zeroing a month at month 30 makes that task BAD. Two tasks are zeroed here, and four
            // more when badTasks > 2, six in total.
            if (badTasks > 0) p.LastGeneralRevisionMonth = p.LastMaritimeBeaconsMonth = 0;
            if (badTasks > 2) p.LastSealineMaintenanceMonth = p.LastROVInspectionMonth = p.LastLocalCheckMonth = p.LastCorrosionPreventionMonth = 0;
        }
        var ui = SeaSceneUIConfiguration.I;
        // Passing null makes the HUD recompute from all platforms.
        ui.PlatformDataChanged(null);
        var cg = M.Configuration;
        // Maps each configured colour to a letter, with "?" for any other colour, so one string
        // compares all five squares.
        string Code(Color c) => c == cg.SafetySafeColor ? "S" : c == cg.SafetyAlertColor ? "A" : c == cg.SafetyNeutralColor ? "N" : "?";
        Assert.Equal(squares, string.Concat(new[] { ui.Square1, ui.Square2, ui.Square3, ui.Square4, ui.Square5 }.Select(s => Code(s.color))));
    }

    [Fact]
    public void CardShowsTheSafetyDrawerAgainAfterAnAbandonedPlatform()
    {
        StartNewGame();
        // Single also asserts that the new game has exactly one abandoned platform.
        var abandoned = M.Platforms.Single(p => p.State == PlatformState.StateValue.ABANDONED);
        var other = M.Platforms.First(p => p.State == PlatformState.StateValue.IN_PRODUCTION || p.State == PlatformState.StateValue.SUSPENDED);
        var card = PlatformCardManager.I;
        card.FocusOn(abandoned);
        Assert.False(card.Safety.gameObject.activeSelf);
        card.FocusOn(other);
        Assert.True(card.Safety.gameObject.activeSelf);
    }

    [Fact]
    public void HelicopterPausedInFlightFinishesItsTripOncePlayGoesOn()
    {
        StartNewGame();
        var traffic = ShipAndAircraftManager.I;
        // Waits up to 60 steps for the first helicopter to spawn.
        for (int i = 0; i < 60 && traffic.ActiveHelicopters.Count == 0; i++) Game.Wait(1);
        Assert.Single(traffic.ActiveHelicopters);
        var heli = traffic.ActiveHelicopters[0];
        var target = M.Platforms.Single(p => p.HeliDockEngaged);
        // Stretches the spawn interval so that no second helicopter joins the list checked below.
        M.Configuration.HelicopterActivationFrequencyInterval = 100000; // no second helicopter

        // A message pauses play for longer than a cell's flight.
        MessageManager.ShowMessage(null, "pause", true);
        Game.Wait(3);
        // Still GOING after three waits, so the pause held the flight.
        Assert.Equal(AircraftCommander.State.GOING, heli.AirState);
        Run("click MessageManager CloseMessage");

        // One that came in from the right edge (x 20) leaves toward it.
        heli.start = new Point(20, heli.start.Y);
        var entry = VirtualGrid.I.FindPositionAtPoint(heli.start).x;
        float outward = 0;
        for (int i = 0; i < 120 && heli != null; i++)
        {
            Game.Wait(1);
            // Records the x offset from the entry cell while the helicopter is COMPLETING. A
            // positive value means it is heading back toward its entry edge.
            if (heli != null && heli.AirState == AircraftCommander.State.COMPLETING) outward = heli.transform.position.x - entry;
            // Closes any message that pops up, because an open message would keep play paused.
            if (MessageManager.I.MessagePanel.gameObject.activeSelf) Run("wait 1", "click MessageManager CloseMessage");
        }
        // A destroyed Unity object compares equal to null, so this checks that the helicopter was
        // removed.
        Assert.True(heli == null, "the helicopter never finished its trip: " + heli?.AirState);
        Assert.True(outward > 1, "left toward the left edge: " + outward);
        Assert.Empty(traffic.ActiveHelicopters);
        Assert.False(target.HeliDockEngaged);
    }
}
