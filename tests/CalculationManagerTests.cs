using System.IO;
using Lornevia.CommonAndInterfaces.Interop.EKDefinitions;
using Lornevia.CommonAndInterfaces.Interop.Object;
using Lornevia.EchoSounderProcessing.CalculationMgr;
using Lornevia.HostStandIns;
using Xunit;

namespace CalculationMgr.Tests
{
  public class CalculationManagerTests
  {
    /// <summary>
    /// The axis enum is cast to int because SetLogInterval and GetLogInterval take the axis as an
    /// int. Axis 0 with flag 2 is used below to choose the horizontal axis itself rather than a
    /// span.
    /// </summary>
    private const int Ping = (int)enumViewAxis.axisPingNumber;
    private const int Distance = (int)enumViewAxis.axisDistance;
    private const int Time = (int)enumViewAxis.axisTime;
    private const int Depth = (int)enumViewAxis.axisDepth;
    private const int RangeOverBottom = (int)enumViewAxis.axisRangeOverBottom;

    /// <summary>
    /// The value comes back boxed, and the asserts compare it by exact type, so int 500 and double
    /// 500.0 would not be equal.
    /// </summary>
    private static object Get(CalculationManager component, int axis, uint flag)
    {
      object span;
      component.GetLogInterval(axis, out span, flag);
      return span;
    }

    [Fact]
    public void SetLogIntervalChangesPingSpanAndTellsItsSubscribers()
    {
      using (Rig rig = new Rig())
      {
        Recorder recorder = new Recorder();
        int cookie;
        object value;
        // Subscribing on the component directly, not through the parameter server, must give a
        // cookie other than 0. The later change must then reach the recorder exactly once.
        rig.Component.SubscribeEx1("PingSpan", recorder, out cookie, out value);
        // Flag 1 sets the span of the named axis, and reading back with the same flag gives 500.
        rig.Component.SetLogInterval(Ping, 500, 1);
        Assert.Equal(500, Get(rig.Component, Ping, 1));
        Assert.Equal(new object[] { 500 }, recorder.Values);
        Assert.NotEqual(0, cookie);
      }
    }

    [Fact]
    public void AcquireServicesSubscribesToTheTransceiverAndStopClosesIt()
    {
      using (Rig rig = new Rig())
      {
        Assert.Equal("CalculationManager", ((IObjectInfo)rig.Component).Name);
        // Flag 3 gives the latest ping number and distance that arrived, so it shows whether
        // samples still reach the component.
        rig.Ping(7, 10.0);
        Assert.Equal(7, Get(rig.Component, Ping, 3));
        Assert.Equal(10.0, Get(rig.Component, Distance, 3));
        // After Stop, the ping 8 sample must not arrive, so flag 3 still gives 7.
        rig.Component.Stop();
        rig.Ping(8, 10.5);
        Assert.Equal(7, Get(rig.Component, Ping, 3));
        // ReleaseServices is expected to log exactly one debug line.
        rig.Component.ReleaseServices();
        Assert.Single(rig.Take("Debug: CalculationManager.ReleaseServices"));
      }
    }

    [Fact]
    public void PingAxisStartsAnIntervalAtOnePastEachSpanButNotAtPingOne()
    {
      using (Rig rig = new Rig())
      {
        // Axis 0 with flag 2 makes the ping axis horizontal, and flag 1 then sets its span to 100.
        rig.Component.SetLogInterval(0, (int)enumViewAxis.axisPingNumber, 2);
        rig.Component.SetLogInterval(Ping, 100, 1);
        // With span 100, pings 101 and 201 start intervals but ping 1 does not. NewLogInterval
        // ends at 2, the number of intervals started.
        for (int ping = 1; ping <= 250; ping++)
          rig.Ping(ping, 10.0);
        Assert.Equal(new[] { 101, 201 }, rig.Intervals());
        Assert.Equal(2, rig.Get("NewLogInterval"));
      }
    }

    [Fact]
    public void DistanceAxisStartsAnIntervalEachSpanAndRealignsSilentlyOnJumpsAndRewinds()
    {
      using (Rig rig = new Rig())
      {
        rig.Ping(1, 10.0);   // the first sample only sets the mark to 11
        rig.Ping(2, 10.5);
        rig.Ping(3, 11.0);   // reaches it
        rig.Ping(4, 13.5);   // more than one span past: mark 14, no interval
        rig.Ping(5, 14.0);
        rig.Ping(6, 3.25);   // rewind: mark 4
        rig.Ping(7, 4.0);
        // The marks sit one unit past the first sample, so the span here is 1. Reaching a mark
        // exactly (11.0, 14.0, 4.0) counts, while a jump of more than one span only realigns. That
        // leaves pings 3, 5 and 7.
        Assert.Equal(new[] { 3, 5, 7 }, rig.Intervals());
        Assert.Equal(3, rig.Get("NewLogInterval"));
      }
    }

    [Fact]
    public void TimeAxisStartsAnIntervalEachSpanRealignsOnJumpsAndForcesOneOnAJumpBackToPingOne()
    {
      using (Rig rig = new Rig())
      {
        // The marks are multiples of 3000000000, the next one above the sample: 7100000000 gives
        // 9000000000, and 15500000000 gives 18000000000. Unlike the distance axis, a sample
        // exactly at the mark starts nothing, while a jump does start an interval. Going backwards
        // starts one only at ping 1.
        rig.Component.SetLogInterval(0, (int)enumViewAxis.axisTime, 2);
        rig.Ping(1, 0, 7100000000);    // mark 9000000000
        rig.Ping(2, 0, 9000000000);    // at the mark: not past it
        rig.Ping(3, 0, 9000000001);
        rig.Ping(4, 0, 15500000000);   // a jump: realigned to 18000000000, with an interval
        rig.Ping(5, 0, 1000000000);    // backwards while replaying: nothing
        rig.Ping(1, 0, 5000000000);    // backwards at ping 1: forced, mark 6000000000
        rig.Ping(2, 0, 6000000001);
        Assert.Equal(new[] { 3, 4, 1, 2 }, rig.Intervals());
        Assert.Equal(4, rig.Get("NewLogInterval"));
      }
    }

    [Fact]
    public void RestartResetsTheScreenOnceAndEndOfFileAsksForAReplayResetOnce()
    {
      using (Rig rig = new Rig())
      {
        // After flag 3 with a distance, the two following pings together must send one reset with
        // 2 0, not one per ping.
        rig.Component.SetLogInterval(Distance, 10.0, 3);
        rig.Ping(1, 10.0);
        rig.Ping(2, 10.1);
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 2 0" }, rig.Take("Screen: miOCEAN_Reset"));
        Assert.Equal(1, rig.Get("NewLogInterval"));
        // Flag 11 with no value leads to one more reset of the same kind on the next ping.
        rig.Component.SetLogInterval(0, null, 11);
        rig.Ping(3, 10.2);
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 2 0" }, rig.Take("Screen: miOCEAN_Reset"));
        // Flag 13 with 6 is expected to send a single reset with 3 0 across pings 4 to 6.
        rig.Component.SetLogInterval(0, 6, 13);
        rig.Ping(4, 10.3);
        rig.Ping(5, 10.4);
        rig.Ping(6, 10.5);
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 3 0" }, rig.Take("Screen: miOCEAN_Reset"));
      }
    }

    [Fact]
    public void ASourceSwitchMovesTheSubscriptionsToTheNewSource()
    {
      using (Rig rig = new Rig())
      {
        Transceiver player = new Transceiver();
        rig.Context.ParameterServer.Register("Player", "TransceiverMgr", player);
        rig.Context.DataSources.SwitchTo("Player");
        rig.Ping(5, 10.0);
        Assert.Equal(0, Get(rig.Component, Ping, 3));
        player.Ping(9, 10.0, 0);
        Assert.Equal(9, Get(rig.Component, Ping, 3));
      }
    }

    [Fact]
    public void SetLogIntervalStoresWhatGetLogIntervalGives()
    {
      // There is no rig here: the component is used bare, so only stored values are checked, with
      // no screen or subscriber effects.
      CalculationManager component = new CalculationManager();
      component.SetLogInterval(Distance, 2.5, 1);
      component.SetLogInterval(Time, 6000000000UL, 1);
      component.SetLogInterval(Depth, 10.0, 1);
      component.SetLogInterval(RangeOverBottom, 1.5, 1);
      component.SetLogInterval(0, Time, 2);
      component.SetLogInterval(Ping, 42, 3);
      component.SetLogInterval(Depth, 3.5, 4);
      component.SetLogInterval(Depth, 400.0, 5);
      component.SetLogInterval(RangeOverBottom, 20.0, 5);
      component.SetLogInterval(Ping, 1.5, 1);   // not an int: logged and ignored
      // The ping span stays at its starting 200 because the 1.5 was refused. Range over bottom
      // under flag 4 gives 0.0, since only depth was set there. Flag 9 names no setting and gives
      // 0. Each value keeps its type: int for ping, double for lengths, ulong for time.
      Assert.Equal(new object[] { 200, 2.5, 6000000000UL, 10.0, 1.5, Time, 42, 3.5, 0.0, 400.0, 20.0, 0 },
        new[] { Get(component, Ping, 1), Get(component, Distance, 1), Get(component, Time, 1), Get(component, Depth, 1),
          Get(component, RangeOverBottom, 1), Get(component, 0, 2), Get(component, Ping, 3), Get(component, Depth, 4),
          Get(component, RangeOverBottom, 4), Get(component, Depth, 5), Get(component, RangeOverBottom, 5), Get(component, Ping, 9) });
    }

    [Fact]
    public void BaselineFlagsResetTheScreenAndMoveTheBaselineOnlyPastTheMark()
    {
      using (Rig rig = new Rig())
      {
        rig.Ping(1, 10.0);   // distance mark 11
        // Flag 12 with 300 resets the screen and announces the changed interval. It leaves the
        // current ping at 299, one below the value given.
        rig.Component.SetLogInterval(2, 300, 12);
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 1 0", "Screen: miNOTIFY_LOG_INTERVAL_CHANGED 1 0" }, rig.Take("Screen:"));
        Assert.Equal(299, Get(rig.Component, Ping, 3));
        Assert.Equal(1, rig.Get("NewLogInterval"));
        // Flag 19 moves the baseline only past the distance mark of 11. At 10.5 nothing is sent;
        // at 11.5 the message carries 300, the ping given to flag 12, and NewLogInterval drops to
        // 0.
        rig.Component.SetLogInterval(Distance, 10.5, 19);
        Assert.Empty(rig.Take("Screen:"));
        rig.Component.SetLogInterval(Distance, 11.5, 19);
        Assert.Equal(new[] { "Screen: 1174 300 0" }, rig.Take("Screen:"));
        Assert.Equal(0, rig.Get("NewLogInterval"));
      }
    }

    [Fact]
    public void AChangedSettingMakesFlag16RecalculateFromTheCurrentPingOnce()
    {
      using (Rig rig = new Rig())
      {
        int count, result;
        // The component is expected to offer fifteen parameters.
        rig.Component.GetParameterCount(out count);
        Assert.Equal(15, count);
        rig.Context.Survey.SetParameter("CurrentPingPosition", 250);
        rig.Component.SetParameter_r("PelagicChannelMax", 500.0, out result);   // unchanged
        // The 500.0 above equals the value already held, so flag 16 finds nothing changed and
        // sends no reset.
        rig.Component.SetLogInterval(0, null, 16);
        Assert.Empty(rig.Take("Screen:"));
        // A real change to DistanceSpan is accepted with 0. Flag 16 then resets the screen once
        // and requests a replay from CurrentPingPosition, 250. A second flag 16 finds the change
        // already handled.
        rig.Component.SetParameter_r("DistanceSpan", 0.5, out result);
        Assert.Equal(0, result);
        rig.Component.SetLogInterval(0, null, 16);
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 2 0" }, rig.Take("Screen:"));
        Assert.Equal(250, rig.Context.Survey.RequestedPing);
        rig.Component.SetLogInterval(0, null, 16);
        Assert.Empty(rig.Take("Screen:"));
        // A string for the integer PingSpan is refused with -3 instead of being converted.
        rig.Component.SetParameter_r("PingSpan", "many", out result);
        Assert.Equal(-3, result);
      }
    }

    [Fact]
    public void Flag14PublishesTheStorageProgressAndCommitsTheDatabase()
    {
      // The temp file is deleted at once, so the database starts with no file. Its existence after
      // flag 14 shows that the commit wrote it.
      string file = Path.GetTempFileName();
      File.Delete(file);
      using (Rig rig = new Rig("", file))
      {
        Recorder recorder = new Recorder();
        int cookie, result;
        object value;
        // The recorder must see the progress go 1, 2 and then 0 within the single flag 14 call.
        rig.Component.SubscribeEx1_r("ProgressIndicator", recorder, out cookie, out value, out result);
        rig.Component.SetLogInterval(2, 0, 14);
        Assert.Equal(new object[] { 1, 2, 0 }, recorder.Values);
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 4 0" }, rig.Take("Screen:"));
        Assert.True(File.Exists(file));
      }
      File.Delete(file);
    }

    [Fact]
    public void StateRoundTripsInTenthsAndWholeSecondsAndLeavesTheAxisOutInBi60()
    {
      using (Rig rig = new Rig())
      {
        rig.Component.SetLogInterval(Depth, 2.37, 4);
        rig.Component.SetLogInterval(Time, 3005000000UL, 1);
        rig.Component.SetLogInterval(0, Time, 2);
        // MinProcessDepth 2.37 is saved in tenths as 23 and loads back as 2.3. TimeSpan 3005000000
        // (300.5 s in 100-ns units) is saved as 301 whole seconds and loads back as 3010000000.
        StateStorage state = new StateStorage(null);
        rig.Component.SaveState(state, false, null);
        Assert.Equal(new[] { "23", "301", "2" }, new[] { state.Values["MinProcessDepth"], state.Values["TimeSpan"], state.Values["HorizontalAxis"] });
        CalculationManager loaded = new CalculationManager();
        loaded.LoadState(state, false, null);
        Assert.Equal(new object[] { 2.3, 3010000000UL, Time }, new[] { Get(loaded, Depth, 4), Get(loaded, Time, 1), Get(loaded, 0, 2) });
      }
      // With bi60, the horizontal axis is neither saved nor taken from the state, so loading "0"
      // still leaves the distance axis.
      using (Rig rig = new Rig("bi60"))
      {
        StateStorage state = new StateStorage(null);
        rig.Component.SaveState(state, false, null);
        Assert.False(state.Values.ContainsKey("HorizontalAxis"));
        state.Values["HorizontalAxis"] = "0";
        rig.Component.LoadState(state, false, null);
        Assert.Equal(Distance, Get(rig.Component, 0, 2));
      }
    }
  }
}
