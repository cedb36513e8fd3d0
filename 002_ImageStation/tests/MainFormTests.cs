/*
 * Opens MainForm with fresh settings, waits for the licence answer to fill the label, then closes
 * the form. The test checks that closing saved IsFirstRun as false.
 */
using ImageStation;
using ImageStation.Entities;
using ImageStation.Properties;
using Settings = ImageStation.Properties.Settings;
using Xunit;

public class MainFormTests
{
    [Fact]
    public void MainForm_ShowsTheLicenceAnswer_AndSavesSettingsWhenClosed()
    {
        Settings.Default.Reset();
        try
        {
            var form = new MainForm(new SettingsManager(null));
            form.Initialize();
            form.Show();
            // The label text stays empty until the licence callback sets it, so the test pumps
            // messages until it changes.
            LicenseHelperTests.PumpUntil(() => form.Controls[0].Text != string.Empty);

            Assert.Equal(Resources.MainFormTitle, form.Text);
            Assert.Equal(Resources.LicenseNotActivated, form.Controls[0].Text);

            form.Close();
            // Reload reads back the stored value, so the assertion checks what was saved rather
            // than the value held in memory.
            Settings.Default.Reload();
            Assert.False(Settings.Default.IsFirstRun);
        }
        finally
        {
            Settings.Default.Reset();
        }
    }
}
