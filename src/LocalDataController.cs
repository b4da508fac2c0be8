/*
 * Loads and saves the two user data objects as local files through PersistentData. Load reads the
 * current files or falls back to new objects, then applies one-time migrations from older files
 * and deletes each file after using it. Save defers the write to the end of the frame, so several
 * requests in one frame cause one write, while SaveImmediately writes both files at once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LocalDataController:MonoBehaviour
{
    private bool shouldSaveByEndOfFrame;
    
    public static LocalDataController Instance
    {
        get;
        private set;
    }
    
    private void Awake()
    {
        Instance = this;
    }
    
    public void Load(out UserDataVersion1 data, out LocalOnlyUserDataVersion1 localOnlyData, bool debug)
    {
        if (PersistentData.DoesFileExists("UserDataVersion1", debug))
        {
            data = PersistentData.LoadFile<UserDataVersion1>("UserDataVersion1", debug);
            // The session id is restored only from this file, so migrated or new data leaves
            // SessionData.sessionID as it was.
            SessionData.sessionID = data.SessionID;
        }
        else
        {
            data = new UserDataVersion1();
        }

        if (PersistentData.DoesFileExists("LocalOnlyUserDataVersion1", debug))
        {
            localOnlyData =
                PersistentData.LoadFile<LocalOnlyUserDataVersion1>("LocalOnlyUserDataVersion1", debug);
        }
        else
        {
            localOnlyData = new LocalOnlyUserDataVersion1();
        }
        
        //let them port progression from beta to newer versions of the game
        if (PersistentData.DoesFileExists("gameProgress", debug))
        {
            // Runs after the normal load, so a leftover old progress file replaces whatever
            // UserDataVersion1 held; deleting the file keeps this to a single run.
            data = new UserDataVersion1(PersistentData.LoadFile<GameProgressionData>("gameProgress", debug));
            PersistentData.DeleteFile("gameProgress");
        }
        
        if (PersistentData.DoesFileExists("d", debug))
        {
            // Applied after the migration so the hash lands on the final data object.
            data.DeviceHash = PersistentData.LoadFile<string>("d", debug);
            PersistentData.DeleteFile("d");
        }
        
        if (PersistentData.DoesFileExists("lastSavedBundleVersionFilePathAndName", debug))
            PersistentData.DeleteFile("lastSavedBundleVersionFilePathAndName");
    }

    public void Save()
    {
        Debug.Log("SAVE by end of frame!");
        
        // While a write is already queued, further calls only log. The flag is cleared after the
        // write, so the next call queues a new one.
        if (shouldSaveByEndOfFrame)
            return;

        shouldSaveByEndOfFrame = true;
        StartCoroutine(SaveByEndOfFrame());
    }
    
    private System.Collections.IEnumerator SaveByEndOfFrame()
    {
        yield return new WaitForEndOfFrame();

        SaveImmediately();
        shouldSaveByEndOfFrame = false;
    }

    public void SaveImmediately()
    {
       Debug.Log("SAVED!");      
       UserDataController.Instance.Data.LastTimeSaved = DateTime.Now;
       PersistentData.SaveFile(UserDataController.Instance.Data, "UserDataVersion1", UserDataController.Instance.DoDebug);
       PersistentData.SaveFile(UserDataController.Instance.LocalOnlyData, "LocalOnlyUserDataVersion1", UserDataController.Instance.DoDebug);
    }
}
