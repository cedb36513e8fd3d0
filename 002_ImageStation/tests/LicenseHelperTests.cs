/*
 * Tests LicenseHelper's preparation of the licence folder and its asynchronous licence check.
 * PumpUntil processes Windows messages for up to ten seconds, so that callbacks sent to a form's
 * thread can run while the test waits on that same thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ImageStation;
using License.Client;
using Xunit;

public class LicenseHelperTests
{
    internal static void PumpUntil(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void PrepareLicenseFileFolder_CopiesTheLicenceFileOnFirstUse()
    {
        string dataHome = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string shipped = Path.Combine(Path.GetDirectoryName(typeof(LicenseHelper).Assembly.Location), "license.correct");
        Directory.CreateDirectory(dataHome);
        File.WriteAllText(shipped, "licence file");
        string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        // XDG_DATA_HOME is pointed at a temp folder so that, where LocalApplicationData follows
        // that variable, the licence folder is created there rather than in the user's real data
        // folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        try
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Image_Station_BelmeRel");

            LicenseHelper.PrepareLicenseFileFolder();
            Assert.Equal(folder, ActivatorSetting.Directory);
            Assert.Equal("licence file", File.ReadAllText(Path.Combine(folder, "license.correct")));

            // Once the folder exists, a second call must only set ActivatorSetting.Directory and
            // must not copy the file again, even though the file is now missing.
            File.Delete(Path.Combine(folder, "license.correct"));
            ActivatorSetting.Directory = null;
            LicenseHelper.PrepareLicenseFileFolder();
            Assert.Equal(folder, ActivatorSetting.Directory);
            Assert.False(File.Exists(Path.Combine(folder, "license.correct")));
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            File.Delete(shipped);
            Directory.Delete(dataHome, true);
        }
    }

    [Fact]
    public void UpdateLicenseInfo_PassesNoLicenceOnTheFormThread()
    {
        using (var form = new Form())
        {
            // Reading Handle creates the window handle, which the licence answer needs in order to
            // be delivered.
            IntPtr handle = form.Handle;
            bool called = false;
            int thread = -1;
            // The variable starts non-null, so the later null assertion proves that the callback
            // replaced it.
            CorrectLicense license = new CorrectLicense();

            LicenseHelper.UpdateLicenseInfo(form, l => { called = true; thread = Thread.CurrentThread.ManagedThreadId; license = l; });
            PumpUntil(() => called);

            Assert.True(called);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
            Assert.Null(license);
        }
    }
}
