/*
 * Parses pattern rows into records with an integer ID and four strings, and looks a record up by
 * ID. An unparsable ID becomes -1. With requireAllFields, missing columns become -1 or "none";
 * without it, they stay 0 or null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class PatternTableData
	{
		public int id;
		public string name;
		public string details;
		public string type;
		/// <summary>
		/// Stored as the raw cell text, without splitting.
		/// </summary>
		public string keyPoints;
		
		public static List<PatternTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<PatternTableData> pt = new List<PatternTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				PatternTableData p = new PatternTableData();
				
				if (d.ContainsKey("ID"))
				{
					int i;
					if (int.TryParse(d["ID"], out i))
						p.id = i;
					else
					{
						Debug.LogWarning("Row information does not contain pattern row ID in numeric format, setting to default -1: " + d["ID"]);
						p.id = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain pattern row ID, setting to default -1");
					p.id = -1;
				}

				if (d.ContainsKey("Name"))
					p.name = d["Name"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain pattern name, setting to default 'none'");
					p.name = "none";
				}

				if (d.ContainsKey("Details"))
					p.details = d["Details"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain pattern details, setting to default 'none'");
					p.details = "none";
				}

				if (d.ContainsKey("Type"))
					p.type = d["Type"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain pattern type, setting to default 'none'");
					p.type = "none";
				}

				if (d.ContainsKey("KeyPoints"))
					p.keyPoints = d["KeyPoints"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain key points cell, setting to default 'none'");
					p.keyPoints = "none";
				}

				
				pt.Add(p);
			}
			
			return pt;
		}

		/// <summary>
		/// Scans the list in order and returns the first record whose id matches, so with duplicate
		/// IDs the earliest wins; returns null if none match. data must be non-null. Searching for
		/// -1 can match rows whose ID failed to parse.
		/// </summary>
		public static PatternTableData FindWithID(int id, List<PatternTableData> data)
		{
			foreach (PatternTableData p in data)
			{
				if (p.id == id)
					return p;
			}
			
			return null;
		}
	}
}
