/*
 * Downloads the file at sourcePath and writes its bytes to pathDB. CopyDataBase stores both paths
 * and starts the CopyVersion coroutine, which waits for the WWW request, restarts itself on error,
 * and shows the outcome in an optional DebugText label found at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CopyDB : MonoBehaviour {

    string sourcePath;
    string pathDB;

    Text text;

	// Use this for initialization
	void Start () {
        GameObject tg = GameObject.Find("DebugText");
        if (tg != null) text = tg.GetComponent<Text>();
	}

    public void CopyDataBase(string _sourcePath, string _pathDB)
    {
        sourcePath = _sourcePath;
        pathDB = _pathDB;
        StartCoroutine("CopyVersion");

        Debug.Log("Test");
    }

    IEnumerator CopyVersion()
    {
        using (WWW www = new WWW( sourcePath ))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                // On an error it waits one frame and starts a fresh coroutine with the same paths,
                // and this one ends without writing anything.
                yield return null;
                StartCoroutine(CopyVersion());
                yield break;
            }

            if (text != null)
            {
                if (www.progress == 1)
                {
                    text.text = "Succecss";
                }
                else
                {
                    text.text = "Lose db";
                }
            }

            System.IO.File.WriteAllBytes(pathDB, www.bytes);
        }
    }
}
