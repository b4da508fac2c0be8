namespace dk.Taltalio.Welteza.DB
{
    /// <summary>
    /// Column names used when queries are built in code.
    /// </summary>
    public static class DBValues
    {
        public const string StockID = "StockID";
    }
}
