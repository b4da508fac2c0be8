/*
 * Keeps a pool of StockPaper objects whose active count follows the absolute stock amount.
 * UpdateAmount creates or removes papers one at a time. When the selected stock changes, it
 * re-sends every active paper so they all take the current colouring. Papers at or beyond
 * currentIndex stay in the pool, inactive, for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.SpaceSim;
using dk.Taltalio.Welteza.MarketSimulator;

public class StockPaperAutomat : MonoBehaviour
{

    [SerializeField]
    private GameObject stockPaperPrefab;

    private List<StockPaper> stockPapers = new List<StockPaper>();
    /// <summary>
    /// Number of active papers. Pool entries below this index are active and numbered from 1
    /// upward.
    /// </summary>
    private int currentIndex;
    private Stock currentlySelectedStock;

    private bool longing;

    public void UpdateAmount(int currentAmount, Stock selectedStock)
    {
        // An amount of zero counts as longing.
        if (currentAmount >= 0)
            longing = true;
        else
            longing = false;

        // For example, going from 1 to -3 creates two papers, sent in as numbers 2 and 3 with the
        // non-longing colouring.
        while (Mathf.Abs(currentAmount) > currentIndex)
        {
            Create();
        }

        while (Mathf.Abs(currentAmount) < currentIndex)
        {
            Remove();
        }

        // Only a change of stock re-sends existing papers, so a sign change with the same stock
        // recolours only the newly created ones.
        if (currentlySelectedStock != selectedStock)
        {
            ShuffleAll();
            currentlySelectedStock = selectedStock;
        }
    }

    private void ShuffleAll()
    {
        for (int i = 0; i < currentIndex; i++)
        {
           stockPapers[i].SendIn(i + 1, longing);
        }
    }
    
    private void Create()
    {
        // Reuses a deactivated pooled paper when one exists, and otherwise instantiates a new one.
        if (currentIndex >= stockPapers.Count)
            CreateNew();
        else
            stockPapers[currentIndex].gameObject.SetActive(true);

        stockPapers[currentIndex].SendIn(currentIndex + 1, longing);
        currentIndex++;
    }

    private void Remove()
    {
        // Deactivates the paper instead of destroying it, so a later Create can reuse it.
        currentIndex--;
        stockPapers[currentIndex].gameObject.SetActive(false);
    }

    private void CreateNew()
    {
        StockPaper stockPaper = Instantiate(stockPaperPrefab, Vector3.zero, Quaternion.identity).GetComponent<StockPaper>();
        stockPaper.Initialize(this);
        stockPapers.Add(stockPaper);
    }

    
}
