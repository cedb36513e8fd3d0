/*
 * Writes error, text and timing records to one log file through the nested LogWriterLight
 * singleton. The static methods only pick a type label and text. LogWriterLight resolves the file
 * path on first write and appends each record under a lock, dropping any write error. TimerStart
 * and TimerStop share one static start time and function name, so only one measurement runs at a
 * time.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Permissions;

[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
public static class LoggerHelper
{
    const string _error = "Error";
    const string _message = "Text";
    const string _information = "Info";

    #region Service methods

    static DateTime _startTime;
    static string _functionName;

    public static string CurrentLogFile
    {
        get { return LogWriterLight.Instance.FullFileName; }
    }

    /// <summary>
    /// Writes the inner exceptions first, from the directly wrapped one down to the innermost, then
    /// the outer exception last, each as a separate Error record. If ToString throws, only the
    /// Message is written instead.
    /// </summary>
    public static void WriteException(Exception exception)
    {
        if (exception == null)
            return;

        //writing inner exceptions
        for (Exception innerException = exception.InnerException; innerException != null; innerException = innerException.InnerException)
        {
            try
            {
                LogWriterLight.Instance.writeToLogFile("InnerException: \n" + innerException, _error);
            }
            catch
            {
                LogWriterLight.Instance.writeToLogFile("InnerException: \n" + innerException.Message, _error);
            }
        }

        try
        {
            LogWriterLight.Instance.writeToLogFile(exception.ToString(), _error);
        }
        catch
        {
            LogWriterLight.Instance.writeToLogFile(exception.Message, _error);
        }
    }

    public static void WriteMessageToLog(string text, bool writeSeparator = true)
    {
        LogWriterLight.Instance.writeToLogFile(text, _message, writeSeparator);
    }

    public static void CreateFile()
    {
        LogWriterLight.Instance.CreateFileName();
    }

    public static void TimerStart(string functionName)
    {
        _startTime = DateTime.Now;
        _functionName = functionName;
    }

    /// <summary>
    /// Without a prior TimerStart the duration is measured from DateTime.MinValue. Unlike
    /// WriteMessageToLog, the default here writes no separator block.
    /// </summary>
    public static void TimerStop(bool writeSeparator = false)
    {
        DateTime stopTime = DateTime.Now;
        TimeSpan duration = stopTime - _startTime;

        // writing "information" message to log file 
        WriteMessageToLog(string.Format("Function '{0}'. Start in '{1}'. Stop in '{2}'. Duration time '{3}'", _functionName, _startTime.ToLongTimeString(), stopTime.ToLongTimeString(), FormatTimeSpan(duration)), writeSeparator);
    }

    /// <summary>
    /// Prints the hour, minute, second and millisecond components, so 1 minute 5.042 seconds
    /// becomes 00:01:05.042. Hours is 0–23, and whole days are not printed.
    /// </summary>
    private static string FormatTimeSpan(TimeSpan span)
    {
        return span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00") + "." + span.Milliseconds.ToString("000");
    }

    #endregion
    internal class LogWriterLight
    {
        private static LogWriterLight _instance;

        static readonly object _syncLock = new object();

        readonly string _separator = string.Empty.PadRight(80, '-');

        private string _fullFileName;

        public static LogWriterLight Instance
        {
            get { return _instance ?? (_instance = new LogWriterLight()); }
        }

        /// <summary>
        /// Resolves the path under the application base directory, or under the working directory
        /// when that is empty. The file name comes from the current time as dd.MM.yy HH.mm, so
        /// calls within the same minute pass the same name. Any failure leaves _fullFileName as it
        /// was.
        /// </summary>
        internal void CreateFileName()
        {
            try
            {
                _fullFileName = FolderCreatorHelper.CreateWindowsSubDirectory(!String.IsNullOrEmpty(AppDomain.CurrentDomain.BaseDirectory) ? AppDomain.CurrentDomain.BaseDirectory : Environment.CurrentDirectory,
                    @"/Log/Errors/",
                    false, DateTime.Now.ToString("dd.MM.yy HH.mm") + ".log", true);
            }
            catch
            {
            }
        }

        public string FullFileName
        {
            get
            {
                // A null path triggers another creation attempt, so a failed CreateFileName is
                // retried on each access.
                if (_fullFileName == null)
                {
                    CreateFileName();
                }
                return _fullFileName;
            }
        }

        public void writeToLogFile(string entry, string messageType)
        {

            writeToLogFile(entry, messageType, true);
        }

        /// <summary>
        /// Builds one record: when writeSeparatorBlock is true, an empty line and 80 dashes, then a
        /// line "Time: &lt;general date&gt;, &lt;type&gt;: &lt;entry&gt;".
        /// </summary>
        public void writeToLogFile(string entry, string messageType, bool writeSeparatorBlock)
        {
            var sb = new StringBuilder();
            if ( writeSeparatorBlock )
            {
                sb.AppendLine();
                sb.AppendLine(_separator);
            }
            sb.AppendLine(string.Format("Time: {0:G}, {1}: {2}", DateTime.Now, messageType, entry));
            // Any I/O or path error, including a still-null FullFileName, is swallowed, so a
            // failed write loses the record without throwing.
            try
            {
                //создаем метод синхронизации записи в файл для нескольких потоков, иначе - файл будет открыт для записи уже в другом потоке
                lock (_syncLock) 
                    File.AppendAllText(FullFileName, sb.ToString());
            }
            catch (Exception)
            {
            }
        }

    }
}
