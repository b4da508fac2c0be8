/*
 * Plain data holder that pairs one email address with a type label string.
 */
using UnityEngine;

public class EmailContact
{
    public string Address;
    public string Type;
}
