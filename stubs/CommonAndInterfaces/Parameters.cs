// Stand-in for the parameter classes of the maker's utility library (Lornevia.CommonAndInterfaces),
// which cannot be had: provider-side parameters and ParameterProvider, written from their callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lornevia.CommonAndInterfaces.Interop.EKDefines;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.CommonAndInterfaces.Utility.Result;

namespace Lornevia.CommonAndInterfaces.Utility.Result
{
  /// <summary>Result codes of the parameter calls that end in _r.</summary>
  public static class ResultCode
  {
    public const int Ok = 0;
    public const int UnknownParameter = -2;
    public const int Failed = -3;
  }
}

namespace Lornevia.CommonAndInterfaces.Utility.Parameter
{
  /// <summary>
  /// A named value with its time (FILETIME, 100 ns units), attributes and subscribers. Each
  /// change is told to every subscriber with NotifyValueChanged(cookie, value, time, this).
  /// </summary>
  public abstract class ParameterBase : IParameter
  {
    // Cookies are unique in the process and never 0, which callers read as "not subscribed".
    private static int lastCookie;
    private readonly Dictionary<int, IParameterSubscriber2> subscribers = new Dictionary<int, IParameterSubscriber2>();
    private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

    public string Name { get; protected set; }
    public string Description { get; protected set; }
    public ulong Time { get; private set; }
    public abstract object BoxedValue { get; }

    protected abstract void Store(object value);

    public void SetValue(object value, ulong time)
    {
      Store(value);
      Time = time;
      foreach (KeyValuePair<int, IParameterSubscriber2> s in subscribers.ToArray())
      {
        // A failing subscriber is logged, as the host logs a failed callback; the others are
        // still told.
        try
        {
          s.Value.NotifyValueChanged(s.Key, BoxedValue, time, this);
        }
        catch (Exception e)
        {
          MsgLog.LogDebugMessage(Name + ": subscriber failed: " + e.Message);
        }
      }
    }

    public void GetAttribute(string name, ref object value)
    {
      if (!attributes.TryGetValue(name, out value))
        throw new KeyNotFoundException(Name + " has no attribute " + name);
    }

    public void SetAttribute(string name, object value)
    {
      attributes[name] = value;
      foreach (KeyValuePair<int, IParameterSubscriber2> s in subscribers.ToArray())
        s.Value.NotifyAttributeChanged(s.Key, name, value, this);
    }

    public int Subscribe(object subscriber)
    {
      int cookie = System.Threading.Interlocked.Increment(ref lastCookie);
      Subscribe(subscriber, cookie);
      return cookie;
    }

    public void Subscribe(object subscriber, int cookie)
    {
      subscribers[cookie] = (IParameterSubscriber2)subscriber;
    }

    public void CloseSubscription(int cookie)
    {
      if (!subscribers.Remove(cookie))
        throw new ArgumentException(Name + " has no subscription " + cookie);
    }

    public void CloseSubscription(object subscriber)
    {
      foreach (int cookie in subscribers.Where(s => s.Value == subscriber).Select(s => s.Key).ToArray())
        subscribers.Remove(cookie);
    }
  }

  /// <summary>A parameter of type T; converts implicitly to T.</summary>
  public class TypedParameter<T> : ParameterBase
  {
    private T value;

    public override object BoxedValue { get { return value; } }

    protected override void Store(object newValue)
    {
      value = newValue is T ? (T)newValue : (T)Convert.ChangeType(newValue, typeof(T), CultureInfo.InvariantCulture);
    }

    public TypedParameter<T> Initialize(string name, string description, T defaultValue)
    {
      Name = name;
      Description = description;
      value = defaultValue;
      return this;
    }

    public TypedParameter<T> Initialize(string name, string description, T defaultValue, T min, T max, T step)
    {
      SetAttribute("Minimum", min);
      SetAttribute("Maximum", max);
      SetAttribute("Step", step);
      return Initialize(name, description, defaultValue);
    }

    public void Update(T newValue)
    {
      SetValue(newValue, (ulong)DateTime.UtcNow.ToFileTimeUtc());
    }

    public void Set(T newValue)
    {
      Update(newValue);
    }

    public static implicit operator T(TypedParameter<T> parameter)
    {
      return parameter.value;
    }
  }
}

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.Provider
{
  using Lornevia.CommonAndInterfaces.Utility.Parameter;

  public class IntParameter : TypedParameter<int>
  {
  }

  public class DoubleParameter : TypedParameter<double>
  {
  }

  public class LongLongParameter : TypedParameter<ulong>
  {
  }

  /// <summary>
  /// Holds named parameters in the order they were added and serves the provider and publisher
  /// calls on them: plain calls throw on failure, the _r calls return a ResultCode instead.
  /// </summary>
  public class ParameterProvider : IParameterProvider, IParameterPublisher, IParameterPublisher3, IParameterProviderDN
  {
    private readonly List<ParameterBase> parameters = new List<ParameterBase>();
    private int nextIndex;
    private string errorInformation = "";

    public void Add(ParameterBase parameter)
    {
      parameters.Add(parameter);
    }

    private ParameterBase Find(string name)
    {
      ParameterBase parameter = parameters.Find(p => p.Name == name);
      if (parameter == null)
        throw new KeyNotFoundException("Unknown parameter " + name);
      return parameter;
    }

    public void FindParameter(string name, out object ppIUnk) { ppIUnk = Find(name); }
    public void EnumParameters(out object ppIUnk) { ppIUnk = parameters.ToArray(); }
    public object GetParameter(string name) { return Find(name).BoxedValue; }
    public void SetParameter(string name, object val) { SetParameterByTime(name, val, (ulong)DateTime.UtcNow.ToFileTimeUtc()); }
    public void SetParameterByTime(string name, object val, ulong time) { Find(name).SetValue(val, time); }
    // Only the latest value is kept, so it answers for any time.
    public void GetParameterByTime(string name, ulong time, out object val) { val = GetParameter(name); }
    public void GetParameterAttribute(string paramName, string attributeName, out object attr)
    {
      attr = null;
      Find(paramName).GetAttribute(attributeName, ref attr);
    }
    public void SetParameterAttribute(string paramName, string attributeName, object attr) { Find(paramName).SetAttribute(attributeName, attr); }
    public void GetParameterCount(out int plCount) { plCount = parameters.Count; }

    public void GetFirstParameter(out string parameterName)
    {
      nextIndex = 0;
      GetNextParameter(out parameterName);
    }

    /// <summary>Gives null after the last parameter.</summary>
    public void GetNextParameter(out string parameterName)
    {
      parameterName = nextIndex < parameters.Count ? parameters[nextIndex++].Name : null;
    }

    public void SerializeParameterInfo(string paramName, object pIStg)
    {
      IStructuredParameterStorage2 storage = (IStructuredParameterStorage2)pIStg;
      object value = GetParameter(paramName);
      if (value is int)
        storage.SetLongValue(paramName, (int)value);
      else
        storage.SetDoubleValue(paramName, Convert.ToDouble(value, CultureInfo.InvariantCulture));
    }

    public object Subscribe(string name, object subscriber) { return Find(name).Subscribe(subscriber); }
    public void SubscribeEx(string name, object subscriber, int cookie) { Find(name).Subscribe(subscriber, cookie); }
    public void SubscribeEx1(string name, object subscriber, out int cookie, out object val)
    {
      ParameterBase parameter = Find(name);
      cookie = parameter.Subscribe(subscriber);
      val = parameter.BoxedValue;
    }
    public void CloseSubscription(string name, object subscriber) { Find(name).CloseSubscription(subscriber); }
    public void CloseSubscriptionEx(string name, int cookie) { Find(name).CloseSubscription(cookie); }

    private int Run(Action call)
    {
      try
      {
        call();
        return ResultCode.Ok;
      }
      catch (Exception e)
      {
        errorInformation = e.Message;
        return e is KeyNotFoundException ? ResultCode.UnknownParameter : ResultCode.Failed;
      }
    }

    public void SetParameterAttribute_r(string parameterName, string attributeName, object attributeValue, out int result) { result = Run(() => SetParameterAttribute(parameterName, attributeName, attributeValue)); }
    public void SerializeParameterInfo_r(string parameterName, object storage, out int result) { result = Run(() => SerializeParameterInfo(parameterName, storage)); }
    public void GetParameter_r(string parameterName, out object parameterValue, out int result)
    {
      object value = null;
      result = Run(() => value = GetParameter(parameterName));
      parameterValue = value;
    }
    public void SubscribeEx1_r(string parameterName, object notificationCallback, out int cookie, out object parameterValue, out int result)
    {
      int c = 0;
      object value = null;
      result = Run(() => SubscribeEx1(parameterName, notificationCallback, out c, out value));
      cookie = c;
      parameterValue = value;
    }
    public void GetNextParameter_r(out string parameterName, out int result)
    {
      GetNextParameter(out parameterName);
      result = ResultCode.Ok;
    }
    public void SetParameterByTime_r(string parameterName, object parameterValue, ulong time, out int result) { result = Run(() => SetParameterByTime(parameterName, parameterValue, time)); }
    public void CloseSubscriptionEx_r(string parameterName, int cookie, out int result) { result = Run(() => CloseSubscriptionEx(parameterName, cookie)); }
    public void GetParameterAttribute_r(string parameterName, string attributeName, out object attribute, out int result)
    {
      object value = null;
      result = Run(() => GetParameterAttribute(parameterName, attributeName, out value));
      attribute = value;
    }
    public void GetParameterCount_r(out int count, out int result)
    {
      GetParameterCount(out count);
      result = ResultCode.Ok;
    }
    public void EnumParameters_r(out object enumerator, out int result)
    {
      EnumParameters(out enumerator);
      result = ResultCode.Ok;
    }
    public void GetParameterByTime_r(string parameterName, ulong time, out object parameterValue, out int result) { GetParameter_r(parameterName, out parameterValue, out result); }
    public void FindParameter_r(string parameterName, out object Parameter, out int result)
    {
      object parameter = null;
      result = Run(() => FindParameter(parameterName, out parameter));
      Parameter = parameter;
    }
    public void SetParameter_r(string parameterName, object parameterValue, out int result) { result = Run(() => SetParameter(parameterName, parameterValue)); }
    public void SubscribeEx_r(string parameterName, object notificationCallback, int cookie, out int result) { result = Run(() => SubscribeEx(parameterName, notificationCallback, cookie)); }
    public void GetFirstParameter_r(out string parameterName, out int result)
    {
      GetFirstParameter(out parameterName);
      result = ResultCode.Ok;
    }
    public void GetErrorInformation(out string info) { info = errorInformation; }
  }
}
