/*
 * Turns rows of string-keyed columns into text entries made of an id and a text, and back into a
 * per-column description. StringDictionaryToTableData reads the "ID" and "Text" keys of each row,
 * and ToRowInfo produces entries under the same two keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace dk.Taltalio.Welteza.DB
{
	[Serializable]
	public class UITextTableData
	{
		public string id;
		public string text;

		public UITextTableData()
		{
		}

		/// <summary>
		/// Returns null for null input, otherwise one entry per row in row order. A missing key
		/// leaves its field null unless requireAllFields is set, in which case the field becomes
		/// "none" and a warning is logged.
		/// </summary>
		public static List<UITextTableData> StringDictionaryToTableData(List<Dictionary<string, string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			List<UITextTableData> tabledata = new List<UITextTableData>();
			foreach (Dictionary<string, string> row in data)
			{
				UITextTableData tableRow = new UITextTableData();
				if (row.ContainsKey("ID"))
				{
					tableRow.id = row["ID"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain id, setting to default 'none'");
						tableRow.id = "none";
					}
				}
				if (row.ContainsKey("Text"))
				{
					tableRow.text = row["Text"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain text, setting to default 'none'");
						tableRow.text = "none";
					}
				}
				tabledata.Add(tableRow);
			}
			return tabledata;
		}
		public override string ToString()
		{
			return id + "\t" + text;
		}

		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> info = new Dictionary<string, RowInfo>();
			info.Add("ID", new RowInfo(id.GetType(), id.ToString()));
			info.Add("Text", new RowInfo(text.GetType(), "(TEXT MISSING)"));
			return info;
		}
	}
}
