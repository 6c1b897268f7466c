/*
 * Shows a dialog for one number. The constructor fills the spin box from quality. OK's Click
 * copies the box back into quality before the form closes with OK. Cancel or closing the window
 * leaves quality unchanged. Help opens a topic only when a help manager was given.
 */
using System;
using System.Windows.Forms;

namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
    using Lornevia.CommonAndInterfaces.Interop.HelpManagement;

    /// <summary>
    /// Asks for the base quality of the interpretation being stored. quality holds the value
    /// confirmed with OK; Cancel leaves the value the dialog opened with.
    /// </summary>
    public class QualityForm : Form
    {
        private System.Windows.Forms.Label labelQuality;
        private System.Windows.Forms.NumericUpDown numericQuality;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private IHelpMgr helpManager;
        public double quality = 100.0;

        public QualityForm(IHelpMgr helpManager)
        {
            this.helpManager = helpManager;
            InitializeComponent();
            // The box is filled from quality only here, so it always opens at 100, which is within
            // NumericUpDown's default range of 0 to 100. A value assigned to quality later is not
            // shown in the box.
            numericQuality.Value = (decimal)quality;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelQuality = new System.Windows.Forms.Label();
            this.numericQuality = new System.Windows.Forms.NumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // labelQuality
            // 
            this.labelQuality.Location = new System.Drawing.Point(12, 14);
            this.labelQuality.Name = "labelQuality";
            this.labelQuality.Size = new System.Drawing.Size(140, 20);
            this.labelQuality.TabIndex = 0;
            this.labelQuality.Text = "Base quality (%):";
            // 
            // numericQuality
            // 
            this.numericQuality.DecimalPlaces = 1;
            this.numericQuality.Location = new System.Drawing.Point(160, 12);
            this.numericQuality.Name = "numericQuality";
            this.numericQuality.Size = new System.Drawing.Size(80, 20);
            this.numericQuality.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(12, 52);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 52);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(174, 52);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // QualityForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(261, 87);
            this.Controls.Add(this.labelQuality);
            this.Controls.Add(this.numericQuality);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QualityForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Interpretation quality";
            ((System.ComponentModel.ISupportInitialize)(this.numericQuality)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // The click runs before OK's DialogResult closes the form, so quality holds the new
            // value when the caller sees OK.
            quality = (double)numericQuality.Value;
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            if (helpManager != null)
                helpManager.ShowHelp(this, "ek6_para_quality.html");
        }
    }
}
