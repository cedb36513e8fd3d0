/*
 * Bridges the application's stored user settings and an in-memory Settings object that the rest of
 * the program reads and edits. The Settings property loads lazily on first access. LoadSetting
 * copies each stored value into fresh Settings, ScanOptions and ProcessingSettings objects, and if
 * that throws, the getter falls back to hard-coded defaults. SaveSettingToFile copies the
 * in-memory values back field by field and persists them, so both methods have to list the same
 * fields. Errors in either direction are shown in a message box parented to the owner window and
 * are not rethrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageProcessing;
using ImageStation.Enums;
using ImageStation.Properties;

namespace ImageStation.Entities
{    
    internal class SettingsManager
    {
        //Things can be changed so connot can be read only
        public bool IsChanged;

        /// <summary>
        /// Cached settings object. It is null until the Settings property is first read, and
        /// LoadSetting resets it to null when loading fails so the getter can substitute defaults.
        /// </summary>
        private Settings _settings;

        /// <summary>
        /// Window used as the parent of the error message boxes.
        /// </summary>
        private readonly IWin32Window _owner;

        public SettingsManager(IWin32Window owner)
        {
            _owner = owner;
        }

        public Settings Settings
        {
            get
            {
                // Load only once. Later reads return the same instance, so edits made through it
                // are what SaveSettingToFile writes back.
                if (_settings == null)
                {
                    LoadSetting();

                    // Only reached when LoadSetting caught an exception, since a successful load
                    // always leaves _settings assigned.
                    if (_settings == null)
                    {
                        _settings = new Settings
                                   {
                                       TrumbnailSize = new Size(75, 75)
                                   };
                    }

                    // LoadSetting always assigns both nested objects before reading stored values.
                    // This block and the ProcessingSettings block below therefore only fill in
                    // defaults for the object created just above after a failed load. Assigning
                    // Resolution 300 here also sets ImageObject.DefaultPdfDpi to 300 through the
                    // ScanOptions setter.
                    if (_settings.ScanSettings == null)
                    {
                        _settings.ScanSettings = new ScanOptions
                                                  {
                                                      ShowIndicator = true,
                                                      ShowUI = false,
                                                      SupportLogger = false,
                                                      SupportWrapperInWIA = true,
                                                      UseDocumentFeeder = true,

                                                      Color = ScanColorSettings.Color,
                                                      Resolution = 300
                                                  };
                    }

                    if (_settings.ProcessingSettings == null)
                    {
                        _settings.ProcessingSettings = new ProcessingSettings
                        {
                            C = 1.0,
                            Hamma = 1.00,
                            ColorWhiteMin = 135,
                            ColorWhiteMax = 255
                        };
                    }
                }

                return _settings;
            }
        }

        /// <summary>
        /// Reads and writes the stored first-run flag directly, bypassing the cached Settings
        /// object; the setter itself does not call Save.
        /// </summary>
        public Boolean IsFirstRun
        {
            get { return global::ImageStation.Properties.Settings.Default.IsFirstRun; }
            set { global::ImageStation.Properties.Settings.Default.IsFirstRun = value; }
        }

        /// <summary>
        /// Set to true by LoadSetting when a stored default scanner name is present; nothing in
        /// this class sets it back to false.
        /// </summary>
        public Boolean CanValidateDefaultScan { get; set; }

        /// <summary>
        /// Creates a new Settings with empty nested objects first, so the property copies below
        /// have targets. The nested objects start with their constructor values, which are then
        /// overwritten.
        /// </summary>
        private void LoadSetting()
        {
            _settings = new Settings
                           {
                               ProcessingSettings = new ProcessingSettings(),
                               ScanSettings = new ScanOptions()
                           };

            try
            {
                // On a first run, Upgrade pulls values saved by an earlier version of the
                // application into the current settings before they are copied, so user choices
                // carry over.
                if (global::ImageStation.Properties.Settings.Default.IsFirstRun)
                {
                    global::ImageStation.Properties.Settings.Default.Upgrade();
                }

                _settings.IgnoreVersion = global::ImageStation.Properties.Settings.Default.IgnoreVersion;
                _settings.SplitterDistance = global::ImageStation.Properties.Settings.Default.SplitterDistance;
                _settings.TrumbnailSize = global::ImageStation.Properties.Settings.Default.TrumbnailSize;
                _settings.FolderDialogLastSelectedPath = global::ImageStation.Properties.Settings.Default.FolderDialogLastSelectedPath;
                _settings.LanguageCode = global::ImageStation.Properties.Settings.Default.Language;

                _settings.ProcessingSettings.C = global::ImageStation.Properties.Settings.Default.FactorC;
                _settings.ProcessingSettings.Hamma = global::ImageStation.Properties.Settings.Default.FactorHamma;
                _settings.ProcessingSettings.ColorWhiteMin = global::ImageStation.Properties.Settings.Default.ColorWhiteMin;
                _settings.ProcessingSettings.ColorWhiteMax = global::ImageStation.Properties.Settings.Default.ColorWhiteMax;
                _settings.ProcessingSettings.ColorFilterRedMin = global::ImageStation.Properties.Settings.Default.ColorFilterREDMin;
                _settings.ProcessingSettings.ColorFilterRedMax = global::ImageStation.Properties.Settings.Default.ColorFilterREDMax;
                _settings.ProcessingSettings.ColorFilterGreenMin = global::ImageStation.Properties.Settings.Default.ColorFilterGREENMin;
                _settings.ProcessingSettings.ColorFilterGreenMax = global::ImageStation.Properties.Settings.Default.ColorFilterGREENMax;
                _settings.ProcessingSettings.ColorFilterBlueMin = global::ImageStation.Properties.Settings.Default.ColorFilterBLUEMin;
                _settings.ProcessingSettings.ColorFilterBlueMax = global::ImageStation.Properties.Settings.Default.ColorFilterBLUEMax;

                _settings.ScanSettings.Brightness = global::ImageStation.Properties.Settings.Default.Brightness;
                _settings.ScanSettings.Color = global::ImageStation.Properties.Settings.Default.Color;
                _settings.ScanSettings.DefaultScanner = global::ImageStation.Properties.Settings.Default.DefaultScanner;
                _settings.ScanSettings.DirectionDpi = global::ImageStation.Properties.Settings.Default.DirectionDpi;
                // Assigning Resolution also updates ImageObject.DefaultPdfDpi whenever the stored
                // value differs from the constructor's 0.
                _settings.ScanSettings.Resolution = global::ImageStation.Properties.Settings.Default.Resolution;
                _settings.ScanSettings.ShowIndicator = global::ImageStation.Properties.Settings.Default.ShowIndicator;
                _settings.ScanSettings.ShowUI = global::ImageStation.Properties.Settings.Default.ShowUI;
                _settings.ScanSettings.SupportLogger = global::ImageStation.Properties.Settings.Default.SupportLogger;
                _settings.ScanSettings.SupportScanRepeater = global::ImageStation.Properties.Settings.Default.SupportScanRepeater;
                _settings.ScanSettings.UseDocumentFeeder = global::ImageStation.Properties.Settings.Default.UseDocumentFeeder;
                _settings.ScanSettings.UseScannerSettings = global::ImageStation.Properties.Settings.Default.UseScannerSettings;

                // Only a non-empty scanner name enables validation; null or "" leaves
                // CanValidateDefaultScan as it was.
                if (!String.IsNullOrEmpty(_settings.ScanSettings.DefaultScanner))
                {
                    CanValidateDefaultScan = true;
                }
            }
            catch (Exception exception)
            {
                //General error message
                MessageBox.Show(_owner, Resources.LoadingSettingsError + "\r\n" + exception.Message, ImageStation.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Discard the partly filled object so the Settings getter replaces it with
                // defaults; any values copied before the exception are dropped.
                _settings = null;
            }
        }

        /// <summary>
        /// Reading Settings here triggers a load if nothing was loaded yet, so saving before any
        /// read writes back the stored (or default) values.
        /// </summary>
        public void SaveSettingToFile()
        {
            if (Settings == null)
            {
                return;
            }

            try
            {
                // Each assignment mirrors a read in LoadSetting, so a field added to one method
                // must also be added to the other or it will not round-trip. By this point
                // _settings and Settings refer to the same object, so the mixed use below reads
                // the same values.
                Properties.Settings.Default.IgnoreVersion = Settings.IgnoreVersion;
                Properties.Settings.Default.SplitterDistance = Settings.SplitterDistance;
                Properties.Settings.Default.TrumbnailSize = Settings.TrumbnailSize;
                Properties.Settings.Default.FolderDialogLastSelectedPath = Settings.FolderDialogLastSelectedPath;
                Properties.Settings.Default.Language = Settings.LanguageCode;

                Properties.Settings.Default.FactorC = Settings.ProcessingSettings.C;
                Properties.Settings.Default.FactorHamma = Settings.ProcessingSettings.Hamma;
                Properties.Settings.Default.ColorWhiteMin = Settings.ProcessingSettings.ColorWhiteMin;
                Properties.Settings.Default.ColorWhiteMax = Settings.ProcessingSettings.ColorWhiteMax;
                Properties.Settings.Default.ColorFilterREDMin = _settings.ProcessingSettings.ColorFilterRedMin;
                Properties.Settings.Default.ColorFilterREDMax = _settings.ProcessingSettings.ColorFilterRedMax;
                Properties.Settings.Default.ColorFilterGREENMin = _settings.ProcessingSettings.ColorFilterGreenMin;
                Properties.Settings.Default.ColorFilterGREENMax = _settings.ProcessingSettings.ColorFilterGreenMax;
                Properties.Settings.Default.ColorFilterBLUEMin = _settings.ProcessingSettings.ColorFilterBlueMin;
                Properties.Settings.Default.ColorFilterBLUEMax = _settings.ProcessingSettings.ColorFilterBlueMax;


                Properties.Settings.Default.Brightness = Settings.ScanSettings.Brightness;
                Properties.Settings.Default.Color = Settings.ScanSettings.Color;
                Properties.Settings.Default.DefaultScanner = Settings.ScanSettings.DefaultScanner;
                Properties.Settings.Default.DirectionDpi = Settings.ScanSettings.DirectionDpi;
                Properties.Settings.Default.Resolution = Settings.ScanSettings.Resolution;
                Properties.Settings.Default.ShowIndicator = Settings.ScanSettings.ShowIndicator;
                Properties.Settings.Default.ShowUI = Settings.ScanSettings.ShowUI;
                Properties.Settings.Default.SupportLogger = _settings.ScanSettings.SupportLogger;
                Properties.Settings.Default.SupportScanRepeater = _settings.ScanSettings.SupportScanRepeater;
                Properties.Settings.Default.UseDocumentFeeder = _settings.ScanSettings.UseDocumentFeeder;
                Properties.Settings.Default.UseScannerSettings = _settings.ScanSettings.UseScannerSettings;

                // Persists the values assigned above; until this runs they exist only in memory.
                Properties.Settings.Default.Save();
            }
            catch (Exception exception)
            {
                //General error message
                MessageBox.Show(_owner, Resources.SavingSettingsError + "\n" + exception.Message, ImageStation.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}
