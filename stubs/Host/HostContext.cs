// Stand-in for the host program's run context, which is not rebuilt: it holds the stand-ins of
// the host's services and answers ServiceLocator for each of them.
using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
using Lornevia.CommonAndInterfaces.Interop.HelpManagement;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
using Lornevia.CommonAndInterfaces.Interop.ScreenManagement;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Interop.SurveyManagement;

namespace Lornevia.HostStandIns
{
  public class HostContext : IComponentIntegrator2
  {
    private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
    public readonly ParameterServer ParameterServer = new ParameterServer();
    public readonly DataSourceManager DataSources = new DataSourceManager();
    public readonly ScreenManager Screen = new ScreenManager();
    public readonly SurveyManager Survey = new SurveyManager();
    public readonly SurveyDatabase Database;
    /// <summary>The global configuration; the host sets its AppName.</summary>
    public readonly StateStorage Configuration = new StateStorage(null);

    public HostContext(string databaseFile)
    {
      Database = new SurveyDatabase(databaseFile);
      AddService(typeof(IParameterServerDN), ParameterServer);
      AddService(typeof(IParameterServer), ParameterServer);
      AddService(typeof(IDataSourceManager), DataSources);
      AddService(typeof(IScreenManager), Screen);
      AddService(typeof(ISurveyManager), Survey);
      AddService(typeof(ISurveyDatabaseManager2), Database);
      AddService(typeof(ISurveyDatabaseManager3), Database);
      AddService(typeof(ISurveyDatabaseManager5), Database);
      AddService(typeof(IHelpMgr), new HelpManager());
      AddService(typeof(IStatusMessageSink3), new StatusMessageSink());
    }

    public void AddService(Type serviceType, object service)
    {
      services[serviceType] = service;
    }

    public object QueryService(Type serviceType)
    {
      object service;
      services.TryGetValue(serviceType, out service);
      return service;
    }

    public void GetGlobalConfiguration(ref object configuration)
    {
      configuration = Configuration;
    }
  }

  /// <summary>Stand-in for the host's help manager: prints the topic asked for.</summary>
  public class HelpManager : IHelpMgr
  {
    public void ShowHelp(object owner, string topic)
    {
      Console.WriteLine("Help: " + topic);
    }
  }

  /// <summary>Stand-in for the host's status message window: prints each message.</summary>
  public class StatusMessageSink : IStatusMessageSink3
  {
    public void PostMessage(string category, string text)
    {
      Console.WriteLine(category + ": " + text);
    }
  }
}
