/*
 * Holds per-source news settings set in the inspector and finds a source's accuracy by a linear
 * scan.
 */
using System.Collections.Generic;
using UnityEngine;

public class DayNewsContainer : MonoBehaviour
{
	[SerializeField]
	private bool debug;
	[SerializeField]
	private List<NewsSourceInfoContainer> newsSourceInfo;

	public List<NewsSourceInfoContainer> NewsSourceInfo
	{
		get { return newsSourceInfo; }
	}

	public float GetSourceAccuracy(NewsSourceType sourceType)
	{
		// The first entry with a matching type wins, so any duplicates after it are ignored.
		foreach (NewsSourceInfoContainer nsInfo in newsSourceInfo)
		{
			if (nsInfo.newsSourceType == sourceType)
			{
				return nsInfo.newsEventAccuracy;
			}
		}

		// An unknown type logs an error and gives zero accuracy.
		Debug.LogError("Accuracy for news source type not found: " + sourceType);
		return 0;
	}
}
