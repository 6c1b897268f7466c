/*
 * Lets the user store the current echogram interpretation in the survey database, after checking
 * the grid, channel and distance settings, the bubble correction and an optional observation
 * comment. Initialize runs first: it finds the services behind the object array it is given, reads
 * the current channel, file distance and grid settings into labels, and loads the standard
 * comments. Activate then shows the dialog modally, or only a warning if survey storage is not
 * initialized. OK and Apply both run ApplyChanges. It checks the coverage window for existing
 * scatter data, asks for a quality value, marks the survey status, sets log intervals and finally
 * writes the chosen comment.
 */
using System;
using System.Windows.Forms;

namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
    using Lornevia.CommonAndInterfaces.Interop.Parameter;
    using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
    using Lornevia.CommonAndInterfaces.Interop.SurveyManagement;
    using Lornevia.CommonAndInterfaces.Interop.RegionManagement;
    using Lornevia.CommonAndInterfaces.Interop.HelpManagement;
    using Lornevia.CommonAndInterfaces.Interop.ScreenManagement;
    using Lornevia.CommonAndInterfaces.Interop.Object;
    using Lornevia.CommonAndInterfaces.ManagedInterfaces;
    using Lornevia.CommonAndInterfaces.Utility;
    using Lornevia.CommonAndInterfaces.Utility.Logging;
    using System.Runtime.InteropServices;
    using System.Data;

    [ComVisible(true), ProgId("Lornevia.CalculationMgr.DatabaseStoreForm"), Guid("69CC1917-3B77-4da1-B11E-3F9BBCF16549")]
    public partial class DatabaseStoreForm : Form, IFormControl
    {
        #region IFormControl Members

        /// <summary>
        /// The first element of the object array is the component integrator. It is used to build
        /// the ServiceLocator for every lookup below, and is also kept so the grid dialog can be
        /// started with the same services.
        /// </summary>
        public void Initialize(object p)
        {
            try
            {
                ServiceLocator manager = null;
                object[] fromProcessManager = p as object[];
                if (fromProcessManager.Length > 0)
                {
                    manager = new ServiceLocator(fromProcessManager[0]);
                    componentIntegrator = fromProcessManager[0];
                }

                // Each lookup uses an "as" cast, so a missing or mismatched service leaves its
                // field null. The handlers and ApplyChanges check most of these fields for null
                // before using them.
                helpManager = manager.LocateService(typeof(IHelpMgr)) as IHelpMgr;
                calculationManager = manager.LocateService(typeof(ICalculationManager)) as ICalculationManager;
                surveyMgr = manager.LocateService(typeof(ISurveyManager)) as IParameterProvider;
                surveyDatabase = manager.LocateService(typeof(ISurveyDatabaseManager5)) as ISurveyDatabase;
                IScreenManager screenMgrRef = manager.LocateService(typeof(IScreenManager)) as IScreenManager;
                if (screenMgrRef != null)
                {
                    object windowList = null;
                    screenMgrRef.EnumWindows(ref windowList);
                    if (windowList != null)
                    {
                        ComEnumUnknown enumVect = new ComEnumUnknown(windowList);
                        if (enumVect.IsOK())
                        {
                            // Each window named "Echogram" is checked. If there are several, the
                            // overlay provider of the last one found becomes regionManager.
                            foreach (object obj in enumVect)
                            {
                                IObjectInfo objInfo = obj as IObjectInfo;
                                if (objInfo.Name == "Echogram")
                                {
                                    IChannelWindowInfo cwi = obj as IChannelWindowInfo;

                                    object overlays = null;
                                    cwi.GetOverlays(2, ref overlays);
                                    if (overlays != null)
                                        regionManager = overlays as IParameterProvider;
                                }
                            }
                        }
                    }
                }
                // surveyInitialized keeps its default of 1 when this service is missing, so
                // Activate then shows the dialog instead of the warning.
                sdm2 = manager.LocateService(typeof(ISurveyDatabaseManager2)) as ISurveyDatabaseManager2;
                if (sdm2 != null)
                    surveyInitialized = sdm2.IsSurveyStorageInitialized();
                // The inner try keeps a failure to read channel, grid or distance data from
                // skipping the comment setup and bubble read below.
                try
                {
                    labelFrequency.Text = (string)surveyMgr.GetParameter("CurrentChannel");
                    RefreshGridSettings();

                    IBiFileList list = surveyMgr.GetParameter("FileList") as IBiFileList;
                    object first = null, last = null;
                    // The first and last values are unboxed as double and shown with two decimals.
                    // For example, 1.5 and 12.25 give "From 1.50 to 12.25 nmi".
                    list.GetTotalLength(3, ref first, ref last);
                    labelDistance.Text = string.Format("From {0:f2} to {1:f2} nmi", (double)first, (double)last);
                }
                catch (System.Exception e)
                {
                    MsgLog.LogDebugMessage("DatabaseStoreForm failed to get current data. " + e.Message);
                }
                // This runs before radioButtonNone is checked. If the comment list is empty,
                // PopulateStandardComments checks Custom, and the next line overrides that so the
                // dialog always opens with None selected.
                PopulateStandardComments(0);
                radioButtonNone.Checked = true;
                if (regionManager != null)
                {
                    // read the hidden bubble we last used (may be none)
                    try
                    {
                        // The stored parameter is read as a boxed double and converted to decimal.
                        // A value outside the 1–2 range of numericBubble throws, and the empty
                        // catch then keeps the default of 1.
                        numericBubble.Value = (decimal)((double)regionManager.GetParameter("BubbleCorrection"));
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch (Exception pe)
            {
                MsgLog.LogDebugMessage("DatabaseStoreForm:exception in initialize: " + pe.Message);
            }
        }

        /// <summary>
        /// lModeless is ignored: the form is always shown modally. The return value is always 0,
        /// even when only the warning is shown or an exception is logged.
        /// </summary>
        public uint Activate(int lModeless)
        {
            try
            {
                if (surveyInitialized == 0)
                {
                    MessageBox.Show(this, "Current survey has not been properly defined.\r\n\r\n"
                        + "Use the \"Survey\" dialog to define a survey.", "Survey not defined", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                    this.ShowDialog();
            }
            catch (Exception pe)
            {
                MsgLog.LogDebugMessage("DatabaseStoreForm failed to Activate: " + pe.Message);
            }
            return 0;
        }

        #endregion

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            if (helpManager != null)
                helpManager.ShowHelp(this, "ek6_para_store_interpretation.html");
        }

        /// <summary>
        /// ApplyChanges catches and logs its own exceptions, so the form closes even when storing
        /// fails or the user declines the overwrite prompt.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            ApplyChanges();
            Close();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            // Should be deactivated after buttonApply is pushed

            buttonApply.Enabled = false;
        }

        /// <summary>
        /// The grid dialog gets the same component integrator this form got. After it closes, the
        /// grid labels are read again so they show any changed spans or channel thicknesses.
        /// </summary>
        private void buttonGrid_Click(object sender, System.EventArgs e)
        {
            BiGridForm gridForm = new BiGridForm();
            object[] init = new object[1];
            init[0] = componentIntegrator;
            gridForm.Initialize(init);
            gridForm.Activate(0);
            RefreshGridSettings();
        }


        /// <summary>
        /// Does nothing unless both calculationManager and surveyMgr were found. The bubble
        /// correction is written first and on its own, so a failure there is logged without
        /// stopping the database store.
        /// </summary>
        void ApplyChanges()
        {
            if (calculationManager != null && surveyMgr != null)
            {
                try
                {
                    int fromDate = 0;
                    int fromTime = 0;

                    if (regionManager != null)
                    {
                        try
                        {
                            regionManager.SetParameter("BubbleCorrection", (double)numericBubble.Value);
                        }
                        catch (System.Exception pe)
                        {
                            MsgLog.LogDebugMessage("DatabaseStoreForm.ApplyChanges failed to set bubble correction: " + pe.Message);
                        }
                    }
                    if (surveyDatabase != null && sdm2 != null)
                    {
                        IBiFileNavigation grid = surveyMgr as IBiFileNavigation;
                        if (grid != null)
                        {
                            int cellIndex = 4; // overall cell
                            object first = null, last = null;
                            // The overall coverage of cell 4 is returned as two boxed decimals.
                            // They are read as a count of milliseconds and turned into DateTime
                            // ticks.
                            grid.CurrentCoverage(ref cellIndex, ref first, ref last, 32u);
                            DateTime firstDateTime = new DateTime(TimeSpan.TicksPerMillisecond * (long)(decimal)first);
                            DateTime lastDateTime = new DateTime(TimeSpan.TicksPerMillisecond * (long)(decimal)last);
                            // Packs the date as year, month and day digits, with 1600 added to the
                            // year. For Year 400, Month 5, Day 9: (1600+400)*10000 + 5*100 + 9 =
                            // 20000509.
                            int toDate = (1600 + firstDateTime.Year) * 10000 + firstDateTime.Month * 100 + firstDateTime.Day;
                            // Packs the time to hundredths of a second. For 13:45:30.250:
                            // 13*1000000 + 45*10000 + 30*100 + 250/10 = 13453025.
                            int toTime = firstDateTime.Hour * 1000000 + firstDateTime.Minute * 10000 + firstDateTime.Second * 100 + firstDateTime.Millisecond / 10;

                            int coverageToDate = (1600 + lastDateTime.Year) * 10000 + lastDateTime.Month * 100 + lastDateTime.Day;
                            int coverageToTime = lastDateTime.Hour * 1000000 + lastDateTime.Minute * 10000 + lastDateTime.Second * 100 + lastDateTime.Millisecond / 10;
                            
                            // Get survey name, station, log
                            int surveyNameCode = 0;
                            int stationNameCode = 0;
                            int loginCode = 0;
                            sdm2.GetSurveyStorageInfo(ref surveyNameCode, ref stationNameCode, ref loginCode);

                            // Get frequency
                            int channel = 1;
                            int transceiverNumber = 0;
                            // The channel number is taken from the second-to-last space-separated
                            // word of the channel label, and only when there are at least three
                            // words. If parsing fails, it stays 1.
                            string[] words = labelFrequency.Text.Split(' ');
                            if (words.Length > 2)
                            {
                                try
                                {
                                    channel = Int32.Parse(words[words.Length - 2]);
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            string transceiverName = labelFrequency.Text;
                            // For a label starting with "GPT", the three-letter prefix is removed
                            // and only the next four characters are kept and parsed. A non-numeric
                            // result throws and ends ApplyChanges through the outer catch.
                            if (transceiverName.StartsWith("GPT"))
                            {
                                transceiverName = transceiverName.Remove(0, 3);
                                transceiverName = transceiverName.Remove(4, transceiverName.Length - 4);
                                transceiverNumber = Convert.ToInt32(transceiverName);
                            }

                            // The transceiver number is multiplied by 1000 both here and in
                            // ResetScatterData below, so the count and the reset cover the same
                            // channel key.
                            int oldCount = surveyDatabase.GetScatterCount(surveyNameCode, stationNameCode, loginCode, toDate, toTime, coverageToDate, coverageToTime, channel, transceiverNumber*1000);
                            if (oldCount > 0)
                            {
                                // Answering No returns at once. No quality, status, log interval
                                // or comment is stored.
                                if (MessageBox.Show(this, "There are already interpretation data for the survey in the database.\r\n\r\n" +
                                    "Continuing the operation will erase the existing data.\r\n\r\n" +
                                    "Are you sure you want to continue?\r\n\r\n",
                                    "Store interpretation to database", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return;
                                surveyDatabase.InitializeObservations(surveyNameCode, stationNameCode, loginCode, toDate, toTime, coverageToDate, coverageToTime);
                                surveyDatabase.ResetScatterData(surveyNameCode, stationNameCode, loginCode, toDate, toTime, coverageToDate, coverageToTime, channel, transceiverNumber*1000);
                            }
                            // The comment is later stored against the start of the coverage. If
                            // this block was skipped, date and time stay 0.
                            fromDate = toDate;
                            fromTime = toTime;
                        }
                    }

                    // Store the base quality in the database
                    QualityForm qualityForm = new QualityForm(helpManager);
                    // The quality dialog is modal and is always shown. Its quality value is stored
                    // whatever way the dialog was closed.
                    qualityForm.ShowDialog(this);
                    surveyDatabase.SetQuality((float)qualityForm.quality);
                    qualityForm.Dispose();

                    ISurveyInfo survInfo = surveyMgr.GetParameter("SurveyInfo") as ISurveyInfo;
                    if (survInfo != null)
                    {
                        // Only bit 16 of the returned status is checked. If it is clear, the
                        // failure is logged and processing goes on.
                        uint res = survInfo.SetStatus(16);
                        if ((res & 16) == 0)
                            MsgLog.LogDebugMessage("DatabaseStoreForm failed to create snap file");
                    }

                    IBiFileNavigation nav = surveyMgr as IBiFileNavigation;
                    if (nav != null)
                    {
                        int cell = 2;
                        object firstTime = null;
                        object lastTime = null;
                        // Coverage of cell 2 is read twice, with flag 16u and then flag 32u. The
                        // two ranges are compared as uint, so the boxed values must be uint or the
                        // casts throw.
                        nav.CurrentCoverage(ref cell, ref firstTime, ref lastTime, 16u);
                        uint firstT = (uint)firstTime;
                        uint lastT = (uint)lastTime;
                        nav.CurrentCoverage(ref cell, ref firstTime, ref lastTime, 32u);
                        uint firstSnap = (uint)firstTime;
                        uint lastSnap = (uint)lastTime;
                        // When the 32u range reaches outside the 16u range on either side, the
                        // calculation manager gets two log-interval calls and a data request.
                        // Otherwise it gets a single interval call with 14u.
                        if (firstSnap < firstT || lastT < lastSnap)
                        {
                            calculationManager.SetLogInterval(2, (int)lastSnap, 13u);
                            calculationManager.SetLogInterval(2, 0, 12u);
                            // The last position is shifted into the upper 16 bits and 1 is added.
                            // For lastSnap 3 this gives 3*65536+1 = 196609.
                            nav.RequestData(((int)lastSnap) * 65536 + 1, 19);
                        }
                        else
                            calculationManager.SetLogInterval(2, 0, 14u);
                    }
                    StoreCommentsInfo(fromDate, fromTime);
                }
                catch (System.Exception pe)
                {
                    MsgLog.LogDebugMessage("DatabaseStoreForm failed in ApplyChanges: " + pe.Message);
                }
            }
        }

        /// <summary>
        /// Reads three float parameters from the calculation manager and shows each with one
        /// decimal. For example, 2.25 is shown as "2.3". Nothing changes if the provider is not OK.
        /// </summary>
        private void RefreshGridSettings()
        {
            ParamProv provider = new ParamProv(calculationManager);

            if (provider.IsProviderOK())
            {
                float gridLength = provider.GetFloatParameter("DistanceSpan");

                labelHorisontalGrid.Text = gridLength.ToString("f1");
                // The horizontal span is also kept in storeDistance, which starts at 1.0 before
                // any grid settings are read.
                storeDistance = gridLength;

                float pelagicChannelHeight = provider.GetFloatParameter("PelagicChannelThickness");

                labelSurfaceChannelThickness.Text = pelagicChannelHeight.ToString("f1");

                float bottomChannelHeight = provider.GetFloatParameter("BottomChannelThickness");

                labelBottomChannelThickness.Text = bottomChannelHeight.ToString("f1");
            }
        }

        /// <summary>
        /// The standard and custom handlers differ only in which of the combo box and the text box
        /// is enabled. Both enable the value field.
        /// </summary>
        private void radioButtonStandard_CheckedChanged(object sender, System.EventArgs e)
        {
            comboComment.Enabled = true;
            textBoxCustomComment.Enabled = false;
            numericUpDownValue.Enabled = true;
            labelValue.Enabled = true;
        }

        private void radioButtonCustom_CheckedChanged(object sender, System.EventArgs e)
        {
            comboComment.Enabled = false;
            textBoxCustomComment.Enabled = true;
            numericUpDownValue.Enabled = true;
            labelValue.Enabled = true;
        }

        private void radioButtonNone_CheckedChanged(object sender, System.EventArgs e)
        {
            comboComment.Enabled = false;
            textBoxCustomComment.Enabled = false;
            numericUpDownValue.Enabled = false;
            labelValue.Enabled = false;
            int val, exp;
            // The value and exponent are discarded here. Only the out-of-range message inside
            // GetValueExp can show.
            this.GetValueExp(out val, out exp);
        }

        /// <summary>
        /// The management dialog gets the code of the current selection. Afterwards the combo box
        /// is rebuilt and reselected from the dialog's currentStandardComment.
        /// </summary>
        private void buttonCommentManagement_Click(object sender, System.EventArgs e)
        {
            int surveyNameCode = 0;
            int stationNameCode = 0;
            int loginCode = 0;
            if (sdm2 != null)
            {
                sdm2.GetSurveyStorageInfo(ref surveyNameCode, ref stationNameCode, ref loginCode);
                StandardCommentManagementForm comment = new StandardCommentManagementForm(surveyDatabase, surveyNameCode, stationNameCode, helpManager, GetStandardCommentCode());
                comment.ShowDialog();
                PopulateStandardComments(comment.currentStandardComment);
            }
        }

        /// <summary>
        /// The combo box holds only comment texts, so codes are found again later by matching text
        /// in GetStandardCommentCode.
        /// </summary>
        private void PopulateStandardComments(int selection)
        {
            int surveyNameCode = 0;
            int stationNameCode = 0;
            int loginCode = 0;
            if (sdm2 != null)
            {
                sdm2.GetSurveyStorageInfo(ref surveyNameCode, ref stationNameCode, ref loginCode);

                DataSet ds = surveyDatabase.EnumStandardComments(surveyNameCode, stationNameCode);
                this.comboComment.Items.Clear();
                DataTable table = ds.Tables["StandardComment"];
                foreach (DataRow row in table.Rows)
                {
                    comboComment.Items.Add(row["CommentText"].ToString());
                    // A nonzero selection picks the comment with that code. A selection of 0, or
                    // one that matches no comment, picks the first item further down.
                    if (selection == int.Parse(row["Comment"].ToString()))
                    {
                        comboComment.SelectedItem = row["CommentText"].ToString();
                    }
                }
                // With no standard comments, Standard is disabled and Custom is checked, which
                // also enables the custom text box through its handler.
                if (comboComment.Items.Count > 0)
                {
                    radioButtonStandard.Enabled = true;
                    if (comboComment.SelectedIndex < 0)
                    {
                        comboComment.SelectedIndex = 0;
                    }
                }
                else
                {
                    radioButtonStandard.Enabled = false;
                    radioButtonCustom.Checked = true;
                }
            }
        }
        /// <summary>
        /// Store the date and time for the interval that was just stored and the comment and value code.
        /// </summary>
        private void StoreCommentsInfo(int date, int time)
        {
            // Nothing is stored when None is selected.
            if (radioButtonNone.Checked == true)
                return;
            if (surveyDatabase != null)
            {
                int code = 0;
                // Code 0 means the custom text is stored. A standard selection whose text cannot
                // be matched also returns 0, so the then-disabled custom text box's contents are
                // stored in its place.
                if (radioButtonStandard.Checked == true)
                    code = GetStandardCommentCode();
                int val;
                int exp;
                GetValueExp(out val, out exp);
                // The result of GetValueExp is ignored here. A value it rejects is stored as val 0
                // and exp 0.
                surveyDatabase.AddObservationComment(date, time, code, val, exp, code == 0 ? textBoxCustomComment.Text : "");
            }

        }
        /// <summary>
        /// Get the code for the current selected standard comment text
        /// </summary>
        /// <returns>Standard comment code. Return 0 if finding is not successful</returns>
        private int GetStandardCommentCode()
        {
            // Loads the comment list again and returns the code of the first row whose text equals
            // the selected item. If two rows share a text, the first one wins.
            if (comboComment.Items.Count == 0)
                return 0;
            string currentText = comboComment.SelectedItem.ToString();
            int surveyNameCode = 0;
            int stationNameCode = 0;
            int loginCode = 0;
            if (sdm2 != null)
            {
                sdm2.GetSurveyStorageInfo(ref surveyNameCode, ref stationNameCode, ref loginCode);
                DataSet ds = surveyDatabase.EnumStandardComments(surveyNameCode, stationNameCode);
                DataTable table = ds.Tables["StandardComment"];
                foreach (DataRow row in table.Rows)
                {
                    if (currentText == row["CommentText"].ToString())
                    {
                        return int.Parse(row["Comment"].ToString());
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Calculates value and exponent from the value entered by the user. Example: 0.14 becomes 14 and -2.
        /// Values with more than 10 digits are rejected.
        /// </summary>
        private bool GetValueExp(out int val, out int exp)
        {
            // The decimal is formatted and parsed again as double, then rounded to three decimals
            // with midpoints going away from zero.
            string strValue = this.numericUpDownValue.Value.ToString();
            double doubleValue = double.Parse(strValue);
            long longValue = (long)Math.Round(doubleValue * 1000, MidpointRounding.AwayFromZero);
            doubleValue = longValue / 1000.0;
            
            val = 0;
            exp = 0;
            int size = 10;
            // Trailing zeros are removed before counting. Ten characters are allowed, plus one
            // each for a decimal point and a minus sign. For example, "12345678901" has 11
            // characters and is rejected.
            string trimmedstrValue = strValue.TrimEnd('0');
            if (trimmedstrValue.IndexOf('.') != -1)
                size++;
            if (trimmedstrValue.IndexOf('-') != -1)
                size++;
            if (trimmedstrValue.Length > size)
            {
                MessageBox.Show(this, "The \"Value\" field is outside the range that can be represented\r\n" +
                    "Can't store numbers with more than 10 digits in the database",
                    "\"Value\" field not accepted",
                    MessageBoxButtons.OK);
                return false;
            }
            // Zero gives val 0 and exp 0.
            if (doubleValue == 0)
                return true;

            // Unpack the value in value and exponent
            if (doubleValue % 10 != 0)
            {
                // A value that is not a multiple of 10 is scaled by 10 until the next step would
                // end in a zero digit. For 0.14: 1.4 and exp -1, then 14 and exp -2, and the loop
                // stops because 140 % 10 is 0. An integer such as 7 stops at once with exp 0.
                try
                {
                    while (Math.Round(doubleValue * 10, 6) % 10 != 0)
                    {
                        doubleValue = Math.Round(doubleValue * 10, 6);
                        exp--;
                    }
                }
                catch (System.Exception)
                {

                }
            }
            else
            {
                // Multiples of 10 are divided down instead. For 300: 30 and exp 1, then 3 and exp
                // 2.
                try
                {
                    while (doubleValue % 10 == 0)
                    {
                        doubleValue /= 10;
                        exp++;
                    }
                }
                catch (System.Exception)
                {

                }

            }
            val = (int)doubleValue;
            return true;
        }

        /// <summary>
        /// A rejected value is reset to 0. This raises ValueChanged again, and 0 is then accepted.
        /// </summary>
        private void numericUpDownValue_ValueChanged(object sender, System.EventArgs e)
        {
            int val, exp;
            if (!this.GetValueExp(out val, out exp))
                this.numericUpDownValue.Value = 0;
        }
    }
}
