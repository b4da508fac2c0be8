/*
 * Makes the current thread's culture use a point as its decimal separator when the component
 * starts. It changes a copy, so the culture's other number settings stay as they were.
 */
using UnityEngine;
using System.Threading;
using System.Globalization;

public class CultureChecker : MonoBehaviour
{


    void Start()
    {
        if (!IsCorrectCulture())
            ResetCulture();
    }

    bool IsCorrectCulture()
    {
        return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".";
    }

    void ResetCulture()
    {
        // A clone is needed because the current culture's number format may be read-only.
        CultureInfo info = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        info.NumberFormat.NumberDecimalSeparator = ".";
        Thread.CurrentThread.CurrentCulture = info;
    }

}
