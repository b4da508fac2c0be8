/*
 * Compares two ways of storing a small record with BinaryFormatter under the persistent data
 * folder. SerializableData1 uses default field-by-field serialization. SerializableData2
 * implements ISerializable: it writes named entries in GetObjectData and reads them back by name
 * in its special constructor. Serialize1 and Serialize2 each hold one record, a fixed file path
 * and a formatter; Save overwrites the file, and Load replaces the held record with the file's
 * contents. TestSerialization picks one pair with test1 and, when saveFile is set, saves a random
 * value before loading and logging it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SerializableData1
{
    float value1;
    DateTime time;

    public SerializableData1(float value1, DateTime time)
    {
        this.value1 = value1;
        this.time = time;
    }

    public float Value1
    {
        get { return value1; }
        set { value1 = value; }
    }
    public DateTime Time
    {
        get { return time; }
        set { time = value; }
    }


}

[Serializable]
public class SerializableData2 : ISerializable
{
    float value1;
    DateTime time;

    public SerializableData2(float value1, DateTime time)
    {
        this.value1 = value1;
        this.time = time;
    }

    /// <summary>
    /// BinaryFormatter calls this during Deserialize. Walking the entries instead of asking for
    /// each name means a missing entry leaves its field at its default (0 or DateTime.MinValue)
    /// instead of failing. Unknown names are ignored, and value2 is only logged.
    /// </summary>
    public SerializableData2(SerializationInfo info, StreamingContext context)
    {
        foreach (SerializationEntry serializationEntry in info)
        {
            switch (serializationEntry.Name)
            {
                case "value1":
                    value1 = (float)serializationEntry.Value;
                    break;
                case "time":
                    time = (DateTime)serializationEntry.Value;
                    break;
                case "value2":
                    Debug.Log("Found value2");
                    break;
            }
        }
    }

    /// <summary>
    /// Writes exactly the names the constructor above switches on; if they differ by a letter, that
    /// field reads back as its default.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("value1", value1, typeof(float));
        info.AddValue("time", time, typeof(DateTime));
    }

    public float Value1
    {
        get { return value1; }
        set { value1 = value; }
    }

    public DateTime Time
    {
        get { return time; }
        set { time = value; }
    }

}

/// <summary>
/// The parameterless constructor leaves serializableData1 null until Load runs or the property is
/// set.
/// </summary>
public class Serialize1
{
    SerializableData1 serializableData1;

    FileStream fileStream;
    string filePath;

    BinaryFormatter binaryFormatter = new BinaryFormatter();

    public Serialize1()
    {
        filePath = Application.persistentDataPath + "/test1.dat";

        // Each constructor sets this process-wide variable, so it is in place before Save or Load
        // whichever constructor was used.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    public Serialize1(SerializableData1 serializableData1)
    {
        this.serializableData1 = serializableData1;

        filePath = Application.persistentDataPath + "/test1.dat";

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    /// <summary>
    /// Returns null when the file is missing, and Start then logs no value.
    /// </summary>
    public SerializableData1 Load()
    {
        if (!File.Exists(filePath))
        {
            Debug.Log("Files doesn't exist");
            return null;
        }

        fileStream = File.Open(filePath, FileMode.Open);
        serializableData1 = (SerializableData1)binaryFormatter.Deserialize(fileStream);
        fileStream.Close();
        return serializableData1;
    }

    public void Save()
    {
        // File.Create truncates an existing file, so each Save replaces the previous contents.
        fileStream = File.Create(filePath);

        binaryFormatter.Serialize(fileStream, serializableData1);

        fileStream.Close();
    }

    public SerializableData1 SerializableData1
    {
        get { return serializableData1; }
        set { serializableData1 = value; }
    }
}
/// <summary>
/// Mirrors Serialize1 for SerializableData2 and test2.dat, so the two tests never read each other's
/// file.
/// </summary>
public class Serialize2
{
    SerializableData2 serializableData2;

    FileStream fileStream;
    string filePath;

    BinaryFormatter binaryFormatter = new BinaryFormatter();

    public Serialize2()
    {
        filePath = Application.persistentDataPath + "/test2.dat";

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
    public Serialize2(SerializableData2 serializableData2)
    {
        this.serializableData2 = serializableData2;

        filePath = Application.persistentDataPath + "/test2.dat";

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }
    public SerializableData2 Load()
    {
        if (!File.Exists(filePath))
        {
            Debug.Log("Files doesn't exist");
            return null;
        }

        fileStream = File.Open(filePath, FileMode.Open);
        serializableData2 = (SerializableData2)binaryFormatter.Deserialize(fileStream);
        fileStream.Close();
        return serializableData2;
    }
    public void Save()
    {
        fileStream = File.Create(filePath);

        binaryFormatter.Serialize(fileStream, serializableData2);

        fileStream.Close();
    }

    public SerializableData2 SerializableData2
    {
        get { return serializableData2; }
        set { serializableData2 = value; }
    }
}

/// <summary>
/// Both flags are set in the Inspector; with saveFile off, Load reads whatever an earlier run
/// saved.
/// </summary>
public class TestSerialization : MonoBehaviour
{
    [SerializeField]
    bool saveFile;

    [SerializeField]
    bool test1;

    Serialize1 serialize1;
    Serialize2 serialize2;

    // Use this for initialization
    void Start () {
        if (test1)
        {
            if (saveFile)
            {
                float val = UnityEngine.Random.Range(0f, 10f);
                serialize1 = new Serialize1(new SerializableData1(val, DateTime.Today));
                serialize1.Save();
            }
            else
            {
                serialize1 = new Serialize1();
            }

            // Load both returns and stores the record, so the property read below shows the value
            // read from disk, not just the one built in memory.
            if (serialize1.Load() != null)
            {
                Debug.Log(serialize1.SerializableData1.Value1);
            }
        }
        else
        {
            if (saveFile)
            {
                float val = UnityEngine.Random.Range(0f, 10f);
                serialize2 = new Serialize2(new SerializableData2(val, DateTime.Today));
                serialize2.Save();
            }
            else
            {
                serialize2 = new Serialize2();
            }

            if (serialize2.Load() != null)
            {
                Debug.Log(serialize2.SerializableData2.Value1);
            }
        }
    }
}
