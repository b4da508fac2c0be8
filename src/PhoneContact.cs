/*
 * Plain data holder that pairs one phone number with a type label string.
 */
using UnityEngine;

public class PhoneContact
{
    public string Number;
    public string Type;
}
