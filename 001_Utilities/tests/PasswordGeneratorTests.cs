/*
 * Checks PasswordGenerator's default output, the character sets that its options add, its length
 * range and how it adjusts limits that are out of range. The outputs are random, so tests for
 * optional characters pool many passwords before asserting.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class PasswordGeneratorTests
{
    private const string Letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

    [Fact]
    public void GeneratePassword_Defaults_GivesEightDistinctLetters()
    {
        string password = new PasswordGenerator().GeneratePassword();

        Assert.Equal(8, password.Length);
        Assert.All(password, c => Assert.Contains(c, Letters));
        // Eight distinct characters in eight places shows that the default never repeats a
        // character.
        Assert.Equal(8, password.Distinct().Count());
    }

    [Fact]
    public void GeneratePassword_Options_AddTheirCharacters()
    {
        var generator = new PasswordGenerator
        {
            Minimum = 50, Maximum = 50, RepeatCharacters = true,
            UseNumbers = true, UseSpecialSymbols = true, UseRussianAlphabetical = true
        };
        // Twenty passwords of 50 characters give 1000 characters, which is enough for each enabled
        // set to be expected at least once.
        string all = string.Concat(Enumerable.Range(0, 20).Select(i => generator.GeneratePassword()));

        Assert.Contains(all, char.IsDigit);
        Assert.Contains(all, c => ".,!?()$#%[]}{/".IndexOf(c) >= 0);
        Assert.Contains(all, c => c >= 'а' && c <= 'я');
        Assert.Contains(all, c => Letters.IndexOf(c) >= 0);
    }

    [Fact]
    public void GeneratePassword_ReachesTheLastCharacterAndTheMaximumLength()
    {
        var generator = new PasswordGenerator { Minimum = 6, Maximum = 10, RepeatCharacters = true };
        var passwords = Enumerable.Range(0, 300).Select(i => generator.GeneratePassword()).ToList();

        // 'Z' is the last of the Latin letters and 10 is the upper limit, so over 300 draws both
        // ends of each range are expected to be reachable.
        Assert.Contains(passwords, p => p.Contains('Z'));
        Assert.Contains(passwords, p => p.Length == 10);
        Assert.All(passwords, p => Assert.InRange(p.Length, 6, 10));
    }

    [Fact]
    public async Task GeneratePassword_LengthLimits_AreValidatedFirst()
    {
        var tooShort = new PasswordGenerator { Minimum = -5, Maximum = 1 };
        // A Minimum of -5 is expected to be raised to 1 and stored back in the property.
        Assert.Equal(1, tooShort.GeneratePassword().Length);
        Assert.Equal(1, tooShort.Minimum);

        var tooLong = new PasswordGenerator { Minimum = 45, Maximum = 80, RepeatCharacters = true };
        // A Maximum of 80 is expected to be capped at 50, so the lengths stay between 45 and 50.
        Assert.All(Enumerable.Range(0, 30), i => Assert.InRange(tooLong.GeneratePassword().Length, 45, 50));
        Assert.Equal(50, tooLong.Maximum);

        // Without repeats only 52 letters are available. The task and the ten-second delay make
        // the test fail rather than hang if generation never ends, and the capped length of 50
        // must still give 50 distinct characters.
        var moreThanTheLetters = Task.Run(() => new PasswordGenerator { Minimum = 60 }.GeneratePassword());
        Assert.Same(moreThanTheLetters, await Task.WhenAny(moreThanTheLetters, Task.Delay(10000)));
        Assert.Equal(50, (await moreThanTheLetters).Distinct().Count());
    }
}
