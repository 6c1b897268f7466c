using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.EKDefinitions;
using Lornevia.CommonAndInterfaces.Utility.Parameter.Provider;
using Lornevia.EchoSounderProcessing.CalculationMgr;
using Lornevia.HostStandIns;
using Xunit;

namespace CalculationMgr.Tests
{
  public class DialogTests
  {
    private static readonly EventArgs None = EventArgs.Empty;

    [Fact]
    public void GridDialogShowsTheSettingsAndApplyWritesThemAndAsksForRecalculation()
    {
      using (Rig rig = new Rig())
      {
        // CurrentPingPosition is set before the dialog opens so that Apply can be checked to
        // request a replay from ping 120.
        rig.Context.Survey.SetParameter("CurrentPingPosition", 120);
        BiGridForm form = new BiGridForm();
        form.Initialize(new object[] { rig.Context });
        // The up-downs open on the current settings: a distance span of 1 and 50, 500, 2 and 15
        // for the other four.
        Assert.Equal(new[] { 1m, 50m, 500m, 2m, 15m }, new[] { "distanceUpDown", "numericSurfThick", "numericPelagicMax", "numericBottomThick", "numericBottomMax" }
          .Select(name => Rig.Find<NumericUpDown>(form, name).Value));
        ComboBox display = Rig.Find<ComboBox>(form, "comboDisplay");
        Assert.Equal(new object[] { "1x", "2x", "4x", "8x" }, display.Items.Cast<object>());
        Assert.Equal("1x", display.Text);
        Button apply = Rig.Find<Button>(form, "buttonApply");
        // Apply stays disabled until a control changes, and it is disabled again once the changes
        // are applied.
        Assert.False(apply.Enabled);
        Rig.Find<NumericUpDown>(form, "distanceUpDown").Value = 2.5m;
        display.SelectedIndex = 2;
        Assert.True(apply.Enabled);
        // Display index 2, shown as 4x, is stored as DisplayGrid 4. Applying also resets the
        // screen with 2 0 and requests a replay from ping 120.
        Rig.Call(form, "buttonApply_Click", apply, None);
        Assert.Equal(new object[] { 2.5, 4 }, new[] { rig.Get("DistanceSpan"), rig.Get("DisplayGrid") });
        Assert.Equal(new[] { "Screen: miOCEAN_Reset 2 0" }, rig.Take("Screen:"));
        Assert.Equal(120, rig.Context.Survey.RequestedPing);
        Assert.False(apply.Enabled);
        // Help gets a null sender and is expected to open the grid help page once.
        Rig.Call(form, "buttonHelp_Click", null, None);
        Assert.Single(rig.Take("Help: ek6_para_grid.html"));
      }
    }

    [Fact]
    public void ClosingTheGridDialogEndsItsSubscriptions()
    {
      using (Rig rig = new Rig())
      {
        BiGridForm form = new BiGridForm();
        form.Initialize(new object[] { rig.Context });
        // The answer is queued first because Activate(1) returns only after Cancel closes the
        // dialog.
        Rig.Answer(dialog => Rig.Find<Button>(dialog, "Cancel").PerformClick());
        form.Activate(1);
        // After closing, a new distance span set on the component must not reach the form, which
        // still shows 1.
        rig.Component.SetLogInterval((int)enumViewAxis.axisDistance, 7.0, 1);
        Assert.Equal(1m, Rig.Find<NumericUpDown>(form, "distanceUpDown").Value);
      }
    }

    [Fact]
    public void IntervalDialogConvertsTheUnitsAndStoresTheChosenInterval()
    {
      using (Rig rig = new Rig())
      {
        CalculationIntervalForm form = new CalculationIntervalForm();
        form.Initialize(new object[] { rig.Context });
        // The time span starts at 5 minutes. Unit index 1 shows 5, index 0 about 0.0833 (5 / 60),
        // and index 2 shows 300 (5 × 60).
        Assert.True(Rig.Find<RadioButton>(form, "radioDistance").Checked);
        NumericUpDown time = Rig.Find<NumericUpDown>(form, "timeUpDown");
        ComboBox timeUnit = Rig.Find<ComboBox>(form, "comboTimeUnit");
        Assert.Equal(new[] { 5m, 0.0833m, 300m }, new[] { 1, 0, 2 }.Select(unit =>
        {
          timeUnit.SelectedIndex = unit;
          return Math.Round(time.Value, 4);
        }));
        // Distance unit index 1 shows the span of 1 as 1852, so the value is converted to meters
        // when the unit changes. AcceptChanges then stores meters, seconds, and 300 s as
        // 3000000000.
        ComboBox distanceUnit = Rig.Find<ComboBox>(form, "comboDistanceUnit");
        NumericUpDown distance = Rig.Find<NumericUpDown>(form, "distanceUpDown");
        distanceUnit.SelectedIndex = 1;
        Assert.Equal(1852m, distance.Value);
        distanceUnit.SelectedIndex = 0;
        distance.Value = 6m;
        distanceUnit.SelectedIndex = 1;
        Assert.Equal(10001m, distance.Value);
        Assert.True((bool)Rig.Call(form, "AcceptChanges"));
        Assert.Equal(new object[] { 10001.0, (int)enumDistanceUnit.DIST_UNIT_METER, (int)enumTimeUnit.TIME_UNIT_SEC, 3000000000UL },
          new[] { rig.Get("DistanceSpan"), rig.Get("DistanceIntervalUnit"), rig.Get("TimeIntervalUnit"), rig.Get("TimeSpan") });
        // Choosing the time radio stores the time axis, and 60 s becomes 600000000 in 100-ns
        // units.
        Rig.Find<RadioButton>(form, "radioTime").Checked = true;
        time.Value = 60m;
        Rig.Call(form, "AcceptChanges");
        Assert.Equal(new object[] { (int)enumViewAxis.axisTime, 600000000UL }, new[] { rig.Get("HorizontalAxis"), rig.Get("TimeSpan") });
        // Registering a plain provider under Local/CalculationManager replaces the component as
        // the parameter server's route target, so AcceptChanges fails. Registering the component
        // again makes the same 90 s stick as 900000000.
        rig.Context.ParameterServer.Register("Local", "CalculationManager", new ParameterProvider());
        time.Value = 90m;
        Assert.False((bool)Rig.Call(form, "AcceptChanges"));
        rig.Context.ParameterServer.Register("Local", "CalculationManager", rig.Component);
        Assert.True((bool)Rig.Call(form, "AcceptChanges"));
        Assert.Equal(900000000UL, rig.Get("TimeSpan"));
      }
    }

    [Fact]
    public void ProgressWindowFollowsTheReplayAndTheStorageUntilActivateZero()
    {
      using (Rig rig = new Rig())
      using (BiProgress form = new BiProgress())
      {
        // The form follows the survey passed second to Initialize, as well as the component's
        // storage progress.
        form.Initialize(new object[] { rig.Context, rig.Context.Survey });
        ProgressBar bar = Rig.Find<ProgressBar>(form, "progressBar1");
        rig.Context.Survey.SetParameter("CurrentPingPosition", 700);
        // A ProgressBar starts at 0 to 100 and throws for values outside its range, and the form
        // is expected to show 700 as 100.
        Assert.Equal(100, bar.Value);
        // Opening the survey sets the range to its first and last ping. Replaying sample 1 then
        // moves the bar to that sample's ping, 700.
        rig.Context.Survey.Open(new List<Sample> { new Sample { Ping = 200 }, new Sample { Ping = 700 }, new Sample { Ping = 1200 } });
        Assert.Equal(new[] { 200, 1200 }, new[] { bar.Minimum, bar.Maximum });
        rig.Context.Survey.Replayed(1);
        Assert.Equal(700, bar.Value);
        Assert.True(form.Visible);
        // Flag 14 switches the bar to a 0 to 100 progress, here at 50, and hides the form.
        rig.Component.SetLogInterval(2, 0, 14);
        Assert.Equal(new[] { 0, 100, 50 }, new[] { bar.Minimum, bar.Maximum, bar.Value });
        Assert.False(form.Visible);
        // After Activate(0) the form follows nothing. Survey changes and another flag 14 leave the
        // value at 50 and never change the visibility.
        form.Activate(0);
        rig.Context.Survey.SetParameter("CurrentPingPosition", 60);
        rig.Context.Survey.SetParameter("DataStatus", 1);
        int shown = 0;
        form.VisibleChanged += delegate { shown++; };
        rig.Component.SetLogInterval(2, 0, 14);
        Assert.Equal(new[] { 50, 0 }, new[] { bar.Value, shown });
      }
    }

    /// <summary>A defined survey whose three samples have all been replayed.</summary>
    private static DatabaseStoreForm StoreForm(Rig rig, params string[] standardComments)
    {
      // The row fills Survey, Station and Login with 1, 2 and 3, which makes the survey defined
      // for the store dialog.
      rig.Context.Database.Data.Tables["Survey"].Rows.Add(1, 2, 3);
      foreach (string comment in standardComments)
        rig.Context.Database.AddStandardComment(1, 2, comment);
      rig.Context.Survey.SetParameter("CurrentChannel", "GPT  38 kHz 1 ES38B");
      DateTime start = new DateTime(2026, 3, 15, 13, 45, 0, DateTimeKind.Utc);
      // Three samples: pings 1 to 3, distances 10 to 12, and UTC file times 2 s apart.
      rig.Context.Survey.Open(Enumerable.Range(0, 3).Select(i => new Sample { Ping = i + 1, Distance = 10 + i, Time = (ulong)start.AddSeconds(2 * i).ToFileTimeUtc() }).ToList());
      for (int i = 0; i < 3; i++)
        rig.Context.Survey.Replayed(i);
      DatabaseStoreForm form = new DatabaseStoreForm();
      form.Initialize(new object[] { rig.Context });
      return form;
    }

    /// <summary>
    /// Returns an answer for the quality dialog that sets the quality and presses OK.
    /// </summary>
    private static Action<Form> Quality(decimal quality)
    {
      return dialog =>
      {
        Rig.Find<NumericUpDown>(dialog, "numericQuality").Value = quality;
        Rig.Find<Button>(dialog, "buttonOK").PerformClick();
      };
    }

    [Fact]
    public void StoringKeepsTheQualityAndTheCustomCommentAsValueAndExponent()
    {
      using (Rig rig = new Rig())
      {
        DatabaseStoreForm form = StoreForm(rig);
        // The label spans the first and last sample distances, 10 and 12.
        Assert.Equal("From 10.00 to 12.00 nmi", Rig.Find<Label>(form, "labelDistance").Text);
        Assert.True(Rig.Find<RadioButton>(form, "radioButtonNone").Checked);
        Rig.Find<RadioButton>(form, "radioButtonCustom").Checked = true;
        Rig.Find<TextBox>(form, "textBoxCustomComment").Text = "Cod";
        // Each value is stored as a mantissa and a power of ten: 0.14 becomes 14 and -2, and 300
        // becomes 3 and 2. The custom comment gives comment code 0 and keeps its text.
        foreach (decimal value in new[] { 0.14m, 300m })
        {
          Rig.Find<NumericUpDown>(form, "numericUpDownValue").Value = value;
          // The quality dialog opens on every Apply, so an answer is queued for each pass.
          Rig.Answer(Quality(80m));
          Rig.Call(form, "buttonApply_Click", null, None);
        }
        Assert.Equal(new object[] { 20260315, 13450000, 0, 14, -2, "Cod", 20260315, 13450000, 0, 3, 2, "Cod" },
          rig.Context.Database.Data.Tables["ObservationComment"].Select().SelectMany(row => new[] { row["Date"], row["Time"], row["Comment"], row["Value"], row["Exponent"], row["Text"] }));
        // Quality 80 reaches the survey row as a float, and each store resets the screen with 4 0.
        Assert.Equal(80f, rig.Context.Database.Data.Tables["Survey"].Rows[0]["Quality"]);
        Assert.Equal(2, rig.Take("Screen: miOCEAN_Reset 4 0").Length);
      }
    }

    [Fact]
    public void ExistingScatterDataIsResetOnlyAfterYes()
    {
      using (Rig rig = new Rig())
      {
        DatabaseStoreForm form = StoreForm(rig);
        DataTable scatter = rig.Context.Database.Data.Tables["Scatter"];
        // The row's keys match the defined survey and its samples, so Apply is expected to ask
        // before overwriting it.
        scatter.Rows.Add(1, 2, 3, 20260315, 13450000, 20260315, 13450400, 1, 38000);
        // No cancels the store: the row stays, and no screen message is sent.
        Rig.Answer(dialog => dialog.DialogResult = DialogResult.No);
        Rig.Call(form, "buttonApply_Click", null, None);
        Assert.Single(scatter.Select());
        Assert.Empty(rig.Take("Screen:"));
        // Yes is followed by the quality dialog, so two answers are queued in that order.
        Rig.Answer(dialog => dialog.DialogResult = DialogResult.Yes, Quality(50m));
        Rig.Call(form, "buttonApply_Click", null, None);
        Assert.Empty(scatter.Select());
        Assert.Single(rig.Take("Screen: miOCEAN_Reset 4 0"));
      }
    }

    [Fact]
    public void AnUndefinedSurveyShowsAWarningInsteadOfTheDialog()
    {
      using (Rig rig = new Rig())
      {
        // No Survey row is added, so IsSurveyStorageInitialized gives 0 and Activate(1) shows the
        // warning instead of the dialog.
        DatabaseStoreForm form = new DatabaseStoreForm();
        form.Initialize(new object[] { rig.Context });
        string title = null;
        Rig.Answer(dialog =>
        {
          title = dialog.Text;
          dialog.DialogResult = DialogResult.OK;
        });
        form.Activate(1);
        Assert.Equal("Survey not defined", title);
      }
    }

    [Fact]
    public void StandardCommentsAddedAndDeletedReachTheDatabaseAndTheChosenOneComesBack()
    {
      using (Rig rig = new Rig())
      {
        // AddStandardComment gives Herring code 1 and Plankton code 2.
        DatabaseStoreForm form = StoreForm(rig, "Herring", "Plankton");
        Rig.Answer(dialog =>
        {
          // Herring is deleted, and an Add with the empty text box is expected to add nothing.
          // Mackerel then gets code 3, one above Plankton's 2.
          Rig.Find<ListBox>(dialog, "listComments").SelectedIndex = 0;
          Rig.Call(dialog, "buttonDelete_Click", null, None);
          Rig.Call(dialog, "buttonAdd_Click", null, None);
          Rig.Find<TextBox>(dialog, "textBoxComment").Text = "Mackerel";
          Rig.Call(dialog, "buttonAdd_Click", null, None);
          Rig.Find<Button>(dialog, "buttonClose").PerformClick();
        });
        Rig.Call(form, "buttonCommentManagement_Click", null, None);
        ComboBox comments = Rig.Find<ComboBox>(form, "comboComment");
        Assert.Equal(new object[] { "Plankton", "Mackerel" }, comments.Items.Cast<object>());
        Assert.Equal("Mackerel", comments.SelectedItem);
        // Only codes 2 and 3 remain, and the form selects the comment added last.
        Assert.Equal(new object[] { 2, 3 }, rig.Context.Database.EnumStandardComments(1, 2).Tables[0].Select().Select(row => row["Comment"]));
        Rig.Answer(dialog =>
        {
          // The selected comment is deleted in the database while the dialog is open, so when the
          // dialog closes the form falls back to Plankton.
          rig.Context.Database.DeleteStandardComment(1, 2, 3);
          Rig.Find<Button>(dialog, "buttonClose").PerformClick();
        });
        Rig.Call(form, "buttonCommentManagement_Click", null, None);
        Assert.Equal("Plankton", comments.SelectedItem);
      }
    }
  }
}
