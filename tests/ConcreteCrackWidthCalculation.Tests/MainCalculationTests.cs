/*
 * Drives MainCalculation through a 300 × 500 mm section. Inputs are set field by field,
 * CalculateSectionData derives covers, depth and percentages, and the private TryMinusPlus search
 * is reached through reflection. Each fact then reads the forces, strains and stresses left in the
 * calculation's sub-objects, so the search has to run before they are checked. Two further facts
 * cover text parsing and the default StrainData flags.
 */
using ConcreteCrackWidthCalculationSource.Calculation;
using System.Reflection;
using Xunit;

namespace ConcreteCrackWidthCalculation.Tests
{
    public class MainCalculationTests
    {
        /// <summary>
        /// Sets the inputs as MainWindow.TakeSectionData and TakeMomentData set them, then derives
        /// the section data as Update does.
        /// </summary>
        private static MainCalculation Section(double moment, double axialForce)
        {
            var mc = new MainCalculation();
            mc.BS.WidthOfTheSection = 300;
            mc.BS.OverallDepthOfTheSection = 500;
            mc.MT.ConcreteGrade = 25;
            mc.MT.SteelGrade = 415;
            mc.TR.Diameter = 16;
            mc.TR.Number = 3;
            mc.TR.ClearCover = 25;
            mc.CR.Diameter = 12;
            mc.CR.Number = 2;
            mc.CR.ClearCover = 25;
            mc.SR.Diameter = 8;
            mc.FM.MomentOfTheSection = moment;
            mc.FM.AxialForceOfTheSection = axialForce;
            // Runs after every input is set, since the derived covers and depth come from those
            // inputs.
            mc.CalculateSectionData();
            return mc;
        }

        /// <summary>
        /// The search as SearchStrainParameter runs it, without its message box.
        /// </summary>
        private static double Search(MainCalculation mc)
        {
            // TryMinusPlus is private, so it is found by name with non-public instance flags; if
            // the name changes, this returns null and the Invoke throws.
            var tryMinusPlus = typeof(MainCalculation).GetMethod("TryMinusPlus", BindingFlags.NonPublic | BindingFlags.Instance);
            // The facts read the returned double as an error measure, where a value below 0.001
            // means the search balanced.
            return (double)tryMinusPlus.Invoke(mc, new object[] { 0.0, 0.0 });
        }

        [Fact]
        public void SearchBalancesAxialForceAndMoment()
        {
            var mc = Section(50, -100);

            Assert.True(Search(mc) < 0.001);
            Assert.Equal(-100, mc.RF.SumationOfAxialForce, 2);
            Assert.Equal(mc.FM.MomentOfTheSectionWrtNeutralAxis, mc.RM.SumationOfMomentWrtNeutralAxis, 2);
            Assert.True(mc.SD.NormalNeutralAxis);
            // 161.4 mm lies between the 39 mm compression cover and the 459 mm effective depth, so
            // the two steel layers sit on opposite sides of the axis.
            Assert.Equal(161.4, mc.NA.DepthOfNeutralAxisFromExtremeCompressionFibre, 1);
            Assert.InRange(mc.NA.DepthOfNeutralAxisFromExtremeCompressionFibre, mc.CR.EffectiveCover, mc.BS.EffectiveDepthOfTheSecton);
            // A stress below 0.87·415 = 361.05 MPa means the tension steel has not yielded.
            Assert.True(mc.SS.StressAtTensionReinforcement < 0.87 * 415);
            // Compression steel works at the same 200000 MPa modulus as tension steel.
            Assert.Equal(200000, mc.MT.CompressionReinforcementElasticModulus);
            // Microstrain times 200000 MPa is strain × 0.2, so 1000 microstrain gives 200 MPa.
            Assert.Equal(mc.SD.StrainAtCompressionReinforcement * 0.2, mc.SS.StressAtCompressionReinforcement, 9);
        }

        [Fact]
        public void SearchReportsAnErrorWhenNoBalanceExists()
        {
            var mc = Section(100, 0);

            // A moment of 100 with no axial force leaves the search unbalanced, and the tension
            // steel ends at its 361.05 MPa cap.
            Assert.True(Search(mc) >= 0.001);
            Assert.Equal(0.87 * 415, mc.SS.StressAtTensionReinforcement, 6);
        }

        [Fact]
        public void CalculateSectionDataDerivesCoversDepthAndPercentages()
        {
            var mc = Section(50, -100);

            // 41 = 25 cover + 8 SR bar + 16/2. The compression side gives 25 + 8 + 12/2 = 39, and
            // the effective depth is 500 − 41 = 459.
            Assert.Equal(41, mc.TR.EffectiveCover, 9);
            Assert.Equal(39, mc.CR.EffectiveCover, 9);
            Assert.Equal(459, mc.BS.EffectiveDepthOfTheSecton, 9);
            // The percentage is the tension steel area over width × effective depth, times 100.
            Assert.Equal(mc.TR.Area * 100 / (300 * 459), mc.TR.Percentage, 9);
        }

        [Fact]
        public void ConvertToDoubleGivesZeroForUnparsableText()
        {
            Assert.Equal(300, MainCalculation.ConvertToDouble("300"));
            // Unparsable text yields 0 rather than an exception.
            Assert.Equal(0, MainCalculation.ConvertToDouble("abc"));
        }

        [Fact]
        public void StrainDataTreatsZeroStrainsAsBothWholeCasesAndClampsTheirDifference()
        {
            var sd = new StrainData();

            // Zero strains at both fibres satisfy both whole-section tests at once, and neither
            // neutral-axis case.
            Assert.True(sd.WholeTension);
            Assert.True(sd.WholeCompression);
            Assert.False(sd.NormalNeutralAxis);
            Assert.False(sd.ReverseNeutralAxis);
            // Equal strains would give a zero difference, but it reads −1e-8 instead.
            Assert.Equal(-1e-8, sd.StrainDifferenceBetweenExtremeFibre);
        }
    }
}
