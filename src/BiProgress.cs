/*
 * Small topmost window that shows, hides and moves its progress bar only in response to parameter
 * notifications. Initialize subscribes to "DataStatus" on the survey manager, "ProgressIndicator"
 * on the calculation manager, and "CurrentPingPosition" on a region manager passed as the second
 * array element, keeping a cookie for each. NotifyValueChanged uses the cookie to choose the
 * branch: ping values move the bar, status values show or hide the window, and progress values
 * reset or advance the bar. NotifyAttributeChanged sets the bar's bounds from the sequence limits.
 * Activate(0) closes every open subscription and hides the window.
 */
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.SurveyManagement;
using Lornevia.CommonAndInterfaces.Interop.EKDefines;

namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
	using Lornevia.CommonAndInterfaces.Interop.RegionManagement;
	using Lornevia.CommonAndInterfaces.Utility.Logging;
	using Lornevia.CommonAndInterfaces.Utility;

	/// <summary>
	/// ProgressIndicator interface form 
	/// </summary>
	/// 
	///<include file="SystemManager.xml" path="Lornevia/CalculationMgr/BiProgress/class[@name='BiProgress']/*"/>
	[ComVisible(true), ProgId("Lornevia.CalculationMgr.BiProgress"), Guid("E776031A-8704-4dd7-8A8C-8A5954D2DDF6")]
	public class BiProgress : System.Windows.Forms.Form, IFormControl, IParameterSubscriber2
	{
        /// <summary>
        /// The bounds come from SequenceStart and SequenceStop, or are reset to 0..100 by progress
        /// value 1; ProgressBar's default Maximum of 100 is treated as "not yet set".
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept so that Activate can close the subscriptions on the same publishers.
		/// </summary>
		private IParameterPublisher3 regionManager;
		private IParameterPublisher3 surveyManager;
		private IParameterPublisher3 calculationManager;
		/// <summary>
		/// Identifiers returned by SubscribeEx1 and compared in the Notify methods to tell the
		/// sources apart. Each is set to 0 once its subscription is closed.
		/// </summary>
		private int pingCookie;
		private int statusCookie;
		private int progressCookie;
		private int datastatus;
		private int databaseProgress;
		private int maxping;
		private int minPing;
		private int thisPing;

		///<include file="SystemManager.xml" path="Lornevia/CalculationMgr/BiProgress/class[@name='BiProgress']/member[@name='BiProgress()']/*"/>
		public BiProgress()
		{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BiProgress));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // BiProgress
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BiProgress";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BiProgress_Closing);
            this.ResumeLayout(false);

        }
        #endregion

		#region IFormControl implementation
		///<include file="SystemManager.xml" path="Lornevia/CalculationMgr/BiProgress/class[@name='BiProgress']/member[@name='IFormControl.Initialize(Object)']/*"/>
		public void Initialize(Object p)
        {
            // The first array element feeds ServiceLocator; the region manager is taken straight
            // from the optional second element. A missing service leaves its field null and skips
            // that subscription, and exceptions are only logged.
            try
            {
                ServiceLocator svcLoc = null;
                Object[] parray = p as Object[];
                if (parray.Length > 0)
                {
                    svcLoc = new ServiceLocator(parray[0]);
                }

                surveyManager = svcLoc.LocateService(typeof(ISurveyManager)) as IParameterPublisher3;
                if (surveyManager != null)
                {
                        Object vd;
                    // The initial value vd is discarded; the bar changes only when notifications
                    // arrive.
                    surveyManager.SubscribeEx1("DataStatus", this, out statusCookie, out vd);
                }

                calculationManager = svcLoc.LocateService(typeof(ICalculationManager)) as IParameterPublisher3;
                if (calculationManager != null)
                {
                        Object vd;
                    calculationManager.SubscribeEx1("ProgressIndicator", this, out progressCookie, out vd);
                }
                if (parray.Length > 1)
                {
                    regionManager = parray[1] as IParameterPublisher3;
                    if (regionManager != null)
                    {
                        Object vd;
                        regionManager.SubscribeEx1("CurrentPingPosition", this, out pingCookie, out vd);
                    }
                }
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("BiProgress:exception in initialize: " + e.Message);
			}
		}

		///<include file="SystemManager.xml" path="Lornevia/CalculationMgr/BiProgress/class[@name='BiProgress']/member[@name='IFormControl.Activate(Int32)']/*"/>
        public uint Activate(Int32 lModeless)
		{
			// Only 0 does anything: it tears down the subscriptions and hides the window. Both
			// paths return 0.
			if (lModeless == 0)
			{
                try
                {
                    // Each subscription is closed only when its publisher and cookie are set, and
                    // its cookie is then zeroed, so a repeated Activate(0) closes nothing twice.
                    if (regionManager != null && pingCookie != 0)
                    {
                        regionManager.CloseSubscriptionEx("CurrentPingPosition", pingCookie);
                        pingCookie = 0;
                    }
                    if (surveyManager != null && statusCookie != 0)
                    {
                        surveyManager.CloseSubscriptionEx("DataStatus", statusCookie);
                        statusCookie = 0;
                    }
                    if (calculationManager != null && progressCookie != 0)
                    {
                        calculationManager.CloseSubscriptionEx("ProgressIndicator", progressCookie);
                        progressCookie = 0;
                    }
                    this.Hide();
                }
                catch (Exception e)
                {
                    MsgLog.LogDebugMessage("BiProgress failed to Activate: " + e.Message);
                }
				return 0;
			}
			return 0;
		}
		
		#endregion

		#region IParameterSubscriber implementation
		///<include file="SystemManager.xml" path="Lornevia/CalculationMgr/BiProgress/class[@name='BiProgress']/member[@name='IParameterSubscriber2.NotifyAttributeChanged(Int32, String, Object, Object)']/*"/>
		public void NotifyAttributeChanged(Int32 lCookie, String bstrAttribName, Object vAttribValue, Object pIUnkParam)
        {
			// Attribute changes are handled only for the DataStatus subscription; the value is
			// unboxed as int.
			if (lCookie == statusCookie)
			{
				if (bstrAttribName == "SequenceStop")
				{
					maxping = (int)vAttribValue;
					progressBar1.Maximum = maxping;
				}
				if (bstrAttribName == "SequenceStart")
				{
					minPing = (int)vAttribValue;
					progressBar1.Minimum = minPing;
				}
			}
		}
        
		///<include file="SystemManager.xml" path="Lornevia/CalculationMgr/BiProgress/class[@name='BiProgress']/member[@name='IParameterSubscriber2.NotifyValueChanged(Int32, Object, UInt64, Object)']/*"/>
		public void NotifyValueChanged(Int32 lCookie, Object vPar, UInt64 dwlTime, Object pIUnkParam)
		{
			if (lCookie == pingCookie)
			{
				thisPing = (int)vPar;
				// ProgressBar.Value throws if outside Minimum..Maximum, so the ping is kept inside
				// them. With range 200..1200, ping 700 puts the bar at the midpoint.
				progressBar1.Value = Math.Max(progressBar1.Minimum, Math.Min(progressBar1.Maximum, thisPing));
			}
			// Statuses 1 and 2 show the window; any other status hides it.
			if (lCookie == statusCookie)
			{
				const int DataStatusScrutiny = 1;
				const int DataStatusFinished = 2;
				datastatus = (int)vPar;
				if (datastatus == DataStatusScrutiny || datastatus == DataStatusFinished) 
				{
					// If the SequenceStop attribute has not set the maximum yet, it is read from
					// the notifying IParameter. Any failure, such as the object not being an
					// IParameter or the value not being an int, is swallowed and the maximum stays
					// at 100.
					if (progressBar1.Maximum == 100)
					{
						// not yet set - read here
						try
						{
							IParameter par = pIUnkParam as IParameter;
							object sequenceStop = null;
							par.GetAttribute("SequenceStop", ref sequenceStop);
							maxping = (int) sequenceStop;
							progressBar1.Maximum = maxping;
						}
						catch (Exception)
						{
							// probably not available
						}
					}
					this.Show();
				}
				else
					this.Hide();
			}
			// Value 1 resets the bar to 0 of 0..100 and shows the window, 2 sets it to 50, and
			// anything else hides it.
			if (lCookie == progressCookie)
			{
				const int ProgressTransferData = 1;
				const int ProgressCalc = 2;
				databaseProgress = (int)vPar;
				if (databaseProgress == ProgressTransferData)
				{
					// probably start to write to database
					progressBar1.Minimum = 0;
					progressBar1.Maximum = 100;
					progressBar1.Value = 0;
					this.Show();
				} 
                else if (databaseProgress == ProgressCalc)
                {
                    // new approach just set to 50% - probably start to calibrate
                    progressBar1.Value = 50;
                }
                else
                {
                    this.Hide();
                }
			}
		}
		#endregion

		/// <summary>
		/// Does nothing; subscriptions are closed only by Activate(0).
		/// </summary>
		private void BiProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

	}
}
