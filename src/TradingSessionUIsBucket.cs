/*
 * Keeps a pool of TradingSessionUI instances and gives the next one to each new mission. It
 * instantiates a new one from the prefab only when the index has run past the pool. Reset moves
 * the index back to zero, so later missions refill the existing instances from the start instead
 * of adding more.
 */
using System.Collections.Generic;
using UnityEngine;

public class TradingSessionUIsBucket : MonoBehaviour
{
    [SerializeField]
    private GameObject tradingSessionUIPrefab = null;

    [SerializeField]
    private Transform tradingSessionUIParentTransform = null;
    [SerializeField]
    private Transform tabButtonParentTransform = null;
    [SerializeField]
    private SelectionController selectionController = null;
    [SerializeField]
    private TradeGameMissionSelection.TabButtonsPane tabButtonsPane = null;
    //========================================

    private int currentIndex = 0;
    //========================================

    private List<TradingSessionUI> tradingSessionUIs = new List<TradingSessionUI>();

    public void Reset()
    {
        currentIndex = 0;
    }

    public void Create(AMission mission)
    {
        // A mission already bound to any pooled instance is skipped, leaving the index unchanged.
        if (tradingSessionUIs.Exists(t => t.Mission == mission))
        {
            Debug.Log("Its dublicate");
            return;
        }


        // The index grows by one per call, so at most one new instance is ever needed here.
        if (currentIndex >= tradingSessionUIs.Count)
        {
            CreateNew();
        }

        tradingSessionUIs[currentIndex].FillIn(mission);

        currentIndex++;
    }

    private void CreateNew()
    {
        TradingSessionUI tradingSessionUI = Instantiate(tradingSessionUIPrefab, Vector3.zero, Quaternion.identity).GetComponent<TradingSessionUI>();

        tradingSessionUI.Initialize(
            tradingSessionUIParentTransform,
            tabButtonParentTransform,
            selectionController,
            tabButtonsPane);

        tradingSessionUIs.Add(tradingSessionUI);
    }

    public List<TradingSessionUI> TradingSessionUIs
    {
        get
        {
            return tradingSessionUIs;
        }
    }
}
