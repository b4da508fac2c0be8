/*
 * Regex helpers that check or clean the email addresses, user names and passwords the player types
 * in.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public static class InputStringValidator
{
    public static bool IsEmailValid(string emailAddress)
    {
        return new Regex(@"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|"
            + @"([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)"
            + @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$", RegexOptions.IgnoreCase).IsMatch(emailAddress);
    }

    public static string ReplaceIllegalCharactersInEmail(string emailAddress) {
        // only allow certain characters
        Regex legalEmail = new Regex(@"^[a-z0-9!#$%&'*+\-/=?^_`{|}~.@]*$");
        if(!legalEmail.IsMatch(emailAddress))
            emailAddress = Regex.Replace(emailAddress.ToLower(), @"[^a-z0-9!#$%&'*+\-/=?^_`{|}~.@]", string.Empty);

        return emailAddress;
    }

    public static string ReplaceIllegalCharactersInUserName(string userName) {
        // only allow certain characters
        Regex legalUserName = new Regex(@"^[a-z0-9-_\s]*$");
        // For example, "Bob!  X" lowercases to "bob!  x", stripping gives "bob  x", and the space
        // collapse below gives "bob x".
        if(!legalUserName.IsMatch(userName))
            userName = Regex.Replace(userName.ToLower(), @"[^a-z0-9-_\s]", string.Empty);

        // Multiple spaces should be one
        userName = Regex.Replace(userName, @"[\s]{2,}", " ");

        return userName;
    }

    public static string ReplaceIllegalCharactersInUserNameOrEmail(string userNameOrEmail)
    {
        // only emails are allowed now
        return ReplaceIllegalCharactersInEmail(userNameOrEmail);
    }

    public static string ReplaceIllegalCharactersInPassword(string password) {
        // Removes only the space character; tabs and other whitespace stay.
        return password.Replace(" ", string.Empty);
    }
}
