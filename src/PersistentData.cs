/*
 * Stores objects as binary files named <name>.dat under Application.persistentDataPath using one
 * shared BinaryFormatter, and also checks whether files exist and deletes them. Callers in this
 * document check DoesFileExists before loading.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class PersistentData
{
    private static readonly BinaryFormatter binaryFormatter = new BinaryFormatter();
    private static FileStream fileStream;

    public static Type LoadFile<Type>(string fileName, bool debug = false)
    {
        var fileNameWithPathAndEnding = AddPathAndEndingToFileName(fileName);
        
        // FileMode.Open throws when the file is missing, and the cast throws if the stored object
        // is of another type.
        fileStream = File.Open(fileNameWithPathAndEnding, FileMode.Open);
        Type loadedObject;
        try
        {
            loadedObject = (Type) binaryFormatter.Deserialize(fileStream);
        }
        finally
        {
            // Closed also when the file does not deserialize.
            fileStream.Close();
        }

        if (debug)
            Debug.Log("LOADED (" + fileName + "): " + loadedObject);
        
        return loadedObject;
    }

    public static void SaveFile<Type>(Type data, string fileName, bool debug = false)
    {
        var fileNameWithPathAndEnding = AddPathAndEndingToFileName(fileName);
        
        // File.Create overwrites an existing file of the same name, so each save replaces the
        // previous contents completely.
        fileStream = File.Create(fileNameWithPathAndEnding);
        binaryFormatter.Serialize(fileStream, data);
        fileStream.Close();
        
        if (debug)
            Debug.Log("SAVED (" + fileName + "): " + data);
    }
    
    public static void DeleteFile(string fileName, bool debug = false)
    {
        var fileNameWithPathAndEnding = AddPathAndEndingToFileName(fileName);
        // File.Delete raises no error when the file does not exist, so this can be called for an
        // absent file.
        File.Delete(fileNameWithPathAndEnding);

        if (debug)
            Debug.Log("DELETED (" + fileName + ")!");
    }

    public static bool DoesFileExists(string fileName, bool debug = false)
    {
        if (debug)
            Debug.Log("EXISTS (" + fileName + "): " + File.Exists(AddPathAndEndingToFileName(fileName)));        
        
        return File.Exists(AddPathAndEndingToFileName(fileName));
    }

    private static string AddPathAndEndingToFileName(string fileName)
    {
        // For example, "d" becomes Application.persistentDataPath + "/d.dat".
        return Application.persistentDataPath + "/" + fileName + ".dat";
    }
}
