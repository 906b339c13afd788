/*
 * Checks the constitutive functions with xUnit facts: the concrete stress–strain curve and how it
 * is sampled over the compressed depth, the capped linear steel stress, and the force sum of a
 * doubly reinforced section at a trial neutral axis. Strains are passed in microstrain, as the
 * expected values show.
 */
using ConcreteCrackWidthCalculationSource.Constitutive;
using Xunit;

namespace ConcreteCrackWidthCalculation.Tests
{
    public class ConstitutiveTests
    {
        [Fact]
        public void ConcreteStressFollowsTheParabolaRectangleCurve()
        {
            Assert.Equal(0, Concrete.Stress(25, 500));
            // Half of the 2000 peak strain gives 2·0.5 − 0.5² = 0.75 of the −0.85·25 plateau.
            Assert.Equal(0.75 * -0.85 * 25, Concrete.Stress(25, -1000), 9);
            Assert.Equal(-0.85 * 25, Concrete.Stress(25, -2500), 9);
            // Past the crushing end the stress drops to zero, as −3100 shows.
            Assert.Equal(0, Concrete.Stress(25, -3100));
        }

        [Fact]
        public void AllStressSamplesOnlyTheCompressedDepth()
        {
            // Both strains in tension leave nothing compressed, so there are no samples and the
            // average and centroid are zero.
            Assert.Empty(Concrete.AllStress(25, 100, 200));
            Assert.Equal(0, Concrete.AverageStress(25, 100, 200));
            Assert.Equal(0, Concrete.StressCG(25, 100, 200));

            var normal = Concrete.AllStress(25, -1500, 2000);
            // 101 samples means 100 equal steps, from the neutral axis (stress 0) to the extreme
            // fibre.
            Assert.Equal(101, normal.Count);
            Assert.Equal(0, normal[0]);
            Assert.Equal(Concrete.Stress(25, -1500), normal[100], 9);

            // Swapping which end is compressed keeps the order: samples still run from zero strain
            // to the most compressed end.
            var reverse = Concrete.AllStress(25, 1000, -1500);
            Assert.Equal(101, reverse.Count);
            Assert.Equal(0, reverse[0]);
            Assert.Equal(Concrete.Stress(25, -1500), reverse[100], 9);

            var whole = Concrete.AllStress(25, -3000, -2000);
            Assert.Equal(101, whole.Count);
            // With the whole depth compressed, the run starts at the less compressed end, −2000.
            Assert.Equal(Concrete.Stress(25, -2000), whole[0], 9);
            Assert.Equal(Concrete.Stress(25, -3000), whole[100], 9);
        }

        [Fact]
        public void StressCGOfAUniformBlockIsItsMiddle()
        {
            // Both ends lie on the plateau, so the stress is uniform and its centroid sits at half
            // the depth, given as a fraction.
            Assert.Equal(0.5, Concrete.StressCG(25, -2800, -2200), 9);
        }

        [Fact]
        public void SteelStressIsLinearBetweenTheYieldStrains()
        {
            // 1000 microstrain × 200000 MPa = 200 MPa, while 3000 passes the 0.87·415 = 361.05 MPa
            // cap, which is reached near 1805 microstrain.
            Assert.Equal(200, Steel.Stress(200000, 200000, 415, 1000), 9);
            Assert.Equal(0.87 * 415, Steel.Stress(200000, 200000, 415, 3000), 9);
            Assert.Equal(-200, Steel.Stress(200000, 200000, 415, -1000), 9);
            Assert.Equal(-0.87 * 415, Steel.Stress(200000, 200000, 415, -3000), 9);
        }

        [Fact]
        public void DoubleReinforcedBalancesForcesInNewtonsAndMillimetres()
        {
            // Neutral axis 100 mm: compression steel at 0.00231 strain and 200000 MPa, and a
            // concrete block 80 mm deep over the 1000 mm width, against yielded tension steel.
            double expected = 376.99111843077515 * 0.00231 * 200000 + 80 * 1000 * 0.85 * 35 - 753.9822368615503 * 500;
            // Compression counts positive: about 174170 + 2380000 − 376991 ≈ 2177179 N, matched to
            // six decimals.
            Assert.Equal(expected, new DoubleReinforced().Calculate(100), 6);
        }
    }
}
