/*
 * Parses rows of string-keyed columns into mission entries, each with an id, a logo, a title, a
 * description and an expiry time. These values are taken from the ID, LogoURL, Title, Description
 * and Expires columns of each row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace dk.Taltalio.Welteza.DB
{
	[Serializable]
	public class WeltezaMissionTableData
	{
		public string id;
		public string logo;
		public string title;
		public string description;
		public DateTime expires;

		public WeltezaMissionTableData()
		{
		}

		/// <summary>
		/// Returns null for null input, otherwise one entry per row in row order. A missing text
		/// column leaves its field null unless requireAllFields is set, which substitutes "none"
		/// and logs a warning.
		/// </summary>
		public static List<WeltezaMissionTableData> StringDictionaryToTableData(List<Dictionary<string, string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			List<WeltezaMissionTableData> tabledata = new List<WeltezaMissionTableData>();
			foreach (Dictionary<string, string> row in data)
			{
				WeltezaMissionTableData tableRow = new WeltezaMissionTableData();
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
				if (row.ContainsKey("LogoURL"))
				{
					tableRow.logo = row["LogoURL"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain text, setting to default 'none'");
						tableRow.logo = "none";
					}
				}
				if (row.ContainsKey("Title"))
				{
					tableRow.title = row["Title"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain text, setting to default 'none'");
						tableRow.title = "none";
					}
				}
				if (row.ContainsKey("Description"))
				{
					tableRow.description = row["Description"];
				}
				else
				{
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain text, setting to default 'none'");
						tableRow.description = "none";
					}
				}
				if (row.ContainsKey("Expires"))
				{
					// DateTime.TryParse reads the text using the current culture's formats, so the
					// same string can give different results under different culture settings.
					// Unparsable text falls back to midnight at the start of the current local
					// day.
					if (!DateTime.TryParse(row["Expires"], out tableRow.expires))
					{
						Debug.LogWarning("Row information does not contain time in datetime format, setting to default today: " + row["Expires"]);
						tableRow.expires = DateTime.Today;
					}
				}
				else
				{
					// Without requireAllFields a missing Expires column keeps DateTime's default
					// value, DateTime.MinValue, rather than today.
					if (requireAllFields)
					{
						Debug.LogWarning("Row information does not contain time, setting to default today");
						tableRow.expires = DateTime.Today;
					}
				}
				tabledata.Add(tableRow);
			}
			return tabledata;
		}

	}
}
