/*
 * Turns rows of string-keyed columns into unlock entries and formats them back out.
 * StringDictionaryToTableData parses each column into a typed field. PrevIDsToString joins the
 * prerequisite list with '|', the same separator the parser splits on, and both ToString and
 * ToRowInfo use it to emit that list. Malformed numbers become -1 with a warning, and absent
 * columns are filled with defaults only when requireAllFields is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace dk.Taltalio.Welteza.DB
{
	[Serializable]
	public class UnlockTableData
	{
		public int id;
		/// <summary>
		/// Initialised here so an entry always starts with an empty list rather than null; parsing
		/// only appends to it.
		/// </summary>
		public List<int> prevIDs = new List<int>();
		public int floorIndex;
		public int visualIndex;
		public string name;
		public int price;
		public UnlockType type;
		public string desciption;
		public int repIncrease;

		public UnlockTableData()
		{
		}

		/// <summary>
		/// Returns null for null input, otherwise one entry per row in row order. Without
		/// requireAllFields a missing column keeps the field's default: 0 for numbers, null for
		/// strings, the empty list for prevIDs and the enum's default value for type.
		/// </summary>
		public static List<UnlockTableData> StringDictionaryToTableData(List<Dictionary<string, string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			List<UnlockTableData> tabledata = new List<UnlockTableData>();
			foreach (Dictionary<string, string> row in data)
			{
				UnlockTableData tableRow = new UnlockTableData();
				if (row.ContainsKey("ID"))
				{
					// TryParse writes 0 to the field on failure, and that 0 is then replaced by
					// -1. A value such as "abc" therefore ends as -1 whether or not
					// requireAllFields is set.
					if (!int.TryParse(row["ID"], out tableRow.id))
					{
						Debug.LogWarning("Row information does not contain unlock ID in numeric format, setting to default -1: " + row["ID"]);
						tableRow.id = -1;
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock row ID, setting to default -1");
						tableRow.id = -1;
					}
				}
				if (row.ContainsKey("PrevIDs"))
				{
					// Example: "3|x|7" splits into three parts and yields [3, 7], because
					// non-numeric parts are skipped without a warning. An empty string yields an
					// empty list.
					string[] refStrSplits = row["PrevIDs"].Split('|');
					foreach (string refStrPart in refStrSplits)
					{
						int refRowID = -1;
						if (int.TryParse(refStrPart, out refRowID))//Its a reference to another row in the table
						{
							tableRow.prevIDs.Add(refRowID);
						}
					}
				}
				else
				{
					// A missing PrevIDs leaves the list empty, so PrevIDsToString and ToString
					// still work.
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain ref string to unlocks, setting to default empty list");
						tableRow.prevIDs = new List<int>();
					}
				}
				// FloorIndex, VisualIndex, Price and RepIncrease follow the same pattern as ID.
				// Unparsable text gives -1 and the raw value appears in the warning, while a
				// missing column gives -1 only under requireAllFields.
				if (row.ContainsKey("FloorIndex"))
				{
					if (!int.TryParse(row["FloorIndex"], out tableRow.floorIndex))
					{
						Debug.LogWarning("Row information does not contain unlock FloorIndex in numeric format, setting to default -1: " + row["FloorIndex"]);
						tableRow.floorIndex = -1;
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock row FloorIndex, setting to default -1");
						tableRow.floorIndex = -1;
					}
				}
				if (row.ContainsKey("VisualIndex"))
				{
					if (!int.TryParse(row["VisualIndex"], out tableRow.visualIndex))
					{
						Debug.LogWarning("Row information does not contain unlock VisualIndex in numeric format, setting to default -1: " + row["VisualIndex"]);
						tableRow.visualIndex = -1;
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock row VisualIndex, setting to default -1");
						tableRow.visualIndex = -1;
					}
				}
				if (row.ContainsKey("Name"))
				{
					tableRow.name = row["Name"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock name, setting to default 'none'");
						tableRow.name = "none";
					}
				}
				if (row.ContainsKey("Price"))
				{
					if (!int.TryParse(row["Price"], out tableRow.price))
					{
						Debug.LogWarning("Row information does not contain price in numeric format, setting to default -1: " + row["Price"]);
						tableRow.price = -1;
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain price, setting to default -1");
						tableRow.price = -1;
					}
				}
				// The name is matched ignoring case; an unknown or empty name leaves the default
				// type with a warning. Numeric strings are also accepted, even ones outside the
				// defined values.
				if (row.ContainsKey("Type"))
				{
					if (!System.Enum.TryParse(row["Type"], true, out tableRow.type))
					{
						Debug.LogWarning("Row information does not contain a known unlock type, not setting it: " + row["Type"]);
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock type, not setting it");
					}
				}
				if (row.ContainsKey("Description"))
				{
					tableRow.desciption = row["Description"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain Description, setting to default 'none'");
						tableRow.desciption = "none";
					}
				}
				if (row.ContainsKey("RepIncrease"))
				{
					if (!int.TryParse(row["RepIncrease"], out tableRow.repIncrease))
					{
						Debug.LogWarning("Row information does not contain unlock RepIncrease in numeric format, setting to default -1: " + row["RepIncrease"]);
						tableRow.repIncrease = -1;
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock row RepIncrease, setting to default -1");
						tableRow.repIncrease = -1;
					}
				}



				tabledata.Add(tableRow);
			}
			return tabledata;
		}

		/// <summary>
		/// Appends "id|" for each entry and then drops the final separator. For example, [3, 7]
		/// builds "3|7|" and returns "3|7", and an empty list returns an empty string.
		/// </summary>
		public string PrevIDsToString()
		{
			string retValue = string.Empty;
			foreach (int id in prevIDs)
			{
				retValue += (id + "|");
			}
			if (retValue.Length > 0)
			{
				retValue = retValue.Remove(retValue.Length - 1);
			}
			return retValue;
		}

		public override string ToString()
		{
			// The values are tab-separated in this order: id, prerequisites, floor index, visual
			// index, name, price, type, description and rep increase.
			return "" + id + "\t" + PrevIDsToString() + "\t" + floorIndex + "\t" + visualIndex + "\t" + name + "\t" + price + "\t" + type + "\t" + desciption + "\t" + repIncrease;
		}
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			// Each column key maps to a RowInfo built from a runtime type and a string. Name and
			// Description carry the fixed text "(TEXT MISSING)" rather than the field values.
			Dictionary<string, RowInfo> info = new Dictionary<string, RowInfo>();
			info.Add("ID", new RowInfo(id.GetType(), id.ToString()));
			info.Add("Name", new RowInfo(name.GetType(), "(TEXT MISSING)"));
			info.Add("PrevIDs", new RowInfo(name.GetType(), PrevIDsToString()));
			info.Add("FloorIndex", new RowInfo(floorIndex.GetType(), floorIndex.ToString()));
			info.Add("VisualIndex", new RowInfo(visualIndex.GetType(), visualIndex.ToString()));
			info.Add("Price", new RowInfo(price.GetType(), price.ToString()));
			info.Add("Type", new RowInfo(name.GetType(), type.ToString()));
			info.Add("RepIncrease", new RowInfo(repIncrease.GetType(), repIncrease.ToString()));
			info.Add("Description", new RowInfo(desciption.GetType(), "(TEXT MISSING)"));
			return info;
		}
	}
}
