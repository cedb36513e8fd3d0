using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web.Configuration;
using System.Web.Security;

/// <summary>
/// Класс, отвечающий за соленое хранение пароля
/// </summary>
public class SecurePassword
{
    private const string ConfigKey = "HashPasswords";
    private const string HashAlgorithm = "SHA1";
    private const int SaltLength = 16;

    /// <summary>
    /// Преобразует пароль пользователя в хеш пароля для последующего хранения в БД
    /// </summary>
    /// <param name="password">Пароль, введенный пользователем</param>
    /// <param name="passwordSalt">Соль для пароля</param>
    /// <returns>Хешированная строка пароля для хранения в БД</returns>
    public static string HashPassword(string password, string passwordSalt)
    {
        bool hashPasswords;
        // The web branch is checked first, so the second branch runs only when this AppSettings is
        // null. Hashing happens only when HashPasswords parses as true. Otherwise the password is
        // padded to 40 characters, the width of SHA1 hex output. A null password throws here.
        if( WebConfigurationManager.AppSettings != null )//веб-приложение
        {
            return
                (bool.TryParse(WebConfigurationManager.AppSettings.Get(ConfigKey), out hashPasswords) && hashPasswords)
                    ? FormsAuthentication.HashPasswordForStoringInConfigFile(passwordSalt + password, HashAlgorithm)
                    : password.PadRight(40);
        }
        // This branch appends the UTF-8 bytes of the salt string and returns Base64 of hash plus
        // salt, not hex. The two branches therefore give different strings for the same input.
        // With a 24-character salt: 20 + 24 = 44 bytes, encoded as 60 characters.
        if( ConfigurationManager.AppSettings != null )//форма или консольное приложение
        {
            return (bool.TryParse(ConfigurationManager.AppSettings[ConfigKey], out hashPasswords) && hashPasswords)
                       ? ComputeHash(password, HashAlgorithm, new UTF8Encoding().GetBytes(passwordSalt))
                       : password.PadRight(40);
        }
        //другие типы приложений не поддерживаются

        return password.PadRight(40);
    }

    /// <summary>
    /// Генерирует соль для пароля
    /// </summary>
    /// <returns>Сгенерированная соль для пароля пользователя в формате Base64</returns>
    public static string GeneratePasswordSalt()
    {
        // 16 random bytes encode to a 24-character Base64 string.
        var rng = new RNGCryptoServiceProvider();
        var saltBytes = new byte[SaltLength];
        // Fill the salt with cryptographically strong byte values.
        rng.GetBytes(saltBytes);

        //Encode salt as base64
        return Convert.ToBase64String(saltBytes);
    }

    /// <summary>
    /// Компьютинг хеша
    /// </summary>
    /// <param name="plainText">Plain text to hash</param>
    /// <param name="hashAlgorithm">Тип алгоритма хеширования</param>
    private static string ComputeHash(string plainText, string hashAlgorithm, byte[] saltBytes)
    {
        // If salt is not specified, generate it on the fly.
        if (saltBytes == null)
        {
            // Define min and max salt sizes.
            int minSaltSize = 4;
            int maxSaltSize = 8;

            // Generate a random number for the size of the salt.
            var random = new Random();
            // Random.Next excludes the upper bound, so a generated salt is 4 to 7 bytes.
            int saltSize = random.Next(minSaltSize, maxSaltSize);

            // Allocate a byte array, which will hold the salt.
            saltBytes = new byte[saltSize];

            // Initialize a random number generator.
            var rng = new RNGCryptoServiceProvider();

            // Fill the salt with cryptographically strong byte values.
            rng.GetNonZeroBytes(saltBytes);
        }

        // Convert plain text into a byte array.
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        // Allocate array, which will hold plain text and salt.
        var plainTextWithSaltBytes =
            new byte[plainTextBytes.Length + saltBytes.Length];

        // Copy plain text bytes into resulting array.
        int i;
        for (i = 0; i < plainTextBytes.Length; i++)
        {
            plainTextWithSaltBytes[i] = plainTextBytes[i];
        }

        // Append salt bytes to the resulting array.
        for (i = 0; i < saltBytes.Length; i++)
        {
            plainTextWithSaltBytes[plainTextBytes.Length + i] = saltBytes[i];
        }

        // Because we support multiple hashing algorithms, we must define
        // hash object as a common (abstract) base class. We will specify the
        // actual hashing algorithm class later during object creation.

        if (hashAlgorithm == null)
            hashAlgorithm = "";

        System.Security.Cryptography.HashAlgorithm hash;
        // The name match is case-insensitive. Null, an empty string or any unknown name falls back
        // to MD5.
        switch (hashAlgorithm.ToUpper())
        {
            // Initialize appropriate hashing algorithm class.
            case HashAlgorithm:
                hash = new SHA1Managed();
                break;

            case "SHA256":
                hash = new SHA256Managed();
                break;

            case "SHA384":
                hash = new SHA384Managed();
                break;

            case "SHA512":
                hash = new SHA512Managed();
                break;

            default:
                hash = new MD5CryptoServiceProvider();
                break;
        }

        // Compute hash value of out plain text with appended salt.
        byte[] hashBytes = hash.ComputeHash(plainTextWithSaltBytes);

        // Create array which will hold hash and original salt bytes.
        var hashWithSaltBytes = new byte[hashBytes.Length + saltBytes.Length];

        // Copy hash bytes into resulting array.
        for (i = 0; i < hashBytes.Length; i++)
            hashWithSaltBytes[i] = hashBytes[i];

        // Append salt bytes to the result.
        for (i = 0; i < saltBytes.Length; i++)
            hashWithSaltBytes[hashBytes.Length + i] = saltBytes[i];

        // Convert result into a base64-encoded string.
        string hashValue = Convert.ToBase64String(hashWithSaltBytes);

        // Return the result.
        return hashValue;
    }

    /// <summary>
    /// The salt is everything after the first hash-size bytes of the decoded value. The hash sizes
    /// here must match the algorithms chosen in ComputeHash. An invalid Base64 value throws
    /// FormatException.
    /// </summary>
    private static bool VerifyHash(string plainText, string hashAlgorithm, string hashValue)
    {
        // Convert base64-encoded hash value into a byte array.
        byte[] hashWithSaltBytes = Convert.FromBase64String(hashValue);

        // We must know size of hash (without salt).
        if (hashAlgorithm == null)
            hashAlgorithm = "";

        int hashSizeInBits;

        // Unknown names fall back to 128 bits, matching the MD5 default in ComputeHash.
        switch (hashAlgorithm.ToUpper())
        {
            // Initialize appropriate hashing algorithm class.
            case HashAlgorithm:
                hashSizeInBits = 160;
                break;

            case "SHA256":
                hashSizeInBits = 256;
                break;

            case "SHA384":
                hashSizeInBits = 384;
                break;

            case "SHA512":
                hashSizeInBits = 512;
                break;

            default:
                hashSizeInBits = 128;
                break;
        }

        // Size of hash is based on the specified algorithm.
        int hashSizeInBytes = hashSizeInBits/8;

        // Make sure that the specified hash value is long enough.
        if (hashWithSaltBytes.Length < hashSizeInBytes)
            return false;

        // Allocate array to hold original salt bytes retrieved from hash.
        var saltBytes = new byte[hashWithSaltBytes.Length - hashSizeInBytes];

        // Copy salt from the end of the hash to the new array.
        for (int i = 0; i < saltBytes.Length; i++)
            saltBytes[i] = hashWithSaltBytes[hashSizeInBytes + i];

        // Compute a new hash string.
        string expectedHashString = ComputeHash(plainText, hashAlgorithm, saltBytes);

        // If the computed hash matches the specified hash,
        // the plain text value must be correct.
        return (hashValue == expectedHashString);
    }
}
