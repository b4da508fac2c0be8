/*
 * Starts four concurrent WWW requests in Start: three to one HTTPS host, on its default port, on
 * port 443 and on port 8080, and one to a loopback address. Each request logs the body on success
 * or the error on failure.
 */
using System.Collections;
using UnityEngine;

public class TestSSL  : MonoBehaviour 
{	
	void Start()
	{
		StartCoroutine(Connect("https://login.mailcloud.dk"));
		StartCoroutine(Connect("https://login.mailcloud.dk:443"));
		StartCoroutine(Connect("https://login.mailcloud.dk:8080"));
		StartCoroutine(Connect("https://127.0.0.1:8080"));
	}

	IEnumerator Connect(string url)
	{
		var www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			Debug.Log("YES " + url + " " + www.text);
		}
		else
		{
			Debug.Log("NO " + url);
			Debug.LogError("WWW Request Error: " + www.error);
		}
	}
}
