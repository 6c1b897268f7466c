// Stand-in for BaseForm of the maker's utility library (Lornevia.CommonAndInterfaces), which
// cannot be had: the dialog base that CalculationIntervalForm derives from.
using System;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.Interop.HelpManagement;
using Lornevia.CommonAndInterfaces.Interop.MmiManagement;

namespace Lornevia.CommonAndInterfaces.Utility
{
  /// <summary>
  /// A modal dialog with OK, Cancel, Apply and Help, which the derived form places. Initialize
  /// hands the service locator to AcquireServices; OK applies and closes once AcceptChanges
  /// returns true, Apply applies, Help shows HelpId.
  /// </summary>
  public class BaseForm : Form, IFormControl
  {
    protected Button ButtonOk;
    protected Button ButtonCancel;
    protected Button ButtonApply;
    protected Button ButtonHelp;
    private IHelpMgr helpManager;

    public string HelpId { get; set; }

    public BaseForm()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.ButtonOk = new Button();
      this.ButtonCancel = new Button();
      this.ButtonApply = new Button();
      this.ButtonHelp = new Button();
      this.SuspendLayout();
      this.ButtonOk.Name = "ButtonOk";
      this.ButtonOk.Click += new EventHandler(this.ButtonOk_Click);
      this.ButtonCancel.DialogResult = DialogResult.Cancel;
      this.ButtonCancel.Name = "ButtonCancel";
      this.ButtonApply.Name = "ButtonApply";
      this.ButtonApply.Click += new EventHandler(this.ButtonApply_Click);
      this.ButtonHelp.Name = "ButtonHelp";
      this.ButtonHelp.Click += new EventHandler(this.ButtonHelp_Click);
      this.CancelButton = this.ButtonCancel;
      this.Controls.Add(this.ButtonOk);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.ButtonApply);
      this.Controls.Add(this.ButtonHelp);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ResumeLayout(false);
    }

    public void Initialize(object p)
    {
      object[] parameters = (object[])p;
      ServiceLocator locator = new ServiceLocator(parameters[0]);
      helpManager = locator.LocateService(typeof(IHelpMgr)) as IHelpMgr;
      AcquireServices(locator, parameters);
    }

    /// <summary>Shows the dialog modally whatever lModeless is; returns 0.</summary>
    public uint Activate(int lModeless)
    {
      ShowDialog();
      ReleaseServices();
      return 0;
    }

    protected virtual void AcquireServices(ServiceLocator loc, object[] parameters)
    {
    }

    protected virtual void ReleaseServices()
    {
    }

    protected virtual bool AcceptChanges()
    {
      return true;
    }

    private void ButtonOk_Click(object sender, EventArgs e)
    {
      if (AcceptChanges())
        Close();
    }

    private void ButtonApply_Click(object sender, EventArgs e)
    {
      AcceptChanges();
    }

    private void ButtonHelp_Click(object sender, EventArgs e)
    {
      if (helpManager != null)
        helpManager.ShowHelp(this, HelpId);
    }
  }
}
