/*
 * Sine curve around zero with amplitude a and factor b applied to minutes; it fits no parameters
 * and keeps the base Copy, which returns null.
 */
using UnityEngine;

namespace dk.Taltalio.Welteza.MarketSimulator.Function {
    public class SinFunction : AFunction {
        public float a = 2;
        public float b = 2;

        public override float GetValueAt(float simulationTime) {
            return a * Mathf.Sin(simulationTime * b);
        }

        public override float GetValueAt(System.DateTime timePoint) {
            float newTime = (float)(timePoint - from).TotalMinutes;
            return a * Mathf.Sin(newTime * b);
        }
    }
}
