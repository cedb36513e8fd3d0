using System.Drawing;
using System.Windows.Forms;
using ImageStation.Entities;
using ImageStation.Properties;
using License.Client;

namespace ImageStation
{
    /// <summary>
    /// Main window of the program: shows the licence status and saves the settings when closed.
    /// </summary>
    internal class MainForm : Form
    {
        private readonly SettingsManager _settingsManager;

        private readonly Label _licenseLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public MainForm(SettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
            Controls.Add(_licenseLabel);
        }

        /// <summary>
        /// Sets the texts in the current UI language. The licence check starts on Load, once the
        /// window handle exists, because LicenseHelper drops its answer when there is no handle.
        /// </summary>
        public void Initialize()
        {
            Text = Resources.MainFormTitle;
            Load += (s, e) => LicenseHelper.UpdateLicenseInfo(this, ShowLicense);
        }

        private void ShowLicense(CorrectLicense license)
        {
            _licenseLabel.Text = license != null ? Resources.LicenseFound : Resources.LicenseNotActivated;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _settingsManager.IsFirstRun = false;
            _settingsManager.SaveSettingToFile();
            base.OnFormClosed(e);
        }
    }
}
