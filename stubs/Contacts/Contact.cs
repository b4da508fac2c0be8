// Stand-in for the native contacts plugin's Contact class (one address-book entry).
using System.Collections.Generic;

/// <summary>
/// One address-book entry with its phone numbers and e-mail addresses.
/// </summary>
public class Contact
{
    public List<PhoneContact> Phones = new List<PhoneContact>();
    public List<EmailContact> Emails = new List<EmailContact>();
}
