/*
 * Parses rows of string-keyed columns into reward entries, each linking a mission id to a reward
 * type name and an amount.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace dk.Taltalio.Welteza.DB
{
	[Serializable]
	public class WeltezaRewardTableData
	{
		public string missionID;
		public string type;
		public int amount;

		public WeltezaRewardTableData()
		{
		}

		/// <summary>
		/// Returns null for null input, otherwise one entry per row in row order. MissionID and
		/// Type are copied as raw strings, and "none" is substituted for a missing one under
		/// requireAllFields.
		/// </summary>
		public static List<WeltezaRewardTableData> StringDictionaryToTableData(List<Dictionary<string, string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			List<WeltezaRewardTableData> tabledata = new List<WeltezaRewardTableData>();
			foreach (Dictionary<string, string> row in data)
			{
				WeltezaRewardTableData tableRow = new WeltezaRewardTableData();
				if (row.ContainsKey("MissionID"))
				{
					tableRow.missionID = row["MissionID"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain id, setting to default 'none'");
						tableRow.missionID = "none";
					}
				}
				if (row.ContainsKey("Type"))
				{
					tableRow.type = row["Type"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain text, setting to default 'none'");
						tableRow.type = "none";
					}
				}
				if (row.ContainsKey("Amount"))
				{
					// Non-numeric text such as "5x" sets the amount to -1 regardless of
					// requireAllFields. A missing column leaves the amount at 0 unless
					// requireAllFields sets it to -1.
					if (!int.TryParse(row["Amount"], out tableRow.amount))
					{
						Debug.LogWarning("Row information does not contain unlock ID in numeric format, setting to default -1: " + row["Amount"]);
						tableRow.amount = -1;
					}
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain unlock row ID, setting to default -1");
						tableRow.amount = -1;
					}
				}

				tabledata.Add(tableRow);
			}
			return tabledata;
		}

	}
}
