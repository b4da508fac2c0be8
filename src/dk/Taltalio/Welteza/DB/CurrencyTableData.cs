/*
 * Converts rows of column-name-to-string cells into currency records and back into typed row
 * descriptions. StringDictionaryToTableData reads the ID, Name, Details and Ratio keys of each
 * row. A missing key is defaulted and logged only when requireAllFields is set; otherwise the
 * field keeps null or 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class CurrencyTableData
	{
		public string id;
		public string name;
		public string details;
		public int ratio;
		
		/// <summary>
		/// Returns null for a null list and an empty list for an empty one. Each row becomes one
		/// record, in input order, with no duplicate checks.
		/// </summary>
		public static List<CurrencyTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;

			List<CurrencyTableData> ct = new List<CurrencyTableData>();

			foreach (Dictionary<string, string> d in data)
			{
				CurrencyTableData c = new CurrencyTableData();

				if (d.ContainsKey("ID"))
					c.id = d["ID"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain currency ID, setting to default 'none'");
					c.id = "none";
				}

				if (d.ContainsKey("Name"))
					c.name = d["Name"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain currency name, setting to default 'none'");
					c.name = "none";
				}

				if (d.ContainsKey("Details"))
					c.details = d["Details"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain currency details, setting to default 'none'");
					c.details = "none";
				}

				if (d.ContainsKey("Ratio"))
				{
					int l;
					// A value that does not parse, e.g. "12x" or "3000000000" (beyond int range),
					// yields -1, the same value a missing Ratio gets under requireAllFields.
					if (int.TryParse(d["Ratio"], out l))
						c.ratio = l;
					else
					{
						Debug.LogWarning("Row information does not contain currency ratio in numeric format, setting to default -1: " + d["Ratio"]);
						c.ratio = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain currency ratio, setting to default -1");
					c.ratio = -1;
				}

				ct.Add(c);
			}
			
			return ct;
		}

		public override string ToString()
		{
			return id + "\t" + name + "\t" + details + "\t" + ratio;
		}
		
		/// <summary>
		/// Requires id, name and details to be non-null, since GetType is called on each. Name and
		/// Details are filled with the literal "(TEXT MISSING)" rather than the field values.
		/// </summary>
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> dict = new Dictionary<string, RowInfo>();
			dict.Add("ID", new RowInfo(id.GetType(), id.ToString()));
			dict.Add("Name", new RowInfo(name.GetType(), "(TEXT MISSING)"));
			dict.Add("Details", new RowInfo(details.GetType(), "(TEXT MISSING)"));
			dict.Add("Ratio", new RowInfo(ratio.GetType(), ratio.ToString()));

			return dict;
		}
	}
}
