/*
 * Parses indicator rows into records with an integer ID and name and details strings. An ID that
 * fails int parsing becomes -1, as does a missing ID when requireAllFields is set. Missing strings
 * become "none" in that case and stay null otherwise. A null input list returns null, and each row
 * yields one record in input order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class IndicatorTableData
	{
		public int id;
		public string name;
		public string details;

		public static List<IndicatorTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<IndicatorTableData> it = new List<IndicatorTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				IndicatorTableData i = new IndicatorTableData();
				
				if (d.ContainsKey("ID"))
				{
					int l;
					if (int.TryParse(d["ID"], out l))
						i.id = l;
					else
					{
						Debug.LogWarning("Row information does not contain indicator ID in numeric format, setting to default -1: " + d["ID"]);
						i.id = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain indicator row ID, setting to default -1");
					i.id = -1;
				}

				if (d.ContainsKey("Name"))
					i.name = d["Name"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain indicator name, setting to default 'none'");
					i.name = "none";
				}

				if (d.ContainsKey("Details"))
					i.details = d["Details"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain indicator details, setting to default 'none'");
					i.details = "none";
				}
				
				it.Add(i);
			}
			
			return it;
		}
	}
}
