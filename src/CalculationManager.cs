/*
 * Decides when a new calculation (log) interval starts, using the vessel distance and ping number
 * it receives from the TransceiverMgr parameters of the active data source. The axis can be ping
 * count, distance or time. At each boundary it sends a log-interval-changed message to the screen
 * manager and raises the published NewLogInterval counter. Its settings are parameters held by an
 * internal ParameterProvider, and every provider and publisher interface call is forwarded to it.
 * Changing a grid-related setting through SetParameter marks the grid as changed, so a later
 * SetLogInterval flag 16 can request a recalculation. The expected order is AcquireServices, which
 * subscribes, then Stop, which unsubscribes, and then ReleaseServices; LoadState and SaveState
 * keep the settings across sessions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using Lornevia.CommonAndInterfaces.Interop.Object;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
using Lornevia.CommonAndInterfaces.Interop.ScreenManagement;
using Lornevia.CommonAndInterfaces.Interop.RegionManagement;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility.Parameter.Provider;
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
using Lornevia.CommonAndInterfaces.Interop.EsTopMenuManagement;
using Lornevia.CommonAndInterfaces.Interop.SurveyManagement;
using Lornevia.CommonAndInterfaces.Interop.PersistState;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;
using Lornevia.CommonAndInterfaces.Interop.EKDefinitions;


namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
	/// <summary>
	/// The fixed Guid and ProgId let the component manager create this class through COM.
	/// </summary>
	[Guid("B159770D-B296-456f-98B5-1F3CA7BA7AB4")]
  [ComVisible(true), ProgId("Lornevia.CalculationMgr.CalculationManager")]
	public class CalculationManager : IObjectRunControl, IObjectInfo, IParameterSubscriber2, IPersistState, 
    ICalculationManager, IParameterProvider, IParameterPublisher, IParameterProvider3, IParameterProvider2,
    IParameterPublisher3, IParameterPublisher2, IParameterLocator, IDataSourceObserver, IParameterProviderDN
	{
    /// <summary>
    /// Passed as the second argument of the ocean reset message in SetLogInterval flag 12, where
    /// the other resets use named constants.
    /// </summary>
    private const int resetOceanClearGrid = 1;
    /// <summary>
    /// Sent as a message id by SetLogInterval flag 19, with the ping after the current one as its
    /// argument.
    /// </summary>
    private const int notifyLogBaselineChanged = 1174;

    /// <summary>
    /// The four service references are set in AcquireServices and cleared in ReleaseServices. Each
    /// use elsewhere checks them for null first, because a service that cannot be located leaves
    /// its field null.
    /// </summary>
    private IParameterServerDN paramServer = null;
    private ICommandTarget screenManager = null;
    private IParameterProvider surveyMgr = null;
    private ISurveyDatabaseManager3 surveyDatabase = null;

    /// <summary>
    /// Holds every parameter registered in the constructor and serves all forwarded
    /// IParameterProvider, IParameterPublisher and IParameterProviderDN calls.
    /// </summary>
    private ParameterProvider   paramProv = new ParameterProvider();
    private IntParameter        intervalType = new IntParameter();
    private DoubleParameter     distanceSpan = new DoubleParameter();
    private IntParameter        timeintervalUnit = new IntParameter();
    private IntParameter        distanceintervalUnit = new IntParameter();
    private IntParameter        displayGrid = new IntParameter();

    /// <summary>
    /// The three span settings are read by NotifyValueChanged for the ping, time and distance axes.
    /// SetLogInterval flag 1, LoadState and the parameter provider can all change them.
    /// </summary>
    private IntParameter pingSpan = new IntParameter();
    private LongLongParameter timeSpan = new LongLongParameter();
    private IntParameter    gridSetting = new IntParameter();
    private DoubleParameter pelagicChannelThickness = new DoubleParameter();
    private DoubleParameter bottomChannelThickness = new DoubleParameter();
    private DoubleParameter pelagicChannelMax = new DoubleParameter();
    private DoubleParameter bottomChannelMax = new DoubleParameter();
    private IntParameter    debugFlag = new IntParameter();
    /// <summary>
    /// Stepped 1, 2, 0 by SetLogInterval flag 14, so a subscriber can follow the reset and commit
    /// stages.
    /// </summary>
    private IntParameter    progressIndicator = new IntParameter();
    /// <summary>
    /// Counts intervals. It is set to 1 when data first arrives after a restart and by flag 12, set
    /// to 0 by flag 19, and incremented at each interval boundary.
    /// </summary>
    private IntParameter    logInterval = new IntParameter();

    /// <summary>
    /// Set when the global AppName is BI60. LoadState and SaveState then skip the HorizontalAxis
    /// value.
    /// </summary>
    private bool    bPostProcessingSystem = false;
    private string  applicationName = "";
    private string  name = null;
    private string  description = null;
    private int     iD;
    /// <summary>
    /// Subscription cookies from the parameter server. 0 means not subscribed, and
    /// NotifyValueChanged uses the cookie to tell the two incoming values apart.
    /// </summary>
    private int     distanceCookie = 0;
    private int     pingCookie = 0;
    /// <summary>
    /// The last value received on the PingNumber subscription, or one set by SetLogInterval flags 3
    /// and 12. The distance handler uses whatever value is current, so it may lag the distance by
    /// one notification.
    /// </summary>
    private int     pingNumber;
    private int     nextPingNumberTic;
    private double  vesselDistance;
    private ulong    currentTime;
    /// <summary>
    /// Prefix for the subscription names. NotifyActiveSourceChanged sets it to the source name plus
    /// "/", for example "Local/", giving "Local/TransceiverMgr/PingNumber".
    /// </summary>
    private string  dataSource = "Local";
    /// <summary>
    /// Distance at which the next interval starts. -1 makes the first distance received realign it,
    /// with no interval reported for that notification.
    /// </summary>
    private double  nextDistanceTic = - 1;
    /// <summary>
    /// Time of the next interval boundary, in the same units as dwlTime. 0 means it has not been
    /// aligned yet.
    /// </summary>
    private ulong   nextTimeTic = 0;
    /// <summary>
    /// Three states: 0 before any start signal; 1 after SetLogInterval flag 3, 11 or 16; 2 once the
    /// first distance after that has sent the reset. Later distances are then processed normally.
    /// </summary>
    private short   started = 0;
    /// <summary>
    /// End-of-file ping set by SetLogInterval flag 13. The large value serves as "no end pending"
    /// and is restored after the end has been handled.
    /// </summary>
    private int     maxPingNumber = 10000000;
    /// <summary>
    /// Stored by SetLogInterval flag 4 for the depth axis and returned by GetLogInterval flag 4. It
    /// is persisted in tenths of a unit.
    /// </summary>
    private double  minProcessDepth = 0;
    /// <summary>
    /// Set when SetParameter or SetParameter_r receives a different value for a span, axis or
    /// channel setting. SetLogInterval flag 16 recalculates only while it is true, and clears it
    /// when it succeeds.
    /// </summary>
    private bool    gridChanged;

		//---------------------------------------------------------------------
		public CalculationManager()
		{
      name = "CalculationManager";
      nextPingNumberTic = (int)pingSpan;

      // Registers each setting with the provider under the name clients use in GetParameter and
      // SetParameter. The third argument is the starting value.
      paramProv.Add(intervalType.Initialize("HorizontalAxis", "Axis type defining length of calculation interval", (int)enumViewAxis.axisPingNumber));
      paramProv.Add(distanceSpan.Initialize("DistanceSpan", "Calculation interval if distance is selected", 1.0, 0.0, 10001.0, 1.0));
      paramProv.Add(pingSpan.Initialize  ("PingSpan", "Calculation interval if ping numbers is selected",  200,   0,  10000, 200));
      // Time spans are in the same 100 ns units as the FILETIME notification time. The default of
      // 3,000,000,000 is 300 seconds, which LoadState and SaveState convert to and from whole
      // seconds.
      paramProv.Add(timeSpan.Initialize("TimeSpan", "Calculation interval if time is selected", 3000000000, 0, 150000000000, 3000000000));
      paramProv.Add(distanceintervalUnit.Initialize("DistanceIntervalUnit", "Unit if distance is selected", (int)enumHorizontalDistanceUnitType.hduNauticalMiles));
      paramProv.Add(timeintervalUnit.Initialize("TimeIntervalUnit", "Unit if distance is selected", (int)enumHorizontalTimeUnitType.htuMinutes));
      paramProv.Add(gridSetting.Initialize("GridSetting", "Display Setting for grid", (int)enumGridRulingType.grHorGridRulingOn));
      paramProv.Add(pelagicChannelThickness.Initialize("PelagicChannelThickness", "Depth resolution of grid in surface view",  50.0));
      paramProv.Add(bottomChannelThickness.Initialize("BottomChannelThickness", "Depth resolution of grid in bottom view", 2.0));
      paramProv.Add(pelagicChannelMax.Initialize("PelagicChannelMax", "Max depth of grid in surface view", 500.0));
      paramProv.Add(bottomChannelMax.Initialize("BottomChannelMax", "Max range over bottom of grid in in bottom view", 15.0));
      paramProv.Add(debugFlag.Initialize("Debug", "Enable output of debug messages", 0));
      paramProv.Add(progressIndicator.Initialize("ProgressIndicator", "Indicates progress of database storage", 0));
      paramProv.Add(displayGrid.Initialize("DisplayGrid", "Display grid relative to database grid", 1));
      paramProv.Add(logInterval.Initialize("NewLogInterval", "Current log interval sequence number", 0));

      // Overrides the ping-number default passed to Initialize above, so a new instance starts on
      // the distance axis until LoadState or a client changes it.
      intervalType.Update((int)enumViewAxis.axisDistance);
    }


    #region IObjectRunControl
    ///<summary>Called by the component manager to get the object to start. 
    ///This is not called if the managing component is started because a 
    ///remote client calls the instantiating component's IComponentRunControl 
    ///Start member. </summary>
    public void Start()
    {
    }

    /// <summary>
    /// Exceptions here are written with Trace rather than MsgLog.
    /// </summary>
    public void LoadConfiguration(object pUnkConfigManager)
    {
      try
      {
        ParamStg iStream = new ParamStg(pUnkConfigManager);
      }
      catch (Exception ex)
      {
        StringBuilder txt = new StringBuilder("Catched execption: ");
        txt.Append(ex);
        Trace.WriteLine(this, txt.ToString());
      }
    }

    ///<summary>Called by the managing component to let the object acquire 
    ///services it needs. This happens after CreateInstance/CreateInstanceClass is called 
    ///and before IObjectRunControl.Start is called.</summary>
    public void AcquireServices(object pUnkRunContext)
    {
      try
      {
        // Every service is fetched with "as", so a missing service leaves its field null instead
        // of throwing.
        ServiceLocator locator = new ServiceLocator(pUnkRunContext);
        if (locator != null)
        {
          // Add status message log to this component
          MsgLog.Initialize(locator.LocateService(typeof(IStatusMessageSink3)));

          // Find Parameter Server
          paramServer = locator.LocateService(typeof(IParameterServerDN)) as IParameterServerDN;

          // Only the ICommandTarget side is used, for SendMessage calls that reset the ocean view
          // and announce new intervals.
          screenManager = locator.LocateService(typeof(IScreenManager)) as ICommandTarget;

          // The survey manager is read for CurrentPingPosition and cast to IBiFileNavigation when
          // SetLogInterval flag 16 recalculates. Its absence also changes how backward time jumps
          // are handled.
          surveyMgr = locator.LocateService(typeof(ISurveyManager)) as IParameterProvider;
          surveyDatabase = locator.LocateService(typeof(ISurveyDatabaseManager3)) as ISurveyDatabaseManager3;

          // Subscribes to the local source's distance and ping number. It needs paramServer to be
          // found first, otherwise nothing is subscribed until the next source change.
          NotifyActiveSourceChanged("Local");
          IDataSourceManager pDataSourceManager =
                locator.LocateService(typeof(IDataSourceManager)) as IDataSourceManager;
          if (pDataSourceManager != null)
          {
            // Later source switches arrive through NotifyActiveSourceChanged, which moves both
            // subscriptions to the new source.
            pDataSourceManager.AddDataSourceObserver(this);
          }

        }
        // The run context may also carry the global configuration, whose AppName selects
        // post-processing mode.
        IComponentIntegrator2 componentIntegrator = pUnkRunContext as IComponentIntegrator2;
        if (componentIntegrator != null)
        {
          object o = null;
          componentIntegrator.GetGlobalConfiguration(ref o);
          IStructuredParameterStorage params_stg =
            o as IStructuredParameterStorage;
          if (params_stg != null)
          {
            applicationName = params_stg.GetStrValue("AppName");
            // The comparison ignores case because the name is upper-cased first, so "bi60" also
            // enables post-processing.
            if ("BI60" == applicationName.ToUpper())
            {
              bPostProcessingSystem = true;
              if (screenManager == null)
              {
                MsgLog.LogDebugMessage("CalculationManager  failed to connect to ScreenManger");
              }
            }
          }
        }
      }
      catch (Exception)
      {
        MsgLog.LogDebugMessage("CalculationManager Exception in AcquireServices");
      }
    }

    /// <summary>
    /// Only drops the references and does not close subscriptions. Stop needs paramServer to
    /// unsubscribe, so it must run before this, or the cookies stay nonzero.
    /// </summary>
    public void ReleaseServices()
    {
      MsgLog.LogDebugMessage("CalculationManager.ReleaseServices");
      paramServer = null;
      screenManager = null;
      surveyMgr = null;
      surveyDatabase = null;
    }

    ///<summary>Called by the managing component to tell this object to 
    ///stop. Calling this method is equivalent to the component it manages 
    ///closing for normal operation.</summary>
    public void Stop()
    {
      // Closes both subscriptions under the current dataSource prefix and zeroes the cookies, so a
      // later NotifyActiveSourceChanged does not try to close them again.
      int result = 0;
      try
      {
        if (paramServer != null && 0 != distanceCookie)
        {
          string fullName = dataSource + "TransceiverMgr/VesselDistance";
          paramServer.CloseSubscriptionNC_r(fullName, distanceCookie, ref result);
          distanceCookie = 0;
        }
        if (paramServer != null && 0 != pingCookie)
        {
          string fullName = dataSource + "TransceiverMgr/PingNumber";
          paramServer.CloseSubscriptionNC_r(fullName, pingCookie, ref result);
          pingCookie = 0;
        }
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: Stop catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    /// <summary>Called by the managing component whenever a services enumerator is needed.</summary>
    /// <param name="ppIUnkEnum">IEnumUnknown-derived object that you can use to enumerate your subobjects.</param>
    public void EnumSubObjects(out System.Object ppIUnkEnum)
    {
      ppIUnkEnum = null;
    }

    #endregion IObjectRunControl

    #region IObjectInfo Members
    /// <summary>
    /// The IObjectInfo members report no owner, CLSID, meta object or sub-objects. Only Name,
    /// Description and ID hold values.
    /// </summary>
    public object Owner
    {
      get
      {
        return null;
      }
    }

    public string CLSID
    {
      get
      {
        return null;
      }
    }

    public string Description
    {
      get
      {
        return description;
      }
      set
      {
        description = value;
      }
    }

    public int ID
    {
      get
      {
        return iD;
      }
      set
      {
        iD = value;
      }
    }

    public object MetaObject
    {
      get
      {
        return null;
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    public int SubObjectsCount
    {
      get
      {
        return 0;
      }
    }
    #endregion IObjectInfo Members
	
    #region IParameterProviderVCS publish events
    /// <summary>
    /// Called by the parameter server for both subscriptions. A ping-number notification only
    /// stores the value. A distance notification stores distance and time, handles a pending
    /// restart, and then tests for an interval boundary on the current axis.
    /// </summary>
    public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
    {
      try
      {
        pIUnkParam = null;
        // Any cookie other than the two stored ones is logged and ignored.
        if (lCookie == distanceCookie)
        {
          vesselDistance = (double)vPar;
          currentTime = dwlTime;
          // The first distance after a start signal resets the ocean view and restarts the counter
          // at 1. Setting started to 2 keeps this to one notification per start signal.
          if (1 == started)
          {
            started = 2;  /* Ignore remaining data during restart */
            MsgLog.LogDebugMessage("CalculationManager.Log data received");
            if (screenManager != null)
            {
              screenManager.SendMessage((int)EsTopMenuManagementConstants.miOCEAN_Reset, (int)EsTopMenuManagementConstants.EPA_RESET_OCEAN_HR_HIGH, 0);
              screenManager.SendMessage((int)EsTopMenuManagementConstants.miNOTIFY_LOG_INTERVAL_CHANGED, 1, 0);
            }
            logInterval.Set(1);
          }
          // Each axis keeps its own next-boundary value. Only the branch for the current axis
          // updates its value, so the others are realigned when their axis is next in use.
          switch ((int)intervalType)
          {
          case (int)enumViewAxis.axisTime:
            if (0 == nextTimeTic)
            {
              // Aligns the first boundary to the next whole multiple of the span. With a span of
              // 300 and a time of 1250, it becomes 1200 + 300 = 1500.
              nextTimeTic = ((currentTime / (ulong)timeSpan) * (ulong)timeSpan)
                + (ulong)timeSpan;
            }
            if (currentTime > nextTimeTic)
            {
              // If time skipped past more than one span, the boundary is realigned before
              // advancing. With next 1500, span 300 and time 2300, it becomes 2100 + 300 = 2400
              // rather than 1800, and only one interval is reported.
              if (currentTime > nextTimeTic + (ulong)timeSpan)
              {
                nextTimeTic = ((currentTime / (ulong)timeSpan) * (ulong)timeSpan);
              }
              nextTimeTic += (ulong)timeSpan;
              if (debugFlag > 0)
              {
                DateTime time = DateTime.FromFileTime((long)dwlTime);
                DateTime utcTime = time.ToUniversalTime();
                MsgLog.LogDebugMessage(String.Format("New log interval ping {0:##}, distance {1:##}, time {2:##}",
                  pingNumber, vesselDistance.ToString("F3"), utcTime.ToString("HH:mm:ss.ff")));
              }
              if (screenManager != null)
              {
                screenManager.SendMessage((int)EsTopMenuManagementConstants.miNOTIFY_LOG_INTERVAL_CHANGED, pingNumber, 0);
              }
              logInterval.Set(1 + (int)logInterval);
              // GC.Collect() seems to improve performance as it otherwise holds on to old allocated memory which may
              // cause page faults, thus slower execution.
              GC.Collect();
            }
            else if (currentTime < nextTimeTic - 2 * (ulong)timeSpan)
            {
              // Time recorded earlier than requested, Force new log
              /* Recalculate on rewind in replay mode or when opening/closing file */
              if (surveyMgr == null || pingNumber == 1)
              {
                // This point is reached when time has fallen more than two spans behind the next
                // boundary, for example on a rewind. A new interval is forced only when there is
                // no survey manager or the ping is 1, and the boundary is then realigned forward
                // from the new time.
                if (debugFlag > 0)
                {
                  DateTime time = DateTime.FromFileTime((long)dwlTime);
                  DateTime utcTime = time.ToUniversalTime();
                  MsgLog.LogDebugMessage(String.Format("New log interval ping {0:##}, distance {1:##}, time {2:##}, backward time jump",
                    pingNumber, vesselDistance.ToString("F3"), utcTime.ToString("HH:mm:ss.ff")));
                }
                if (screenManager != null)
                {
                  screenManager.SendMessage((int)EsTopMenuManagementConstants.miNOTIFY_LOG_INTERVAL_CHANGED, pingNumber, 0);
                }
                logInterval.Set(1 + (int)logInterval);
                nextTimeTic = ((currentTime / (ulong)timeSpan) * (ulong)timeSpan)
                  + (ulong)timeSpan;
              }
            }
            break;
          case (int)enumViewAxis.axisDistance:
            // With span 1.0 and next 6.0, a distance of 6.0 starts a new interval and moves next
            // to 7.0.
            if (vesselDistance >= nextDistanceTic)
            {
              // A jump of more than one span realigns without reporting an interval. From next -1,
              // a distance of 5.3 sets next to 5.3 - 0.3 + 1.0 = 6.0 and returns. The return also
              // skips the end-of-file check below.
              if (vesselDistance > nextDistanceTic + distanceSpan)
              {
                nextDistanceTic = vesselDistance - (vesselDistance % distanceSpan) + distanceSpan;
                return;
              }
              nextDistanceTic += distanceSpan;
              if (debugFlag > 0)
              {
                DateTime time = DateTime.FromFileTime((long)dwlTime);
                DateTime utcTime = time.ToUniversalTime();
                MsgLog.LogDebugMessage(String.Format("New log interval ping {0:##}, distance {1:##}, time {2:##}",
                  pingNumber, vesselDistance.ToString("F3"), utcTime.ToString("HH:mm:ss.ff")));
              }
              if (screenManager != null)
              {
                screenManager.SendMessage((int)EsTopMenuManagementConstants.miNOTIFY_LOG_INTERVAL_CHANGED, pingNumber, 0);
              }
              logInterval.Set(1 + (int)logInterval);
              // GC.Collect() seems to improve performance as it otherwise holds on to old allocated memory which may
              // cause page faults, thus slower execution.
              GC.Collect();
            }
            else if (vesselDistance < nextDistanceTic - distanceSpan)
            {
              /* Recalculate on rewind in replay mode - time of opening/closing file included */
              nextDistanceTic = vesselDistance - (vesselDistance % distanceSpan) + distanceSpan;
              // A rewind of more than one span realigns in the same way and also returns before
              // the end-of-file check.
              return;
            }
            break;
          case (int)enumViewAxis.axisPingNumber:
          default:
            // With a span of 200, intervals start at pings 201, 401 and so on, and ping 1 is
            // excluded by the > 2 test. A span of 1 never gives a remainder of 1, and a span of 0
            // throws DivideByZeroException, which the catch below logs.
            if (((pingNumber % pingSpan) == 1) && (pingNumber > 2) /* Assume bug prevent Darwin to increment ping number */)
            {
              if (debugFlag > 0)
              {
                DateTime time = DateTime.FromFileTime((long)dwlTime);
                DateTime utcTime = time.ToUniversalTime();
                MsgLog.LogDebugMessage(string.Format("New log interval ping {0:##}, distance {1:##}, time {2:##}",
                  pingNumber, vesselDistance.ToString("F3"), utcTime.ToString("HH:mm:ss.ff")));
              }
              if (screenManager != null)
              {
                screenManager.SendMessage((int)EsTopMenuManagementConstants.miNOTIFY_LOG_INTERVAL_CHANGED, pingNumber, 0);
              }
              logInterval.Set(1 + (int)logInterval);
              // GC.Collect() seems to improve performance as it otherwise holds on to old allocated memory which may
              // cause page faults, thus slower execution.
              GC.Collect();
            }
            break;
          }
          // Once the ping set by SetLogInterval flag 13 is reached, the replay-all reset is sent
          // and the marker goes back to its large value so it fires only once.
          if (pingNumber >= maxPingNumber)
          {
            if (screenManager != null)
            {
              // Any data available after replay apparently
              screenManager.SendMessage((int)EsTopMenuManagementConstants.miOCEAN_Reset, (int)EsTopMenuManagementConstants.EPA_RESET_OCEAN_REPLAY_ALL, 0);
            }
            maxPingNumber = 10000000;
          }
        }
        else if (lCookie == pingCookie)
        {
          // The value must be a boxed int, otherwise the unboxing throws and is logged by the
          // catch.
          pingNumber = (int)vPar;
        }
        else
        {
          MsgLog.LogDebugMessage("CalculationManager.Illegal cookie");
        }
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: NotifyValueChanged catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    public void NotifyAttributeChanged(int lCookie, System.String attributeName, object vPar, Object pIUnkParam)
    {
      // Ignore all attributes
    }

    #endregion

    #region ICalculationManager Members

    /// <summary>
    /// flag selects the operation and spanType selects the axis. Each span must be boxed as the
    /// exact type being unboxed: int for pings and the axis, double for distances and depths, ulong
    /// for time. Any other type throws and is only logged.
    /// </summary>
    public void SetLogInterval(int spanType, object span, uint flag)
    {
      int localPingNumber;
      IBiFileNavigation myFileNavigation;
      try
      {
        switch (flag)
        {
        // Changes a span directly, without setting gridChanged.
        case 1: // Set User input interval
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisPingNumber:
            pingSpan.Update((int)span);
            break;
          case enumViewAxis.axisDistance:
            distanceSpan.Update((double)span);
            break;
          case enumViewAxis.axisTime:
            timeSpan.Update((ulong)span);
            break;
          case enumViewAxis.axisDepth:
            pelagicChannelThickness.Update((double)span);
            break;
          case enumViewAxis.axisRangeOverBottom:
            bottomChannelThickness.Update((double)span);
            break;
          }
          break;
        case 2: // SetSpanType
          if (intervalType != (int)span)
          {
            MsgLog.LogDebugMessage(string.Format("Span type changed from {0:##} to {1:##}", (int)intervalType, (int)span));
          }
          intervalType.Update((int)span);
          // Written to the provider directly rather than through this class's SetParameter, so
          // this path does not mark the grid as changed.
          paramProv.SetParameter("HorizontalAxis", span);
          break;
        case 3: /* Update latest log interval value */
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisPingNumber:
            pingNumber = (int)span;
            break;
          case enumViewAxis.axisDistance:
            // Setting the distance realigns the next distance boundary to the following whole
            // span, so the jump is not reported as an interval.
            vesselDistance = (double)span;
            /* Always ignore reply as distance jumps */
            nextDistanceTic = vesselDistance - (vesselDistance % distanceSpan) + distanceSpan;
            break;
          default:
            break;
          }
          // Starts only from state 0. A later flag 3 does not trigger another restart once the
          // first one has run.
          if (started == 0)
          {
            started = 1;
          }
          break;
        case 4: // GetMinimumLogInterval
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisDepth:
            // Only the depth axis stores a value. The range-over-bottom minimum is fixed at 0 in
            // GetLogInterval.
            minProcessDepth = (double)span; /* Legal process interval */
            break;
            
          case enumViewAxis.axisRangeOverBottom:
           break;

          default:
            break;
          }
          break;
        case 5:
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisDepth:
            pelagicChannelMax.Update((double)span);
            break;
          case enumViewAxis.axisRangeOverBottom:
            bottomChannelMax.Update((double)span);
            break;
          }
          break;
        case 11: //ClientsFirstDataReady
          // Unlike flag 3, this re-arms the restart even after one has already run.
          started = 1; /* has no significance in Echoview - this is not reset by file open control */
          break;
        case 12: //Update logBaseline, clear grid, save last datbase to disk
          // One below the given ping, so the next ping counted from here matches the caller's
          // ping.
          pingNumber = (int)span - 1; /* My screen has received a signal to update baseline to current ping - 1 */
          if (screenManager != null)
          {
            screenManager.SendMessage((int)EsTopMenuManagementConstants.miOCEAN_Reset, resetOceanClearGrid, 0);
            screenManager.SendMessage((int)EsTopMenuManagementConstants.miNOTIFY_LOG_INTERVAL_CHANGED, 1, 0);
            // The counter reset and the grid flag clearing happen only when the screen manager is
            // present.
            logInterval.Set(1);
            gridChanged = false;  // Clear flag since grid is computed from start
          }
          break;
	      case 13:
		      // With a span of 5000, the end is reached when the distance handler sees ping 4999
		      // or later.
		      maxPingNumber = (int)span - 1; // Notify end of file, id is not sent here since file always starting at the beginning
		      break;
        case 14:
          if (screenManager != null)
          {
            // The whole sequence, including the database commit, runs only when a screen manager
            // exists.
            progressIndicator.Update(1);
            screenManager.SendMessage((int)EsTopMenuManagementConstants.miOCEAN_Reset, (int)EsTopMenuManagementConstants.EPA_RESET_OCEAN_OPTIONS, 0);
            progressIndicator.Update(2);
            if (surveyDatabase != null)
            {
              surveyDatabase.CommitChanges();
            }
            else // Error
            {
              MsgLog.LogWarningMessage("Failed to commit changes to database");
            }
            progressIndicator.Update(0);
          }
          break;
        case 16:
          // Runs only after a grid setting changed. If the survey manager is missing, the flag
          // stays set, so a later flag 16 can try again.
          if (gridChanged)
          {
            if (screenManager != null)
            {
              screenManager.SendMessage((int)EsTopMenuManagementConstants.miOCEAN_Reset, (int)EsTopMenuManagementConstants.EPA_RESET_OCEAN_HR_HIGH, 0);
            }
            if (surveyMgr != null) //Recalculate
            {
              localPingNumber = (int)surveyMgr.GetParameter("CurrentPingPosition");
              myFileNavigation = surveyMgr as IBiFileNavigation;
              if (myFileNavigation != null)
              {
                // Packs the ping into the upper 16 bits. Ping 250 gives 250 * 65536 + 1 =
                // 16384001.
                myFileNavigation.RequestData(localPingNumber * 0x10000 + 1, (short)enumSurveyValueToRestore.svrGridAndSum);
              }
              started = 1;
              gridChanged = false;  // Clear flag since grid is re-computed
            }
            else // Error
            {
              // Logged at debug level only; the caller is not told that the recalculation did not
              // happen.
              MsgLog.LogDebugMessage("CalculationManager failed to recalculate as surveymgr pointer is missing");
            }
          }
          break;
        case 19: //Update logBaseline, not clear grid, do not to save last database to disk
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisDistance:
            // Acts only on the distance axis when the given distance is past the next boundary.
            // The boundary itself is not moved here. The GC.Collect below runs for every distance
            // call, whether or not the condition holds.
            if (((double)span) > nextDistanceTic && (int)intervalType == (int)enumViewAxis.axisDistance)
            {
              if (screenManager != null)
              {
                screenManager.SendMessage(notifyLogBaselineChanged, pingNumber + 1, 0);
              }
              logInterval.Set(0);
            }
            // GC.Collect() seems to improve performance as it otherwise holds on to old allocated memory which may
            // cause page faults, thus slower execution.
            GC.Collect();
            break;
          default:
            break;
          }
          break;
        default:
          break;
        }
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: SetLogInterval catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    /// <summary>
    /// Mirrors SetLogInterval for flags 1 to 5. Flag 3 returns the current ping or distance, and
    /// flags 4 and 5 return the minimum and maximum channel values.
    /// </summary>
    public void GetLogInterval(int spanType, out object span, uint flag)
    {
      // Any flag or axis not handled below returns a boxed int 0, not a double, so callers that
      // unbox a double must only ask for handled combinations.
      span = 0;
      try
      {
        switch (flag)
        {
        case 1: // Set User input interval
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisPingNumber:
            span = (int)pingSpan;
            break;
          case enumViewAxis.axisDistance:
            span = (double)distanceSpan;
            break;
          case enumViewAxis.axisTime:
            span = (ulong)timeSpan;
            break;
          case enumViewAxis.axisDepth:
            span = (double)pelagicChannelThickness;
            break;
          case enumViewAxis.axisRangeOverBottom:
            span = (double)bottomChannelThickness;
            break;
          default:
            break;
          }
          break;
        case 2: /* Get intervaltype set by user */
          span = (int)intervalType;
          break;
        case 3: /* Echoview need to get angular log reference when starting */
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisPingNumber:
            span = pingNumber;
            break;
          case enumViewAxis.axisDistance:
            span = vesselDistance;
            break;
          default:
            break;
          }
          break;
        case 4: // GetMinimumLogInterval
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisDepth:
            span = minProcessDepth; /* Legal process interval */
            break;
          case enumViewAxis.axisRangeOverBottom:
            // Always 0.0, whatever SetLogInterval flag 4 received for this axis.
            span = 0.0; // Legal seabed range interval
            break;
          default:
            break;
          }
          break;
        case 5: // GetMaximumLogInterval
          switch ((enumViewAxis)spanType)
          {
          case enumViewAxis.axisDepth:
            span = (double)pelagicChannelMax;
            break;
          case enumViewAxis.axisRangeOverBottom:
            span = (double)bottomChannelMax;
            break;
          default:
            break;
          }
          break;
        default:
          break;
        }
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: GetLogInterval catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    #endregion ICalculationManager Members

    #region IPersistState Members

    /// <summary>
    /// Each value is read with the current value as its default, so keys missing from the stored
    /// state leave the setting unchanged. A failure part way through keeps whatever was already
    /// loaded.
    /// </summary>
    public void LoadState(object punkStateContext, bool partialLoad, object clientsEnum)
    {
      try
      {
        ParamStg iStream = new ParamStg(punkStateContext);
        // In post-processing mode the axis is left as it is.
        if (!bPostProcessingSystem)
        { // Let BiCalculatorManager handle this
          intervalType.Update(iStream.GetLongValue("HorizontalAxis", (int)intervalType));
        }
        pingSpan.Update(iStream.GetLongValue("PingSpan", (int)pingSpan));
        distanceSpan.Update(iStream.GetDoubleValue("DistanceSpan", (double)distanceSpan));
        distanceintervalUnit.Update(iStream.GetLongValue("DistanceIntervalUnit", (int)distanceintervalUnit));
        timeintervalUnit.Update(iStream.GetLongValue("TimeIntervalUnit", (int)timeintervalUnit));
        // Stored as an integer in tenths: 2.35 is saved as 23 and loads back as 2.3.
        minProcessDepth = iStream.GetLongValue("MinProcessDepth", (int)(minProcessDepth * 10)) / 10.0;
        pelagicChannelThickness.Update(iStream.GetDoubleValue("PelagicChannelThickness", (double)pelagicChannelThickness));
        bottomChannelThickness.Update(iStream.GetDoubleValue("BottomChannelThickness", (double)bottomChannelThickness));
        pelagicChannelMax.Update(iStream.GetDoubleValue("PelagicChannelMax", (double)pelagicChannelMax));
        bottomChannelMax.Update(iStream.GetDoubleValue("BottomChannelMax", (double)bottomChannelMax));
        // Stored as whole seconds and converted back to 100 ns units. A saved 300 becomes
        // 3,000,000,000.
        timeSpan.Update((ulong)(iStream.GetLongValue("TimeSpan", (int)((ulong)timeSpan / 10000000)))
          * 10000000);
        gridSetting.Update(iStream.GetLongValue("GridSetting", (int)gridSetting));
        debugFlag.Update(iStream.GetLongValue("Debug", (int)debugFlag));
        displayGrid.Update(iStream.GetLongValue("DisplayGrid", (int)displayGrid));
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: LoadState catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    public void SaveState(object punkStateContext, bool partialSave, object clientsEnum)
    {
      try
      {
        // If the context is not IStructuredParameterStorage2, the first Set call throws and the
        // catch logs it, so nothing is saved.
        IStructuredParameterStorage2 oStream = punkStateContext as IStructuredParameterStorage2;
        // Only save this if not in post processing system
        if (!bPostProcessingSystem)
        {
          oStream.SetLongValue("HorizontalAxis", (int)intervalType);
        }
        oStream.SetLongValue("PingSpan", (int)pingSpan);
        oStream.SetDoubleValue("DistanceSpan", (double)distanceSpan);
        oStream.SetLongValue("DistanceIntervalUnit", (int)distanceintervalUnit);
        oStream.SetLongValue("TimeIntervalUnit", (int)timeintervalUnit);
        // Truncates to tenths, matching the division by 10.0 in LoadState.
        oStream.SetLongValue("MinProcessDepth", (int)(minProcessDepth * 10));
        oStream.SetDoubleValue("PelagicChannelThickness", (double)pelagicChannelThickness);
        oStream.SetDoubleValue("BottomChannelThickness", (double)bottomChannelThickness);
        oStream.SetDoubleValue("PelagicChannelMax", (double)pelagicChannelMax);
        oStream.SetDoubleValue("BottomChannelMax", (double)bottomChannelMax);
        // Rounds to the nearest second by adding half a second first: 3,005,000,000 saves as 301
        // and 3,004,999,999 as 300.
        oStream.SetLongValue("TimeSpan", (int)(((ulong)timeSpan + 5000000) / 10000000));
        oStream.SetLongValue("GridSetting", (int)gridSetting);
        oStream.SetLongValue("DisplayGrid", (int)displayGrid);
        oStream.SetLongValue("Debug", (int)debugFlag);
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: SaveState catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    #region IParameterProvider

    /// <summary>
    /// Provider and publisher calls are passed to paramProv unchanged. SetParameter and
    /// SetParameter_r are the exceptions: they first compare the new value for grid-related names.
    /// </summary>
    public void FindParameter(string name, out object ppIUnk)
    {
      paramProv.FindParameter(name, out ppIUnk);
    }

    public void EnumParameters(out object ppIUnk)
    {
      paramProv.EnumParameters(out ppIUnk);
    }

    public object GetParameter(string name)
    {
      return paramProv.GetParameter(name);
    }

    /// <summary>
    /// Before storing a value, compares it with the current setting for the axis, span and channel
    /// names, and sets gridChanged when it differs. The value must be boxed as the exact setting
    /// type, for example ulong for TimeSpan. Otherwise the cast throws, the value is not stored,
    /// and the error is only logged.
    /// </summary>
    public void SetParameter(string name, object val)
    {
      try
      {
        if (name == "HorizontalAxis" && intervalType != (int)val)
        {
          MsgLog.LogDebugMessage(string.Format("Span type changed from {0:##} to {1:##}", (int)intervalType, (int)val));
          gridChanged = true; //Recalculation needed
        }
        if (name == "DistanceSpan" && (double)distanceSpan != (double)val)
        {
          gridChanged = true; //Recalculation needed
        }
        if (name == "PingSpan" && (int)pingSpan != (int)val)
        {
          gridChanged = true; //Recalculation needed
        }
        if (name == "TimeSpan" && (ulong)timeSpan != (ulong)val)
        {
          gridChanged = true; //Recalculation needed
        }
        if (name == "PelagicChannelThickness" && (double)pelagicChannelThickness != (double)val)
        {
          gridChanged = true; //Recalculation needed
        }
        if (name == "BottomChannelThickness" && (double)bottomChannelThickness != (double)val)
        {
          gridChanged = true; //Recalculation needed
        }
        if (name == "PelagicChannelMax" && (double)pelagicChannelMax != (double)val)
        {
          gridChanged = true; //Recalculation needed
        }
        if (name == "BottomChannelMax" && (double)bottomChannelMax != (double)val)
        {
          gridChanged = true; //Recalculation needed
        }
        // Names not tested above pass straight through without affecting gridChanged.
        paramProv.SetParameter(name, val);
      }
      catch (Exception e)
      {
        StringBuilder txt = new StringBuilder("CalculationManager: SetParameter catched execption: ");
        txt.Append(e);
        MsgLog.LogDebugMessage(txt.ToString());
      }
    }

    public void GetParameterByTime(string name, ulong time, out object val)
    {
      paramProv.GetParameterByTime(name, time, out val);
    }

    public void GetParameterAttribute(string paramName, string attributeName, out object attr)
    {
      paramProv.GetParameterAttribute(paramName, attributeName, out attr);
    }

    public void GetParameterCount(out int plCount)
    {
      paramProv.GetParameterCount(out plCount);
    }

    public void SetParameterAttribute(string paramName, string attributeName, object attr)
    {
      paramProv.SetParameterAttribute(paramName, attributeName, attr);
    }

    #endregion

    #region IParameterPublisher

    public void GetFirstParameter(out string parameterName)
    {
      paramProv.GetFirstParameter(out parameterName);
    }

    public void SerializeParameterInfo(string paramName, object pIStg)
    {
      paramProv.SerializeParameterInfo(paramName, pIStg);
    }

    #endregion

    /// <summary>
    /// Forwarded to paramProv like the publisher members above.
    /// </summary>
    public void GetNextParameter(out string parameterName)
    {
      paramProv.GetNextParameter(out parameterName);
    }

    public void SetParameterByTime(string name, object val, ulong time)
    {
      paramProv.SetParameterByTime(name, val, time);
    }

    /// <summary>
    /// Subscribers to these parameters, such as NewLogInterval, are managed by paramProv.
    /// </summary>
    public object Subscribe(string name, object subscriber)
    {
      return paramProv.Subscribe(name, subscriber);
    }

    public void CloseSubscription(string name, object subscriber)
    {
      paramProv.CloseSubscription(name, subscriber);
    }

    public void CloseSubscriptionEx(string name, int cookie)
    {
      paramProv.CloseSubscriptionEx(name, cookie);
    }

    public void SubscribeEx1(string name, object subscriber, out int cookie, out object val)
    {
      paramProv.SubscribeEx1(name, subscriber, out cookie, out val);
    }

    public void SubscribeEx(string name, object subscriber, int cookie)
    {
      paramProv.SubscribeEx(name, subscriber, cookie);
    }

    #endregion IPersistState Members

    #region IDataSourceObserver Members

    /// <summary>Method called by DataSourceManager
    /// </summary>
    /// <param name="bstrServerApplication">"Double Main Control", "Lornevia.Player", "Local"</param>
    public void NotifyActiveSourceChanged(string bstrServerApplication)
    {
      // result is shared by all calls here, so a failure logged for the ping subscription may
      // carry a code left from an earlier call.
      int result = 0;
      string fullName;

      // The old subscriptions are closed under the old prefix before dataSource changes, because
      // the names are built from it.
      if (paramServer != null && 0 != distanceCookie)
      {
        fullName = dataSource + "TransceiverMgr/VesselDistance";
        paramServer.CloseSubscriptionNC_r(fullName, distanceCookie, ref result);
        distanceCookie = 0;
      }
      if (paramServer != null && 0 != pingCookie)
      {
        fullName = dataSource + "TransceiverMgr/PingNumber";
        paramServer.CloseSubscriptionNC_r(fullName, pingCookie, ref result);
        pingCookie = 0;
      }
      // The prefix is replaced even without a parameter server, so a later call closes under the
      // new name.
      dataSource = bstrServerApplication + "/";
      if (paramServer != null)
      {
        fullName = dataSource + "TransceiverMgr/VesselDistance";
        paramServer.Subscribe_r(fullName, this, ref distanceCookie, ref result);
        // Failure is logged only when no cookie was returned and the result is negative. The
        // cookie stays 0, so nothing is closed later.
        if (distanceCookie == 0 && result < 0)
        {
          MsgLog.LogDebugMessage(Name + ": Subscription failed: " + fullName + ". Returned " + result.ToString());
        }
      }
      if (paramServer != null)
      {
        fullName = dataSource + "TransceiverMgr/PingNumber";
        paramServer.Subscribe_r(fullName, this, ref pingCookie, ref result);
        if (pingCookie == 0 && result < 0)
        {
          MsgLog.LogDebugMessage(Name + ": Subscription failed: " + fullName + ". Returned " + result.ToString());
        }
      }
    }
    #endregion

    #region IParameterProviderDN Members

    /// <summary>
    /// The _r members report status through result and are forwarded to paramProv, apart from
    /// SetParameter_r.
    /// </summary>
    public void SetParameterAttribute_r(string parameterName, string attributeName, object attributeValue, out int result)
    {
      paramProv.SetParameterAttribute_r(parameterName, attributeName, attributeValue, out result);
    }

    public void SerializeParameterInfo_r(string parameterName, object storage, out int result)
    {
      paramProv.SerializeParameterInfo_r(parameterName, storage, out result);
    }

    public void GetParameter_r(string parameterName, out object parameterValue, out int result)
    {
      paramProv.GetParameter_r(parameterName, out parameterValue, out result);
    }

    public void SubscribeEx1_r(string parameterName, object notificationCallback, out int cookie, out object parameterValue, out int result)
    {
      paramProv.SubscribeEx1_r(parameterName, notificationCallback, out cookie, out parameterValue, out result);
    }

    public void GetNextParameter_r(out string parameterName, out int result)
    {
      paramProv.GetNextParameter_r(out parameterName, out result);
    }

    public void SetParameterByTime_r(string parameterName, object parameterValue, ulong time, out int result)
    {
      paramProv.SetParameterByTime_r(parameterName, parameterValue, time, out result);
    }

    public void CloseSubscriptionEx_r(string parameterName, int cookie, out int result)
    {
      paramProv.CloseSubscriptionEx_r(parameterName, cookie, out result);
    }

    public void GetParameterAttribute_r(string parameterName, string attributeName, out object attribute, out int result)
    {
      paramProv.GetParameterAttribute_r(parameterName, attributeName, out attribute, out result);
    }

    public void GetParameterCount_r(out int count, out int result)
    {
      paramProv.GetParameterCount_r(out count, out result);
    }

    public void EnumParameters_r(out object enumerator, out int result)
    {
      paramProv.EnumParameters_r(out enumerator, out result);
    }

    public void GetParameterByTime_r(string parameterName, ulong time, out object parameterValue, out int result)
    {
      paramProv.GetParameterByTime_r(parameterName, time, out parameterValue, out result);
    }

    public void FindParameter_r(string parameterName, out object Parameter, out int result)
    {
      paramProv.FindParameter_r(parameterName, out Parameter, out result);
    }

    /// <summary>
    /// Same grid-change tests as SetParameter, but the status goes back to the caller through
    /// result.
    /// </summary>
    public void SetParameter_r(string parameterName, object parameterValue, out int result)
    {
      result = 0;
      try
      {
        if (parameterName == "HorizontalAxis" && intervalType != (int)parameterValue)
        {
          MsgLog.LogDebugMessage(string.Format("Span type changed from {0:##} to {1:##}", (int)intervalType, (int)parameterValue));
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "DistanceSpan" && (double)distanceSpan != (double)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "PingSpan" && (int)pingSpan != (int)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "TimeSpan" && (ulong)timeSpan != (ulong)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "PelagicChannelThickness" && (double)pelagicChannelThickness != (double)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "BottomChannelThickness" && (double)bottomChannelThickness != (double)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "PelagicChannelMax" && (double)pelagicChannelMax != (double)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        if (parameterName == "BottomChannelMax" && (double)bottomChannelMax != (double)parameterValue)
        {
          gridChanged = true; //Recalculation needed
        }
        paramProv.SetParameter_r(parameterName, parameterValue, out result);
      }
      catch (Exception e)
      {
        // Any exception, including an unboxing mismatch, returns -3 and the value is not stored.
        result = -3;
        MsgLog.LogDebugMessage(e.ToString());
      }
    }

    public void SubscribeEx_r(string parameterName, object notificationCallback, int cookie, out int result)
    {
      paramProv.SubscribeEx_r(parameterName, notificationCallback, cookie, out result);
    }

    public void GetFirstParameter_r(out string parameterName, out int result)
    {
      paramProv.GetFirstParameter_r(out parameterName, out result);
    }

    /// <summary>
    /// Reports error information held by paramProv, not errors logged by this class.
    /// </summary>
    public void GetErrorInformation(out string info)
    {
      paramProv.GetErrorInformation(out info);
    }

    #endregion
  }
}
