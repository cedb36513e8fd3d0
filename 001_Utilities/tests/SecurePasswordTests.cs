using Xunit;

// While a test sets HttpContext.Current, the settings come from the web configuration, so this
// test shares a collection with the request tests and never runs beside them.
[Collection("HttpContext")]
public class SecurePasswordTests
{
    [Fact]
    public void HashPassword_WithSalt_GivesSaltedHash()
    {
        string salt = SecurePassword.GeneratePasswordSalt();
        string hash = SecurePassword.HashPassword("secret", salt);

        Assert.Equal(40, hash.Trim().Length);
        Assert.NotEqual("secret", hash.Trim());
        Assert.Equal(hash, SecurePassword.HashPassword("secret", salt));
        Assert.NotEqual(hash, SecurePassword.HashPassword("secret", SecurePassword.GeneratePasswordSalt()));
    }
}
