/*
 * A seeded linear congruential generator. The float overloads scale their bounds by 100 and divide
 * the result back, so their results move in steps of 0.01.
 */
using UnityEngine;
using System;

public class CustomRandomGenerator {
    private long seed = 3;

    public CustomRandomGenerator(int modifier, long baseValue) {
        if (baseValue < 0)
            baseValue *= -1;

        seed = baseValue % modifier;
    }

    public CustomRandomGenerator(long customSeed) {
        seed = customSeed;
    }

    public float Random() {
        return Random(100) / 100f;
    }

    public float Random(float lim) {
        return Random((int)(lim * 100)) / 100f;
    }

    public float Random(float min, float max) {
        if (min >= max)
            return min;
        return min + Random((int)((max - min) * 100)) / 100f;
    }

    public int Random(int lim) {
        if (lim == 0)
            return lim;
        // Addition binds tighter than >>, so the whole multiply-add result is shifted, and the
        // mask keeps the seed between 0 and 32767.
        seed = (seed * 214013L + 2531011L >> 16) & 0x7fffL;
        // seed % lim + 1 falls between 1 and lim, so Random() returns 0.01 to 1.00.
        return (int)(seed % lim + 1);
    }

    public int Random(int min, int max) {
        if (min >= max)
            return min;
        return min + Random(max - min);
    }
}
