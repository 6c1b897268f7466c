// Stand-in for the user-side parameter proxies of the maker's utility library
// (Lornevia.CommonAndInterfaces), which cannot be had. Written from the dialogs that use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.CommonAndInterfaces.Utility.Parameter.User
{
  /// <summary>
  /// The proxies of one dialog. PollValues reads and subscribes each one from the parameter
  /// server; AcceptChanges writes the pending values back; Terminate closes the subscriptions.
  /// </summary>
  public class ParameterProxySet
  {
    public delegate void StateChangeEventHandler(object sender, EventArgs e);
    /// <summary>Raised when a pending change is made, accepted or overtaken.</summary>
    public event StateChangeEventHandler StateChanged;

    private readonly IParameterServer server;
    private readonly List<ParameterProxy> proxies = new List<ParameterProxy>();

    public ParameterProxySet(IParameterServer server)
    {
      this.server = server;
    }

    public void Add(ParameterProxy proxy)
    {
      proxy.set = this;
      proxies.Add(proxy);
    }

    public void PollValues(string source)
    {
      foreach (ParameterProxy proxy in proxies)
        proxy.Poll(server, source);
    }

    public bool HasChanges()
    {
      return proxies.Exists(p => p.HasChanges());
    }

    public void AcceptChanges()
    {
      foreach (ParameterProxy proxy in proxies)
        proxy.AcceptChanges();
    }

    public void Terminate()
    {
      foreach (ParameterProxy proxy in proxies)
        proxy.Close();
    }

    internal void OnStateChanged()
    {
      if (StateChanged != null)
        StateChanged(this, EventArgs.Empty);
    }
  }

  /// <summary>One parameter on the server: its last value from there and a pending change.</summary>
  public class ParameterProxy : IParameterSubscriber2
  {
    public enum ChangeType { VALUE }

    public class ValueChangeEventArgs : EventArgs
    {
      public ChangeType changeType;
    }

    public delegate void ValueChangeEventHandler(object sender, ValueChangeEventArgs args);
    public event ValueChangeEventHandler ValueChangeEvent;

    internal ParameterProxySet set;
    private string name;
    private string fullName;
    private IParameterServer server;
    private int cookie;
    private object serverValue;
    // null while nothing is pending
    private object pending;

    public ParameterProxy Initialize(string parameterName)
    {
      name = parameterName;
      return this;
    }

    /// <summary>The pending value if there is one, else the server's.</summary>
    protected object Current { get { return pending ?? serverValue; } }

    internal void Poll(IParameterServer parameterServer, string source)
    {
      server = parameterServer;
      fullName = source + "/" + name;
      object value;
      server.SubscribeEx1(fullName, this, out cookie, out value);
      Receive(value);
    }

    internal void Close()
    {
      if (cookie != 0)
      {
        server.CloseSubscriptionEx(fullName, cookie);
        cookie = 0;
      }
    }

    public bool HasChanges()
    {
      return pending != null;
    }

    public void AcceptChanges()
    {
      if (pending == null)
        return;
      // Kept pending until the server has taken it.
      server.SetParameter(fullName, pending);
      pending = null;
      OnStateChanged();
    }

    /// <summary>A change made by the user; one equal to the server's value is none.</summary>
    protected void Change(object value)
    {
      pending = value.Equals(serverValue) ? null : value;
      OnStateChanged();
    }

    private void OnStateChanged()
    {
      if (set != null)
        set.OnStateChanged();
    }

    private void Receive(object value)
    {
      serverValue = value;
      if (value.Equals(pending))
        pending = null;
      Show();
      if (ValueChangeEvent != null)
        ValueChangeEvent(this, new ValueChangeEventArgs { changeType = ChangeType.VALUE });
    }

    /// <summary>Shows the current value in an attached control.</summary>
    protected virtual void Show()
    {
    }

    public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
    {
      Receive(vPar);
    }

    public void NotifyAttributeChanged(int lCookie, string attributeName, object vPar, object pIUnkParam)
    {
    }
  }

  public class IntParameterProxy : ParameterProxy
  {
    public int GetValue() { return Convert.ToInt32(Current ?? 0, CultureInfo.InvariantCulture); }
    public void SetValue(int value) { Change(value); }
  }

  /// <summary>
  /// A proxy bound to a NumericUpDown, which shows the value times scaleFactor. An edit of the
  /// control is a pending change of the value it shows.
  /// </summary>
  public abstract class GUIParameterProxy : ParameterProxy
  {
    public decimal scaleFactor = 1m;
    private NumericUpDown control;
    private bool showing;

    public void Attach(NumericUpDown numericControl)
    {
      control = numericControl;
      control.ValueChanged += delegate
      {
        if (!showing)
          Change(FromDecimal(control.Value / scaleFactor));
      };
    }

    protected override void Show()
    {
      if (control == null)
        return;
      showing = true;
      decimal value = Convert.ToDecimal(Current ?? 0, CultureInfo.InvariantCulture) * scaleFactor;
      control.Value = Math.Max(control.Minimum, Math.Min(control.Maximum, value));
      showing = false;
    }

    protected abstract object FromDecimal(decimal value);
  }

  public class GUIIntParameter : GUIParameterProxy
  {
    protected override object FromDecimal(decimal value) { return (int)Math.Round(value); }
  }

  public class GUIDoubleParameter : GUIParameterProxy
  {
    public double GetValue() { return Convert.ToDouble(Current ?? 0.0, CultureInfo.InvariantCulture); }
    public void SetValue(double value) { Change(value); }
    protected override object FromDecimal(decimal value) { return (double)value; }
  }

  /// <summary>
  /// Its values are times in 100 ns units, so it shows seconds until the dialog sets another
  /// scale factor.
  /// </summary>
  public class GUILongLongParameter : GUIParameterProxy
  {
    public GUILongLongParameter()
    {
      scaleFactor = 0.0000001m;
    }

    public ulong GetValue() { return Convert.ToUInt64(Current ?? 0UL, CultureInfo.InvariantCulture); }
    protected override object FromDecimal(decimal value) { return (ulong)Math.Round(value); }
  }
}
