// Stand-in for the service, logging and storage helpers of the maker's utility library
// (Lornevia.CommonAndInterfaces), which cannot be had. Written from their callers in src/.
using System;
using System.Collections;
using System.Globalization;
using Lornevia.CommonAndInterfaces.Interop.ObjectInterfaces;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.PersistStateInterfaces;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;

namespace Lornevia.CommonAndInterfaces.Utility.Logging
{
  /// <summary>Sends messages to the host's status message sink; without one they are dropped.</summary>
  public static class MsgLog
  {
    private static IStatusMessageSink3 sink;

    public static void Initialize(object statusMessageSink)
    {
      sink = statusMessageSink as IStatusMessageSink3;
    }

    public static void LogDebugMessage(string text)
    {
      if (sink != null)
        sink.PostMessage("Debug", text);
    }

    public static void LogWarningMessage(string text)
    {
      if (sink != null)
        sink.PostMessage("Warning", text);
    }
  }
}

namespace Lornevia.CommonAndInterfaces.Utility
{
  /// <summary>Finds the host's services through the run context; null for one it lacks.</summary>
  public class ServiceLocator
  {
    private readonly IObjectServiceProvider provider;

    public ServiceLocator(object context)
    {
      provider = context as IObjectServiceProvider;
    }

    public object LocateService(Type serviceType)
    {
      return provider == null ? null : provider.QueryService(serviceType);
    }
  }

  /// <summary>Reads typed values of a state or configuration storage, with defaults for absent ones.</summary>
  public class ParamStg
  {
    private readonly IPersistStateStorage storage;

    public ParamStg(object stateStorage)
    {
      storage = stateStorage as IPersistStateStorage;
      if (storage == null)
        throw new ArgumentException("Not a parameter storage");
    }

    public int GetLongValue(string name, int defaultValue)
    {
      string value = storage.GetStrValue(name);
      return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public double GetDoubleValue(string name, double defaultValue)
    {
      string value = storage.GetStrValue(name);
      return value == null ? defaultValue : double.Parse(value, CultureInfo.InvariantCulture);
    }
  }

  /// <summary>Reads the parameters of a provider as numbers.</summary>
  public class ParamProv
  {
    private readonly IParameterProvider provider;

    public ParamProv(object parameterProvider)
    {
      provider = parameterProvider as IParameterProvider;
    }

    public bool IsProviderOK()
    {
      return provider != null;
    }

    public float GetFloatParameter(string name)
    {
      return Convert.ToSingle(provider.GetParameter(name), CultureInfo.InvariantCulture);
    }
  }

  /// <summary>Enumerates the objects of an enumerator handed over by the host.</summary>
  public class ComEnumUnknown : IEnumerable
  {
    private readonly IEnumerable items;

    public ComEnumUnknown(object enumerator)
    {
      items = enumerator as IEnumerable;
    }

    public bool IsOK()
    {
      return items != null;
    }

    public IEnumerator GetEnumerator()
    {
      return items.GetEnumerator();
    }
  }
}
