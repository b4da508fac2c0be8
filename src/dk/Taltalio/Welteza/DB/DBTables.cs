namespace dk.Taltalio.Welteza.DB
{
    /// <summary>
    /// Table names used when queries and inserts are built in code.
    /// </summary>
    public static class DBTables
    {
        /// <summary>
        /// News raised into the market, one row per news event (StockID, GroupID, Volume,
        /// InfluenceTime, RaisedTime, Type, DurationH, SessionID, Function).
        /// </summary>
        public const string RaisedNews = "RaisedNews";
    }
}
