/*
 * Writes a plain message, an exception that wraps an inner exception, and a timed section through
 * LoggerHelper. It then reads the file named by CurrentLogFile. The test checks that this file
 * lies in Log/Errors under the application's base directory and that it holds a line for each
 * entry.
 */
using System;
using System.IO;
using Xunit;

public class LoggerHelperTests
{
    [Fact]
    public void Log_MessageExceptionAndTimer_AreWrittenToLogErrorsFolder()
    {
        LoggerHelper.WriteMessageToLog("message to log");
        LoggerHelper.WriteException(new InvalidOperationException("outer failure", new ArgumentException("inner failure")));
        LoggerHelper.TimerStart("Measured");
        LoggerHelper.TimerStop();

        string file = LoggerHelper.CurrentLogFile;
        Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "Errors"), Path.GetDirectoryName(file));
        string log = File.ReadAllText(file);
        Assert.Contains("Text: message to log", log);
        // The inner exception is expected to be written with its own label followed by a newline.
        Assert.Contains("Error: InnerException: \nSystem.ArgumentException: inner failure", log);
        Assert.Contains("Error: System.InvalidOperationException: outer failure", log);
        Assert.Contains("Function 'Measured'. Start in", log);
    }
}
