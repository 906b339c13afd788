/*
 * Provides the material laws: a parabolic-rectangular concrete curve, helpers that sample it
 * across the compressed zone for an average stress and a centroid, and a bilinear steel law.
 * Strain arguments are microstrain, divided by one million inside, and compression is negative.
 * AverageStress and StressCG both rebuild the same 101-point profile through AllStress, so they
 * agree on which zone is sampled. Two rectangular section classes with fixed default geometry are
 * also here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ConcreteCrackWidthCalculationSource.Constitutive
{
    public static class Concrete
    {
        /// <summary>
        /// Samples the stress at 101 evenly spaced strains across the compressed zone, where strain
        /// varies linearly. Both fibres non-negative means nothing is compressed, and the list is
        /// empty. The sampling runs from zero to the compression-fibre strain, from the
        /// tension-fibre to the compression-fibre strain, or from zero to the tension-fibre strain
        /// when that side is compressed. Only a NaN strain fails every test and reaches the
        /// exception.
        /// </summary>
        public static ReadOnlyCollection<double> AllStress(double fckdMPa, double microStrainExtCompFibre, double microStrainExtTensFibre)
        {
            List<double> stress = new List<double>();
            if (microStrainExtCompFibre >= 0 && microStrainExtTensFibre >= 0)
                return new ReadOnlyCollection<double>(stress);
            int steps = 100;
            if (microStrainExtCompFibre <= 0 && microStrainExtTensFibre >= 0)
            {
                var increment = microStrainExtCompFibre / steps;
                for (int i = 0; i < steps + 1; i++)
                {
                    var s = increment * i;
                    stress.Add(Stress(fckdMPa, s));
                }
                return new ReadOnlyCollection<double>(stress);
            }
            if (microStrainExtCompFibre <= 0 && microStrainExtTensFibre <= 0)
            {
                var increment = (microStrainExtTensFibre - microStrainExtCompFibre) / steps;
                for (int i = 0; i < steps + 1; i++)
                {
                    // Whole section compressed: samples step from tension-fibre strain to
                    // compression-fibre strain across the full depth.
                    var s = microStrainExtTensFibre - increment * i;
                    stress.Add(Stress(fckdMPa, s));
                }
                return new ReadOnlyCollection<double>(stress);
            }
            if (microStrainExtCompFibre >= 0 && microStrainExtTensFibre <= 0)
            {
                var increment = microStrainExtTensFibre / steps;
                for (int i = 0; i < steps + 1; i++)
                {
                    var s = increment * i;
                    stress.Add(Stress(fckdMPa, s));
                }
                return new ReadOnlyCollection<double>(stress);
            }
            throw new Exception("Not implemented. ");
        }
        /// <summary>
        /// Plain mean of the samples, so the end points weigh as much as interior ones; an empty
        /// list, meaning a fully tensioned section, gives 0.
        /// </summary>
        public static double AverageStress(double fckdMPa, double microStrainExtCompFibre, double microStrainExtTensFibre)
        {
            var list = AllStress(fckdMPa, microStrainExtCompFibre, microStrainExtTensFibre);
            if (list.Count == 0)
                return 0;
            return list.Average();
        }
        /// <summary>
        /// Each gap between neighbouring samples is a unit-width trapezoid whose moment arm is its
        /// midpoint, i - 0.5. Dividing the moment by the area and by N - 1 gives a fraction from 0
        /// to 1 of the sampled length. Example: uniform stress gives 5000 / 100 / 100 = 0.5. If
        /// every sample is zero, for example both fibres beyond -3000 microstrain, the area is 0
        /// and the result is NaN.
        /// </summary>
        public static double StressCG(double fckdMPa, double microStrainExtCompFibre, double microStrainExtTensFibre)
        {
            var list = AllStress(fckdMPa, microStrainExtCompFibre, microStrainExtTensFibre);
            if (list.Count == 0)
                return 0;
            int N = list.Count;
            // Trapezoid area in sample-spacing units, summed with the moments below.
            double area = 0;
            double sum = 0;
            for (int i = 1; i < N; i++)
            {
                var height = 0.5 * (list[i - 1] + list[i]);
                area += height;
                sum += height * (i - 0.5);
            }
            return sum / area / (N - 1);

        }
        /// <summary>
        /// Parabola up to -0.002, then a plateau of 0.85 fck down to -0.003; zero in tension or
        /// beyond -0.003. Example: -1000 microstrain gives r = 0.5 and 0.75 × fmax, so fck 30
        /// yields -19.125 MPa.
        /// </summary>
        public static double Stress(double fckdMPa, double microStrain)
        {
            double strainAt = -0.002;
            double strain = microStrain / 1000000;
            if (strain >= 0)
                return 0;
            if (strain < -0.003)
                return 0;
            double fmax = -0.85 * fckdMPa;
            if (strain < strainAt)
                return fmax;
            var r = 1 - (strain / strainAt);
            return (1 - r * r) * fmax;
        }
        /// <summary>
        /// Same curve shape, with a plateau of 0.67 fck and a cut-off at -0.0035.
        /// </summary>
        public static double StressIS456_200(double fckMPa, double microStrain)
        {
            double strainAt = -0.002;
            double strain = microStrain / 1000000;
            if (strain >= 0)
                return 0;
            if (strain < -0.0035)
                return 0;
            double fmax = -0.67 * fckMPa;
            if (strain < strainAt)
                return fmax;
            var r = 1 - (strain / strainAt);
            return (1 - r * r) * fmax;
        }
        /// <summary>
        /// Descriptive text in a public static field that is not read-only, so any code can replace
        /// it.
        /// </summary>
        public static string Command = "Whitney stress block is a simplified model " +
            "which is ok for ultimate strength of simple sections and reinforcing arrangements." +
            "If you need to calculate actual strains and stresses at any " +
            "level and in any of the components of a section, you need" +
            " to use a more accurate stress/strain model for the concrete." +
            " Also, if you are trying to evaluate conditions at any condition" +
            " other than ultimate strength, a more accurate model is required." +
            "    We tend to use the Eurocode model as it gives a good representation" +
            " of the variation in the concrete stress/strain curve for different concrete strengths.";
    }

    public class SingleReinforced
    {
        public double Width { get; set; }
        public double OverallDepth { get; set; }
        public double EffectiveDepth { get; set; }
        public double EffectiveTensionCover { get; set; }

        public double TensionReinforcementArea { get; set; }
        public double TensionReinforcementForce { get; set; }

        /// <summary>
        /// Fixed default section in mm; the effective depth is derived as 250 - 40.5 = 209.5, and
        /// the force is area times 500 MPa, in newtons.
        /// </summary>
        public SingleReinforced()
        {
            Width = 1000;//mm
            OverallDepth = 250;//mm
            EffectiveTensionCover = 40.5;//mm

            EffectiveDepth = OverallDepth - EffectiveTensionCover;
            TensionReinforcementArea = 753.9822368615503;//mm2
            TensionReinforcementForce = TensionReinforcementArea * 500;//MPa * mm2 = N
        }
        public void TryBisection()
        {
            double fist = -24.31;
            double second = 24.31;
            double fistResult = Calculate(fist);
            double secondResult = Calculate(second);

        }

        public double Calculate(double NeutralAxis)
        {

            return 0;
        }
    }
    public class DoubleReinforced
    {
        public double Width { get; set; }
        public double OverallDepth { get; set; }
        public double EffectiveDepth { get; set; }
        public double EffectiveTensionCover { get; set; }
        public double EffectiveCompressionCover { get; set; }

        public double TensionReinforcementArea { get; set; }
        public double TensionReinforcementForce { get; set; }
        public double CompressionReinforcementArea { get; set; }

        /// <summary>
        /// Same defaults as the singly reinforced case, plus a 23 mm compression cover and a
        /// compression bar area.
        /// </summary>
        public DoubleReinforced()
        {
            Width = 1000;//mm
            OverallDepth = 250;//mm
            EffectiveTensionCover = 40.5;//mm
            EffectiveCompressionCover = 23;//mm

            EffectiveDepth = OverallDepth - EffectiveTensionCover;
            TensionReinforcementArea = 753.9822368615503;//mm2
            CompressionReinforcementArea = 376.99111843077515;//mm2
            TensionReinforcementForce = TensionReinforcementArea * 500;//MPa * mm2 = N
        }

        /// <summary>
        /// Force-balance residual in newtons for a trial neutral-axis depth c in mm. It uses 0.003
        /// strain at the compression fibre, elastic compression steel with E = 200000, and a block
        /// of depth 0.8c at 0.85 × 35 MPa; a positive result means compression exceeds tension.
        /// Example: c = 50 gives a steel strain of 0.00162, so 122145 N in the bars plus 1190000 N
        /// in the concrete, minus 376991 N, leaves about 935154 N. c = 0 gives a non-finite strain.
        /// </summary>
        public double Calculate(double NeutralAxis)
        {

            double strainCompFbr = .003 * (NeutralAxis - EffectiveCompressionCover) / NeutralAxis;
            double CompReinfForce = CompressionReinforcementArea * strainCompFbr * 200000;

            double depth = .8 * NeutralAxis;
            //Stress Block     
            double CompConcForce = depth * Width * .85 * 35;

            return (CompConcForce + CompReinfForce) - TensionReinforcementForce;
        }

    }
    public static class Steel
    {
        /// <summary>
        /// Design yield stress is 0.87 Fy. Example: Fy 500 and E 200000 put yield at 2175
        /// microstrain, so 1000 microstrain gives 200 MPa and any strain beyond 2175 gives 435 MPa.
        /// </summary>
        public static double Stress(double TensE_MPa, double CompE_MPa, double FyMPa, double microStrain)
        {
            double strain = microStrain / 1000000;
            var yeildStrain = .87 * FyMPa / TensE_MPa;
            // Linear between the yield strains, capped at 0.87 Fy in tension and in compression.
            if (strain <= -yeildStrain)
                return -.87 * FyMPa;
            if (strain < yeildStrain)
                return strain * TensE_MPa;
            return .87 * FyMPa;
        }
    }

}
