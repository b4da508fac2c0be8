using System;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;

/// <summary>
/// Builds generic news events and their headlines from the sentence parts of the scenario
/// database.
/// </summary>
public class ProceduralNewsGenerator
{
    public ProceduralNewsGenerator()
    {
    }

    /// <summary>
    /// One news event from this source for the day; relevantNewsSelectionProbability is the chance
    /// that it concerns the given stock, noNewsInIndustry tells that the stock's industry has no
    /// news yet.
    /// </summary>
    public ANewsEvent GenerateNewsEvent(NewsSourceType newsSourceType, float relevantNewsSelectionProbability, StockTableData stock, bool noNewsInIndustry, DateTime date, string sessionID, CustomRandomGenerator randomGenerator)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The headline made of these sentence parts, in the current database's language.
    /// </summary>
    public string GenerateSentence(List<int> partIDs)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Fits the headline to the stock; affectedStockID is the stock the news is about.
    /// </summary>
    public string ModifyHeadline(StockTableData stock, string text, out string affectedStockID)
    {
        throw new NotImplementedException();
    }
}
