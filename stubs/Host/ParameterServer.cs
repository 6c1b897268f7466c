// Stand-in for the host's parameter server, which is not rebuilt: it routes full names
// Source/Component/Parameter to the provider registered under that source and component.
using System;
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility.Result;

namespace Lornevia.HostStandIns
{
  public class ParameterServer : IParameterServerDN, IParameterServer
  {
    private readonly Dictionary<string, IParameterProviderDN> providers = new Dictionary<string, IParameterProviderDN>();

    public void Register(string source, string component, IParameterProviderDN provider)
    {
      providers[source + "/" + component] = provider;
    }

    /// <summary>The provider of a full name, or null; parameter is the name's last part.</summary>
    private IParameterProviderDN Route(string fullName, out string parameter)
    {
      int slash = fullName.LastIndexOf('/');
      parameter = fullName.Substring(slash + 1);
      IParameterProviderDN provider = null;
      if (slash > 0)
        providers.TryGetValue(fullName.Substring(0, slash), out provider);
      return provider;
    }

    private int Subscribe(string fullName, object subscriber, out int cookie, out object val)
    {
      string parameter;
      IParameterProviderDN provider = Route(fullName, out parameter);
      int result = ResultCode.UnknownParameter;
      cookie = 0;
      val = null;
      if (provider != null)
        provider.SubscribeEx1_r(parameter, subscriber, out cookie, out val, out result);
      return result;
    }

    public void Subscribe_r(string fullName, object subscriber, ref int cookie, ref int result)
    {
      object val;
      result = Subscribe(fullName, subscriber, out cookie, out val);
    }

    public void CloseSubscriptionNC_r(string fullName, int cookie, ref int result)
    {
      string parameter;
      IParameterProviderDN provider = Route(fullName, out parameter);
      result = ResultCode.UnknownParameter;
      if (provider != null)
        provider.CloseSubscriptionEx_r(parameter, cookie, out result);
    }

    private static void Check(int result, string fullName)
    {
      if (result != ResultCode.Ok)
        throw new InvalidOperationException("Parameter server: " + fullName + " returned " + result);
    }

    public void SubscribeEx1(string fullName, object subscriber, out int cookie, out object val)
    {
      Check(Subscribe(fullName, subscriber, out cookie, out val), fullName);
    }

    public void CloseSubscriptionEx(string fullName, int cookie)
    {
      int result = 0;
      CloseSubscriptionNC_r(fullName, cookie, ref result);
      Check(result, fullName);
    }

    public void SetParameter(string fullName, object val)
    {
      string parameter;
      IParameterProviderDN provider = Route(fullName, out parameter);
      int result = ResultCode.UnknownParameter;
      if (provider != null)
        provider.SetParameter_r(parameter, val, out result);
      Check(result, fullName);
    }
  }
}
