using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using UnityEngine;

/// <summary>
/// Scene singleton for the office building's facade, which shows as many floors as asked: its
/// height is the sum of the Height of those OfficeFloor rows.
/// </summary>
public class FacadeController : MonoBehaviour
{
    [SerializeField]
    private RectTransform facade;

    public static FacadeController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the building up to the highest floor the player has unlocked (the OfficeFloor IDs up
    /// to the player's level), over duration seconds.
    /// </summary>
    public void ShowUpToCurrentlyUnlockedFloor(float duration)
    {
        ShowFloors(duration, "SELECT * FROM OfficeFloor WHERE ID <= ?", UserDataController.Instance.Data.Level.ToString());
    }

    /// <summary>
    /// Shows the whole building, over duration seconds.
    /// </summary>
    public void ShowFullHeight(float duration)
    {
        ShowFloors(duration, "SELECT * FROM OfficeFloor");
    }

    /// <summary>
    /// A new call stops the running one and goes on from the height reached.
    /// </summary>
    private void ShowFloors(float duration, string query, params string[] values)
    {
        int height = 0;
        List<OfficeFloorTableData> floors = OfficeFloorTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery(query, values), true);
        foreach (OfficeFloorTableData floor in floors)
        {
            height += floor.height;
        }

        StopAllCoroutines();
        StartCoroutine(pTween.To(duration, facade.sizeDelta.y, height, h => facade.sizeDelta = new Vector2(facade.sizeDelta.x, h)));
    }
}
