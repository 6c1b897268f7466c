/*
 * Dialog that edits the calculation manager's grid settings: distance span, pelagic and bottom
 * channel thickness and maximum, and the display grid line count. Initialize must run before
 * Activate; it finds services through a ServiceLocator, builds a ParameterProxySet of six proxies
 * under "CalculationManager/", binds the numeric controls to the double proxies and polls current
 * values for the active data source. Edits mark the set as changed, and StateChanged turns Apply
 * on or off. Apply and OK push pending values with AcceptChanges and then ask the calculation
 * manager to recalculate. Closing the form detaches the handler and terminates the set.
 */
using Lornevia.CommonAndInterfaces.Interop.HelpManagement;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
	using Lornevia.CommonAndInterfaces.Utility.Logging;
	using Lornevia.CommonAndInterfaces.Utility;
	using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
	using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
	using Lornevia.CommonAndInterfaces.Interop.RegionManagement;

	/// <summary>
	/// Exposes the form to COM under this ProgId and Guid; callers use it through IFormControl,
	/// calling Initialize and then Activate.
	/// </summary>
	[ComVisible(true), ProgId("Lornevia.CalculationMgr.BiGridForm"), Guid("2D9531AD-4151-4515-9EB5-7C573661F011")]

    public class BiGridForm : System.Windows.Forms.Form, IFormControl
	{
		/// <summary>
		/// Bound to distanceInterval in Initialize. The designer's decimal bits {1,0,0,65536} mean
		/// 1 with scale 1, so the range is 0.1 to 10001 in steps of 0.1.
		/// </summary>
		private System.Windows.Forms.NumericUpDown distanceUpDown;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonApply;
		/// <summary>
		/// Cancel carries DialogResult.Cancel, so it closes the modal dialog without calling
		/// ApplyChanges; OK applies first and then closes.
		/// </summary>
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button OK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		// the ParameterSet that manages the updates to the parameter server
		private ParameterProxySet paramSet;
		private IHelpMgr helpManager;
		private System.Windows.Forms.GroupBox groupHorizontal;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.RadioButton radioButton1;
		/// <summary>
		/// Bound to pelagicChannelThickness, not to a surface parameter.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericSurfThick;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numericPelagicMax;
		private System.Windows.Forms.NumericUpDown numericBottomMax;
		/// <summary>
		/// Starts at 0.5 and steps by 0.5, from the bits {5,0,0,65536}.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericBottomThick;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Item texts come from resources and are matched as the line count followed by "x", for
		/// example "4x", in both directions.
		/// </summary>
		private System.Windows.Forms.ComboBox comboDisplay;
		private System.Windows.Forms.Label label2;

		// the parameter proxies
		private GUIDoubleParameter distanceInterval = new GUIDoubleParameter();
		private GUIDoubleParameter pelagicChannelThickness = new GUIDoubleParameter();
		private GUIDoubleParameter pelagicChannelMax = new GUIDoubleParameter();
		private GUIDoubleParameter bottomChannelThickness = new GUIDoubleParameter();
		private GUIDoubleParameter bottomChannelMax = new GUIDoubleParameter();
		/// <summary>
		/// No control is attached to this proxy; DisplayGridChanged and
		/// comboDisplay_SelectedIndexChanged keep it in step with comboDisplay by hand.
		/// </summary>
		private IntParameterProxy displayGridProxy = new IntParameterProxy();
		/// <summary>
		/// Stays null if the locator does not supply it, and ApplyChanges then only accepts the
		/// parameter changes.
		/// </summary>
		private ICalculationManager calculationManager;
		/// <summary>
		/// Name passed to PollValues; it is replaced by the UniqueName of the active data source
		/// when that source is an IRemoteApplication.
		/// </summary>
		string dataSource = "Local";

		/// <summary>
		/// Builds only the controls; paramSet stays null until Initialize runs.
		/// </summary>
		public BiGridForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BiGridForm));
			this.distanceUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.OK = new System.Windows.Forms.Button();
			this.groupHorizontal = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboDisplay = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.numericPelagicMax = new System.Windows.Forms.NumericUpDown();
			this.numericSurfThick = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.numericBottomMax = new System.Windows.Forms.NumericUpDown();
			this.numericBottomThick = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.distanceUpDown)).BeginInit();
			this.groupHorizontal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPelagicMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericSurfThick)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericBottomMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericBottomThick)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// distanceUpDown
			// 
			this.distanceUpDown.DecimalPlaces = 1;
			this.distanceUpDown.Increment = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			resources.ApplyResources(this.distanceUpDown, "distanceUpDown");
			this.distanceUpDown.Maximum = new System.Decimal(new int[] {
																		   10001,
																		   0,
																		   0,
																		   0});
			this.distanceUpDown.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   65536});
			this.distanceUpDown.Name = "distanceUpDown";
			this.distanceUpDown.Value = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 65536});
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonApply
			// 
			resources.ApplyResources(this.buttonApply, "buttonApply");
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// Cancel
			// 
			resources.ApplyResources(this.Cancel, "Cancel");
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Name = "Cancel";
			// 
			// OK
			// 
			resources.ApplyResources(this.OK, "OK");
			this.OK.Name = "OK";
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// groupHorizontal
			// 
			this.groupHorizontal.Controls.Add(this.label2);
			this.groupHorizontal.Controls.Add(this.comboDisplay);
			this.groupHorizontal.Controls.Add(this.distanceUpDown);
			this.groupHorizontal.Controls.Add(this.label1);
			this.groupHorizontal.Controls.Add(this.label3);
			resources.ApplyResources(this.groupHorizontal, "groupHorizontal");
			this.groupHorizontal.Name = "groupHorizontal";
			this.groupHorizontal.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// comboDisplay
			// 
			this.comboDisplay.Items.AddRange(new object[] {
															  resources.GetString("comboDisplay.Items"),
															  resources.GetString("comboDisplay.Items1"),
															  resources.GetString("comboDisplay.Items2"),
															  resources.GetString("comboDisplay.Items3")});
			resources.ApplyResources(this.comboDisplay, "comboDisplay");
			this.comboDisplay.Name = "comboDisplay";
			this.comboDisplay.SelectedIndexChanged += new System.EventHandler(this.comboDisplay_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.DecimalPlaces = 2;
			this.numericUpDown1.Increment = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 65536});
			resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
																		   10001,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			// 
			// radioButton1
			// 
			resources.ApplyResources(this.radioButton1, "radioButton1");
			this.radioButton1.Name = "radioButton1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// numericPelagicMax
			// 
			this.numericPelagicMax.DecimalPlaces = 1;
			this.numericPelagicMax.Increment = new System.Decimal(new int[] {
																				10,
																				0,
																				0,
																				0});
			resources.ApplyResources(this.numericPelagicMax, "numericPelagicMax");
			this.numericPelagicMax.Maximum = new System.Decimal(new int[] {
																			  10000,
																			  0,
																			  0,
																			  0});
			this.numericPelagicMax.Name = "numericPelagicMax";
			// 
			// numericSurfThick
			// 
			this.numericSurfThick.DecimalPlaces = 1;
			resources.ApplyResources(this.numericSurfThick, "numericSurfThick");
			this.numericSurfThick.Name = "numericSurfThick";
			this.numericSurfThick.Value = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// numericBottomMax
			// 
			this.numericBottomMax.DecimalPlaces = 1;
			resources.ApplyResources(this.numericBottomMax, "numericBottomMax");
			this.numericBottomMax.Name = "numericBottomMax";
			// 
			// numericBottomThick
			// 
			this.numericBottomThick.DecimalPlaces = 1;
			this.numericBottomThick.Increment = new System.Decimal(new int[] {
																				 5,
																				 0,
																				 0,
																				 65536});
			resources.ApplyResources(this.numericBottomThick, "numericBottomThick");
			this.numericBottomThick.Name = "numericBottomThick";
			this.numericBottomThick.Value = new System.Decimal(new int[] {
																			 5,
																			 0,
																			 0,
																			 65536});
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.numericSurfThick);
			this.groupBox2.Controls.Add(this.numericBottomThick);
			this.groupBox2.Controls.Add(this.numericPelagicMax);
			this.groupBox2.Controls.Add(this.numericBottomMax);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// BiGridForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.groupHorizontal);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.radioButton1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BiGridForm";
			this.ShowInTaskbar = false;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BiGridForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.distanceUpDown)).EndInit();
			this.groupHorizontal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPelagicMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericSurfThick)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericBottomMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericBottomThick)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region IFormControl implementation
		/// <summary>
		/// Expects p to be an object array whose first element is what ServiceLocator wraps. Both
		/// try blocks log failures through MsgLog, so no exception reaches the caller from here.
		/// </summary>
		public void Initialize(object p)
		{
            try
            {
                ServiceLocator svcLoc = null;
                Object[] parray = p as Object[];
                if (parray.Length > 0)
                {
                    svcLoc = new ServiceLocator(parray[0]);
                }

                // May be null; buttonHelp_Click checks for that before using it.
                helpManager = svcLoc.LocateService(typeof(IHelpMgr)) as IHelpMgr;

                IParameterServer ps = svcLoc.LocateService(typeof(IParameterServer)) as IParameterServer;              
                IDataSourceManager sourceManager = svcLoc.LocateService(typeof(IDataSourceManager)) as IDataSourceManager;
                calculationManager = svcLoc.LocateService(typeof(ICalculationManager)) as ICalculationManager;

                if (sourceManager != null)
                {
                    IRemoteApplication remApp = sourceManager.ActiveDataSource as IRemoteApplication;
                    if (remApp != null)
                    {
                        dataSource = remApp.UniqueName;
                    }
                }

                // Intitialize the parameter proxies
                try
                {
                    // Each Add below registers a proxy initialized with its full parameter path,
                    // such as "CalculationManager/PelagicChannelMax", against the parameter server
                    // ps.
                    paramSet = new ParameterProxySet(ps);

                    const string path = "CalculationManager/";
                    // the ParameterSet are initialized with the nested elements
                    // we then set the value change function, and parameter proxy
                    paramSet.Add(distanceInterval.Initialize(path + "DistanceSpan"));
                    paramSet.Add(pelagicChannelThickness.Initialize(path + "PelagicChannelThickness"));
                    paramSet.Add(pelagicChannelMax.Initialize(path + "PelagicChannelMax"));
                    paramSet.Add(bottomChannelThickness.Initialize(path + "BottomChannelThickness"));
                    paramSet.Add(bottomChannelMax.Initialize(path + "BottomChannelMax"));
                    // DisplayGrid is the one integer parameter; the other five are doubles.
                    paramSet.Add(displayGridProxy.Initialize(path + "DisplayGrid"));

                    // attach the event handler directly to the state change event
                    paramSet.StateChanged += ParameterSetStateChanged;

                    // attach the numeric controls to the ParameterProxy
                    distanceInterval.Attach(distanceUpDown);
                    pelagicChannelThickness.Attach(numericSurfThick);
                    pelagicChannelMax.Attach(numericPelagicMax);
                    bottomChannelThickness.Attach(numericBottomThick);
                    bottomChannelMax.Attach(numericBottomMax);

                    // then register the IntParameterProxy callback passing appropriate eventParam
                    displayGridProxy.ValueChangeEvent += DisplayGridChanged;

                    // after all events/controls have been attached, and
                    // before any additional logic is applied, set the scale factors
                    distanceInterval.scaleFactor = 1.0m;

                    // finally Poll the current status of the parameters from the server
                    paramSet.PollValues(dataSource);
                    // at this stage, no changes are pending
                    buttonApply.Enabled = false;
                }
                catch (Exception e)
                {
                    // This inner catch gives proxy setup failures their own log text, separate
                    // from failures in the service lookup.
                    MsgLog.LogDebugMessage("BiGridForm failed to get current data. " + e.Message);
                }
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("BiGridForm:exception in initialize: " + e.Message);
			}
		}

		/// <summary>
		/// lModeless is ignored. The form is always shown modally and the call blocks until it
		/// closes. The return value is always 0.
		/// </summary>
		public uint Activate(Int32 lModeless)
		{
            try
            {
                // Execute the dialog
                ShowDialog();
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("BiGridForm failed to Activate: " + e.Message);
            }
			return 0;
		}
		#endregion

		/// <summary>
		/// Apply follows HasChanges directly, so it can be switched off as well as on.
		/// </summary>
		private void ParameterSetStateChanged(object sender, EventArgs e)
		{
			// Enable the apply button if there are pending changes
			// otherwise disable it
			buttonApply.Enabled = paramSet.HasChanges();
		}

		// helper function to decode the parameter and refresh the combo box
		private void DisplayGridChanged(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			// received a new display grid from the server, select the corresponding index
			if (args.changeType == ParameterProxy.ChangeType.VALUE)
			{
				// Only VALUE change types reach here. For a server value of 4 the text is "4x",
				// and FindString returns the first item starting with it (case-insensitive) or -1,
				// which clears the selection. When the index changes,
				// comboDisplay_SelectedIndexChanged runs and writes the value back.
				int display = displayGridProxy.GetValue();
				string displayString = display.ToString() + "x";
				comboDisplay.SelectedIndex = comboDisplay.FindString(displayString);
			}
		}

		/// <summary>
		/// Handle OK
		/// </summary>
		private void OK_Click(object sender, System.EventArgs e)
		{
			// Apply comes before Close, because Close raises Closing, which terminates paramSet.
			ApplyChanges();
			this.Close();
		}
        
		/// <summary>
		/// Handle the change event on the numeric and combo controls
		/// </summary>
		private void OnUpDownChanged(object sender, System.EventArgs e)
		{
			// allow updates if somthing has changed
			buttonApply.Enabled = true;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			if (helpManager != null)
			{
				helpManager.ShowHelp(this,"ek6_para_grid.html");
			}
		}

		/// <summary>
		/// Handle appy change, send new values to program
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
            // Turned off right after the push; StateChanged may also update it.
            buttonApply.Enabled = false;
		}

		/// <summary>
		/// Reverses DisplayGridChanged. TrimEnd removes every trailing 'x', so "4x" becomes 4. Text
		/// that does not parse throws; the exception is swallowed and the proxy and Apply are left
		/// unchanged.
		/// </summary>
		private void comboDisplay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// set the display grid proxy value, and enable the Apply button
				string lineCount = comboDisplay.Text.TrimEnd(new char[] {'x'});
				displayGridProxy.SetValue(int.Parse(lineCount));
				buttonApply.Enabled = true;
			}
			catch (Exception)
			{
				// do nothing, just return
			}
		}

		/// <summary>
		/// Runs for OK, Cancel and the window's own close. The handler is detached before Terminate
		/// so the set raises no more events into the closing form.
		/// </summary>
		private void BiGridForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			paramSet.StateChanged -= ParameterSetStateChanged;
			paramSet.Terminate();
		}

        private void ApplyChanges()
        {
            try
            {
                // If AcceptChanges throws, control jumps to the catch, so no recalculation is
                // requested for values that were not accepted.
                paramSet.AcceptChanges();

                // trigger recalculation of line grid due to possible change in display grid
                if (calculationManager != null)
                {
                    calculationManager.SetLogInterval(0, null, 16u);
                }
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("BiGridForm failed in ApplyChanges: " + e.Message);
            }
        }
    }
}
