// Stand-ins for host services, which are not rebuilt: the transceiver, the data source manager,
// the screen manager with its Echogram window, and the state storage. Each prints or keeps what
// it is given, for the component and the dialogs to run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lornevia.CommonAndInterfaces.Interop.EsTopMenuManagement;
using Lornevia.CommonAndInterfaces.Interop.Object;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
using Lornevia.CommonAndInterfaces.Interop.ScreenManagement;
using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;
using Lornevia.CommonAndInterfaces.Utility.Parameter.Provider;

namespace Lornevia.HostStandIns
{
  /// <summary>The transceiver, registered as TransceiverMgr: PingNumber and VesselDistance.</summary>
  public class Transceiver : ParameterProvider
  {
    public Transceiver()
    {
      Add(new IntParameter().Initialize("PingNumber", "Number of the last ping", 0));
      Add(new DoubleParameter().Initialize("VesselDistance", "Sailed distance (nmi)", 0.0));
    }

    /// <summary>Publishes one ping; time is a FILETIME (100 ns units since 1601, UTC).</summary>
    public void Ping(int ping, double distance, ulong time)
    {
      SetParameterByTime("PingNumber", ping, time);
      SetParameterByTime("VesselDistance", distance, time);
    }
  }

  public class DataSourceManager : IDataSourceManager
  {
    private readonly List<IDataSourceObserver> observers = new List<IDataSourceObserver>();

    private class RemoteApplication : IRemoteApplication
    {
      public string UniqueName { get; set; }
    }

    /// <summary>"Local", or the IRemoteApplication of another source.</summary>
    public object ActiveDataSource { get; private set; } = "Local";

    public void AddDataSourceObserver(object observer)
    {
      observers.Add((IDataSourceObserver)observer);
    }

    public void SwitchTo(string source)
    {
      ActiveDataSource = source == "Local" ? (object)source : new RemoteApplication { UniqueName = source };
      foreach (IDataSourceObserver observer in observers)
        observer.NotifyActiveSourceChanged(source);
    }
  }

  /// <summary>Prints each message sent to the screens; has one window, the Echogram.</summary>
  public class ScreenManager : IScreenManager, ICommandTarget
  {
    public readonly EchogramWindow Echogram = new EchogramWindow();

    public void SendMessage(int messageId, int param1, int param2)
    {
      string name = Enum.IsDefined(typeof(EsTopMenuManagementConstants), messageId)
        ? ((EsTopMenuManagementConstants)messageId).ToString() : messageId.ToString();
      Console.WriteLine("Screen: {0} {1} {2}", name, param1, param2);
    }

    public void EnumWindows(ref object windowList)
    {
      windowList = new object[] { Echogram };
    }
  }

  /// <summary>The Echogram window; its region overlay holds the BubbleCorrection.</summary>
  public class EchogramWindow : IObjectInfo, IChannelWindowInfo
  {
    public readonly ParameterProvider RegionOverlay = new ParameterProvider();

    public EchogramWindow()
    {
      RegionOverlay.Add(new DoubleParameter().Initialize("BubbleCorrection", "Bubble correction factor", 1.0));
    }

    public object Owner { get { return null; } }
    public string CLSID { get { return null; } }
    public string Description { get; set; }
    public int ID { get; set; }
    public object MetaObject { get { return null; } }
    public string Name { get; set; } = "Echogram";
    public int SubObjectsCount { get { return 0; } }

    /// <summary>Kind 2 is the region overlays.</summary>
    public void GetOverlays(int kind, ref object overlays)
    {
      overlays = kind == 2 ? RegionOverlay : null;
    }
  }

  /// <summary>A state or configuration storage kept as key=value lines in a file.</summary>
  public class StateStorage : IStructuredParameterStorage2
  {
    private readonly string file;
    public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

    /// <summary>Reads the file when there is one; a null file keeps the values in memory.</summary>
    public StateStorage(string file)
    {
      this.file = file;
      if (file != null && File.Exists(file))
        foreach (string line in File.ReadAllLines(file).Where(l => l.Contains("=")))
          Values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
    }

    public string GetStrValue(string name)
    {
      string value;
      return Values.TryGetValue(name, out value) ? value : null;
    }

    public void SetLongValue(string name, int value)
    {
      Values[name] = value.ToString(CultureInfo.InvariantCulture);
    }

    public void SetDoubleValue(string name, double value)
    {
      Values[name] = value.ToString("R", CultureInfo.InvariantCulture);
    }

    public void Save()
    {
      File.WriteAllLines(file, Values.Select(v => v.Key + "=" + v.Value));
    }
  }
}
