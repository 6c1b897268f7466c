// Stand-in for the host's interop interfaces and constants of Lornevia.CommonAndInterfaces, which
// cannot be had. Written from their callers in src/: only the members these callers use.
using System;
using System.Data;

namespace Lornevia.CommonAndInterfaces.Interop.ObjectInterfaces
{
  /// <summary>What the host's run context answers when a service is asked for by its type.</summary>
  public interface IObjectServiceProvider
  {
    object QueryService(Type serviceType);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.Object
{
  public interface IObjectRunControl
  {
    void Start();
    void LoadConfiguration(object pUnkConfigManager);
    void AcquireServices(object pUnkRunContext);
    void ReleaseServices();
    void Stop();
    void EnumSubObjects(out object ppIUnkEnum);
  }

  public interface IObjectInfo
  {
    object Owner { get; }
    string CLSID { get; }
    string Description { get; set; }
    int ID { get; set; }
    object MetaObject { get; }
    string Name { get; set; }
    int SubObjectsCount { get; }
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.ComponentManagement
{
  public interface IComponentIntegrator2 : ObjectInterfaces.IObjectServiceProvider
  {
    void GetGlobalConfiguration(ref object configuration);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.PersistStateInterfaces
{
  /// <summary>Read side of a state or configuration storage; null for a name it does not hold.</summary>
  public interface IPersistStateStorage
  {
    string GetStrValue(string name);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage
{
  public interface IStructuredParameterStorage : PersistStateInterfaces.IPersistStateStorage
  {
  }

  public interface IStructuredParameterStorage2 : IStructuredParameterStorage
  {
    void SetLongValue(string name, int value);
    void SetDoubleValue(string name, double value);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.PersistState
{
  public interface IPersistState
  {
    void LoadState(object punkStateContext, bool partialLoad, object clientsEnum);
    void SaveState(object punkStateContext, bool partialSave, object clientsEnum);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement
{
  public interface IStatusMessageSink3
  {
    void PostMessage(string category, string text);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.HelpManagement
{
  public interface IHelpMgr
  {
    void ShowHelp(object owner, string topic);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.MmiManagement
{
  public interface IFormControl
  {
    void Initialize(object p);
    uint Activate(int lModeless);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.EKDefines
{
  /// <summary>A published parameter as handed to its subscribers with each notification.</summary>
  public interface IParameter
  {
    void GetAttribute(string name, ref object value);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.Parameter
{
  public interface IParameterProvider
  {
    void FindParameter(string name, out object ppIUnk);
    void EnumParameters(out object ppIUnk);
    object GetParameter(string name);
    void SetParameter(string name, object val);
    void GetParameterByTime(string name, ulong time, out object val);
    void GetParameterAttribute(string paramName, string attributeName, out object attr);
    void GetParameterCount(out int plCount);
    void SetParameterAttribute(string paramName, string attributeName, object attr);
  }

  public interface IParameterProvider2 : IParameterProvider
  {
  }

  public interface IParameterProvider3 : IParameterProvider2
  {
  }

  public interface IParameterPublisher
  {
    void GetFirstParameter(out string parameterName);
    void GetNextParameter(out string parameterName);
    void SerializeParameterInfo(string paramName, object pIStg);
  }

  public interface IParameterPublisher2 : IParameterPublisher
  {
  }

  public interface IParameterLocator
  {
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.Parameter2
{
  public interface IParameterSubscriber2
  {
    void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam);
    void NotifyAttributeChanged(int lCookie, string attributeName, object vPar, object pIUnkParam);
  }

  public interface IParameterPublisher3 : Parameter.IParameterPublisher2
  {
    void SubscribeEx1(string name, object subscriber, out int cookie, out object val);
    void CloseSubscriptionEx(string name, int cookie);
  }

  /// <summary>The parameter calls with a result code instead of an exception.</summary>
  public interface IParameterProviderDN
  {
    void SetParameterAttribute_r(string parameterName, string attributeName, object attributeValue, out int result);
    void SerializeParameterInfo_r(string parameterName, object storage, out int result);
    void GetParameter_r(string parameterName, out object parameterValue, out int result);
    void SubscribeEx1_r(string parameterName, object notificationCallback, out int cookie, out object parameterValue, out int result);
    void GetNextParameter_r(out string parameterName, out int result);
    void SetParameterByTime_r(string parameterName, object parameterValue, ulong time, out int result);
    void CloseSubscriptionEx_r(string parameterName, int cookie, out int result);
    void GetParameterAttribute_r(string parameterName, string attributeName, out object attribute, out int result);
    void GetParameterCount_r(out int count, out int result);
    void EnumParameters_r(out object enumerator, out int result);
    void GetParameterByTime_r(string parameterName, ulong time, out object parameterValue, out int result);
    void FindParameter_r(string parameterName, out object Parameter, out int result);
    void SetParameter_r(string parameterName, object parameterValue, out int result);
    void SubscribeEx_r(string parameterName, object notificationCallback, int cookie, out int result);
    void GetFirstParameter_r(out string parameterName, out int result);
    void GetErrorInformation(out string info);
  }

  /// <summary>The parameter server as the dialogs' proxy sets use it; full names are
  /// Source/Component/Parameter.</summary>
  public interface IParameterServer
  {
    void SubscribeEx1(string fullName, object subscriber, out int cookie, out object val);
    void CloseSubscriptionEx(string fullName, int cookie);
    void SetParameter(string fullName, object val);
  }

  public interface IParameterServerDN
  {
    void Subscribe_r(string fullName, object subscriber, ref int cookie, ref int result);
    void CloseSubscriptionNC_r(string fullName, int cookie, ref int result);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement
{
  public interface IDataSourceObserver
  {
    void NotifyActiveSourceChanged(string bstrServerApplication);
  }

  public interface IDataSourceManager
  {
    object ActiveDataSource { get; }
    void AddDataSourceObserver(object observer);
  }

  public interface IRemoteApplication
  {
    string UniqueName { get; }
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.RegionManagement
{
  public interface ICalculationManager
  {
    void SetLogInterval(int spanType, object span, uint flag);
    void GetLogInterval(int spanType, out object span, uint flag);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.ScreenManagement
{
  public interface ICommandTarget
  {
    void SendMessage(int messageId, int param1, int param2);
  }

  public interface IScreenManager
  {
    void EnumWindows(ref object windowList);
  }

  public interface IChannelWindowInfo
  {
    void GetOverlays(int kind, ref object overlays);
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.EsTopMenuManagement
{
  public enum EsTopMenuManagementConstants
  {
    EPA_RESET_OCEAN_HR_HIGH = 2,
    EPA_RESET_OCEAN_REPLAY_ALL = 3,
    EPA_RESET_OCEAN_OPTIONS = 4,
    miOCEAN_Reset = 1120,
    miNOTIFY_LOG_INTERVAL_CHANGED = 1173,
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.EKDefinitions
{
  /// <summary>Each axis has two spellings with the same value.</summary>
  public enum enumViewAxis
  {
    axisPingNumber = 0,
    axisDistance = 1,
    axisTime = 2,
    axisDepth = 3,
    axisRangeOverBottom = 4,
    VA_AXIS_PING = axisPingNumber,
    VA_AXIS_DISTANCE = axisDistance,
    VA_AXIS_TIME = axisTime,
  }

  public enum enumDistanceUnit
  {
    DIST_UNIT_NMI = 0,
    DIST_UNIT_METER = 1,
  }

  public enum enumHorizontalDistanceUnitType
  {
    hduNauticalMiles = (int)enumDistanceUnit.DIST_UNIT_NMI,
  }

  public enum enumTimeUnit
  {
    TIME_UNIT_HOUR = 0,
    TIME_UNIT_MIN = 1,
    TIME_UNIT_SEC = 2,
  }

  public enum enumHorizontalTimeUnitType
  {
    htuMinutes = (int)enumTimeUnit.TIME_UNIT_MIN,
  }

  public enum enumGridRulingType
  {
    grHorGridRulingOn = 1,
  }
}

namespace Lornevia.CommonAndInterfaces.Interop.SurveyManagement
{
  public interface ISurveyManager
  {
  }

  public interface IBiFileNavigation
  {
    void CurrentCoverage(ref int cell, ref object first, ref object last, uint flags);
    void RequestData(int position, short valueToRestore);
  }

  public interface IBiFileList
  {
    void GetTotalLength(int kind, ref object first, ref object last);
  }

  public interface ISurveyInfo
  {
    uint SetStatus(uint status);
  }

  public enum enumSurveyValueToRestore
  {
    svrGridAndSum = 3,
  }

  public interface ISurveyDatabaseManager2
  {
    int IsSurveyStorageInitialized();
    void GetSurveyStorageInfo(ref int surveyNameCode, ref int stationNameCode, ref int loginCode);
  }

  public interface ISurveyDatabaseManager3 : ISurveyDatabaseManager2
  {
    void CommitChanges();
  }

  public interface ISurveyDatabaseManager5 : ISurveyDatabaseManager3
  {
  }
}

namespace Lornevia.CommonAndInterfaces.ManagedInterfaces
{
  public interface ISurveyDatabase
  {
    int GetScatterCount(int survey, int station, int login, int fromDate, int fromTime, int toDate, int toTime, int channel, int transceiver);
    void ResetScatterData(int survey, int station, int login, int fromDate, int fromTime, int toDate, int toTime, int channel, int transceiver);
    void InitializeObservations(int survey, int station, int login, int fromDate, int fromTime, int toDate, int toTime);
    void AddObservationComment(int date, int time, int comment, int value, int exponent, string text);
    void SetQuality(float quality);
    DataSet EnumStandardComments(int survey, int station);
    int AddStandardComment(int survey, int station, string text);
    void DeleteStandardComment(int survey, int station, int comment);
  }
}
