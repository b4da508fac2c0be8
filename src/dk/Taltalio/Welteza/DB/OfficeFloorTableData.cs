/*
 * Parses office floor rows into records and writes them back as typed row descriptions. Integer
 * columns (ID into level, ReputationToUnlock and Height) use int.TryParse and fall back to -1.
 * String columns fall back to "none" only when requireAllFields is set; otherwise missing values
 * stay null or 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
	public class OfficeFloorTableData // данные о этаже...
	{
		/// <summary>
		/// Filled from the "ID" column, not from a "Level" column.
		/// </summary>
		public int level; //ID
		public string name;
		/// <summary>
		/// Read from the "Description" key.
		/// </summary>
		public string desciption;
		public int reputationToUnlock;
		public int height;
		public string playerAppellation;
		
		/// <summary>
		/// Returns null for null input and one record per row in input order, with no check for
		/// repeated levels.
		/// </summary>
		public static List<OfficeFloorTableData> StringDictionaryToTableData(List<Dictionary<string,string>> data, bool requireAllFields)
		{
			if (data == null)
				return null;
			
			List<OfficeFloorTableData> ot = new List<OfficeFloorTableData>();
			
			foreach (Dictionary<string, string> d in data)
			{
				OfficeFloorTableData o = new OfficeFloorTableData();
				
				if (d.ContainsKey("ID"))
				{
					int l;
					// For example "4" sets level to 4, while "4th" logs a warning and sets -1.
					if (int.TryParse(d["ID"], out l))
						o.level = l;
					else
					{
						Debug.LogWarning("Row information does not contain unlock Level in numeric format, setting to default -1: " + d["ID"]);
						o.level = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain unlock row Level, setting to default -1");
					o.level = -1;
				}

				if (d.ContainsKey("Name"))
					o.name = d["Name"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain unlock name, setting to default 'none'");
					o.name = "none";
				}

				if (d.ContainsKey("Description"))
					o.desciption = d["Description"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain Description, setting to default 'none'");
					o.desciption = "none";
				}

				if (d.ContainsKey("ReputationToUnlock"))
				{
					int l;
					if (int.TryParse(d["ReputationToUnlock"], out l))
						o.reputationToUnlock = l;
					else
					{
						Debug.LogWarning("Row information does not contain unlock ReputationToUnlock in numeric format, setting to default -1: " + d["ReputationToUnlock"]);
						o.reputationToUnlock = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain unlock row ReputationToUnlock, setting to default -1");
					o.reputationToUnlock = -1;
				}

				if (d.ContainsKey("Height"))
				{
					int l;
					if (int.TryParse(d["Height"], out l))
						o.height = l;
					else
					{
						Debug.LogWarning("Row information does not contain unlock Height in numeric format, setting to default -1: " + d["Height"]);
						o.height = -1;
					}
				}
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain unlock row Height, setting to default -1");
					o.height = -1;
				}

				if (d.ContainsKey("PlayerAppellation"))
					o.playerAppellation = d["PlayerAppellation"];
				else if (requireAllFields)
				{
					Debug.LogWarning("Row information does not contain PlayerAppellation, setting to default 'none'");
					o.playerAppellation = "none";
				}
				
				ot.Add(o);
			}
			
			return ot;
		}

		/// <summary>
		/// Tab-separated in field order, six columns.
		/// </summary>
		public override string ToString()
		{
			return level + "\t" + name + "\t" + desciption + "\t" + reputationToUnlock + "\t" + height + "\t" + playerAppellation;
		}
		
		/// <summary>
		/// name, desciption and playerAppellation must be non-null for GetType, and all three are
		/// written as "(TEXT MISSING)"; the integer fields keep their values.
		/// </summary>
		public Dictionary<string, RowInfo> ToRowInfo()
		{
			Dictionary<string, RowInfo> dict = new Dictionary<string, RowInfo>();
			// The level is written under "Level", whereas StringDictionaryToTableData reads it
			// from "ID", so renaming one key does not affect the other.
			dict.Add("Level", new RowInfo(level.GetType(), level.ToString()));
			dict.Add("Name", new RowInfo(name.GetType(), "(TEXT MISSING)"));
			dict.Add("Description", new RowInfo(desciption.GetType(), "(TEXT MISSING)"));
			dict.Add("ReputationToUnlock", new RowInfo(reputationToUnlock.GetType(), reputationToUnlock.ToString()));
			dict.Add("Height", new RowInfo(height.GetType(), height.ToString()));
			dict.Add("PlayerAppellation", new RowInfo(playerAppellation.GetType(), "(TEXT MISSING)"));
			
			return dict;
		}
	}
}
