/*
 * Runs each helper once from Main and prints what it returns: a generated password with its salt
 * and hash, a similarity ranking, an XML round trip through a temp file, a query-string read, a
 * paged load and a log entry. Program implements ILoadable so that an instance of it can be passed
 * as the owner of the LoadingManager. The steps run in order, and only the paging step waits: it
 * blocks on an event until the completion callback sets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using Utilities;

/// <summary>
/// Uses each helper of the library once, the way a caller does, and prints the results.
/// </summary>
public class Program : ILoadable
{
    public class Note
    {
        public string Title { get; set; }
        public int Pages { get; set; }
    }

    /// <summary>
    /// Each call returns a new filter with its default values.
    /// </summary>
    public LoadingManagerFilter GetFilter()
    {
        return new LoadingManagerFilter();
    }

    public static void Main()
    {
        string password = new PasswordGenerator { Minimum = 8, Maximum = 12, UseNumbers = true }.GeneratePassword();
        Console.WriteLine("Password: " + password);

        string salt = SecurePassword.GeneratePasswordSalt();
        Console.WriteLine("Salt: " + salt);
        Console.WriteLine("Hash: " + SecurePassword.HashPassword(password, salt));

        // FindSimilarity wraps each candidate in a Similarity, and OrderByDescending orders those
        // objects by their own comparison. The most similar candidate therefore comes first, and
        // SourceString recovers the candidate's text.
        var ranked = new[] { "Park avenue 12", "Main street 12", "Mane street 21" }
            .Select(s => s.FindSimilarity("Main street 12"))
            .OrderByDescending(s => s);
        Console.WriteLine("Ranked by similarity to 'Main street 12': " + string.Join("; ", ranked.Select(s => s.SourceString)));

        string xmlFile = Path.Combine(Path.GetTempPath(), "note.xml");
        XMLSerializerHelper.SaveData(xmlFile, new Note { Title = "Proofs", Pages = 42 });
        Note note = XMLSerializerHelper.LoadData<Note>(xmlFile);
        Console.WriteLine("Loaded from XML: " + note.Title + ", " + note.Pages + " pages");

        // The request is built by hand, with the query string "page=7", so that RequestHelper has
        // a current request to read outside a web server. ConvertParam<int?> then prints 7.
        HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, "http://localhost/notes", "page=7"), new HttpResponse(TextWriter.Null));
        Console.WriteLine("Request parameter page: " + RequestHelper.ConvertParam<int?>("page"));

        var loaded = new List<string>();
        var completed = new ManualResetEvent(false);
        var manager = new LoadingManager<string, LoadingManagerFilter>(new Program(),
            (LoadingManagerFilter filter, out string error) =>
            {
                error = null;
                // With PageLength 10, page 1 yields records 0 to 9 and page 2 yields 10 to 19.
                // Page 3 yields only 20 to 24 because the Where clause drops indexes from 25 on,
                // so 25 records come in all.
                return Enumerable.Range((filter.Page - 1) * filter.PageLength, filter.PageLength)
                    .Where(i => i < 25).Select(i => "record " + i).ToList();
            }) { PageLength = 10 };
        manager.OnPageLoadedAction = page => loaded.AddRange(page);
        manager.OnLoadCompletedAction = count => completed.Set();
        manager.StartLoading();
        // Blocks Main until OnLoadCompletedAction sets the event, so the count is read only after
        // the last page has been added.
        completed.WaitOne();
        Console.WriteLine("Loaded in pages of 10: " + loaded.Count + " records");

        LoggerHelper.WriteMessageToLog("Example run finished");
        Console.WriteLine("Log written to: " + LoggerHelper.CurrentLogFile);
    }
}
