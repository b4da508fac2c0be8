/*
 * Straight-line curve fitted from a start and an end price over a simulation length in minutes.
 */
using UnityEngine;

namespace dk.Taltalio.Welteza.MarketSimulator.Function {
    public class LinearFunction : AFunction {

        public float a;
        public float b;

        public override void CalculateParameters(float startPrice, float endPrice, float simulationLengthMin) {
            // For example, 10 to 14 over 480 gives a = 4 / 480 and b = 14 - 4 = 10, so b comes out
            // as startPrice. A zero length gives non-finite values.
            a = (endPrice - startPrice) / simulationLengthMin;
            b = endPrice - (a * simulationLengthMin);
        }

        public override float GetValueAt(float simulationTimeMin) {
            return a * simulationTimeMin + b;
        }

        public override float GetValueAt(System.DateTime timePoint) {
            float newTime = (float)(timePoint - from).TotalMinutes;
            return a * newTime + b;
        }

        public override AFunction Copy() {
            LinearFunction copy = new LinearFunction();
            copy.a = a;
            copy.b = b;
            copy.from = from;
            copy.to = to;

            return copy;
        }
    }
}
