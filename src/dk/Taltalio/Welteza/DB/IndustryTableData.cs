/*
 * Parses industry rows into records whose ID, name and details are all kept as strings, and writes
 * them back as typed row descriptions. With requireAllFields, a missing column becomes "none";
 * without it, the field stays null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class IndustryTableData
	{
		public string id;
		public string name;
		public string details;
		
		public static List<IndustryTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<IndustryTableData> gt = new List<IndustryTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				IndustryTableData g = new IndustryTableData();
				
				if (d.ContainsKey("ID"))
					g.id = d["ID"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain group ID, setting to default 'none'");
					g.id = "none";
				}
				
				if (d.ContainsKey("Name"))
					g.name = d["Name"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain group name, setting to default 'none'");
					g.name = "none";
				}
				
				if (d.ContainsKey("Details"))
					g.details = d["Details"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain group details, setting to default 'none'");
					g.details = "none";
				}
				
				gt.Add(g);
			}
			
			return gt;
		}

		public override string ToString()
		{
			return id + "\t" + name + "\t" + details;
		}
		
		/// <summary>
		/// Every field must be non-null for GetType. Only the ID keeps its value; name and details
		/// are written as the literal "(TEXT MISSING)".
		/// </summary>
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> dict = new Dictionary<string, RowInfo>();
			dict.Add("ID", new RowInfo(id.GetType(), id.ToString()));
			dict.Add("Name", new RowInfo(name.GetType(), "(TEXT MISSING)"));
			dict.Add("Details", new RowInfo(details.GetType(), "(TEXT MISSING)"));
			
			return dict;
		}
	}
}
