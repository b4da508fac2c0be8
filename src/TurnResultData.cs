/*
 * Keeps one result as the text of a float and parses it back on each read of Result, logging both
 * forms every time.
 */
using System;
using UnityEngine;

[Serializable]
public class TurnResultData
{
    [SerializeField] private string result;
    public TurnResultData(float result)
    {
        this.result = result.ToString();
    }

    public float Result {
        get
        {
            Debug.Log("Result string: " + result + " -> parsed: " + float.Parse(result));
            return float.Parse(result);
        }
    }
    
    public override string ToString()
    {
        return Utilities.Stringify("result", result);
    }
}
