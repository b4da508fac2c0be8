using System;
using UnityEngine;

/// <summary>
/// The form in which the conversion character asks for e-mail, birthday, country and contact
/// permission.
/// </summary>
public class AskForEmailAndBirthdayAndCountryAndContact : MonoBehaviour
{
    /// <summary>
    /// Prepares the form; ConversionActivator calls it when the player has not entered an e-mail
    /// yet.
    /// </summary>
    public void Setup()
    {
        throw new NotImplementedException();
    }
}
