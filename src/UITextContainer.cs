/*
 * Keeps one lazily created instance that loads UI text rows from a SQLite database, chosen by
 * scenario and language, into a dictionary keyed by id, and pushes that text into registered UI
 * elements. The constructor subscribes to DBFactory.OnDatabaseChange and calls it once, so a
 * connection is picked before the first load. OnDatabaseChange reconnects only when the wanted
 * database differs and reloads on success. UpdateContainer reads the table in pages, rebuilds the
 * dictionary and then refreshes every registered element.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ArabicSupport;
using System;
using dk.Taltalio.Welteza.DB;

public class UITextContainer
{
    UITextContainer()
    {
        // Subscribing before the first call means later language or database changes reach this
        // instance without further calls.
        DBFactory.OnDatabaseChange += OnDatabaseChange;
        OnDatabaseChange();



        string dbPath = SessionData.scenarioID + "_" + Language.English;

        // Falls back to English only when OnDatabaseChange connected no database.
        if (dbConnector == null) {
            IDBConnector newDBConnector = DBFactory.GetConnector(false,true, DBType.SQLite, dbPath);
            if (newDBConnector.IsInitialised())
            {
                dbConnector = newDBConnector;
            }
            else
            {
                Debug.LogWarning("Database " + dbPath + " not found.");

                if (dbConnector == null && dbPath != SessionData.scenarioID + "_" + Language.English)
                {
                    dbPath = SessionData.scenarioID + "_" + Language.English;
                    newDBConnector = DBFactory.GetConnector(false,true, DBType.SQLite, dbPath);
                    if (newDBConnector.IsInitialised())
                    {
                        dbConnector = newDBConnector;
                    }

                }


            }


        }

        // Loads and refreshes even when OnDatabaseChange already did so, so the dictionary is
        // filled after the English fallback too.
        UpdateContainer();


    }

    IDBConnector dbConnector;

    /// <summary>
    /// Created on first access to Instance and then reused.
    /// </summary>
    static UITextContainer instance;
    public static UITextContainer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UITextContainer();
            }
            return instance;
        }
    }



    /// <summary>
    /// Elements refreshed by UpdateContainer; kept free of duplicates by RegisterUIElement.
    /// </summary>
    List<UITextElement> registeredUIElements = new List<UITextElement>();
    Dictionary<string, UITextTableData> uiText = new Dictionary<string, UITextTableData>();

    /// <summary>
    /// Runs at collection to close the connection and detach from the static event.
    /// </summary>
    ~UITextContainer()
	{
        dbConnector.Disconnect();
        DBFactory.OnDatabaseChange -= OnDatabaseChange;
    }



    /// <summary>
    /// Page size used by UpdateContainer's query loop.
    /// </summary>
    int maxRowsToRead = 150;

    public void OnDatabaseChange()
    {
        string dbPath = SessionData.scenarioID + "_" + Language.English;

        // A language of "notset" or missing user data leaves the English path in place.
        if (UserDataController.Instance != null)
        {
            if (UserDataController.Instance.Data!=null)
                if (UserDataController.Instance.Data.Language != "notset")
                {
                    dbPath = SessionData.scenarioID + "_" + UserDataController.Instance.Data.Language;
                }
        }

        // Skips work when the current connection already has the wanted name, so repeated change
        // events with the same language do not reload.
        if (dbConnector == null || dbConnector.DBName != dbPath)
        {
            IDBConnector newDBConnector = DBFactory.GetConnector(false,true, DBType.SQLite, dbPath);
            if (newDBConnector.IsInitialised())
            {
                dbConnector = newDBConnector;
                UpdateContainer();
            }
            else {
                Debug.LogWarning("Database " + dbPath + " not found.");

                // Tries English only when no earlier connection exists; an existing one is kept
                // when the new language is missing.
                if (dbConnector == null && dbPath != SessionData.scenarioID + "_" + Language.English)
                {
                    dbPath = SessionData.scenarioID + "_" + Language.English;
                    newDBConnector = DBFactory.GetConnector(false,true, DBType.SQLite, dbPath);
                    if (newDBConnector.IsInitialised())
                    {
                        dbConnector = newDBConnector;
                        UpdateContainer();
                    }

                }

            }


        }
    }



    public void UpdateContainer()
    {
        uiText.Clear();
        List<UITextTableData> tempListData = new List<UITextTableData>();


        // The first page has no offset; later pages use SQLite's "LIMIT offset, count" form.
        List<UITextTableData> tempData = UITextTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM UIText ORDER BY id ASC LIMIT "+maxRowsToRead), requireAllFields: true);

        int i = 1;

        while (tempData != null && tempData.Count > 0)
        {
            tempListData.AddRange(tempData);
            // With i = 1 this asks for LIMIT 150, 150, rows 151 to 300; the loop ends on a null or
            // empty page.
            tempData = UITextTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM UIText ORDER BY id ASC LIMIT " + (i * maxRowsToRead) +", "+maxRowsToRead), requireAllFields: true);
            i++;
        }


        foreach (UITextTableData data in tempListData)
        {
            // On duplicate ids the first row read, the lowest in id order, wins and later ones are
            // logged and skipped.
            if (uiText.ContainsKey(data.id))
            {
                Debug.LogWarning("UITextTableData already contains key: " + data.id);
                continue;

            }
            uiText.Add(data.id, data);
        }

        foreach (UITextElement element in registeredUIElements)
        {
            element.UpdateText(GetUIText(element.UiID));
        }
    }


    public void RegisterUIElement(UITextElement element)
    {
        // A repeated registration neither adds a second entry nor refreshes the text again.
        if (!registeredUIElements.Contains(element))
        {
            registeredUIElements.Add(element);
            element.UpdateText(GetUIText(element.UiID));
        }
            
    }

    public void UnregisterUIElement(UITextElement element)
    {
        if (registeredUIElements.Contains(element))
            registeredUIElements.Remove(element);
    }




    /// <summary>
    /// Returns the text for a key, or logs an error and returns an empty string when the key is
    /// absent.
    /// </summary>
    public string GetUIText(string uiID)
    {
        if (uiText.ContainsKey(uiID))
        {
            return uiText[uiID].text;
        }
        Debug.LogError("PLAY: UITEXTS DOESN'T CONTAIN KEY " + uiID);
        return string.Empty;
    }
}
