/*
 * Base for price curves that hold over a from–to window. DateTime evaluation measures minutes
 * after from, and the To… helpers cast with as, which gives null for another subclass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace dk.Taltalio.Welteza.MarketSimulator.Function {
    public abstract class AFunction {
        public DateTime from;
        public DateTime to;

        public abstract float GetValueAt(float simulationTime);
        public abstract float GetValueAt(DateTime timePoint);

        public LinearFunction ToLinearFunction() {
            return this as LinearFunction;
        }

        public SinFunction ToSinFunction() {
            return this as SinFunction;
        }

        public SigmoidFunction ToSigmoidFunction() {
            return this as SigmoidFunction;
        }

        public virtual void CalculateParameters(float startPrice, float endPrice, float simulationLengthMin) {

        }

        /// <summary>
        /// Returns null unless a subclass overrides it, and SinFunction does not.
        /// </summary>
        public virtual AFunction Copy() {
            return null;
        }

        /// <summary>
        /// Sorts the list in place by from, earliest first.
        /// </summary>
        public static void Sort(List<AFunction> functions) {
            functions.Sort((AFunction a, AFunction b) => { return a.from.CompareTo(b.from); });
        }
    }
}
