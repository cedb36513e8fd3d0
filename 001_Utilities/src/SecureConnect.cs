using System.Configuration;
using System.Web.Configuration;

/// <summary>
/// Toggles RSA protection of the connectionStrings section in the web configuration at
/// applicationPath.
/// </summary>
public class SecureConnect
{
    /// <summary>
    /// Метод шифрования строки содержащей connection к БД
    /// </summary>
    /// <param name="applicationPath">Строка пути к приложению</param>
    public void EncryptConnectionString(string applicationPath)
    {
        System.Configuration.Configuration conf = WebConfigurationManager.OpenWebConfiguration(applicationPath);
        ConfigurationSection confSection = conf != null ? conf.GetSection("connectionStrings") : null;

        // The check skips already protected sections, so repeated calls do not rewrite the file.
        // Save needs write access to the configuration file.
        if (confSection != null && !confSection.SectionInformation.IsProtected)
        {
            confSection.SectionInformation.ProtectSection("RsaProtectedConfigurationProvider");
            conf.Save();
        }
    }

    /// <summary>
    /// Метод расшифровки строки содержащей connection к БД
    /// </summary>
    /// <param name="applicationPath">Строка пути к приложению</param>
    public void DecryptConnectionString(string applicationPath)
    {
        System.Configuration.Configuration conf = WebConfigurationManager.OpenWebConfiguration(applicationPath);
        ConfigurationSection confSection = conf != null ? conf.GetSection("connectionStrings") : null;

        // Only a protected section is unprotected and saved. Otherwise the file is left untouched.
        if (confSection != null && confSection.SectionInformation.IsProtected)
        {
            confSection.SectionInformation.UnprotectSection();
            conf.Save();
        }
    }
}
