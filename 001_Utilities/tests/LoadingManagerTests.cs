/*
 * Drives LoadingManager through its two kinds of load function: one that returns a page at a time
 * and one that returns all results in one call. Each test also covers the error paths. Run
 * attaches the three callbacks and starts loading. It then waits up to ten seconds on one event,
 * which either the completion callback or the error callback sets, so each test checks the fields
 * only after one of them has fired.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Utilities;
using Xunit;

public class LoadingManagerTests : ILoadable
{
    private readonly List<string> _loaded = new List<string>();
    private readonly ManualResetEvent _finished = new ManualResetEvent(false);
    /// <summary>
    /// Starts at -1 rather than 0, so a test can tell that the completion callback never ran.
    /// </summary>
    private int _completedCount = -1;
    private string _error;

    public LoadingManagerFilter GetFilter()
    {
        return new LoadingManagerFilter();
    }

    private void Run(LoadingManager<string, LoadingManagerFilter> manager)
    {
        manager.OnPageLoadedAction = page => _loaded.AddRange(page);
        manager.OnLoadCompletedAction = count => { _completedCount = count; _finished.Set(); };
        manager.OnErrorLoadingAction = error => { _error = error; _finished.Set(); };
        manager.StartLoading();
        // The timeout makes the test fail instead of hanging when neither callback fires.
        Assert.True(_finished.WaitOne(10000));
    }

    [Fact]
    public void StartLoading_WithPageFunction_LoadsPageAfterPage()
    {
        var pages = new List<int>();
        Run(new LoadingManager<string, LoadingManagerFilter>(this, (LoadingManagerFilter filter, out string error) =>
        {
            error = null;
            pages.Add(filter.Page);
            // Pages of 10 over 25 items: page 3 returns only five. The test expects the manager to
            // request exactly pages 1, 2 and 3, to stop after that short page and to report 25.
            return Enumerable.Range((filter.Page - 1) * filter.PageLength, filter.PageLength)
                .Where(i => i < 25).Select(i => i.ToString()).ToList();
        }) { PageLength = 10 });

        Assert.Equal(new[] { 1, 2, 3 }, pages);
        Assert.Equal(Enumerable.Range(0, 25).Select(i => i.ToString()), _loaded);
        Assert.Equal(25, _completedCount);
    }

    [Fact]
    public void StartLoading_WithResultsFunction_LoadsAllAtOnce()
    {
        // This function reports isFullyLoaded as true, so its two items are expected to come
        // through in a single page.
        Run(new LoadingManager<string, LoadingManagerFilter>(this, (LoadingManagerFilter filter, out bool isFullyLoaded, out string error) =>
        {
            error = null;
            isFullyLoaded = true;
            return new List<string> { "a", "b" };
        }));

        Assert.Equal(new[] { "a", "b" }, _loaded);
        Assert.Equal(2, _completedCount);
    }

    [Fact]
    public void StartLoading_WhenPageFunctionFails_CallsErrorAction()
    {
        Run(new LoadingManager<string, LoadingManagerFilter>(this, (LoadingManagerFilter filter, out string error) =>
        {
            // A failure reported through the out parameter must reach the error callback, leaving
            // no completion and nothing loaded.
            error = "database is down";
            return null;
        }));

        Assert.Equal("database is down", _error);
        Assert.Equal(-1, _completedCount);
        Assert.Empty(_loaded);
    }

    [Fact]
    public void StartLoading_WhenPageFunctionThrows_CallsErrorAction()
    {
        Run(new LoadingManager<string, LoadingManagerFilter>(this, (LoadingManagerFilter filter, out string error) =>
        {
            // A thrown exception is expected to reach the error callback as well, carrying its
            // message.
            throw new System.InvalidOperationException("connection lost");
        }));

        Assert.Equal("connection lost", _error);
    }
}
