/*
 * Keeps a list box matched to the standard comments stored for one survey and station. Each add or
 * delete writes to surveyDatabase, then PopulateComments rereads the whole table, so the list
 * always shows the database's current rows. codes holds each list item's comment code at the same
 * index, which turns a selected index into a code. Deleting uses that code, and so does the
 * result, which is read into currentStandardComment whenever the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Lornevia.EchoSounderProcessing.CalculationMgr
{
    using Lornevia.CommonAndInterfaces.Interop.HelpManagement;
    using Lornevia.CommonAndInterfaces.ManagedInterfaces;

    /// <summary>
    /// Lists the standard comments of a survey and station, and adds and deletes them.
    /// currentStandardComment is the code of the comment selected when the dialog closes, 0 when
    /// none is.
    /// </summary>
    public class StandardCommentManagementForm : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listComments;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonHelp;
        private ISurveyDatabase surveyDatabase;
        private int surveyNameCode;
        private int stationNameCode;
        private IHelpMgr helpManager;
        // The comment codes in the order of the list's items.
        private List<int> codes = new List<int>();
        /// <summary>
        /// Set only in the Closing handler, so it is meaningful only after the dialog has closed.
        /// </summary>
        public int currentStandardComment;

        public StandardCommentManagementForm(ISurveyDatabase surveyDatabase, int surveyNameCode, int stationNameCode, IHelpMgr helpManager, int selection)
        {
            this.surveyDatabase = surveyDatabase;
            this.surveyNameCode = surveyNameCode;
            this.stationNameCode = stationNameCode;
            this.helpManager = helpManager;
            InitializeComponent();
            // The caller's selection is selected on opening if a comment with that code exists;
            // otherwise nothing is selected.
            PopulateComments(selection);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.listComments = new System.Windows.Forms.ListBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(250, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Standard comments:";
            // 
            // listComments
            // 
            this.listComments.Location = new System.Drawing.Point(12, 28);
            this.listComments.Name = "listComments";
            this.listComments.Size = new System.Drawing.Size(250, 160);
            this.listComments.TabIndex = 1;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(272, 28);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 2;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 198);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(250, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "New comment text:";
            // 
            // textBoxComment
            // 
            this.textBoxComment.Location = new System.Drawing.Point(12, 217);
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.Size = new System.Drawing.Size(250, 20);
            this.textBoxComment.TabIndex = 4;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(272, 215);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(191, 252);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(272, 252);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 7;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // StandardCommentManagementForm
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(359, 287);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listComments);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxComment);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonHelp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StandardCommentManagementForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Standard comments";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.StandardCommentManagementForm_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Reads the comments again and selects the one with the given code, if it is there.
        /// </summary>
        private void PopulateComments(int selection)
        {
            // Both lists are cleared together so that list index i and codes[i] always describe
            // the same row.
            listComments.Items.Clear();
            codes.Clear();
            DataTable table = surveyDatabase.EnumStandardComments(surveyNameCode, stationNameCode).Tables["StandardComment"];
            foreach (DataRow row in table.Rows)
            {
                // The code column is read through its text, so a value that is not an integer
                // throws here.
                int code = int.Parse(row["Comment"].ToString());
                codes.Add(code);
                listComments.Items.Add(row["CommentText"].ToString());
                // With several rows carrying the selected code, the last one ends up selected.
                if (code == selection)
                    listComments.SelectedIndex = listComments.Items.Count - 1;
            }
        }

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // Text that is empty or only whitespace is ignored, but an accepted comment is stored
            // untrimmed.
            if (textBoxComment.Text.Trim().Length == 0)
                return;
            int code = surveyDatabase.AddStandardComment(surveyNameCode, stationNameCode, textBoxComment.Text);
            textBoxComment.Clear();
            // Rereading with the new code selects the comment just added.
            PopulateComments(code);
        }

        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            if (listComments.SelectedIndex < 0)
                return;
            surveyDatabase.DeleteStandardComment(surveyNameCode, stationNameCode, codes[listComments.SelectedIndex]);
            // Rereading with 0 leaves nothing selected unless some comment has code 0.
            PopulateComments(0);
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            if (helpManager != null)
                helpManager.ShowHelp(this, "ek6_para_standard_comments.html");
        }

        private void StandardCommentManagementForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing fires both for the Close button and for the window's own close box, so the
            // selection is captured on every path.
            currentStandardComment = listComments.SelectedIndex < 0 ? 0 : codes[listComments.SelectedIndex];
        }
    }
}
