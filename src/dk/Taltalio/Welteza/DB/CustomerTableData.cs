/*
 * Parses customer rows into records and writes them back as typed row descriptions. Numeric
 * columns go through int or float TryParse and fall back to -1. OutcomeMsg and StockIDs are
 * pipe-separated cells split into the two list fields. StockIDsToString and OutcomeToString rejoin
 * those lists with '|', and both ToString and ToRowInfo call StockIDsToString.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	/// <summary>
	/// One record per customer row. Both lists start empty, so a parsed row without those fields
	/// keeps empty lists unless requireAllFields sets the outcome messages to null.
	/// </summary>
	public class CustomerTableData
	{
		/// <summary>
		/// Parsed from the ID column. It becomes -1 when unparsable, or when missing with
		/// requireAllFields, and stays 0 when missing without it.
		/// </summary>
		public int id;
		public string fullName;
		public string profileMsg;
		public string visualRef;
		/// <summary>
		/// The three float fields are parsed with float.TryParse under the current culture, so
		/// which decimal and group separators are accepted depends on the machine's settings.
		/// </summary>
		public float investmentMin;
		public float investmentMax;
		public float goalLimit;
		public int goalFee;
		public int bonusFee;
		public List<string> outcomeMsgs = new List<string>();
		public List<string> stockIDs = new List<string>();

		/// <summary>
		/// Returns null for a null list. Otherwise each row yields one record, kept in input order.
		/// </summary>
		public static List<CustomerTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;

			Debug.Log ("Сохранение запроса");
			List<CustomerTableData> ct = new List<CustomerTableData>();

			foreach (Dictionary<string, string> d in data)
			{
				CustomerTableData c = new CustomerTableData();

				if (d.ContainsKey("ID"))
				{
					int l;
					// For example "7" sets id to 7, while "seven" or a value beyond int range logs
					// a warning and sets -1.
					if (int.TryParse(d["ID"], out l))
						c.id = l;
					else
					{
						Debug.LogWarning("Row information does not contain customer ID in numeric format, setting to default -1: " + d["ID"]);
						c.id = -1;
						Debug.Log ("Row information does not contain customer ID in numeric format, setting to default -1:");
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain customer row ID, setting to default -1");
					c.id = -1;
					Debug.Log ("Row information does not contain customer row ID, setting to default -1");
				}

				if (d.ContainsKey("FullName"))
				{
					c.fullName = d["FullName"];
					Debug.Log ("Change realy fullName");
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain full name, setting to default 'none'");
					c.fullName = "none";
					Debug.Log ("Change none");
				}

				if (d.ContainsKey("ProfileMsg"))
				{
					c.profileMsg = d["ProfileMsg"];
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain profile message, setting to default 'none'");
					c.profileMsg = "none";
				}

				if (d.ContainsKey("VisualRef"))
				{
					c.visualRef = d["VisualRef"];
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain visual ref, setting to default 'none'");
					c.visualRef = "none";
				}

				if (d.ContainsKey("InvestmentMin"))
				{
					float l;
					if (float.TryParse(d["InvestmentMin"], out l))
						c.investmentMin = l;
					else
					{
						Debug.LogWarning("Row information does not contain investment min value in numeric format, setting to default -1: " + d["InvestmentMin"]);
						c.investmentMin = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain investment min value, setting to default -1");
					c.investmentMin = -1;
				}

				if (d.ContainsKey("InvestmentMax"))
				{
					float l;
					if (float.TryParse(d["InvestmentMax"], out l))
						c.investmentMax = l;
					else
					{
						Debug.LogWarning("Row information does not contain investment max value in numeric format, setting to default -1: " + d["InvestmentMax"]);
						c.investmentMax = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain investment max value, setting to default -1");
					c.investmentMax = -1;
				}

				if (d.ContainsKey("GoalLimit"))
				{
					float l;
					if (float.TryParse(d["GoalLimit"], out l))
						c.goalLimit = l;
					else
					{
						Debug.LogWarning("Row information does not contain goal limit value in numeric format, setting to default -1: " + d["GoalLimit"]);
						c.goalLimit = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain goal limit value, setting to default -1");
					c.goalLimit = -1;
				}

				if (d.ContainsKey("GoalFee"))
				{
					int l;
					if (int.TryParse(d["GoalFee"], out l))
						c.goalFee = l;
					else
					{
						Debug.LogWarning("Row information does not contain goal fee value in numeric format, setting to default -1: " + d["GoalFee"]);
						c.goalFee = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain goal fee value, setting to default -1");
					c.goalFee = -1;
				}

				if (d.ContainsKey("BonusFee"))
				{
					int l;
					if (int.TryParse(d["BonusFee"], out l))
						c.bonusFee = l;
					else
					{
						Debug.LogWarning("Row information does not contain bonus fee value in numeric format, setting to default -1: " + d["BonusFee"]);
						c.bonusFee = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain bonus fee value, setting to default -1");
					c.bonusFee = -1;
				}

				if (d.ContainsKey("OutcomeMsg"))
				{
					// Empty pieces are dropped, so "Won|Lost|" and "Won||Lost" both give two
					// messages, and an empty cell gives an empty list.
					string[] om = d["OutcomeMsg"].Split(new char[]{'|'});
					foreach (string s in om)
						if (s != string.Empty)
						c.outcomeMsgs.Add(s);
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain outcome messages, setting to default 'null'");
					// Null rather than empty, so callers of OutcomeToString would throw on such a
					// record.
					c.outcomeMsgs = null;
				}
						
				if (d.ContainsKey("StockIDs"))
				{
					string[] sid = d["StockIDs"].Split(new char[]{'|'});
					foreach (string s in sid)
						if (s != string.Empty)
							c.stockIDs.Add(s);
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain stock ids, setting to default empty list");
					// This is the same state the field initializer already gives, an empty list,
					// unlike outcomeMsgs, which becomes null.
					c.stockIDs = new List<string>();
				}

				ct.Add(c);
			}
			
			return ct;
		}

		/// <summary>
		/// Appends each ID plus '|' and then strips the final separator: ["A","B"] builds "A|B|"
		/// and returns "A|B". An empty list returns the empty string. stockIDs must be non-null.
		/// </summary>
		public string StockIDsToString()
		{
			string str = string.Empty;
			foreach (string s in stockIDs)
			{
				str += s + "|";
			}
			if (str.Length > 0)
				str = str.Remove(str.Length - 1);
			return str;
		}

		/// <summary>
		/// Performs the same join as StockIDsToString, over outcomeMsgs.
		/// </summary>
		public string OutcomeToString()
		{
			string str = string.Empty;
			foreach (string s in outcomeMsgs)
			{
				str += s + "|";
			}
			if (str.Length > 0)
				str = str.Remove(str.Length - 1);
			return str;
		}

		/// <summary>
		/// Tab-separated. investmentMax comes before investmentMin, and profileMsg and the outcome
		/// messages are not included.
		/// </summary>
		public override string ToString()
		{
			return id + "\t" + fullName + "\t" + visualRef + "\t" + investmentMax + "\t" + investmentMin + "\t" + goalLimit + "\t" + goalFee + "\t" + bonusFee + "\t" + StockIDsToString();
		}
		
		/// <summary>
		/// Produces a layout with RequiredReputation and UnlockID columns that have no field here.
		/// RequiredReputation takes id's type (int) with "0"; UnlockID and ProfileMsg take string
		/// type with empty values. fullName and visualRef must be non-null because GetType is
		/// called on them.
		/// </summary>
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> dict = new Dictionary<string, RowInfo>();
			dict.Add("ID", new RowInfo(id.GetType(), id.ToString()));
			dict.Add("FullName", new RowInfo(fullName.GetType(), "(TEXT MISSING)"));
			dict.Add("RequiredReputation", new RowInfo(id.GetType(), "0"));
			dict.Add("UnlockID", new RowInfo(fullName.GetType(), string.Empty));
			dict.Add("ProfileMsg", new RowInfo(fullName.GetType(), string.Empty));
			dict.Add("InvestmentMin", new RowInfo(investmentMin.GetType(), investmentMin.ToString()));
			dict.Add("InvestmentMax", new RowInfo(investmentMax.GetType(), investmentMax.ToString()));
			dict.Add("GoalLimit", new RowInfo(goalLimit.GetType(), goalLimit.ToString()));
			dict.Add("GoalFee", new RowInfo(goalFee.GetType(), goalFee.ToString()));
			dict.Add("BonusFee", new RowInfo(bonusFee.GetType(), bonusFee.ToString()));
			// Always written as four "(TEXT MISSING)" entries joined by '|', whatever outcomeMsgs
			// holds.
			dict.Add("OutcomeMsg", new RowInfo(fullName.GetType(), "(TEXT MISSING)|(TEXT MISSING)|(TEXT MISSING)|(TEXT MISSING)"));
			// The value goes through StockIDsToString, so a cell parsed from "A||B|" comes back as
			// "A|B".
			dict.Add("StockIDs", new RowInfo(fullName.GetType(), StockIDsToString()));
			dict.Add("VisualRef", new RowInfo(visualRef.GetType(), visualRef));

			return dict;
		}
	}
}
