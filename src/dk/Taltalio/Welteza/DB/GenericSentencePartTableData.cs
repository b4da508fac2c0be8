/*
 * Converts sentence-part rows into records holding three integer IDs and two strings, and back
 * into typed row descriptions. Integer columns fall back to -1 when unparsable or when missing
 * under requireAllFields, and text columns fall back to "none" in that case. ToString and
 * ToRowInfo leave out ID and emit only the structure ID, part ID, type and text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class GenericSentencePartTableData 
	{
		public int ID;
		public int structureID;
		public int partID;
		public string type;
		public string text;
		
		/// <summary>
		/// Returns null for null input and one record per row in input order. A row missing a key
		/// without requireAllFields keeps 0 or null for that field.
		/// </summary>
		public static List<GenericSentencePartTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<GenericSentencePartTableData> sp = new List<GenericSentencePartTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				GenericSentencePartTableData p = new GenericSentencePartTableData();

				if (d.ContainsKey("ID"))
				{
					int l;
					// For example "12" gives 12, while "" or "1.0" fails int parsing and gives -1.
					if (int.TryParse(d["ID"], out l))
						p.ID = l;
					else
					{
						Debug.LogWarning("Row information does not contain ID in numeric format, setting to default -1: " + d["ID"]);
						p.ID = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain row ID, setting to default -1");
					p.ID = -1;
				}

				if (d.ContainsKey("StructureID"))
				{
					int l;
					if (int.TryParse(d["StructureID"], out l))
						p.structureID = l;
					else
					{
						Debug.LogWarning("Row information does not contain structure ID in numeric format, setting to default -1: " + d["StructureID"]);
						p.structureID = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain structure row ID, setting to default -1");
					p.structureID = -1;
				}

				if (d.ContainsKey("PartID"))
				{
					int l;
					if (int.TryParse(d["PartID"], out l))
						p.partID = l;
					else
					{
						Debug.LogWarning("Row information does not contain part id in numeric format, setting to default -1: " + d["PartID"]);
						p.partID = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain part id, setting to default -1");
					p.partID = -1;
				}

				if (d.ContainsKey("Type"))
				{
					p.type = d["Type"];
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not type, setting to default 'none'");
					p.type = "none";
				}

				if (d.ContainsKey("Text"))
				{
					p.text = d["Text"];
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not text, setting to default 'none'");
					p.text = "none";
				}

				sp.Add(p);
			}
			return sp;
		}

		public override string ToString()
		{
			// The result ends with a trailing tab after the text.
			return structureID + "\t" + partID + "\t" + type + "\t" + text + "\t";
		}
		
		/// <summary>
		/// type and text must be non-null for GetType. type is written with its own value, while
		/// text is written as the literal "(TEXT MISSING)".
		/// </summary>
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> dict = new Dictionary<string, RowInfo>();
			dict.Add("StructureID", new RowInfo(structureID.GetType(), structureID.ToString()));
			dict.Add("PartID", new RowInfo(partID.GetType(), partID.ToString()));
			dict.Add("Type", new RowInfo(type.GetType(), type));
			dict.Add("Text", new RowInfo(text.GetType(), "(TEXT MISSING)"));
			
			return dict;
		}
	}
}
