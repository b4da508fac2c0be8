/// <summary>
/// Row keyed by column name.
/// </summary>
public class DataRow : System.Collections.Generic.Dictionary<string, object>
{

    public DataRow()
    {

    }

    /// <summary>
    /// Hides the Dictionary indexer: a missing column reads as null instead of throwing, so a
    /// stored null and an absent column look the same. Access through a Dictionary reference still
    /// throws.
    /// </summary>
    public new object this[string column]
    {
        get
        {
            if (this.ContainsKey(column))
            {
                return base[column];
            }

            return null;
        }
        set
        {
            if (this.ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                this.Add(column, value);
            }
        }
    }
}






public class DataTable
{
    public System.Collections.Generic.List<string> Columns { get; set; }
    public System.Collections.Generic.List<DataRow> Rows { get; set; }

    public DataTable()
    {
        Columns = new System.Collections.Generic.List<string>();
        Rows = new System.Collections.Generic.List<DataRow>();
    }

    public DataRow this[int row]
    {
        get { return Rows[row]; }
    }

    /// <summary>
    /// Values are matched to Columns by position; with a duplicate column name the later value
    /// overwrites the earlier one.
    /// </summary>
    public void AddRow(object[] values)
    {
        if (values.Length != Columns.Count)
        {
            throw new System.IndexOutOfRangeException(
                "The number of values in the row must match the number of column");

        }

        DataRow row = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            row[Columns[i]] = values[i];
        }

        Rows.Add(row);
    }
}




public class SqliteException : System.Exception
{
    public SqliteException(string message) : base(message)
    {
    }
}
