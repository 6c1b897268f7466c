namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
    partial class DatabaseStoreForm
    {
        /// <summary>
        /// Tildig ressurs.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private Lornevia.CommonAndInterfaces.Interop.HelpManagement.IHelpMgr helpManager;
        private Lornevia.CommonAndInterfaces.Interop.RegionManagement.ICalculationManager calculationManager;
        private Lornevia.CommonAndInterfaces.Interop.Parameter.IParameterProvider surveyMgr;
        private Lornevia.CommonAndInterfaces.ManagedInterfaces.ISurveyDatabase surveyDatabase;
        private Lornevia.CommonAndInterfaces.Interop.Parameter.IParameterProvider regionManager;
        private Lornevia.CommonAndInterfaces.Interop.SurveyManagement.ISurveyDatabaseManager2 sdm2;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label labelDistance;
        private System.Windows.Forms.Label labelFrequency;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonGrid;
        private System.Windows.Forms.Label labelHorisontalGrid;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labelSurfaceChannelThickness;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelBottomChannelThickness;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericBubble;
        private System.Windows.Forms.ComboBox comboComment;
        private double storeDistance = 1.0;
        private int surveyInitialized = 1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBoxCustomComment;
        private System.Windows.Forms.Button buttonCommentManagement;
        private System.Windows.Forms.RadioButton radioButtonStandard;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.NumericUpDown numericUpDownValue;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.Label labelValue;
        private object componentIntegrator;

        public DatabaseStoreForm()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            InitializeComponent();
        }

        /// <summary>
        /// Rydd opp alle ressurser som benyttes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer-generert kode

        /// <summary>
        /// Påkrevd metode for designstøtte. Ikke endre
        /// innholdet i denne metoden med kodeeditoren.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseStoreForm));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelDistance = new System.Windows.Forms.Label();
            this.labelFrequency = new System.Windows.Forms.Label();
            this.comboComment = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericBubble = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.labelBottomChannelThickness = new System.Windows.Forms.Label();
            this.labelSurfaceChannelThickness = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelHorisontalGrid = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonGrid = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.buttonCommentManagement = new System.Windows.Forms.Button();
            this.textBoxCustomComment = new System.Windows.Forms.TextBox();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.numericUpDownValue = new System.Windows.Forms.NumericUpDown();
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericBubble)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // Cancel
            // 
            resources.ApplyResources(this.Cancel, "Cancel");
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Name = "Cancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelDistance
            // 
            this.labelDistance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelDistance, "labelDistance");
            this.labelDistance.Name = "labelDistance";
            // 
            // labelFrequency
            // 
            this.labelFrequency.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelFrequency, "labelFrequency");
            this.labelFrequency.Name = "labelFrequency";
            // 
            // comboComment
            // 
            this.comboComment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboComment, "comboComment");
            this.comboComment.Name = "comboComment";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericBubble
            // 
            this.numericBubble.DecimalPlaces = 2;
            this.numericBubble.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            resources.ApplyResources(this.numericBubble, "numericBubble");
            this.numericBubble.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericBubble.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericBubble.Name = "numericBubble";
            this.numericBubble.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.labelBottomChannelThickness);
            this.groupBox3.Controls.Add(this.labelSurfaceChannelThickness);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.labelHorisontalGrid);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.buttonGrid);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // labelBottomChannelThickness
            // 
            this.labelBottomChannelThickness.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelBottomChannelThickness, "labelBottomChannelThickness");
            this.labelBottomChannelThickness.Name = "labelBottomChannelThickness";
            // 
            // labelSurfaceChannelThickness
            // 
            this.labelSurfaceChannelThickness.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelSurfaceChannelThickness, "labelSurfaceChannelThickness");
            this.labelSurfaceChannelThickness.Name = "labelSurfaceChannelThickness";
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
            // labelHorisontalGrid
            // 
            this.labelHorisontalGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelHorisontalGrid, "labelHorisontalGrid");
            this.labelHorisontalGrid.Name = "labelHorisontalGrid";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonGrid
            // 
            resources.ApplyResources(this.buttonGrid, "buttonGrid");
            this.buttonGrid.Name = "buttonGrid";
            this.buttonGrid.Click += new System.EventHandler(this.buttonGrid_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.labelDistance);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.labelFrequency);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.numericBubble);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.labelValue);
            this.groupBox4.Controls.Add(this.buttonCommentManagement);
            this.groupBox4.Controls.Add(this.textBoxCustomComment);
            this.groupBox4.Controls.Add(this.radioButtonCustom);
            this.groupBox4.Controls.Add(this.radioButtonStandard);
            this.groupBox4.Controls.Add(this.comboComment);
            this.groupBox4.Controls.Add(this.numericUpDownValue);
            this.groupBox4.Controls.Add(this.radioButtonNone);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // labelValue
            // 
            resources.ApplyResources(this.labelValue, "labelValue");
            this.labelValue.Name = "labelValue";
            // 
            // buttonCommentManagement
            // 
            resources.ApplyResources(this.buttonCommentManagement, "buttonCommentManagement");
            this.buttonCommentManagement.Name = "buttonCommentManagement";
            this.buttonCommentManagement.Click += new System.EventHandler(this.buttonCommentManagement_Click);
            // 
            // textBoxCustomComment
            // 
            resources.ApplyResources(this.textBoxCustomComment, "textBoxCustomComment");
            this.textBoxCustomComment.Name = "textBoxCustomComment";
            // 
            // radioButtonCustom
            // 
            resources.ApplyResources(this.radioButtonCustom, "radioButtonCustom");
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // radioButtonStandard
            // 
            resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.radioButtonStandard.CheckedChanged += new System.EventHandler(this.radioButtonStandard_CheckedChanged);
            // 
            // numericUpDownValue
            // 
            this.numericUpDownValue.DecimalPlaces = 3;
            resources.ApplyResources(this.numericUpDownValue, "numericUpDownValue");
            this.numericUpDownValue.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.numericUpDownValue.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.numericUpDownValue.Name = "numericUpDownValue";
            this.numericUpDownValue.ValueChanged += new System.EventHandler(this.numericUpDownValue_ValueChanged);
            // 
            // radioButtonNone
            // 
            resources.ApplyResources(this.radioButtonNone, "radioButtonNone");
            this.radioButtonNone.Name = "radioButtonNone";
            this.radioButtonNone.CheckedChanged += new System.EventHandler(this.radioButtonNone_CheckedChanged);
            // 
            // DatabaseStoreForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseStoreForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.numericBubble)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownValue)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
