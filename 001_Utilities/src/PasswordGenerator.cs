/*
 * Builds random passwords from a character pool using a cryptographic random source.
 * GeneratePassword clamps the length limits, rebuilds the pool from the current flags and picks a
 * length in [Minimum, Maximum]. It then picks each character through GetRandomCharacter, redrawing
 * duplicates when RepeatCharacters is false. All randomness passes through
 * GetCryptographicRandomNumber.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class PasswordGenerator
{
    public int Minimum { get; set; }
    public int Maximum { get; set; }
    public bool RepeatCharacters { get; set; }
    public bool UseNumbers { get; set; }
    public bool UseSpecialSymbols { get; set; }
    public bool UseRussianAlphabetical { get; set; }
    public Encoding PasswordEncode { get; set; }

    private char[] EnglishAlphabet { get; set; }

    private char[] RussianAlphabet { get; set; }

    private char[] Numbers { get; set; }
    private char[] SpecialSymbols { get; set; }

    private char[] PasswordCharArray { get; set; }

    private readonly RNGCryptoServiceProvider _rngCryptoServiceProvider = new RNGCryptoServiceProvider();

    public PasswordGenerator()
    {
        Minimum = 8;
        Maximum = 8;
        RepeatCharacters = false;
        UseSpecialSymbols = false;
        UseNumbers = false;
        UseRussianAlphabetical = false;
        PasswordEncode = Encoding.UTF8;
    }

    public string GeneratePassword()
    {
        PasswordLengthValidator();
        CreatePasswordCharArray();

        // The upper bound is exclusive, hence Maximum + 1. If Minimum exceeds Maximum, say 10 and
        // 8, the range is empty and the length is 10.
        int passwordLength = GetCryptographicRandomNumber(Minimum, Maximum + 1);
        var passwordSb = new StringBuilder(Maximum);

        char nextCharacter = '\n';

        for (int i = 0; i < passwordLength; i++)
        {
            nextCharacter = GetRandomCharacter();

            // Redraws until the character is not yet in the password. With the default UTF-8
            // encoding the pool holds at least the 52 English letters, more than the 50-character
            // cap, so an unused character always remains.
            if (false == RepeatCharacters)
            {
                string temp = passwordSb.ToString();
                int duplicateIndex = temp.IndexOf(nextCharacter);
                while (-1 != duplicateIndex)
                {
                    nextCharacter = GetRandomCharacter();
                    duplicateIndex = temp.IndexOf(nextCharacter);
                }
            }

            passwordSb.Append(nextCharacter);
        }

        return passwordSb.ToString();
    }

    private char GetRandomCharacter()
    {
        int upperBound = PasswordCharArray.GetUpperBound(0);
        int randomCharacterPosition = GetCryptographicRandomNumber(PasswordCharArray.GetLowerBound(0), upperBound + 1);

        return PasswordCharArray[randomCharacterPosition];
    }

    /// <summary>
    /// Returns a value in [lowerLimit, upperLimit). A range of one value or none returns lowerLimit
    /// without drawing.
    /// </summary>
    protected int GetCryptographicRandomNumber(int lowerLimit, int upperLimit)
    {
        var bytes = new byte[4];

        if (lowerLimit >= upperLimit - 1)
        {
            return lowerLimit;
        }

        // maxRand is the largest multiple of the range size not above UInt32.MaxValue, and draws
        // at or above it are rejected so the modulo is unbiased. For a 62-character pool,
        // 4294967295 % 62 is 3 and maxRand is 4294967292, so only the top four values are redrawn.
        uint maxRand = UInt32.MaxValue - (UInt32.MaxValue % (uint)(upperLimit - lowerLimit));
        uint result;

        do
        {
            _rngCryptoServiceProvider.GetBytes(bytes);
            result = BitConverter.ToUInt32(bytes, 0);
        } while (result >= maxRand);

        return (int)(result % (upperLimit - lowerLimit)) + lowerLimit;
    }

    /// <summary>
    /// Clamps Minimum to 1..50 and Maximum to at most 50. A Maximum below Minimum is left for
    /// GetCryptographicRandomNumber to resolve as length Minimum.
    /// </summary>
    private void PasswordLengthValidator()
    {
        if (Minimum < 1)
        {
            Minimum = 1;
        }

        if (Maximum > 50)
        {
            Maximum = 50;
        }

        if (Minimum > 50)
        {
            Minimum = 50;
        }
    }

    /// <summary>
    /// Rebuilt on every GeneratePassword call, so flag changes take effect on the next password.
    /// Each set is round-tripped through PasswordEncode, then appended in the order English,
    /// digits, Russian, special symbols.
    /// </summary>
    private void CreatePasswordCharArray()
    {
        byte[] englishAlphabetBytes = PasswordEncode.GetBytes("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ");
        this.EnglishAlphabet = PasswordEncode.GetChars(englishAlphabetBytes);

        byte[] russianAlphabetBytes = PasswordEncode.GetBytes("абвгдежзиклмнопрстуфхцчшщъыьэюяАБВГДЕЖЗИКЛМНОПРСТУФХЦЧШЩЫЬЭЮЯ");
        this.RussianAlphabet = PasswordEncode.GetChars(russianAlphabetBytes);

        byte[] numbersBytes = PasswordEncode.GetBytes("0123456789");
        this.Numbers = PasswordEncode.GetChars(numbersBytes);

        byte[] specialSymbolsBytes = PasswordEncode.GetBytes(".,!?()$#%[]}{/");
        this.SpecialSymbols = PasswordEncode.GetChars(specialSymbolsBytes);

        PasswordCharArray = this.EnglishAlphabet;

        if (UseNumbers)
        {
            PasswordCharArray = PasswordCharArray.Concat(Numbers).ToArray();
        }

        if (UseRussianAlphabetical)
        {
            PasswordCharArray = PasswordCharArray.Concat(RussianAlphabet).ToArray();
        }

        if (UseSpecialSymbols)
        {
            PasswordCharArray = PasswordCharArray.Concat(SpecialSymbols).ToArray();
        }
    }
}
