/*
 * A news event built from given values, whose headline can be regenerated in the current language
 * from stored part IDs. On each later database switch the base class calls the override. The
 * override builds a sentence from the parts, lets the generator adjust the headline for the
 * event's stock, and applies the localization fix again.
 */
using dk.Taltalio.Welteza.DB;
using System.Collections.Generic;

public class GenericNewsEvent : ANewsEvent
{
    private string sessionID;
    private List<int> partIDs;
    private ProceduralNewsGenerator proceduralNewsGenerator;

    public GenericNewsEvent(string stockID, string industryID, string text, string type, System.DateTime raiseTime, System.DateTime influenceTime, float durationH, int volume, NewsSourceType newsSourceType, List<int> partIDs, ProceduralNewsGenerator generator, string sessionID)
    {
        this.proceduralNewsGenerator = generator;
        this.partIDs = partIDs;
        this.stockID = stockID;
        this.industryID = industryID;
        this.text = LittleTradersLocalizationFixer.Fix(text);
        this.type = type;
        this.raiseTime = raiseTime;
        this.influenceTime = influenceTime;
        this.durationH = durationH;
        this.volume = volume;
        this.newsSourceType = newsSourceType;
        this.sessionID = sessionID;
    }

    protected override void VirtualOnDatabaseChanged()
    {
        // Without a generator, the constructor's text is kept. This also covers the call from the
        // base constructor, which runs before the generator field is assigned.
        if (proceduralNewsGenerator != null)
        {
            string affectedStockID = string.Empty;
            StockTableData stock = MarketController.Instance.StockDictionary(sessionID).GetStock(StockID);
            text = proceduralNewsGenerator.GenerateSentence(partIDs);
            text = proceduralNewsGenerator.ModifyHeadline(stock, text, out affectedStockID);
            text = LittleTradersLocalizationFixer.Fix(text);
        }
    }

    public List<int> PartIDs
    {
        get { return partIDs; }
    }
}
