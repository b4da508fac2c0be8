/*
 * Per-source news settings edited in the inspector. The inspector limits the two percentages to
 * the range 0 to 100.
 */
using UnityEngine;

[System.Serializable]
public class NewsSourceInfoContainer
{
	public NewsSourceType newsSourceType;
	public int maxNewsEvents;
	public int minNewsEvents;

	[Range(0, 100)]
	public float newsEventAccuracy;
	[Range(0, 100)]
	public float relevantNewsSelectionProbability;
}
