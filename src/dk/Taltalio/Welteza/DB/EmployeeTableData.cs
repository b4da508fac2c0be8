/*
 * Parses employee rows into a name and a list of stock IDs split from a pipe-separated StockIDs
 * cell, dropping empty pieces. A missing StockIDs key leaves the list empty, unless
 * requireAllFields is set, in which case it becomes null, so readers must handle both.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class EmployeeTableData
	{
		public string name;
		public List<string> stockIDs = new List<string>();

		public static List<EmployeeTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<EmployeeTableData> et = new List<EmployeeTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				EmployeeTableData e = new EmployeeTableData();
				
				if (d.ContainsKey("Name"))
					e.name = d["Name"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain employee name, setting to default 'none'");
					e.name = "none";
				}
				
				if (d.ContainsKey("StockIDs"))
				{
					string[] sid = d["StockIDs"].Split(new char[]{'|'});
					foreach (string s in sid)
						if (s != string.Empty)
							e.stockIDs.Add(s);
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain stock ids, setting to default 'null'");
					e.stockIDs = null;
				}

				et.Add(e);
			}
			
			return et;
		}
	}
}
