using System.Text.RegularExpressions;

/// <summary>
/// Checks that a text looks like an e-mail address: a name, one @, and a domain with a dot.
/// </summary>
public class RegexUtilities
{
    public bool IsValidEmail(string email)
    {
        if (string.IsNullOrEmpty(email))
            return false;

        return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
