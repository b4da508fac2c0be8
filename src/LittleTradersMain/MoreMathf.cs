/*
 * Linearly remaps a value from one range to another without clamping, so Scale(0, 10, 0, 100, 2.5)
 * returns 25.
 */
using UnityEngine;

namespace LittleTradersMain
{
		public class MoreMathf
		{
				public static float Scale (float oldMin, float oldMax, float newMin, float newMax, float value)
				{
						return (((value - oldMin) * (newMax - newMin)) / (oldMax - oldMin)) + newMin;
				}
		}
}
