/*
 * Parses price rows into records holding session and stock IDs, a timestamp, opening and target
 * prices, and a raw patterns string. Each column is optional unless requireAllFields is set. The
 * defaults are "none" for strings, -1 for prices and today's date for the time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class PriceTableData
	{
		public string sessionID;
		public string stockID;
		/// <summary>
		/// Left at default(DateTime), i.e. DateTime.MinValue, when the Time column is missing and
		/// requireAllFields is false.
		/// </summary>
		public System.DateTime time;
		public float openingPrice;
		public float targetPrice;
		/// <summary>
		/// Kept as the raw cell text; nothing splits it here.
		/// </summary>
		public string patterns;
		
		public static List<PriceTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<PriceTableData> sp = new List<PriceTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				PriceTableData s = new PriceTableData();

				if (d.ContainsKey("SessionID"))
					s.sessionID = d["SessionID"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain session ID, setting to default 'none'");
					s.sessionID = "none";
				}

				if (d.ContainsKey("StockID"))
					s.stockID = d["StockID"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain historic price stock ID, setting to default 'none'");
					s.stockID = "none";
				}
				
				if (d.ContainsKey("Time"))
				{
					System.DateTime t;
					// Parsed with DateTime.TryParse under the current culture, so which date
					// formats succeed depends on the machine's settings. For example "not a date"
					// falls back to today.
					if (System.DateTime.TryParse(d["Time"], out t))
						s.time = t;
					else
					{
						Debug.LogWarning("Row information does not contain historic price time in datetime format, setting to default today: " + d["Time"]);
						// DateTime.Today is the local date at midnight, so this default changes
						// with the day the data is loaded.
						s.time = System.DateTime.Today;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain historic price time, setting to default today");
					s.time = System.DateTime.Today;
				}
				
				if (d.ContainsKey("OpeningPrice"))
				{
					float l;
					// A failed parse sets -1, so a stored -1 cannot be told apart from a bad or
					// required but missing cell.
					if (float.TryParse(d["OpeningPrice"], out l))
						s.openingPrice = l;
					else
					{
						Debug.LogWarning("Row information does not contain opening price info in numeric format, setting to default -1: " + d["OpeningPrice"]);
						s.openingPrice = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain opening price info, setting to default -1");
					s.openingPrice = -1;
				}
				
				if (d.ContainsKey("TargetPrice"))
				{
					float l;
					if (float.TryParse(d["TargetPrice"], out l))
						s.targetPrice = l;
					else
					{
						Debug.LogWarning("Row information does not contain target price info in numeric format, setting to default -1: " + d["TargetPrice"]);
						s.targetPrice = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain garget price info, setting to default -1");
					s.targetPrice = -1;
				}

				if (d.ContainsKey("Patterns"))
				{
					s.patterns = d["Patterns"];
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain patterns, setting to default 'none'");
					s.patterns = "none";
				}

				sp.Add(s);
			}
			return sp;
		}
	}
}
