/*
 * Keeps the password that stays on the device; setting it triggers UserDataController.Save, and
 * ToString masks any non-empty value as three stars.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalOnlyUserDataVersion1
{
    [SerializeField] private string gameSparksPassword;
    
    public string GameSparksPassword
    {
        get
        {
            return gameSparksPassword;
        }
        set
        {
            gameSparksPassword = value;
            UserDataController.Instance.Save();;
        }
    }
    
    public override string ToString()
    {
        return $"GameSparksPassword: " + (string.IsNullOrEmpty(gameSparksPassword) ? gameSparksPassword : "***");
    }
}
