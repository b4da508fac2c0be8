// Stands in for the Unity engine: UnityEngine.WWWForm.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Form fields for a POST, encoded as application/x-www-form-urlencoded the way Unity does
    /// (UTF-8, space as %20, reserved bytes as lowercase %xx).
    /// </summary>
    public class WWWForm
    {
        readonly List<string> fieldNames = new List<string>();
        readonly List<byte[]> formData = new List<byte[]>();

        public void AddField(string fieldName, string value)
        {
            fieldNames.Add(fieldName);
            formData.Add(Encoding.UTF8.GetBytes(value));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result["Content-Type"] = "application/x-www-form-urlencoded";
                return result;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                for (int i = 0; i < formData.Count; i++)
                {
                    if (i > 0) stream.WriteByte((byte)'&');
                    byte[] name = WWW.Encode(Encoding.UTF8.GetBytes(fieldNames[i]), "%20");
                    byte[] value = WWW.Encode(formData[i], "%20");
                    stream.Write(name, 0, name.Length);
                    stream.WriteByte((byte)'=');
                    stream.Write(value, 0, value.Length);
                }
                return stream.ToArray();
            }
        }
    }
}
