/*
 * Switches the culture through CultureManager and checks that the resource strings and the enum
 * descriptions follow it. The enum extensions are also checked on bad arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CoreEngine;
using ImageStation;
using ImageStation.Enums;
using ImageStation.Properties;
using Xunit;

public class LocalizationTests : IDisposable
{
    /// <summary>
    /// Captured per test instance and restored in Dispose, because ChangeCulture changes the
    /// culture of the test thread itself.
    /// </summary>
    private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
    private readonly CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;

    public void Dispose()
    {
        Thread.CurrentThread.CurrentCulture = _culture;
        Thread.CurrentThread.CurrentUICulture = _uiCulture;
    }

    [Fact]
    public void ChangeCulture_SwitchesTheThreadAndRaisesCultureChanged()
    {
        CultureInfo raised = null;
        EventHandler<CultureChangeEventArgs> handler = (s, e) => raised = e.Culture;
        CultureManager.Instance.CultureChanged += handler;
        CultureManager.Instance.ChangeCulture("pl");
        // The handler is removed because CultureManager is a single shared instance that would
        // otherwise keep the handler for later tests.
        CultureManager.Instance.CultureChanged -= handler;

        Assert.Equal("pl", raised.Name);
        Assert.Equal("pl", Thread.CurrentThread.CurrentCulture.Name);
        Assert.Equal("Błąd", Resources.Error);
    }

    [Fact]
    public void EnumDescriptions_FollowTheCurrentLanguage()
    {
        CultureManager.Instance.ChangeCulture("en");
        Assert.Equal("Colour", ScanColorSettings.Color.GetDescription());

        CultureManager.Instance.ChangeCulture("pl");
        Assert.Equal("Kolor", ScanColorSettings.Color.GetDescription());
        // A value the enum does not define is expected to be described by its number.
        Assert.Equal("5", ((ScanColorSettings)5).GetDescription());
        // ToList is expected to pair each enum value with its description in the current language.
        Assert.Equal(new[] { new KeyValuePair<Enum, string>(DirectionDpiSettings.Auto, "Automatycznie") }, typeof(DirectionDpiSettings).ToList());
    }

    [Fact]
    public void EnumExtensions_RejectMissingOrNonEnumArguments()
    {
        Assert.Throws<ArgumentNullException>(() => ((Enum)null).GetDescription());
        Assert.Throws<ArgumentNullException>(() => ((Type)null).ToList());
        Assert.Throws<ArgumentException>(() => typeof(int).ToList());
    }
}
