using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.RegionManagement;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.EchoSounderProcessing.CalculationMgr;
using Lornevia.HostStandIns;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalculationMgr.Tests
{
  /// <summary>The component joined to the host's stand-ins as the example joins them; the
  /// stand-ins' printed output is kept in Output.</summary>
  public sealed class Rig : IDisposable
  {
    public readonly HostContext Context;
    public readonly CalculationManager Component = new CalculationManager();
    public readonly Transceiver Transceiver = new Transceiver();
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Saved before the redirect so Dispose can put the original writer back.
    /// </summary>
    private readonly TextWriter console = Console.Out;

    public Rig(string app = "", string database = null)
    {
      // Redirected first so that printing during setup is captured as well.
      Console.SetOut(output);
      Context = new HostContext(database);
      Context.Configuration.Values["AppName"] = app;
      Context.AddService(typeof(ICalculationManager), Component);
      Context.ParameterServer.Register("Local", "CalculationManager", Component);
      Context.ParameterServer.Register("Local", "TransceiverMgr", Transceiver);
      Component.AcquireServices(Context);
      Component.Start();
    }

    public void Ping(int ping, double distance, ulong time = 0)
    {
      Transceiver.Ping(ping, distance, time);
    }

    /// <summary>The printed lines that start with the text, taken away.</summary>
    public string[] Take(string start)
    {
      // Splitting on '\n' and trimming '\r' handles both line-ending styles.
      string[] lines = output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
      // Clearing discards every captured line, including lines that don't match the prefix.
      output.GetStringBuilder().Clear();
      return lines.Where(l => l.StartsWith(start)).ToArray();
    }

    /// <summary>The pings of the interval messages printed so far, taken away.</summary>
    public int[] Intervals()
    {
      // For a line such as "Screen: miNOTIFY_LOG_INTERVAL_CHANGED 12", the space-separated token
      // at index 2 is "12".
      return Take("Screen: miNOTIFY_LOG_INTERVAL_CHANGED").Select(l => int.Parse(l.Split(' ')[2])).ToArray();
    }

    public object Get(string parameter)
    {
      return Component.GetParameter(parameter);
    }

    public void Dispose()
    {
      Console.SetOut(console);
      MsgLog.Initialize(null);
    }

    public static object Call(object target, string method, params object[] args)
    {
      // Non-public methods are found too. An overloaded name makes GetMethod throw, and a missing
      // name makes Invoke fail on null.
      return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
    }

    public static T Find<T>(Control form, string name) where T : Control
    {
      // Searches all nested controls and throws if none has the name.
      return (T)form.Controls.Find(name, true)[0];
    }

    /// <summary>Answers the next modal dialogs, one action each, from a timer on this thread.</summary>
    public static void Answer(params Action<Form>[] actions)
    {
      Queue<Action<Form>> queue = new Queue<Action<Form>>(actions);
      HashSet<Form> answered = new HashSet<Form>();
      // A Windows Forms timer ticks on this thread's message loop, which keeps running inside a
      // modal dialog. So Answer must be called before the dialog is shown.
      Timer timer = new Timer { Interval = 50 };
      timer.Tick += delegate
      {
        // LastOrDefault picks the most recently opened form, and the answered set stops a form
        // still open on a later tick from being answered twice.
        Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
        if (form == null)
          return;
        answered.Add(form);
        queue.Dequeue()(form);
        if (queue.Count == 0)
          timer.Stop();
      };
      timer.Start();
    }
  }

  /// <summary>A subscriber that keeps what it is told.</summary>
  public class Recorder : IParameterSubscriber2
  {
    public readonly List<object> Values = new List<object>();

    public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
    {
      Values.Add(vPar);
    }

    public void NotifyAttributeChanged(int lCookie, string attributeName, object vPar, object pIUnkParam)
    {
    }
  }
}
