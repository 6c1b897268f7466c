/*
 * A dialog that edits how the calculation manager spaces its calculations: by distance, time or
 * ping count. It binds six parameter proxies under the "CalculationManager/" prefix and reads
 * their current values from the parameter server. When values arrive, the unit combos and radio
 * buttons are set to match. User edits are written back into the proxies, and accepting the dialog
 * commits each proxy through ApplyChanges. The Apply button tracks whether anything has changed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Lornevia.CommonAndInterfaces.Interop.ObjectInterfaces;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
using Lornevia.CommonAndInterfaces.Interop.PersistStateInterfaces;
using Lornevia.CommonAndInterfaces.Interop.Parameter;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Parameter;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.CommonAndInterfaces.Utility.Result;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.CommonAndInterfaces.Interop.EKDefinitions;

namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
    /// <summary>
    /// Exposed to COM under a fixed Guid and ProgId so that COM clients can create the form by
    /// class id or by name.
    /// </summary>
    [Guid("EADF1331-2302-4b64-8A6B-D5E00E3114D7"),
    ProgId("Lornevia.CalculationMgr.CalculationIntervalForm"),
    ComVisible(true)]
	public class CalculationIntervalForm : Lornevia.CommonAndInterfaces.Utility.BaseForm
	{
		/// <summary>
		/// The three radio buttons choose the interval type. Each enables only its own value
		/// controls, so just one kind of interval can be edited at a time.
		/// </summary>
		private System.Windows.Forms.RadioButton radioDistance;
		private System.Windows.Forms.RadioButton radioTime;
		private System.Windows.Forms.RadioButton radioPing;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown distanceUpDown;
		private System.Windows.Forms.NumericUpDown timeUpDown;
		private System.Windows.Forms.ComboBox comboDistanceUnit;
		private System.Windows.Forms.ComboBox comboTimeUnit;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown pingUpDown;
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Groups the six proxies for polling, change tracking and termination. It is created in
        /// AcquireServices, and the Closing handler uses it.
        /// </summary>
        private ParameterProxySet paramSet;

        /// <summary>
        /// The ping, distance and time proxies are attached to their NumericUpDown controls in
        /// AcquireServices. The other three proxies have no control; their ValueChangeEvent
        /// handlers drive the radios and combos instead.
        /// </summary>
        private GUIIntParameter pingInterval = new GUIIntParameter();
        private GUIDoubleParameter distanceInterval = new GUIDoubleParameter();
        private GUILongLongParameter timeInterval = new GUILongLongParameter();
        private IntParameterProxy intervalType = new IntParameterProxy();
        private IntParameterProxy distanceintervalUnit = new IntParameterProxy();
        private IntParameterProxy timeintervalUnit = new IntParameterProxy();
        
        /// <summary>
        /// Passed to PollValues as the source from which the initial parameter values are read.
        /// </summary>
        private string dataSource = "Local";

		public CalculationIntervalForm()
		{
            InitializeComponent();

            // All value controls start disabled. One is enabled only when a radio button becomes
            // checked, either by the user or by IntervalValueChanged after polling.
            distanceUpDown.Enabled = false;
            comboDistanceUnit.Enabled = false;
            timeUpDown.Enabled = false;
            comboTimeUnit.Enabled = false;
            pingUpDown.Enabled = false;
            HelpId = "ek6_para_calculation_interval.html";
            // Raises the designer's time maximum of 7201 so that larger values can be shown in the
            // units that use fewer decimals.
            timeUpDown.Maximum = 90001;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculationIntervalForm));
            this.radioDistance = new System.Windows.Forms.RadioButton();
            this.radioTime = new System.Windows.Forms.RadioButton();
            this.radioPing = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.distanceUpDown = new System.Windows.Forms.NumericUpDown();
            this.timeUpDown = new System.Windows.Forms.NumericUpDown();
            this.comboDistanceUnit = new System.Windows.Forms.ComboBox();
            this.comboTimeUnit = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pingUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.distanceUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pingUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            // 
            // ButtonApply
            // 
            resources.ApplyResources(this.ButtonApply, "ButtonApply");
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            // 
            // radioDistance
            // 
            resources.ApplyResources(this.radioDistance, "radioDistance");
            this.radioDistance.Name = "radioDistance";
            this.radioDistance.CheckedChanged += new System.EventHandler(this.radioDistance_CheckedChanged);
            // 
            // radioTime
            // 
            resources.ApplyResources(this.radioTime, "radioTime");
            this.radioTime.Name = "radioTime";
            this.radioTime.CheckedChanged += new System.EventHandler(this.radioTime_CheckedChanged);
            // 
            // radioPing
            // 
            resources.ApplyResources(this.radioPing, "radioPing");
            this.radioPing.Name = "radioPing";
            this.radioPing.CheckedChanged += new System.EventHandler(this.radioPing_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // distanceUpDown
            // 
            this.distanceUpDown.DecimalPlaces = 1;
            this.distanceUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.distanceUpDown, "distanceUpDown");
            this.distanceUpDown.Maximum = new decimal(new int[] {
            10001,
            0,
            0,
            0});
            this.distanceUpDown.Name = "distanceUpDown";
            // 
            // timeUpDown
            // 
            this.timeUpDown.DecimalPlaces = 1;
            this.timeUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.timeUpDown, "timeUpDown");
            this.timeUpDown.Maximum = new decimal(new int[] {
            7201,
            0,
            0,
            0});
            this.timeUpDown.Name = "timeUpDown";
            this.timeUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.timeUpDown.ValueChanged += new System.EventHandler(this.OnUpDownChanged);
            // 
            // comboDistanceUnit
            // 
            this.comboDistanceUnit.Items.AddRange(new object[] {
            resources.GetString("comboDistanceUnit.Items"),
            resources.GetString("comboDistanceUnit.Items1")});
            resources.ApplyResources(this.comboDistanceUnit, "comboDistanceUnit");
            this.comboDistanceUnit.Name = "comboDistanceUnit";
            this.comboDistanceUnit.SelectedIndexChanged += new System.EventHandler(this.comboDistanceUnit_SelectedIndexChanged);
            // 
            // comboTimeUnit
            // 
            this.comboTimeUnit.Items.AddRange(new object[] {
            resources.GetString("comboTimeUnit.Items"),
            resources.GetString("comboTimeUnit.Items1"),
            resources.GetString("comboTimeUnit.Items2")});
            resources.ApplyResources(this.comboTimeUnit, "comboTimeUnit");
            this.comboTimeUnit.Name = "comboTimeUnit";
            this.comboTimeUnit.SelectedIndexChanged += new System.EventHandler(this.comboTimeUnit_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pingUpDown
            // 
            this.pingUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.pingUpDown, "pingUpDown");
            this.pingUpDown.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.pingUpDown.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.pingUpDown.Name = "pingUpDown";
            this.pingUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // CalculationIntervalForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pingUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboTimeUnit);
            this.Controls.Add(this.comboDistanceUnit);
            this.Controls.Add(this.timeUpDown);
            this.Controls.Add(this.distanceUpDown);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioPing);
            this.Controls.Add(this.radioTime);
            this.Controls.Add(this.radioDistance);
            this.Name = "CalculationIntervalForm";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CalculationIntervalForm_Closing);
            this.Controls.SetChildIndex(this.radioDistance, 0);
            this.Controls.SetChildIndex(this.radioTime, 0);
            this.Controls.SetChildIndex(this.radioPing, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.distanceUpDown, 0);
            this.Controls.SetChildIndex(this.timeUpDown, 0);
            this.Controls.SetChildIndex(this.comboDistanceUnit, 0);
            this.Controls.SetChildIndex(this.comboTimeUnit, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.pingUpDown, 0);
            this.Controls.SetChildIndex(this.ButtonHelp, 0);
            this.Controls.SetChildIndex(this.ButtonCancel, 0);
            this.Controls.SetChildIndex(this.ButtonApply, 0);
            this.Controls.SetChildIndex(this.ButtonOk, 0);
            ((System.ComponentModel.ISupportInitialize)(this.distanceUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pingUpDown)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Keeps Apply in step with the proxy set, so that undoing an edit can disable the button
        /// again.
        /// </summary>
        private void ParameterSetStateChanged(object sender, EventArgs e)
        {
            ButtonApply.Enabled = paramSet.HasChanges();
        }

        /// <summary>
        /// CheckedChanged fires both for the button that becomes checked and for the one that is
        /// unchecked. The Enabled lines follow r.Checked, but the SetValue call always writes this
        /// button's own axis.
        /// </summary>
        private void radioDistance_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton r = sender as RadioButton;
            distanceUpDown.Enabled = r.Checked;
            comboDistanceUnit.Enabled = r.Checked;
            ButtonApply.Enabled = true;
            intervalType.SetValue((int)enumViewAxis.VA_AXIS_DISTANCE);

        }

        private void radioTime_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton r = sender as RadioButton;
            timeUpDown.Enabled = r.Checked;
            comboTimeUnit.Enabled = r.Checked;
            ButtonApply.Enabled = true;
            intervalType.SetValue((int)enumViewAxis.VA_AXIS_TIME);
        }

        private void  radioPing_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton r = sender as RadioButton;
            pingUpDown.Enabled = r.Checked;
            ButtonApply.Enabled = true;
            intervalType.SetValue((int)enumViewAxis.VA_AXIS_PING);
        }
        private void OnUpDownChanged(object sender, System.EventArgs e)
        {
            ButtonApply.Enabled = true;
        }

        /// <summary>
        /// Converts the shown distance when the unit changes, using 1852 m per nautical mile. For
        /// example, 3704 m becomes 2.0 nmi, and 2.0 nmi becomes 3704 m. Items[0] is nautical miles
        /// and Items[1] is meters, matching distanceIntervalUnitValueChanged.
        /// </summary>
        private void comboDistanceUnit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            decimal value = distanceUpDown.Value;
            if (comboDistanceUnit.Text.Equals(comboDistanceUnit.Items[0]))
            {
                enumDistanceUnit unit = (enumDistanceUnit)distanceintervalUnit.GetValue();
                // The guard skips conversion when the stored unit already matches the selection. A
                // selection made programmatically from the stored unit therefore changes no value.
                if (unit != enumDistanceUnit.DIST_UNIT_NMI)
                {
                    distanceUpDown.Value = value / 1852.0m;
                    distanceintervalUnit.SetValue((int)enumDistanceUnit.DIST_UNIT_NMI);
                    // The converted number is written back at once, so the stored distance and the
                    // stored unit stay consistent.
                    distanceInterval.SetValue((double)distanceUpDown.Value);
                }
            }
            if (comboDistanceUnit.Text.Equals(comboDistanceUnit.Items[1]))
            {
                enumDistanceUnit unit = (enumDistanceUnit)distanceintervalUnit.GetValue();
                if (unit != enumDistanceUnit.DIST_UNIT_METER)
                {
                    // Kept within the control's maximum of 10001 m, about 5.4 nautical miles.
                    distanceUpDown.Value = Math.Min(value * 1852.0m, distanceUpDown.Maximum);
                    distanceintervalUnit.SetValue((int)enumDistanceUnit.DIST_UNIT_METER);
                    distanceInterval.SetValue((double)distanceUpDown.Value);
                }
            }
            ButtonApply.Enabled = true;
        }

        /// <summary>
        /// Unlike distance, the stored time value is never rewritten here. Only the display scale
        /// changes. The scale factors imply that the stored value counts units of 1e-7 second, so
        /// the seconds factor is 0.0000001 and the minute and hour factors divide that by 60 and
        /// 3600.
        /// </summary>
        private void comboTimeUnit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboTimeUnit.Text.Equals(comboTimeUnit.Items[0]))
            {
                enumTimeUnit unit = (enumTimeUnit)timeintervalUnit.GetValue();
                if (unit != enumTimeUnit.TIME_UNIT_HOUR)
                {
                    // Hours get two decimals and a 0.01 step, because one hour is shown as 1 where
                    // it would be 3600 in seconds.
                    timeUpDown.DecimalPlaces = 2;
                    timeUpDown.Increment = 0.01m;
                    timeInterval.scaleFactor = 0.0000001m / (60 * 60);
                    timeintervalUnit.SetValue((int)enumTimeUnit.TIME_UNIT_HOUR);
                }
            }
            if (comboTimeUnit.Text.Equals(comboTimeUnit.Items[1]))
            {
                enumTimeUnit unit = (enumTimeUnit)timeintervalUnit.GetValue();
                if (unit != enumTimeUnit.TIME_UNIT_MIN)
                {
                    timeUpDown.DecimalPlaces = 1;
                    timeUpDown.Increment = 0.1m;
                    timeInterval.scaleFactor = 0.0000001m / 60;
                    timeintervalUnit.SetValue((int)enumTimeUnit.TIME_UNIT_MIN);
                }
            }
            if (comboTimeUnit.Text.Equals(comboTimeUnit.Items[2]))
            {
                enumTimeUnit unit = (enumTimeUnit)timeintervalUnit.GetValue();
                if (unit != enumTimeUnit.TIME_UNIT_SEC)
                {
                    timeUpDown.DecimalPlaces = 0;
                    timeUpDown.Increment = 1;
                    timeInterval.scaleFactor = 0.0000001m;
                    timeintervalUnit.SetValue((int)enumTimeUnit.TIME_UNIT_SEC);
                }
            }
            // This runs for every selection, even when the unit did not change, so the display is
            // always redrawn from the stored value. For example, a stored 50,000,000 is shown as 5
            // seconds or as about 0.083 minutes.
            timeUpDown.Value = timeInterval.scaleFactor * timeInterval.GetValue();
            ButtonApply.Enabled = true;
        }

        /// <summary>
        /// Commits units first, then the values measured in them, and the interval type last. If
        /// one AcceptChanges call throws, the calls after it are skipped while earlier ones remain
        /// committed. The exception is logged and false is returned.
        /// </summary>
        private bool ApplyChanges()
        {
            try
            {
                distanceintervalUnit.AcceptChanges();
                timeintervalUnit.AcceptChanges();
                distanceInterval.AcceptChanges();
                timeInterval.AcceptChanges();
                pingInterval.AcceptChanges();
                intervalType.AcceptChanges();
                return true;
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("CalculationIntervalForm failed in ApplyChanges: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reflects the stored interval type in the radios. Checking a radio runs its
        /// CheckedChanged handler, which enables the matching controls. An axis value outside the
        /// three cases leaves the radios as they are.
        /// </summary>
        private void IntervalValueChanged(Object sender, ParameterProxy.ValueChangeEventArgs args)
        {
            enumViewAxis type = (enumViewAxis)intervalType.GetValue();
            switch (type)
            {
                case enumViewAxis.VA_AXIS_PING:
                    radioPing.Checked = true;
                    break;
                case enumViewAxis.VA_AXIS_TIME:
                    radioTime.Checked = true;
                    break;
                case enumViewAxis.VA_AXIS_DISTANCE:
                    radioDistance.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Setting the combo's Text shows the stored unit. Any SelectedIndexChanged this raises
        /// finds the unit already equal, so no conversion happens.
        /// </summary>
        private void distanceIntervalUnitValueChanged(Object sender, ParameterProxy.ValueChangeEventArgs args)
        {
            enumDistanceUnit unit = (enumDistanceUnit)distanceintervalUnit.GetValue();
            switch (unit)
            {
                case enumDistanceUnit.DIST_UNIT_NMI:
                    comboDistanceUnit.Text = (string)comboDistanceUnit.Items[0];
                    break;
                case enumDistanceUnit.DIST_UNIT_METER:
                    comboDistanceUnit.Text = (string)comboDistanceUnit.Items[1];
                    break;
            }
        }

        /// <summary>
        /// The stored tick count is read once before the combo text changes. It is then rescaled
        /// for the new unit, for example 36,000,000,000 ticks shown as 1 hour, 60 minutes or 3600
        /// seconds.
        /// </summary>
        private void timeIntervalUnitValueChanged(Object sender, ParameterProxy.ValueChangeEventArgs args)
        {
            enumTimeUnit unit = (enumTimeUnit)timeintervalUnit.GetValue();
            ulong tempValue = timeInterval.GetValue();
            switch (unit)
            {
                case enumTimeUnit.TIME_UNIT_HOUR:
                    comboTimeUnit.Text = (string)comboTimeUnit.Items[0];
                    timeInterval.scaleFactor = 0.0000001m / (60 * 60);
                    // NumericUpDown.Value throws when given a value outside Minimum to Maximum. A
                    // large stored time therefore depends on the raised maximum set in the
                    // constructor.
                    timeUpDown.Value = timeInterval.scaleFactor * tempValue;
                    break;
                case enumTimeUnit.TIME_UNIT_MIN:
                    comboTimeUnit.Text = (string)comboTimeUnit.Items[1];
                    timeInterval.scaleFactor = 0.0000001m / 60;
                    timeUpDown.Value = timeInterval.scaleFactor * tempValue;
                    break;
                case enumTimeUnit.TIME_UNIT_SEC:
                    comboTimeUnit.Text = (string)comboTimeUnit.Items[2];
                    timeInterval.scaleFactor = 0.0000001m;
                    timeUpDown.Value = timeInterval.scaleFactor * tempValue;
                    break;
            }
        }

        /// <summary>
        /// Unhooks the state handler before terminating the proxy set, so that no state change from
        /// the set reaches this closing form.
        /// </summary>
        private void CalculationIntervalForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            paramSet.StateChanged -= new ParameterProxySet.StateChangeEventHandler(ParameterSetStateChanged);
            paramSet.Terminate();
        }
        /// <summary>
        /// Registration, event hookup and control attachment all happen before PollValues. This
        /// order lets the first polled values fill the controls and run the ValueChangeEvent
        /// handlers. Any failure is only logged, which leaves the form with whatever was set up
        /// before the exception.
        /// </summary>
        protected override void AcquireServices( ServiceLocator loc, object[] parameters )
        {
            IParameterServer parameterServer = loc.LocateService(typeof(IParameterServer)) as IParameterServer;
            try
            {
                paramSet = new ParameterProxySet(parameterServer);
                string paramPrefix = "CalculationManager/";

                paramSet.Add(pingInterval.Initialize(paramPrefix + "PingSpan"));
                paramSet.Add(distanceInterval.Initialize(paramPrefix + "DistanceSpan"));
                paramSet.Add(intervalType.Initialize(paramPrefix + "HorizontalAxis"));
                paramSet.Add(timeInterval.Initialize(paramPrefix + "TimeSpan"));
                paramSet.Add(distanceintervalUnit.Initialize(paramPrefix + "DistanceIntervalUnit"));
                paramSet.Add(timeintervalUnit.Initialize(paramPrefix + "TimeIntervalUnit"));

                paramSet.StateChanged += new ParameterProxySet.StateChangeEventHandler(ParameterSetStateChanged);
                pingInterval.Attach(pingUpDown);
                distanceInterval.Attach(distanceUpDown);
                timeInterval.Attach(timeUpDown);
                intervalType.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(IntervalValueChanged);
                distanceintervalUnit.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(distanceIntervalUnitValueChanged);
                timeintervalUnit.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(timeIntervalUnitValueChanged);

                paramSet.PollValues(dataSource);
                // Handlers that run while the values are polled set ButtonApply.Enabled to true.
                // Resetting it here means Apply starts disabled until the user edits something.
                ButtonApply.Enabled = false;
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("CalculationIntervalForm failed to get current data. " + e.Message);
            }
        }

		/// <summary>
		/// Nothing is released here; the proxy set is terminated in the Closing handler instead.
		/// </summary>
		protected override void ReleaseServices(){ }
		/// <summary>
		/// ApplyChanges logs failures instead of throwing, so this override never throws from
		/// applying; it returns false when a change was not accepted.
		/// </summary>
		protected override bool AcceptChanges(){ return ApplyChanges(); }
    }
}
