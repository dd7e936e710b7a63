using System.Windows.Forms;

namespace CyraNia.Editor
{
    /// <summary>
    /// The settings dialog. The SettingsUserControl it hosts reads the settings from the registry
    /// and writes them back on Save Settings; the dialog closes on Save Settings (OK) or Cancel.
    /// </summary>
    public partial class SettingsForm : Form
    {
        public SettingsForm()
        {
            InitializeComponent();
            settingsUserControl.dialogResult += SettingsUserControlDialogResult;
        }

        private void SettingsUserControlDialogResult(object sender, SettingsUserControl.DialogResultEventArgs e)
        {
            DialogResult = e.Value;
            Close();
        }
    }
}
