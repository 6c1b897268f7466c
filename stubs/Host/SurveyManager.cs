// Stand-in for the host's survey manager (the replay of a survey's pings), which is not rebuilt:
// it replays a list of samples that the host hands it and publishes how far it has come.
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.SurveyManagement;
using Lornevia.CommonAndInterfaces.Utility.Parameter;
using Lornevia.CommonAndInterfaces.Utility.Parameter.Provider;

namespace Lornevia.HostStandIns
{
  public class Sample
  {
    public int Ping;
    public double Distance;
    /// <summary>FILETIME: 100 ns units since 1601, UTC.</summary>
    public ulong Time;
  }

  public class SurveyManager : ParameterProvider, ISurveyManager, IBiFileNavigation, IBiFileList, ISurveyInfo
  {
    private const int DataStatusReplaying = 1;
    private const int DataStatusDone = 2;
    private List<Sample> samples = new List<Sample>();
    private int firstReplayed = -1;
    private int lastReplayed = -1;
    private uint status;

    /// <summary>The ping to replay from that RequestData asked for; 0 when none is asked.</summary>
    public int RequestedPing;

    public SurveyManager()
    {
      Add(new TypedParameter<string>().Initialize("CurrentChannel", "Channel being replayed", ""));
      Add(new IntParameter().Initialize("CurrentPingPosition", "Last ping replayed", 0));
      Add(new TypedParameter<object>().Initialize("FileList", "Files of the survey", this));
      Add(new TypedParameter<object>().Initialize("SurveyInfo", "Survey information", this));
      Add(new IntParameter().Initialize("DataStatus", "Replay status", 0));
    }

    /// <summary>Opens the samples to replay, as a player opens a file.</summary>
    public void Open(List<Sample> fileSamples)
    {
      samples = fileSamples;
      firstReplayed = lastReplayed = -1;
      if (samples.Count > 0)
      {
        SetParameterAttribute("DataStatus", "SequenceStart", samples[0].Ping);
        SetParameterAttribute("DataStatus", "SequenceStop", samples[samples.Count - 1].Ping);
      }
    }

    /// <summary>Publishes that the sample at this index of the list has been replayed.</summary>
    public void Replayed(int index)
    {
      if (firstReplayed < 0)
        firstReplayed = index;
      lastReplayed = index;
      SetParameter("CurrentPingPosition", samples[index].Ping);
      SetParameter("DataStatus", index == samples.Count - 1 ? DataStatusDone : DataStatusReplaying);
    }

    /// <summary>
    /// Cell 4 with flag 32: first and last sample time in milliseconds since 1601 (decimal).
    /// Cell 2: with flag 16 the first and last ping replayed, with flag 32 those of the list (uint).
    /// </summary>
    public void CurrentCoverage(ref int cell, ref object first, ref object last, uint flags)
    {
      if (samples.Count == 0)
        return;
      if (cell == 4 && flags == 32)
      {
        first = (decimal)(samples[0].Time / 10000);
        last = (decimal)(samples[samples.Count - 1].Time / 10000);
      }
      else if (cell == 2 && flags == 16 && lastReplayed >= 0)
      {
        first = (uint)samples[firstReplayed].Ping;
        last = (uint)samples[lastReplayed].Ping;
      }
      else if (cell == 2 && flags == 32)
      {
        first = (uint)samples[0].Ping;
        last = (uint)samples[samples.Count - 1].Ping;
      }
    }

    /// <summary>position is ping * 65536 + 1; the host serves the request once the call has returned.</summary>
    public void RequestData(int position, short valueToRestore)
    {
      RequestedPing = position / 65536;
    }

    /// <summary>Kind 3 gives the first and last distance (nmi).</summary>
    public void GetTotalLength(int kind, ref object first, ref object last)
    {
      if (kind == 3 && samples.Count > 0)
      {
        first = samples[0].Distance;
        last = samples[samples.Count - 1].Distance;
      }
    }

    public uint SetStatus(uint newStatus)
    {
      status = newStatus;
      return status;
    }
  }
}
