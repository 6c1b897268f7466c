// Stand-in for the host's survey database, which is not rebuilt: a DataSet read from and written
// to an XML file. An absent file is an empty database.
using System;
using System.Data;
using System.IO;
using System.Linq;
using Lornevia.CommonAndInterfaces.Interop.SurveyManagement;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.HostStandIns
{
  public class SurveyDatabase : ISurveyDatabaseManager5, ISurveyDatabase
  {
    private static readonly string[] ScatterKeys = { "Survey", "Station", "Login", "FromDate", "FromTime", "ToDate", "ToTime", "Channel", "Transceiver" };
    private readonly string file;
    /// <summary>Tables Survey, StandardComment, Scatter and ObservationComment.</summary>
    public readonly DataSet Data = new DataSet("SurveyDatabase");

    public SurveyDatabase(string file)
    {
      this.file = file;
      AddTable("Survey", "Survey", "Station", "Login").Columns.Add("Quality", typeof(float));
      AddTable("StandardComment", "Survey", "Station", "Comment").Columns.Add("CommentText", typeof(string));
      AddTable("Scatter", ScatterKeys);
      AddTable("ObservationComment", "Survey", "Station", "Login", "Date", "Time", "Comment", "Value", "Exponent").Columns.Add("Text", typeof(string));
      if (file != null && File.Exists(file))
        Data.ReadXml(file, XmlReadMode.IgnoreSchema);
    }

    private DataTable AddTable(string name, params string[] intColumns)
    {
      DataTable table = Data.Tables.Add(name);
      foreach (string column in intColumns)
        table.Columns.Add(column, typeof(int));
      return table;
    }

    private DataRow Survey { get { return Data.Tables["Survey"].Select().FirstOrDefault(); } }

    /// <summary>The rows of a table, deleted ones left out, whose columns hold these values.</summary>
    private DataRow[] Rows(string table, string[] columns, params int[] values)
    {
      return Data.Tables[table].Select().Where(r => columns.Select((c, i) => (int)r[c] == values[i]).All(match => match)).ToArray();
    }

    public int IsSurveyStorageInitialized()
    {
      return Survey == null ? 0 : 1;
    }

    public void GetSurveyStorageInfo(ref int surveyNameCode, ref int stationNameCode, ref int loginCode)
    {
      surveyNameCode = (int)Survey["Survey"];
      stationNameCode = (int)Survey["Station"];
      loginCode = (int)Survey["Login"];
    }

    public void SetQuality(float quality)
    {
      Survey["Quality"] = quality;
    }

    public void CommitChanges()
    {
      Data.AcceptChanges();
      if (file != null)
        Data.WriteXml(file);
    }

    public int GetScatterCount(int survey, int station, int login, int fromDate, int fromTime, int toDate, int toTime, int channel, int transceiver)
    {
      return Rows("Scatter", ScatterKeys, survey, station, login, fromDate, fromTime, toDate, toTime, channel, transceiver).Length;
    }

    public void ResetScatterData(int survey, int station, int login, int fromDate, int fromTime, int toDate, int toTime, int channel, int transceiver)
    {
      foreach (DataRow row in Rows("Scatter", ScatterKeys, survey, station, login, fromDate, fromTime, toDate, toTime, channel, transceiver))
        row.Delete();
    }

    /// <summary>Deletes the observation comments of the survey from date and time to date and time.</summary>
    public void InitializeObservations(int survey, int station, int login, int fromDate, int fromTime, int toDate, int toTime)
    {
      long from = fromDate * 100000000L + fromTime, to = toDate * 100000000L + toTime;
      foreach (DataRow row in Rows("ObservationComment", new[] { "Survey", "Station", "Login" }, survey, station, login))
      {
        long at = (int)row["Date"] * 100000000L + (int)row["Time"];
        if (at >= from && at <= to)
          row.Delete();
      }
    }

    public void AddObservationComment(int date, int time, int comment, int value, int exponent, string text)
    {
      Data.Tables["ObservationComment"].Rows.Add(Survey["Survey"], Survey["Station"], Survey["Login"], date, time, comment, value, exponent, text);
    }

    public DataSet EnumStandardComments(int survey, int station)
    {
      DataTable comments = Data.Tables["StandardComment"];
      DataTable result = comments.Clone();
      foreach (DataRow row in Rows("StandardComment", new[] { "Survey", "Station" }, survey, station))
        result.ImportRow(row);
      DataSet set = new DataSet();
      set.Tables.Add(result);
      return set;
    }

    /// <summary>Returns the new comment's code, one above the highest code there is.</summary>
    public int AddStandardComment(int survey, int station, string text)
    {
      DataTable comments = Data.Tables["StandardComment"];
      int code = 1 + comments.Select().Select(r => (int)r["Comment"]).DefaultIfEmpty(0).Max();
      comments.Rows.Add(survey, station, code, text);
      return code;
    }

    public void DeleteStandardComment(int survey, int station, int comment)
    {
      foreach (DataRow row in Rows("StandardComment", new[] { "Survey", "Station", "Comment" }, survey, station, comment))
        row.Delete();
    }
  }
}
