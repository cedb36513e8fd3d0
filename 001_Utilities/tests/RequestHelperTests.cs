/*
 * Sets HttpContext.Current to a request with the query string "id=5&day=Friday&size=big" and reads
 * each parameter through RequestHelper as a different type. The class shares the "HttpContext"
 * collection because the current context is static.
 */
using System;
using System.IO;
using System.Web;
using Xunit;

[Collection("HttpContext")]
public class RequestHelperTests
{
    [Fact]
    public void ConvertParam_ConvertsQueryStringParameters()
    {
        HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, "http://localhost/list", "id=5&day=Friday&size=big"), new HttpResponse(TextWriter.Null));
        try
        {
            bool exist;
            Assert.Equal(5, RequestHelper.ConvertParam<int>("id"));
            Assert.Equal(5, RequestHelper.ConvertParam<int?>("id"));
            Assert.Equal(DayOfWeek.Friday, RequestHelper.ConvertParam<DayOfWeek>("day"));
            // "big" cannot be converted to int, so the default 0 is expected, but exist is still
            // true because the parameter is present.
            Assert.Equal(0, RequestHelper.ConvertParam<int>("size", out exist));
            Assert.True(exist);
            Assert.Null(RequestHelper.ConvertParam<int?>("missing", out exist));
            Assert.False(exist);
        }
        finally
        {
            // Clearing the context in finally keeps the next test free of this request.
            HttpContext.Current = null;
        }
    }

    [Fact]
    public void ConvertParam_WithoutRequest_GivesDefault()
    {
        bool exist;
        // With no current request the helper is expected to return the default value and report
        // the parameter as absent.
        Assert.Null(RequestHelper.ConvertParam<string>("id", out exist));
        Assert.False(exist);
    }
}
