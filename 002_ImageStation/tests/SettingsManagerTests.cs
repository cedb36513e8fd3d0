/*
 * Resets the stored settings and checks the defaults that SettingsManager gives on a first run. It
 * then changes values in each group of settings, saves them, reloads them and checks that a new
 * manager reads them back. The settings are reset again in finally, so other tests start from the
 * defaults.
 */
using System.Drawing;
using ImageStation.Entities;
using ImageStation.Enums;
using Xunit;

// The tests share the stored settings, the current culture and windows, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SettingsManagerTests
{
    [Fact]
    public void Settings_FirstRunGivesDefaults_AndSavedValuesComeBack()
    {
        // Reset clears the stored values first, so the manager is expected to see a first run.
        ImageStation.Properties.Settings.Default.Reset();
        try
        {
            var manager = new SettingsManager(null);
            ImageStation.Settings settings = manager.Settings;

            Assert.True(manager.IsFirstRun);
            Assert.Equal(new Size(75, 75), settings.TrumbnailSize);
            Assert.Equal(1.0, settings.ProcessingSettings.C);
            Assert.Equal(1.0, settings.ProcessingSettings.Hamma);
            Assert.Equal(135, settings.ProcessingSettings.ColorWhiteMin);
            Assert.Equal(255, settings.ProcessingSettings.ColorWhiteMax);
            Assert.Equal(300, settings.ScanSettings.Resolution);
            Assert.Equal(ScanColorSettings.Color, settings.ScanSettings.Color);
            Assert.True(settings.ScanSettings.ShowIndicator);
            Assert.True(settings.ScanSettings.UseDocumentFeeder);
            // On a first run with no default scanner set, the default scan is expected not to be
            // valid.
            Assert.False(manager.CanValidateDefaultScan);

            settings.LanguageCode = "pl";
            settings.SplitterDistance = 120;
            settings.ProcessingSettings.ColorFilterBlueMax = 200;
            settings.ScanSettings.Resolution = 600;
            settings.ScanSettings.DefaultScanner = "Scanner 1";
            manager.IsFirstRun = false;
            manager.SaveSettingToFile();
            // Reload followed by a new manager shows that the values come from storage, not from
            // the first manager's objects.
            ImageStation.Properties.Settings.Default.Reload();

            var reloaded = new SettingsManager(null);
            Assert.False(reloaded.IsFirstRun);
            Assert.Equal("pl", reloaded.Settings.LanguageCode);
            Assert.Equal(120, reloaded.Settings.SplitterDistance);
            Assert.Equal(200, reloaded.Settings.ProcessingSettings.ColorFilterBlueMax);
            Assert.Equal(600, reloaded.Settings.ScanSettings.Resolution);
            Assert.Equal("Scanner 1", reloaded.Settings.ScanSettings.DefaultScanner);
            // After the scanner has been saved and the first run is over, the default scan is
            // expected to become valid.
            Assert.True(reloaded.CanValidateDefaultScan);
        }
        finally
        {
            ImageStation.Properties.Settings.Default.Reset();
        }
    }
}
