/*
 * Produces a stream of "A" or "B" outputs whose odds shift after every draw, pulling the chosen
 * output's probability partway back toward 0.5; Generate draws, updates, then returns the output
 * with its updated probability.
 */
using System;

public class BiasedRandomGenerator {
    private double probabilityA;
    private double probabilityB;
    private double smoothingFactor;
    private static readonly Random random = new Random();

    public BiasedRandomGenerator(double initialProbabilityA = 0.5, double smoothingFactor = 0.1) {
        probabilityA = initialProbabilityA;
        probabilityB = 1 - initialProbabilityA;
        this.smoothingFactor = smoothingFactor;
    }

    public Tuple<string, double> Generate() {

        double randomValue = random.NextDouble();

        if (randomValue < probabilityA) {
            UpdateProbabilities("A");
            return Tuple.Create("A", probabilityA);
        } else {
            UpdateProbabilities("B");
            return Tuple.Create("B", probabilityB);
        }
    }

    /// <summary>
    /// Moves the named output's probability toward 0.5 by the smoothing factor and sets the other
    /// to the complement, e.g. A at 0.8 with factor 0.1 becomes 0.9*0.8+0.05 = 0.77 and B 0.23; any
    /// other string changes nothing.
    /// </summary>
    public void UpdateProbabilities(string lastOutput) {
        if (lastOutput == "A") {
            probabilityA = (1 - smoothingFactor) * probabilityA + smoothingFactor * 0.5;
            probabilityB = 1 - probabilityA;
        } else if (lastOutput == "B") {
            probabilityB = (1 - smoothingFactor) * probabilityB + smoothingFactor * 0.5;
            probabilityA = 1 - probabilityB;
        }
    }
}
