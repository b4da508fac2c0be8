/*
 * Logs how string.Split on '|' and int.TryParse behave for empty, lone-separator and
 * trailing-separator inputs. Each of the five blocks splits one sample, logs the piece count, and
 * then logs for every piece whether it parsed, the piece and the parsed number.
 */
using UnityEngine;

public class TestStringSplit : MonoBehaviour {

    // Use this for initialization
    void Start () {
        string test = string.Empty;
        // An empty string splits into one empty piece, not zero, so the loop runs once and
        // TryParse fails.
        string[] splits = test.Split('|');
        int parsed = -1;
        Debug.Log("String: " + test + " Array length: " + splits.Length);
        foreach (string s in splits)
        {
            // TryParse always assigns its out argument, 0 on failure, so this -1 never reaches the
            // log.
            parsed = -1;
            Debug.Log(int.TryParse(s, out parsed) + " " + s + " " + parsed);
        }
        Debug.Log("--------------------------------");

        test = "|";
        splits = test.Split('|');
        Debug.Log("String: " + test + " Array length: " + splits.Length);
        foreach (string s in splits)
        {
            parsed = -1;
            Debug.Log(int.TryParse(s, out parsed) + " " + s + " " + parsed);
        }
        Debug.Log("--------------------------------");

        // "0|" gives "0" and an empty trailing piece, so the length is 2 and the second parse
        // fails.
        test = "0|";
        splits = test.Split('|');
        Debug.Log("String: " + test + " Array length: " + splits.Length);
        foreach (string s in splits)
        {
            parsed = -1;
            Debug.Log(int.TryParse(s, out parsed) + " " + s + " " + parsed);
        }
        Debug.Log("--------------------------------");

        test = "0|1";
        splits = test.Split('|');
        Debug.Log("String: " + test + " Array length: " + splits.Length);
        foreach (string s in splits)
        {
            parsed = -1;
            Debug.Log(int.TryParse(s, out parsed) + " " + s + " " + parsed);
        }
        Debug.Log("--------------------------------");

        test = "0|1|";
        splits = test.Split('|');
        Debug.Log("String: " + test + " Array length: " + splits.Length);
        foreach (string s in splits)
        {
            parsed = -1;
            Debug.Log(int.TryParse(s, out parsed) + " " + s + " " + parsed);
        }
        Debug.Log("--------------------------------");
    }
}
