/*
 * Checks two pieces of static state in CoreEngine: the PDF resolution that ScanOptions passes on,
 * and the temp folder that ImageObjectManager removes.
 */
using System.IO;
using CoreEngine;
using ImageStation;
using Xunit;

public class CoreEngineTests
{
    [Fact]
    public void Resolution_SetsDefaultPdfDpi_OnlyWhenChanged()
    {
        var options = new ScanOptions { Resolution = 600 };
        Assert.Equal(600, ImageObject.DefaultPdfDpi);

        ImageObject.DefaultPdfDpi = 72;
        // Setting the same 600 again must leave 72 in place, so the resolution is passed on only
        // when it changes.
        options.Resolution = 600;
        Assert.Equal(72, ImageObject.DefaultPdfDpi);
    }

    [Fact]
    public void ClearTempDirs_DeletesTheImageTempFolder()
    {
        Directory.CreateDirectory(Path.Combine(ImageObjectManager.TempDir, "page"));
        File.WriteAllText(Path.Combine(ImageObjectManager.TempDir, "page", "scan.tmp"), "image");

        ImageObjectManager.ClearTempDirs();
        Assert.False(Directory.Exists(ImageObjectManager.TempDir));

        // A second call, when the folder is already gone, must not throw.
        ImageObjectManager.ClearTempDirs();
    }
}
