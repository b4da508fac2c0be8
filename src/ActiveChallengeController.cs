/*
 * Keeps per-session challenge records in memory, keyed by the full path of each record's file in
 * the app's persistent data folder, and writes them to disk with BinaryFormatter. Create resets
 * one session's record and then saves every record; Load replaces the cache with whatever matching
 * files exist; Delete removes a record from both the cache and the disk. Callers reach it through
 * one lazily created instance, so they all share the same dictionary.
 */
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class ActiveChallengeController
{

    private static ActiveChallengeController instance = null;
    private FileStream fileStream;
    private bool debug;

    /// <summary>
    /// Keys are file paths, not session IDs. Create and Delete rebuild the same path from the
    /// session ID, while lookup by session scans the values.
    /// </summary>
    private Dictionary<string, ActiveChallengeData> activeChallengeData = new Dictionary<string, ActiveChallengeData>();
    BinaryFormatter binaryFormatter = new BinaryFormatter();
    private ActiveChallengeController()
    {
        // This is set in the constructor, so it is in place before this instance's first Serialize
        // or Deserialize call.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    public static ActiveChallengeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ActiveChallengeController();
            }

            return instance;
        }
    }

    public void Create(string sessionID)
    {
        string filePath = Application.persistentDataPath + "/challengeData" + sessionID + ".dat";
        // An existing record keeps its StartDate and CurrentDate. Only a new record gets the fixed
        // 1930 start. Both branches then reset the remaining fields.
        if (activeChallengeData.ContainsKey(filePath))
        {
        }
        else
        {
            activeChallengeData.Add(Application.persistentDataPath + "/challengeData" + sessionID + ".dat", new ActiveChallengeData());
            activeChallengeData[filePath].StartDate = new System.DateTime(1930, 01, 01, 1, 1, 1);
            activeChallengeData[filePath].CurrentDate = activeChallengeData[filePath].StartDate;
        }
        activeChallengeData[filePath].AvatarID = 1;
        activeChallengeData[filePath].FullName = string.Empty;
        activeChallengeData[filePath].GoalFee = 0;
        activeChallengeData[filePath].GoalLimit = 0;
        activeChallengeData[filePath].Investment = 0;
        activeChallengeData[filePath].LengthInDays = 1;
        activeChallengeData[filePath].OtherDone = false;
        activeChallengeData[filePath].OtherMadeMoney = 0;
        activeChallengeData[filePath].SessionID = sessionID;
        activeChallengeData[filePath].StockIDs = null;
        // Save rewrites every cached record, not just this session's.
        Save();
    }

    public void Load()
    {
        activeChallengeData.Clear();
        string aPattern = "challengeData";
        DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
        // The pattern becomes "*challengeData*.dat", so any name containing the text matches, for
        // example "challengeData42.dat".
        FileInfo[] fileInfo = info.GetFiles("*" + aPattern + "*.dat");
        foreach (var item in fileInfo)
        {
            System.Console.WriteLine(item.FullName);
            fileStream = item.Open(FileMode.Open);
            activeChallengeData.Add(item.FullName, (ActiveChallengeData)binaryFormatter.Deserialize(fileStream));
            fileStream.Close();
        }
    }

    public void Save()
    {
        foreach (var item in activeChallengeData)
        {
            // File.Create overwrites an existing file, so each save replaces the whole record.
            fileStream = File.Create(item.Key);
            binaryFormatter.Serialize(fileStream, item.Value);
            fileStream.Close();
        }        
    }

    public void Delete(string sessionID)
    {
        string filePath = Application.persistentDataPath + "/challengeData" + sessionID + ".dat";
        if (activeChallengeData.ContainsKey(filePath))
        {
            activeChallengeData.Remove(filePath);
        }

        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    public ActiveChallengeData ActiveChallengeData(string sessionID)
    {   
        // Returns the first record whose SessionID matches, or null if none does.
        foreach(var item in activeChallengeData)
        {
            if (item.Value.SessionID == sessionID)
            {
                return item.Value;
            }
        }

        return null;
    }

    public List<ActiveChallengeData> AllActiveChallenges()
    {
        // The list is a new copy, but its records are the same objects the cache holds.
        return new List<ActiveChallengeData>(activeChallengeData.Values); 
    }
}
