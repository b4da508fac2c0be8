using System;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using dk.Taltalio.Welteza.MarketSimulator;

/// <summary>
/// Builds generic news events and their headlines from the sentence parts of the scenario
/// database.
/// </summary>
public class ProceduralNewsGenerator : ProceduralSentenceGenerator
{
    /// <summary>
    /// One news event from this source for the day; relevantNewsSelectionProbability is the chance
    /// that it concerns the given stock, noNewsInIndustry tells that the stock's industry has no
    /// news yet.
    /// </summary>
    public ANewsEvent GenerateNewsEvent(NewsSourceType newsSourceType, float relevantNewsSelectionProbability, StockTableData stock, bool noNewsInIndustry, DateTime date, string sessionID, CustomRandomGenerator randomGenerator)
    {
        // Relevant news moves the stock up or down; the rest is Neutral and moves nothing.
        string type = "Neutral";
        if (randomGenerator.Random(100) <= relevantNewsSelectionProbability)
            type = randomGenerator.Random(2) == 1 ? "Positive" : "Negative";

        List<GenericSentenceStructureTableData> structures = GenericSentenceStructureTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM GenericSentenceStructure WHERE Module == ? AND " + type + " == 1 ORDER BY ID", newsSourceType.ToString()), true);
        GenericSentenceStructureTableData structure = structures[randomGenerator.Random(structures.Count) - 1];
        List<GenericSentencePartTableData> parts = GenericSentencePartTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM GenericSentencePart WHERE StructureID == ? AND (Type == ? OR Type == 'Any') ORDER BY ID", structure.id.ToString(), type), true);
        // One of the alternatives of every part, in part order.
        List<int> partIDs = new List<int>();
        for (int i = 1; i <= structure.partCount; i++)
        {
            List<GenericSentencePartTableData> alternatives = parts.FindAll(p => p.partID == i);
            partIDs.Add(alternatives[randomGenerator.Random(alternatives.Count) - 1].ID);
        }

        string affectedStockID;
        string text = ModifyHeadline(stock, GenerateSentence(partIDs), out affectedStockID);
        // A headline that names no stock is about the whole industry, while that industry has no
        // news yet; otherwise only the stock is affected.
        string industryID = affectedStockID == string.Empty && noNewsInIndustry ? stock.industryID : string.Empty;

        // Raised on the 5-minute grid after date and by 15:00, and played out within an hour,
        // so the news is over before the market closes at 16:00.
        int slots = (int)(date.Date.AddHours(15) - date).TotalMinutes / 5;
        DateTime raiseTime = date.AddMinutes(5 * randomGenerator.Random(slots));
        float durationH = randomGenerator.Random(0.5f, 1f);
        int volume = randomGenerator.Random((int)MarketValues.MinNewsInfluence, (int)MarketValues.MaxNewsInfluence);

        return new GenericNewsEvent(stock.id, industryID, text, type, raiseTime, raiseTime, durationH, volume, newsSourceType, partIDs, this, sessionID);
    }

    /// <summary>
    /// Fits the headline to the stock; affectedStockID is the stock the news is about.
    /// </summary>
    public string ModifyHeadline(StockTableData stock, string text, out string affectedStockID)
    {
        // A headline naming the stock or its products is about the stock; one naming only the
        // industry is not.
        affectedStockID = text.Contains("[STOCK]") || text.Contains("[PRODUCT]") || text.Contains("[PRODUCTS]") ? stock.id : string.Empty;
        if (text.Contains("[INDUSTRY]"))
        {
            List<IndustryTableData> industry = IndustryTableData.StringDictionaryToTableData(dbConnector.SendQuery("SELECT * FROM Industry WHERE ID == ?", stock.industryID), true);
            text = text.Replace("[INDUSTRY]", industry[0].name);
        }
        return text.Replace("[STOCK]", stock.name).Replace("[PRODUCT]", stock.productSg).Replace("[PRODUCTS]", stock.productPl);
    }
}
