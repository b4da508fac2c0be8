/*
 * Converts lists of rows, each a dictionary from column name to cell text, into typed record
 * objects for stocks, tech unlocks, raised news, supply and demand events, story missions and
 * special missions. Each class has a static StringDictionaryToTableData that walks the rows in
 * order, copies text cells, and parses numbers and timestamps with TryParse, writing a -1, "none",
 * DateTime.Today or null placeholder with a warning when a cell is unparseable or a required
 * column is missing. Some classes also turn a record back into a tab-separated line (ToString) or
 * into a column-name-to-RowInfo map (ToRowInfo), using the same column names as the parser. No
 * state is shared between classes or calls, and every call builds new lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace dk.Taltalio.Welteza.DB
{
    /// <summary>
    /// One row per stock. StringDictionaryToTableData fills the fields from the columns ID, Name,
    /// ProductSg, ProductPl, IndustryID, CurrencyID, IconID and DefaultPrice, and ToString and
    /// ToRowInfo read them back out in that same order.
    /// </summary>
    public class StockTableData
    {
        public string   id;
        public string   name;
        public string   productSg;
        public string   productPl;
        public string   industryID;
        public string   currencyID;
        public string   iconID;
        /// <summary>
        /// -1 marks a price cell that was not numeric, or was missing while all fields were
        /// required. An absent column with requireAllFields false leaves 0, so 0 and -1 are
        /// distinct states.
        /// </summary>
        public float    defaultPrice;

        /// <summary>
        /// Builds one StockTableData per input row, in input order, so the result has as many
        /// entries as data. A null list gives null and an empty list gives an empty list. Each row
        /// must be non-null, because ContainsKey is called on it. Columns are matched by exact key,
        /// and the row dictionary's own comparer decides case. For a missing key, requireAllFields
        /// chooses between leaving the field at its default (null or 0) and writing a placeholder
        /// with a warning.
        /// </summary>
        public static List<StockTableData> StringDictionaryToTableData( List<Dictionary<string, string>> data, bool requireAllFields ) {
            if( data == null ) {
                return null;
            }

            List<StockTableData> stockAssets = new List<StockTableData>();

            foreach( Dictionary<string, string> row in data ) {
                // A fresh object per row keeps the rows independent, and any field not assigned
                // below keeps its type default.
                StockTableData stock = new StockTableData();

                // Every text column follows this pattern. A present key copies the cell as is,
                // even an empty string. A missing key with requireAllFields set stores "none" and
                // logs. A missing key without it leaves null.
                if( row.ContainsKey( "ID" ) ) {
                    stock.id = row["ID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain stock ID, setting to default 'none'" );
                    stock.id = "none";
                }

                if( row.ContainsKey( "Name" ) ) {
                    stock.name = row["Name"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain stock name, setting to default 'none'" );
                    stock.name = "none";
                }

                if( row.ContainsKey( "ProductSg" ) ) {
                    stock.productSg = row["ProductSg"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain product name in singular form, setting to default 'none'" );
                    stock.productSg = "none";
                }

                if( row.ContainsKey( "ProductPl" ) ) {
                    stock.productPl = row["ProductPl"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain product name in plural form, setting to default 'none'" );
                    stock.productPl = "none";
                }

                if( row.ContainsKey( "IndustryID" ) ) {
                    stock.industryID = row["IndustryID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain group id, setting to default 'none'" );
                    stock.industryID = "none";
                }

                if( row.ContainsKey( "CurrencyID" ) ) {
                    stock.currencyID = row["CurrencyID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain currency id, setting to default 'none'" );
                    stock.currencyID = "none";
                }

                if( row.ContainsKey( "IconID" ) ) {
                    stock.iconID = row["IconID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain icon id, setting to default 'none'" );
                    stock.iconID = "none";
                }

                // float.TryParse reads the cell with the current culture, so the accepted decimal
                // separator depends on the machine. On failure TryParse has already stored 0 in
                // defaultPrice, which the next step replaces with -1. For example, "abc" logs a
                // warning that includes the raw text and stores -1.
                if( row.ContainsKey( "DefaultPrice" ) ) {
                    if( !float.TryParse( row["DefaultPrice"], out stock.defaultPrice ) ) {
                        Debug.LogWarning( "Row information does not contain default price info in numeric format, setting to default -1: " + row["DefaultPrice"] );
                        stock.defaultPrice = -1.0f;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain default price info, setting to default -1" );
                    stock.defaultPrice = -1.0f;
                }

                // The object is added even when fields hold placeholders, so a bad row never
                // shortens the result.
                stockAssets.Add( stock );
            }

            return stockAssets;
        }

        /// <summary>
        /// Joins the fields with tabs in declaration order. A null string field becomes empty text
        /// in the concatenation, and defaultPrice is formatted with the current culture. For
        /// example, id "S1" with a price of 2.5 and null text fields gives "S1\t\t\t\t\t\t\t2.5".
        /// </summary>
        public override string ToString() {
            return id
                + "\t" + name
                + "\t" + productSg
                + "\t" + productPl
                + "\t" + industryID
                + "\t" + currencyID
                + "\t" + iconID
                + "\t" + defaultPrice;
        }

        /// <summary>
        /// Maps each column name that the parser reads to a RowInfo holding the field's runtime
        /// type and a text value. Name, ProductSg and ProductPl get the literal "(TEXT MISSING)"
        /// instead of their stored values, while the IDs and the price carry the real data. GetType
        /// is called on every string field, so all seven must be non-null or a
        /// NullReferenceException is thrown. Rows parsed with requireAllFields set get "none"
        /// rather than null for missing text columns.
        /// </summary>
        public Dictionary<string, RowInfo> ToRowInfo() {
            // ToString on a string returns that same string, so the ID value is passed through
            // unchanged.
            RowInfo idInfo = new RowInfo( id.GetType(), id.ToString() );

            // Dictionary.Add throws on a repeated key, and each column name below is added exactly
            // once.
            Dictionary<string, RowInfo> rowInfo = new Dictionary<string, RowInfo>();
            rowInfo.Add( "ID", idInfo );
            rowInfo.Add( "Name", new RowInfo( name.GetType(), "(TEXT MISSING)" ) );
            rowInfo.Add( "ProductSg", new RowInfo( productSg.GetType(), "(TEXT MISSING)" ) );
            rowInfo.Add( "ProductPl", new RowInfo( productPl.GetType(), "(TEXT MISSING)" ) );
            rowInfo.Add( "IndustryID", new RowInfo( industryID.GetType(), industryID ) );
            rowInfo.Add( "CurrencyID", new RowInfo( currencyID.GetType(), currencyID ) );
            rowInfo.Add( "IconID", new RowInfo( iconID.GetType(), iconID ) );
            // The float is boxed for GetType. Its text uses the current culture, which matches how
            // float.TryParse reads it back on the same machine.
            rowInfo.Add( "DefaultPrice", new RowInfo( defaultPrice.GetType(), defaultPrice.ToString() ) );
            return rowInfo;
        }
    }

    /// <summary>
    /// One row linking an unlock ID, a numeric ID column and a name. Both integer fields use -1 for
    /// a non-numeric cell, or for a missing one when all fields are required.
    /// </summary>
    public class TechUnlockTableData
    {
        public int      unlockID;
        /// <summary>
        /// techUnlockID is read from the "ID" column, and ToRowInfo writes it back under "ID" as
        /// well.
        /// </summary>
        public int      techUnlockID;
        public string   name;

        /// <summary>
        /// Uses the same row walk as the stock parser: null in gives null, and one object is made
        /// per row, in order. UnlockID and ID go through int.TryParse, so "7" gives 7, while "7.0",
        /// "" or "x" give -1 with a warning. An absent column gives -1 only when requireAllFields
        /// is true, and 0 otherwise.
        /// </summary>
        public static List<TechUnlockTableData> StringDictionaryToTableData( List<Dictionary<string, string>> data, bool requireAllFields ) {
            if( data == null ) {
                return null;
            }

            List<TechUnlockTableData> techAssets = new List<TechUnlockTableData>();

            foreach( Dictionary<string, string> row in data ) {
                TechUnlockTableData unlockInfo = new TechUnlockTableData();

                if( row.ContainsKey( "UnlockID" ) ) {
                    if( !int.TryParse( row["UnlockID"], out unlockInfo.unlockID ) ) {
                        Debug.LogWarning( "Row information does not contain UnlockID in numeric format, setting to default -1: " + row["UnlockID"] );
                        unlockInfo.unlockID = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain UnlockID, setting to default -1" );
                    unlockInfo.unlockID = -1;
                }

                if( row.ContainsKey( "ID" ) ) {
                    if( !int.TryParse( row["ID"], out unlockInfo.techUnlockID ) ) {
                        Debug.LogWarning( "Row information does not contain unlock TechUnlockID in numeric format, setting to default -1: " + row["ID"] );
                        unlockInfo.techUnlockID = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain unlock row TechUnlockID, setting to default -1" );
                    unlockInfo.techUnlockID = -1;
                }

                // The name comes from the "TechUnlockName" column. It is a plain copy, with "none"
                // used only for a required missing column.
                if( row.ContainsKey( "TechUnlockName" ) ) {
                    unlockInfo.name = row["TechUnlockName"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain TechUnlockName, setting to default 'none'" );
                    unlockInfo.name = "none";
                }
                
                techAssets.Add( unlockInfo );
            }

            return techAssets;
        }

        /// <summary>
        /// The output order is unlockID, name, techUnlockID, which differs from the declaration
        /// order. For example, 3, "Lab", 12 gives "3\tLab\t12".
        /// </summary>
        public override string ToString() {
            return unlockID
                + "\t" + name
                + "\t" + techUnlockID;
        }

        /// <summary>
        /// name must be non-null because GetType is called on it, even though its value is replaced
        /// by "(TEXT MISSING)". The two integer columns carry their parsed values, including any -1
        /// placeholders.
        /// </summary>
        public Dictionary<string, RowInfo> ToRowInfo() {
            Dictionary<string, RowInfo> rowInfo = new Dictionary<string, RowInfo>();
            rowInfo.Add( "UnlockID", new RowInfo( unlockID.GetType(), unlockID.ToString() ) );
            rowInfo.Add( "TechUnlockName", new RowInfo( name.GetType(), "(TEXT MISSING)" ) );
            rowInfo.Add( "ID", new RowInfo( techUnlockID.GetType(), techUnlockID.ToString() ) );
            return rowInfo;
        }
    }

    /// <summary>
    /// One raised news record tied to a session, stock and group, with two timestamps, a duration
    /// in hours, a volume and a function text. This class has only the parser.
    /// </summary>
    public class RaisedNewsTableData
    {
        public string   sessionID;
        public string   stockID;
        public string   groupID;
        public string   type;
        /// <summary>
        /// When their columns are absent and requireAllFields is false, both timestamps stay at
        /// DateTime.MinValue. They become DateTime.Today (local midnight) when the column is
        /// missing with requireAllFields set, or when the text fails to parse.
        /// </summary>
        public DateTime influenceTime;
        public DateTime raisedTime;
        public float    durationH;
        public int      volume;
        public string   function;

        /// <summary>
        /// Parses each row in input order, and null in gives null. Text columns follow the "none"
        /// placeholder rule. Timestamps go through DateTime.TryParse with the current culture, and
        /// numbers through float or int TryParse. Each check writes a different field, so the order
        /// of the checks does not affect the result.
        /// </summary>
        public static List<RaisedNewsTableData> StringDictionaryToTableData( List<Dictionary<string, string>> data, bool requireAllFields ) {
            if( data == null ) {
                return null;
            }

            List<RaisedNewsTableData> raisedNewsAssets = new List<RaisedNewsTableData>();

            foreach( Dictionary<string, string> row in data ) {
                RaisedNewsTableData raisedNews = new RaisedNewsTableData();

                // SessionID, Function, StockID, GroupID and Type are copied verbatim when present.
                // No trimming or validation is done.
                if( row.ContainsKey( "SessionID" ) ) {
                    raisedNews.sessionID = row["SessionID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning("Row information does not contain session ID, setting to default 'none'");
                    raisedNews.sessionID = "none";
                }

                if( row.ContainsKey( "Function" ) ) {
                    raisedNews.function = row["Function"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain Function, setting to default 'none'" );
                    raisedNews.function = "none";
                }

                if( row.ContainsKey( "StockID" ) ) {
                    raisedNews.stockID = row["StockID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning("Row information does not contain stock id, setting to default 'none'");
                    raisedNews.stockID = "none";
                }

                if( row.ContainsKey( "GroupID" ) ) {
                    raisedNews.groupID = row["GroupID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning("Row information does not contain group id, setting to default 'none'");
                    raisedNews.groupID = "none";
                }

                if( row.ContainsKey( "Type" ) ) {
                    raisedNews.type = row["Type"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain news type, setting to default 'none'" );
                    raisedNews.type = "none";
                }

                // On failure TryParse leaves influenceTime at DateTime.MinValue, which the next
                // step replaces with today's date. For example, "soon" logs its raw text and
                // becomes DateTime.Today.
                if( row.ContainsKey( "InfluenceTime" ) ) {
                    if( !DateTime.TryParse( row["InfluenceTime"], out raisedNews.influenceTime ) ) {
                        Debug.LogWarning( "Row information does not contain effect start time in datetime format, setting to default today: " + row["InfluenceTime"] );
                        raisedNews.influenceTime = DateTime.Today;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain effect start time, setting to default today" );
                    raisedNews.influenceTime = DateTime.Today;
                }

                // RaisedTime uses the same parse-and-fallback steps as InfluenceTime, and only the
                // target field differs.
                if( row.ContainsKey( "RaisedTime" ) ) {
                    if( !DateTime.TryParse( row["RaisedTime"], out raisedNews.raisedTime ) ) {
                        Debug.LogWarning( "Row information does not contain effect start time in datetime format, setting to default today: " + row["RaisedTime"] );
                        raisedNews.raisedTime = DateTime.Today;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain effect start time, setting to default today" );
                    raisedNews.raisedTime = DateTime.Today;
                }

                // This column has no requireAllFields branch. A missing DurationH leaves durationH
                // at 0 whatever the flag is, and only a present but non-numeric cell gives -1.
                // Because this is a float parse, fractional hours are accepted when they use the
                // culture's decimal separator.
                if( row.ContainsKey( "DurationH" ) ) {
                    if( !float.TryParse( row["DurationH"], out raisedNews.durationH ) ) {
                        Debug.LogWarning( "Row information does not contain effect length in numeric format, setting to default -1: " + row["DurationH"] );
                        raisedNews.durationH = -1;
                    }
                }

                // Volume must be a whole number. "100" gives 100, while "100.5" fails int.TryParse
                // and becomes -1 with a warning.
                if( row.ContainsKey( "Volume" ) ) {
                    if( !int.TryParse( row["Volume"], out raisedNews.volume ) ) {
                        Debug.LogWarning( "Row information does not contain volume info in numeric format, setting to default -1: " + row["Volume"] );
                        raisedNews.volume = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain volume info, setting to default -1" );
                    raisedNews.volume = -1;
                }

                raisedNewsAssets.Add( raisedNews );
            }

            return raisedNewsAssets;
        }
    }
    /// <summary>
    /// One record of an action on a stock within a session, with a volume and a time. This class
    /// has only the parser.
    /// </summary>
    public class SupplyDemandTableData
    {
        public string   stockID;
        public int      volume;
        /// <summary>
        /// time stays at DateTime.MinValue when its column is absent and requireAllFields is false.
        /// </summary>
        public DateTime time;
        public string   action;
        public string   sessionID;

        /// <summary>
        /// Makes one object per row, and null in gives null. The text columns StockID, Action and
        /// SessionID get "none" when missing and required. Time uses DateTime.TryParse with
        /// DateTime.Today as the fallback, and Volume uses int.TryParse with -1 as the fallback.
        /// </summary>
        public static List<SupplyDemandTableData> StringDictionaryToTableData( List<Dictionary<string, string>> data, bool requireAllFields ) {
            if( data == null ) {
                return null;
            }

            List<SupplyDemandTableData> supplyDemandAssets = new List<SupplyDemandTableData>();

            foreach( Dictionary<string, string> row in data ) {
                SupplyDemandTableData supplyDemand = new SupplyDemandTableData();

                if( row.ContainsKey( "StockID" ) ) {
                    supplyDemand.stockID = row["StockID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain stock ID, setting to default 'none'" );
                    supplyDemand.stockID = "none";
                }

                if( row.ContainsKey( "Action" ) ) {
                    supplyDemand.action = row["Action"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain action name, setting to default 'none'" );
                    supplyDemand.action = "none";
                }

                if( row.ContainsKey( "SessionID" ) ) {
                    supplyDemand.sessionID = row["SessionID"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain session ID, setting to default 'none'" );
                    supplyDemand.sessionID = "none";
                }

                // Unparseable time text, such as "later", is logged with its raw value and stored
                // as DateTime.Today, replacing the MinValue that TryParse left.
                if( row.ContainsKey("Time") ) {
                    if( !DateTime.TryParse( row["Time"], out supplyDemand.time ) ) {
                        Debug.LogWarning( "Row information does not contain time in datetime format, setting to default today: " + row["Time"] );
                        supplyDemand.time = DateTime.Today;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain time, setting to default today" );
                    supplyDemand.time = DateTime.Today;
                }

                // Only whole numbers parse here. A value outside the int range also fails TryParse
                // and becomes -1.
                if( row.ContainsKey( "Volume" ) ) {
                    if( !int.TryParse( row["Volume"], out supplyDemand.volume ) ) {
                        Debug.LogWarning( "Row information does not contain volume info in numeric format, setting to default -1: " + row["Volume"] );
                        supplyDemand.volume = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain volume info, setting to default -1" );
                    supplyDemand.volume = -1;
                }

                supplyDemandAssets.Add( supplyDemand );
            }

            return supplyDemandAssets;
        }
    }

    /// <summary>
    /// One story mission: IDs, a duration, lists of unlock IDs, previous mission IDs and outcome
    /// messages stored as '|'-separated cells, customer data, money thresholds and fees, and a
    /// reputation requirement. The three list helpers turn the lists back into '|' text for
    /// ToString and ToRowInfo.
    /// </summary>
    public class StoryMissionTableData
    {
        public int                  id;
        public int                  storyID;
        public int                  durationH;
        /// <summary>
        /// The three lists start empty from the constructor. The parser sets them to null only when
        /// their column is missing and requireAllFields is true. The string helpers iterate them
        /// with foreach, so they need the lists to be non-null.
        /// </summary>
        public List<int>            unlockIDs;
        public List<int>            previousMissions;
        public int                  customerID;
        public string               customerMessage;
        public float                investment;
        public float                goalLimit;
        public int                  goalFee;
        public float                bonusLimit;
        public int                  bonusFee;
        public List<string>         outcomeMsgs;
        public int                  requiredReputation;

        /// <summary>
        /// Creating the lists here lets the parser Add to them directly. It also leaves them empty,
        /// not null, when a column is absent and requireAllFields is false.
        /// </summary>
        public StoryMissionTableData() {
            this.unlockIDs = new List<int>();
            this.previousMissions = new List<int>();
            this.outcomeMsgs = new List<string>();
        }

        /// <summary>
        /// Uses the same row walk as the other parsers: null in gives null, and one mission is made
        /// per row, keeping the order. Scalar numbers use int or float TryParse, with -1 on failure
        /// or for a required missing column. List columns are split on '|', and each piece is
        /// handled on its own.
        /// </summary>
        public static List<StoryMissionTableData> StringDictionaryToTableData( List<Dictionary<string, string>> data, bool requireAllFields ) {
            if( data == null ) {
                return null;
            }

            List<StoryMissionTableData> storyAssets = new List<StoryMissionTableData>();

            foreach ( Dictionary<string, string> row in data ) {
                StoryMissionTableData mission = new StoryMissionTableData();

                if( row.ContainsKey( "ID" ) ) {
                    if( !int.TryParse( row["ID"], out mission.id ) ) {
                        Debug.LogWarning( "Row information does not contain mission ID in numeric format, setting to default -1: " + row["ID"] );
                        mission.id = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain mission row ID, setting to default -1" );
                    mission.id = -1;
                }

                if( row.ContainsKey( "StoryID" ) ) {
                    if( !int.TryParse( row["StoryID"], out mission.storyID ) ) {
                        Debug.LogWarning( "Row information does not contain strory ID in numeric format, setting to default -1: " + row["StoryID"] );
                        mission.storyID = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain strory row ID, setting to default -1" );
                    mission.storyID = -1;
                }

                if( row.ContainsKey( "DurationH" ) ) {
                    if( !int.TryParse( row["DurationH"], out mission.durationH ) ) {
                        Debug.LogWarning( "Row information does not contain duration in numeric format, setting to default -1: " + row["DurationH"] );
                        mission.durationH = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain duration, setting to default -1" );
                    mission.durationH = -1;
                }

                // Pieces that fail int.TryParse are dropped without a warning, so a trailing '|'
                // or an empty cell adds nothing. For example, "3|7|" splits into "3", "7" and ""
                // and yields [3, 7], and "3|x|7" also yields [3, 7]. An empty cell gives an empty
                // list, not null.
                if( row.ContainsKey( "UnlockIDs" ) ) {
                    string[] unlocks = row["UnlockIDs"].Split( '|' );
                    foreach( string singleUnlock in unlocks ) {
                        // The -1 starting value is never added, because a failed parse skips the
                        // Add and a successful one overwrites the value.
                        int unlockID = -1;
                        if( int.TryParse( singleUnlock, out unlockID ) ) {
                            mission.unlockIDs.Add( unlockID );
                        }
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain ref string to unlocks, setting to default 'null'" );
                    mission.unlockIDs = null;
                }

                // The key "PrevMessionsIDs" has to match the source data and the key written in
                // ToRowInfo exactly, or the list is treated as missing.
                if( row.ContainsKey( "PrevMessionsIDs" ) ) {
                    string[] prevMissions = row["PrevMessionsIDs"].Split( '|' );
                    foreach( string singlePrevMission in prevMissions ) {
                        int prevMissionID = -1;
                        if( int.TryParse( singlePrevMission, out prevMissionID ) ) {
                            mission.previousMissions.Add( prevMissionID );
                        }
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain ref string to previous missions, setting to default 'null'" );
                    mission.previousMissions = null;
                }

                // CustomerID is an integer reference, so text such as "C12" becomes -1 with a
                // warning.
                if( row.ContainsKey( "CustomerID" ) ) {
                    if( !int.TryParse( row["CustomerID"], out mission.customerID ) ) {
                        Debug.LogWarning( "Row information does not contain customer ID in numeric format, setting to default -1: " + row["CustomerID"] );
                        mission.customerID = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain customer row ID, setting to default -1" );
                    mission.customerID = -1;
                }

                // The customer message is copied as is. Only a required missing column gets
                // "none".
                if( row.ContainsKey( "CustomerMsg" ) ) {
                    mission.customerMessage = row["CustomerMsg"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain customer message, setting to default 'none'" );
                    mission.customerMessage = "none";
                }

                // Investment, GoalLimit and BonusLimit are floats and accept fractions, while
                // GoalFee and BonusFee are ints. So "2.5" is valid for a limit but becomes -1 for
                // a fee.
                if( row.ContainsKey( "Investment" ) ) {
                    if( !float.TryParse( row["Investment"], out mission.investment ) ) {
                        Debug.LogWarning( "Row information does not contain investment value in numeric format, setting to default -1: " + row["Investment"] );
                        mission.investment = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain investment value, setting to default -1" );
                    mission.investment = -1;
                }

                if( row.ContainsKey( "GoalLimit" ) ) {
                    if( !float.TryParse( row["GoalLimit"], out mission.goalLimit ) ) {
                        Debug.LogWarning( "Row information does not contain goal limit value in numeric format, setting to default -1: " + row["GoalLimit"] );
                        mission.goalLimit = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain goal limit value, setting to default -1" );
                    mission.goalLimit = -1;
                }

                if( row.ContainsKey( "GoalFee" ) ) {
                    if( !int.TryParse( row["GoalFee"], out mission.goalFee ) ) {
                        Debug.LogWarning( "Row information does not contain goal fee value in numeric format, setting to default -1: " + row["GoalFee"] );
                        mission.goalFee = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain goal fee value, setting to default -1" );
                    mission.goalFee = -1;
                }

                if( row.ContainsKey( "BonusLimit" ) ) {
                    if( !float.TryParse( row["BonusLimit"], out mission.bonusLimit ) ) {
                        Debug.LogWarning( "Row information does not contain bonus limit value in numeric format, setting to default -1: " + row["BonusLimit"] );
                        mission.bonusLimit = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain bonus limit value, setting to default -1" );
                    mission.bonusLimit = -1;
                }

                if( row.ContainsKey( "BonusFee" ) ) {
                    if( !int.TryParse( row["BonusFee"], out mission.bonusFee ) ) {
                        Debug.LogWarning( "Row information does not contain bonus fee value in numeric format, setting to default -1: " + row["BonusFee"] );
                        mission.bonusFee = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain bonus fee value, setting to default -1" );
                    mission.bonusFee = -1;
                }

                // Empty pieces are dropped, and other text is kept verbatim, spaces included. For
                // example, "Win||Lose|" gives ["Win", "Lose"]. No escaping is done, so a message
                // cannot contain '|'.
                if( row.ContainsKey( "OutcomeMsg" ) ) {
                    string[] outcomeMessages = row["OutcomeMsg"].Split( '|' );
                    foreach( string singleMessage in outcomeMessages ) {
                        if( singleMessage != string.Empty ) {
                            mission.outcomeMsgs.Add( singleMessage );
                        }
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain outcome messages, setting to default 'null'" );
                    mission.outcomeMsgs = null;
                }

                // "50" gives 50, while "high" logs a warning and becomes -1.
                if( row.ContainsKey( "RequiredReputation" ) ) {
                    if( !int.TryParse( row["RequiredReputation"], out mission.requiredReputation ) ) {
                        Debug.LogWarning( "Row information does not contain requiredReputation in numeric format, setting to default -1: " + row["RequiredReputation"] );
                        mission.requiredReputation = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain requiredReputation, setting to default -1" );
                    mission.requiredReputation = -1;
                }

                // Missions are added in row order, and no duplicate IDs are checked for.
                storyAssets.Add( mission );
            }

            return storyAssets;
        }

        /// <summary>
        /// Appends '|' after every item, so [3, 7] gives "3|7|" and an empty list gives "". The
        /// trailing '|' does no harm when the text is parsed again, because the empty last piece
        /// fails int.TryParse and is skipped.
        /// </summary>
        public string UnlockIDsToString() {
            string finalResult = string.Empty;
            foreach( int unlockID in unlockIDs ) {
                finalResult += ( unlockID + "|" );
            }
            return finalResult;
        }

        /// <summary>
        /// Uses the same format as UnlockIDsToString, so [1, 2] becomes "1|2|".
        /// </summary>
        public string PrevMissionsToString() {
            string finalResult = string.Empty;
            foreach( int prevMissionID in previousMissions ) {
                finalResult += ( prevMissionID + "|" );
            }
            return finalResult;
        }

        /// <summary>
        /// Unlike the ID helpers, this one drops the final '|', so ["Win", "Lose"] gives
        /// "Win|Lose". Parsing the text again yields the same list, because empty pieces are
        /// skipped either way.
        /// </summary>
        public string OutcomeMsgToString() {
            string finalResult = string.Empty;
            foreach( string outcomeMsg in outcomeMsgs ) {
                finalResult += ( outcomeMsg + "|" );
            }
            // removing last "|" in the end
            if( finalResult.Length > 0 ) {
                // The length check keeps Remove from being called with -1 on an empty result,
                // which would throw.
                finalResult = finalResult.Remove( finalResult.Length - 1 );
            }
            return finalResult;
        }

        /// <summary>
        /// Produces a tab-separated line in field order, with the lists in their '|' form. For
        /// example, id 5, storyID 1, durationH 24 and unlockIDs [3] start the line as
        /// "5\t1\t24\t3|\t". The float fields are formatted with the current culture.
        /// </summary>
        public override string ToString() {
            return id + "\t"
                + storyID + "\t"
                + durationH + "\t"
                + UnlockIDsToString() + "\t"
                + PrevMissionsToString() + "\t"
                + customerID + "\t"
                + customerMessage + "\t"
                + investment + "\t"
                + goalLimit + "\t"
                + goalFee + "\t"
                + bonusLimit + "\t"
                + bonusFee + "\t"
                + OutcomeMsgToString() + "\t"
                + requiredReputation;
        }

        /// <summary>
        /// Builds a map from column name to RowInfo covering every column the parser reads.
        /// CustomerMsg and OutcomeMsg get fixed "(TEXT MISSING)" text instead of their stored
        /// values, while the numbers and ID lists carry real data. The list and message columns
        /// take their type from customerMessage, which is string, so customerMessage must be
        /// non-null or GetType throws.
        /// </summary>
        public Dictionary<string, RowInfo> ToRowInfo() {
            RowInfo idInfo = new RowInfo( id.GetType(), id.ToString() );            
            
            Dictionary<string, RowInfo> rowInfo = new Dictionary<string, RowInfo>();
            rowInfo.Add( "ID", idInfo );
            rowInfo.Add( "CustomerMsg", new RowInfo( customerMessage.GetType(), "(TEXT MISSING)" ) );
            // UnlockIDs and PrevMessionsIDs keep the trailing '|' from their helpers, as in
            // "3|7|", and the parser accepts that form.
            rowInfo.Add( "UnlockIDs", new RowInfo( customerMessage.GetType(), UnlockIDsToString() ) );
            rowInfo.Add( "PrevMessionsIDs", new RowInfo( customerMessage.GetType(), PrevMissionsToString() ) );

            rowInfo.Add( "StoryID", new RowInfo( storyID.GetType(), storyID.ToString() ) );
            rowInfo.Add( "DurationH", new RowInfo( durationH.GetType(), durationH.ToString() ) );
            rowInfo.Add( "CustomerID", new RowInfo( customerID.GetType(), customerID.ToString() ) );
            rowInfo.Add( "BonusLimit", new RowInfo( bonusLimit.GetType(), bonusLimit.ToString() ) );
            rowInfo.Add( "RequiredReputation", new RowInfo( requiredReputation.GetType(), requiredReputation.ToString() ) );

            // Float values are written with the current culture, so reading them back with
            // float.TryParse under a different culture can change or reject them.
            rowInfo.Add( "Investment", new RowInfo( investment.GetType(), investment.ToString() ) );
            rowInfo.Add( "GoalLimit", new RowInfo( goalLimit.GetType(), goalLimit.ToString() ) );

            rowInfo.Add( "GoalFee", new RowInfo( goalFee.GetType(), goalFee.ToString() ) );
            rowInfo.Add( "BonusFee", new RowInfo( bonusFee.GetType(), bonusFee.ToString() ) );

            // Parsing this text again gives four "(TEXT MISSING)" messages, however many
            // outcomeMsgs the mission had.
            rowInfo.Add( "OutcomeMsg", new RowInfo( customerMessage.GetType(), "(TEXT MISSING)|(TEXT MISSING)|(TEXT MISSING)|(TEXT MISSING)" ) );

            return rowInfo;
        }
    }

    /// <summary>
    /// Has the same columns and parsing as StoryMissionTableData except StoryID, and has only the
    /// parser, with no string or RowInfo helpers.
    /// </summary>
    public class SpecialMissionTableData
    {
        public int          id;
        public int          durationH;
        public List<int>    unlockIDs;
        public List<int>    previousMissions;
        public int          customerID;
        public string       customerMessage;
        public float        investment;
        public float        goalLimit;
        public int          goalFee;
        public float        bonusLimit;
        public int          bonusFee;
        public List<string> outcomeMsgs;
        public int          requiredReputation;

        /// <summary>
        /// The lists start empty for the same reason as in StoryMissionTableData: the parser adds
        /// to them and nulls them only for a required missing column.
        /// </summary>
        public SpecialMissionTableData() {
            this.unlockIDs = new List<int>();
            this.previousMissions = new List<int>();
            this.outcomeMsgs = new List<string>();
        }

        /// <summary>
        /// Follows the same rules as StoryMissionTableData's parser without the StoryID column.
        /// Null in gives null, -1 marks bad numbers or required missing ones, and the three list
        /// columns are split on '|', with unparseable or empty pieces skipped.
        /// </summary>
        public static List<SpecialMissionTableData> StringDictionaryToTableData( List<Dictionary<string, string>> data, bool requireAllFields ) {
            if( data == null ) {
                return null;
            }

            List<SpecialMissionTableData> storyAssets = new List<SpecialMissionTableData>();

            foreach( Dictionary<string, string> row in data ) {
                SpecialMissionTableData mission = new SpecialMissionTableData();

                if( row.ContainsKey( "ID" ) ) {
                    if( !int.TryParse( row["ID"], out mission.id ) ) {
                        Debug.LogWarning( "Row information does not contain mission ID in numeric format, setting to default -1: " + row["ID"] );
                        mission.id = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain mission row ID, setting to default -1" );
                    mission.id = -1;
                }

                if( row.ContainsKey( "DurationH" ) ) {
                    if( !int.TryParse( row["DurationH"], out mission.durationH ) ) {
                        Debug.LogWarning( "Row information does not contain duration in numeric format, setting to default -1: " + row["DurationH"] );
                        mission.durationH = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain duration, setting to default -1" );
                    mission.durationH = -1;
                }

                // For example, "10|11" gives [10, 11], and "10|" gives [10].
                if( row.ContainsKey( "UnlockIDs" ) ) {
                    string[] unlocks = row["UnlockIDs"].Split( '|' );
                    foreach( string singleUnlock in unlocks ) {
                        int unlockID = -1;
                        if( int.TryParse( singleUnlock, out unlockID ) ) {
                            mission.unlockIDs.Add( unlockID );
                        }
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain ref string to unlocks, setting to default 'null'" );
                    mission.unlockIDs = null;
                }

                if( row.ContainsKey( "PrevMessionsIDs" ) ) {
                    string[] prevMissions = row["PrevMessionsIDs"].Split( '|' );
                    foreach( string singlePrevMission in prevMissions ) {
                        int prevMissionID = -1;
                        if( int.TryParse( singlePrevMission, out prevMissionID ) ) {
                            mission.previousMissions.Add( prevMissionID );
                        }
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain ref string to previous missions, setting to default 'null'" );
                    mission.previousMissions = null;
                }

                // Uses int parsing, so a fractional or non-numeric customer ID becomes -1 with a
                // warning.
                if( row.ContainsKey( "CustomerID" ) ) {
                    if( !int.TryParse( row["CustomerID"], out mission.customerID ) ) {
                        Debug.LogWarning( "Row information does not contain customer ID in numeric format, setting to default -1: " + row["CustomerID"] );
                        mission.customerID = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain customer row ID, setting to default -1" );
                    mission.customerID = -1;
                }

                if( row.ContainsKey( "CustomerMsg" ) ) {
                    mission.customerMessage = row["CustomerMsg"];
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain customer message, setting to default 'none'" );
                    mission.customerMessage = "none";
                }

                // The float columns accept fractions, while GoalFee and BonusFee below reject them
                // and become -1.
                if( row.ContainsKey( "Investment" ) ) {
                    if( !float.TryParse( row["Investment"], out mission.investment ) ) {
                        Debug.LogWarning( "Row information does not contain investment value in numeric format, setting to default -1: " + row["Investment"] );
                        mission.investment = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain investment value, setting to default -1" );
                    mission.investment = -1;
                }

                if( row.ContainsKey( "GoalLimit" ) ) {
                    if( !float.TryParse( row["GoalLimit"], out mission.goalLimit ) ) {
                        Debug.LogWarning( "Row information does not contain goal limit value in numeric format, setting to default -1: " + row["GoalLimit"] );
                        mission.goalLimit = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain goal limit value, setting to default -1" );
                    mission.goalLimit = -1;
                }

                if( row.ContainsKey( "GoalFee" ) ) {
                    if( !int.TryParse( row["GoalFee"], out mission.goalFee ) ) {
                        Debug.LogWarning( "Row information does not contain goal fee value in numeric format, setting to default -1: " + row["GoalFee"] );
                        mission.goalFee = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain goal fee value, setting to default -1" );
                    mission.goalFee = -1;
                }

                if( row.ContainsKey( "BonusLimit" ) ) {
                    if( !float.TryParse( row["BonusLimit"], out mission.bonusLimit ) ) {
                        Debug.LogWarning( "Row information does not contain bonus limit value in numeric format, setting to default -1: " + row["BonusLimit"] );
                        mission.bonusLimit = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain bonus limit value, setting to default -1" );
                    mission.bonusLimit = -1;
                }

                if( row.ContainsKey( "BonusFee" ) ) {
                    if( !int.TryParse( row["BonusFee"], out mission.bonusFee ) ) {
                        Debug.LogWarning( "Row information does not contain bonus fee value in numeric format, setting to default -1: " + row["BonusFee"] );
                        mission.bonusFee = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain bonus fee value, setting to default -1" );
                    mission.bonusFee = -1;
                }

                // Uses the same message split as for story missions: "A|B" gives ["A", "B"], and
                // "|" gives an empty list.
                if( row.ContainsKey( "OutcomeMsg" ) ) {
                    string[] outcomeMessages = row["OutcomeMsg"].Split( '|' );
                    foreach( string singleMessage in outcomeMessages ) {
                        if( singleMessage != string.Empty ) {
                            mission.outcomeMsgs.Add( singleMessage );
                        }
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain outcome messages, setting to default 'null'" );
                    mission.outcomeMsgs = null;
                }

                if( row.ContainsKey( "RequiredReputation" ) ) {
                    if( !int.TryParse( row["RequiredReputation"], out mission.requiredReputation ) ) {
                        Debug.LogWarning( "Row information does not contain requiredReputation in numeric format, setting to default -1: " + row["RequiredReputation"] );
                        mission.requiredReputation = -1;
                    }
                }
                else if( requireAllFields ) {
                    Debug.LogWarning( "Row information does not contain requiredReputation, setting to default -1" );
                    mission.requiredReputation = -1;
                }

                // Every row yields one entry, even one with placeholders, so the result count
                // equals the input count.
                storyAssets.Add( mission );
            }

            return storyAssets;
        }
    }
}
