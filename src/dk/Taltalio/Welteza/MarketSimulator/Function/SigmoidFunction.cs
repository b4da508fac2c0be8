/*
 * S-shaped curve from startPrice toward endPrice, evaluated at minutes since the start or since
 * from.
 */
using UnityEngine;

namespace dk.Taltalio.Welteza.MarketSimulator.Function {
    public class SigmoidFunction : AFunction {
        public float a;
        public float b;
        public float c;

        public override void CalculateParameters(float startPrice, float endPrice, float simulationLengthMin) {
            a = endPrice - startPrice;
            b = startPrice;
            // c follows the simulation length, so the curve has almost reached endPrice when the
            // simulation ends.
            c = simulationLengthMin / 10;
        }

        public override float GetValueAt(float simulationTimeMin) {
            // With start 10, end 14 and length 480, c = 48. At t = 0, exp(5) ≈ 148.4, so the value
            // is ≈ 10.03; t = 240 gives 12 and t = 480 gives ≈ 13.97. The midpoint falls at 5c,
            // half the length.
            return a * (1 / (1 + Mathf.Exp(-simulationTimeMin / c + 5))) + b;
        }

        public override float GetValueAt(System.DateTime timePoint) {
            float newTime = (float)(timePoint - from).TotalMinutes;
            return a * (1 / (1 + Mathf.Exp(-newTime / c + 5))) + b;
        }

        public override AFunction Copy() {
            SigmoidFunction copy = new SigmoidFunction();
            copy.a = a;
            copy.b = b;
            copy.c = c;
            copy.from = from;
            copy.to = to;

            return copy;
        }
    }
}
