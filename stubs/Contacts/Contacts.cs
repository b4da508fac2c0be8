// Stand-in for the native contacts plugin's Contacts class (reads the phone's address book).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The address book is the file contacts.json in the persistent data folder: a JSON array of
/// contacts such as [{"Emails":[{"Address":"a@example.com","Type":"home"}],"Phones":[]}].
/// No file means an empty address book.
/// </summary>
public class Contacts
{
    private const string contactsFileName = "contacts.json";

    /// <summary>
    /// The contacts read by the last successful LoadContactList.
    /// </summary>
    public static List<Contact> ContactsList = new List<Contact>();

    /// <summary>
    /// Reads the address book; like the native plugin, it answers on a later frame: onDone after
    /// ContactsList is filled, or onLoadFailed with the reason when the file can't be read.
    /// </summary>
    public static void LoadContactList(Action onDone, Action<string> onLoadFailed)
    {
        EngineHost.NextFrame(delegate {
            string path = Path.Combine(Application.persistentDataPath, contactsFileName);
            List<Contact> contacts;
            try
            {
                contacts = File.Exists(path) ? JsonConvert.DeserializeObject<List<Contact>>(File.ReadAllText(path)) : null;
            }
            catch (Exception e)
            {
                onLoadFailed(e.Message);
                return;
            }
            ContactsList = contacts ?? new List<Contact>();
            onDone();
        });
    }
}
