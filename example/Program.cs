// The host's part, which the host program would do: creates the stand-in services and the
// component, opens a samples file as a player would, replays it, and can open one dialog.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.EKDefinitions;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using Lornevia.CommonAndInterfaces.Interop.Object;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.RegionManagement;
using Lornevia.EchoSounderProcessing.CalculationMgr;
using Lornevia.HostStandIns;

namespace Lornevia.Example
{
  public static class Program
  {
    /// <summary>
    /// Printed to standard error, with exit code 2, when the arguments are not in pairs, --samples
    /// is missing, or --dialog names no known dialog.
    /// </summary>
    private const string Usage = "usage: CalculationMgrExample.exe --samples FILE [--until PING] [--state FILE] [--database FILE]"
      + " [--app NAME] [--source NAME] [--channel TEXT] [--dialog grid|interval|store|progress]";

    [STAThread]
    public static int Main(string[] args)
    {
      // Arguments are read as name and value pairs with leading dashes trimmed, so "--until 40"
      // gives options["until"] = "40". A name given twice keeps its last value. An odd last word
      // is never read here, and the check below rejects it.
      Dictionary<string, string> options = new Dictionary<string, string>();
      for (int i = 0; i + 1 < args.Length; i += 2)
        options[args[i].TrimStart('-')] = args[i + 1];
      Func<string, string, string> option = (name, otherwise) => options.ContainsKey(name) ? options[name] : otherwise;
      if (args.Length % 2 != 0 || !options.ContainsKey("samples"))
      {
        Console.Error.WriteLine(Usage);
        return 2;
      }
      // Each line is split on whitespace and kept only if it has exactly three words, so blank or
      // other lines are skipped. For example, "17 3.25 <time>" gives Ping 17, Distance 3.25 and
      // the time as UTC FILETIME ticks. A word that fails to parse throws and ends the program.
      List<Sample> samples = File.ReadAllLines(options["samples"])
        .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).Where(words => words.Length == 3)
        .Select(words => new Sample
        {
          Ping = int.Parse(words[0], CultureInfo.InvariantCulture),
          Distance = double.Parse(words[1], CultureInfo.InvariantCulture),
          Time = (ulong)DateTime.Parse(words[2], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).ToFileTimeUtc()
        }).ToList();
      // Defaults to int.MaxValue, so without --until every sample is replayed.
      int until = int.Parse(option("until", int.MaxValue.ToString()), CultureInfo.InvariantCulture);
      string source = option("source", "Local");
      string stateFile = option("state", null);

      // 1. The services and the component, started as the component manager starts it.
      HostContext context = new HostContext(option("database", null));
      context.Configuration.Values["AppName"] = option("app", "");
      CalculationManager component = new CalculationManager();
      Transceiver transceiver = new Transceiver();
      context.AddService(typeof(ICalculationManager), component);
      // Registers under "Local" and under the chosen source. Distinct stops the default case,
      // where both names are "Local", from registering twice.
      foreach (string name in new[] { "Local", source }.Distinct())
      {
        context.ParameterServer.Register(name, "CalculationManager", component);
        context.ParameterServer.Register(name, "TransceiverMgr", transceiver);
      }
      StateStorage state = new StateStorage(stateFile);
      IObjectRunControl run = component;
      run.LoadConfiguration(state);
      run.AcquireServices(context);
      // State is loaded only if the file already exists, so a first run with --state creates the
      // file at the end.
      if (stateFile != null && File.Exists(stateFile))
        component.LoadState(state, false, null);
      run.Start();
      if (source != "Local")
        context.DataSources.SwitchTo(source);

      // 2. The samples opened as a file, then replayed; the progress window is up during the replay.
      context.Survey.SetParameter("CurrentChannel", option("channel", "GPT  38 kHz 1 ES38B"));
      context.Survey.Open(samples);
      // The guard skips an empty file, where samples[0] would throw.
      if (samples.Count > 0)
        component.SetLogInterval((int)enumViewAxis.axisDistance, samples[0].Distance, 3);
      string dialog = option("dialog", null);
      BiProgress progress = null;
      if (dialog == "progress")
      {
        progress = new BiProgress();
        progress.Initialize(new object[] { context, context.Survey });
        progress.Activate(1);
      }
      // Messages are pumped between pings only while the progress window is up, so it can repaint.
      Replay(samples, 0, until, transceiver, context.Survey, progress != null);

      // 3. The dialog, then any data request made meanwhile.
      if (progress != null)
      {
        Console.WriteLine("Press Enter to close the progress window.");
        // Console.ReadLine blocks, so it runs on a pool thread while this thread keeps the window
        // responsive with DoEvents every 50 ms.
        Task<string> enter = Task.Run(() => Console.ReadLine());
        while (!enter.IsCompleted)
        {
          Application.DoEvents();
          Thread.Sleep(50);
        }
        progress.Activate(0);
      }
      else if (dialog != null)
      {
        IFormControl form = dialog == "grid" ? new BiGridForm()
          : dialog == "interval" ? new CalculationIntervalForm()
          : dialog == "store" ? (IFormControl)new DatabaseStoreForm() : null;
        if (form == null)
        {
          Console.Error.WriteLine(Usage);
          return 2;
        }
        form.Initialize(new object[] { context });
        form.Activate(1);
      }
      // A nonzero RequestedPing restarts the replay at the first sample with that ping or later,
      // ignoring --until. For example, pings 10, 20 and 30 with a request of 15 replay 20 and 30.
      // A request past the last ping gives from = Count and replays nothing.
      if (context.Survey.RequestedPing != 0)
      {
        Console.WriteLine("Replaying from ping {0} as requested", context.Survey.RequestedPing);
        int from = samples.FindIndex(s => s.Ping >= context.Survey.RequestedPing);
        context.Survey.RequestedPing = 0;
        Replay(samples, from < 0 ? samples.Count : from, int.MaxValue, transceiver, context.Survey, false);
      }

      // 4. Stopped, saved and shown.
      run.Stop();
      // The state file is written only with --state, while database changes are always committed.
      if (stateFile != null)
      {
        component.SaveState(state, false, null);
        state.Save();
      }
      context.Database.CommitChanges();
      IParameterPublisher publisher = component;
      IParameterProvider provider = component;
      string parameter;
      // The loop ends when the publisher gives a null name.
      for (publisher.GetFirstParameter(out parameter); parameter != null; publisher.GetNextParameter(out parameter))
        Console.WriteLine("{0} = {1}", parameter, Convert.ToString(provider.GetParameter(parameter), CultureInfo.InvariantCulture));
      Console.WriteLine("BubbleCorrection = {0}", Convert.ToString(context.Screen.Echogram.RegionOverlay.GetParameter("BubbleCorrection"), CultureInfo.InvariantCulture));
      run.ReleaseServices();
      return 0;
    }

    /// <summary>
    /// Stops at the end of the list or at the first sample whose Ping exceeds until, so samples are
    /// expected in ping order. With pings 10, 20 and 30 and until 20, it sends 10 and 20. After
    /// each ping, the survey is told the index just replayed.
    /// </summary>
    private static void Replay(List<Sample> samples, int from, int until, Transceiver transceiver, SurveyManager survey, bool pumpMessages)
    {
      for (int i = from; i < samples.Count && samples[i].Ping <= until; i++)
      {
        transceiver.Ping(samples[i].Ping, samples[i].Distance, samples[i].Time);
        survey.Replayed(i);
        if (pumpMessages)
          Application.DoEvents();
      }
    }
  }
}
