/*
 * Converts rows with ID, PartCount and Module columns into records and back into typed row
 * descriptions. Unparsable integers, and required but missing integers, become -1, and a required
 * but missing module becomes "none".
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class GenericSentenceStructureTableData 
	{
		public int id;
		public int partCount;
		public string module;
		
		/// <summary>
		/// Returns null for null input. Otherwise each row yields one record in input order;
		/// without requireAllFields, an absent column leaves 0 or null.
		/// </summary>
		public static List<GenericSentenceStructureTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<GenericSentenceStructureTableData> sp = new List<GenericSentenceStructureTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				GenericSentenceStructureTableData s = new GenericSentenceStructureTableData();

				if (d.ContainsKey("ID"))
				{
					int l;
					if (int.TryParse(d["ID"], out l))
						s.id = l;
					else
					{
						Debug.LogWarning("Row information does not contain structure ID in numeric format, setting to default -1: " + d["ID"]);
						s.id = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain structure row ID, setting to default -1");
					s.id = -1;
				}
				
				if (d.ContainsKey("PartCount"))
				{
					int l;
					// For example "3" sets partCount to 3, while "three" logs a warning and sets
					// -1.
					if (int.TryParse(d["PartCount"], out l))
						s.partCount = l;
					else
					{
						Debug.LogWarning("Row information does not contain part count in numeric format, setting to default -1: " + d["PartCount"]);
						s.partCount = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain part count, setting to default -1");
					s.partCount = -1;
				}
				
				if (d.ContainsKey("Module"))
				{
					s.module = d["Module"];
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain module, setting to default 'none'");
					s.module = "none";
				}

				sp.Add(s);
			}
			return sp;
		}

		public override string ToString()
		{
			return id + "\t" + partCount + "\t" + module;
		}
		
		/// <summary>
		/// module must be non-null for GetType. Besides the three parsed columns, it adds Positive,
		/// Negative and Neutral, each typed bool with the value "0", which have no field in this
		/// class.
		/// </summary>
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> dict = new Dictionary<string, RowInfo>();
			dict.Add("ID", new RowInfo(id.GetType(), id.ToString()));
			dict.Add("PartCount", new RowInfo(partCount.GetType(), partCount.ToString()));
			dict.Add("Module", new RowInfo(module.GetType(), module));

			dict.Add("Positive", new RowInfo(typeof(bool), "0"));
			dict.Add("Negative", new RowInfo(typeof(bool), "0"));
			dict.Add("Neutral", new RowInfo(typeof(bool), "0"));
			
			return dict;
		}
	}
}
