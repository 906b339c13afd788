/*
 * Holds the state shared by the section solver: neutral-axis distances, component forces and
 * moments with their sums, stresses and strains. Sums and strain-case flags are computed on each
 * read from the stored values, so they always match the latest trial the solver wrote. The stress
 * laws read the strains as microstrain, with compression negative and tension positive.
 */
namespace ConcreteCrackWidthCalculationSource.Calculation
{
    /// <summary>
    /// Signed distances along the depth for the current trial; the solver derives every one from
    /// the depth measured from the compression fibre.
    /// </summary>
    public class NeutralAxis
    {
        public double DepthOfNeutralAxisFromExtremeCompressionFibre { get; set; }// mm Depth of Neutral Axis from Extreme Compression Fibre
        public double DepthOfNeutralAxisFromExtremeTensionFibre { get; set; }// mm Depth of Neutral Axis from Extreme Tension Fibre
        public double DepthOfNeutralAxisFromTensionReinforcement { get; set; } // mm Depth of Neutral Axis from Tension Reinforcement
        public double DepthOfNeutralAxisFromCompressionReinforcement { get; set; } // mm Depth of Neutral Axis from Compression Reinforcement
        public double DepthOfNeutralAxisFromMidSection { get; set; } // mm Depth of Neutral Axis from Mid Section
        public double DepthOfNeutralAxisFromCgOfConcreteCompression { get; set; } // mm  
        /// <summary>
        /// Distance from the compression fibre to the concrete compression resultant. Example: x =
        /// 160 with the resultant 100 from the neutral axis gives 60.
        /// </summary>
        public double DepthOfExtremeFromCgOfConcreteCompression // mm  
        {
            get { return DepthOfNeutralAxisFromExtremeCompressionFibre - DepthOfNeutralAxisFromCgOfConcreteCompression; } // mm  
        }
    }
    public class ResistanceForce
    {
        public double ConcreteCompression { get; set; } // KN
        public double ConcreteTension { get; set; } // KN
        public double ForceAtTensionReinforcement { get; set; } // KN
        public double ForceAtCompressionReinforcement { get; set; } // KN
        /// <summary>
        /// Net internal axial force in kN; compressive components are negative, so tension and
        /// compression partly cancel here.
        /// </summary>
        public double SumationOfAxialForce
        {
            get
            {
                return ConcreteCompression + ConcreteTension + ForceAtTensionReinforcement + ForceAtCompressionReinforcement;
            }
        }
        public double ErrorOfAxialForce { get; set; } // KN
        /// <summary>
        /// Largest absolute component force, floored at 1e-10, so it is never zero even when all
        /// four forces are zero.
        /// </summary>
        public double Max()
        {
            double max = 1e-10;
            if (max < System.Math.Abs(ConcreteCompression))
                max = System.Math.Abs(ConcreteCompression);
            if (max < System.Math.Abs(ConcreteTension))
                max = System.Math.Abs(ConcreteTension);
            if (max < System.Math.Abs(ForceAtTensionReinforcement))
                max = System.Math.Abs(ForceAtTensionReinforcement);
            if (max < System.Math.Abs(ForceAtCompressionReinforcement))
                max = System.Math.Abs(ForceAtCompressionReinforcement);
            return max;
        }
    }
    public class ResistanceMoment
    {
        public double ConcreteCompressionMomentWrtNeutralAxis { get; set; } // KN-m
        public double CompressionReinforcementMomentWrtNeutralAxis { get; set; } // KN-m
        public double TensionReinforcementMomentWrtNeutralAxis { get; set; } // KN-m
        public double ConcreteTensionMomentWrtNeutralAxis { get; set; } // KN-m
        /// <summary>
        /// Net internal moment about the neutral axis, which the solver compares with the applied
        /// moment about the same axis.
        /// </summary>
        public double SumationOfMomentWrtNeutralAxis
        {
            get
            {
                return ConcreteCompressionMomentWrtNeutralAxis + CompressionReinforcementMomentWrtNeutralAxis
                + TensionReinforcementMomentWrtNeutralAxis + ConcreteTensionMomentWrtNeutralAxis;
            }
        }
        public double ErrorOfMomentWrtNeutralAxis { get; set; } // KN-m
    }
    public class StressData
    {
        public double AverageStressAtConcrete { get; set; } // MPa
        public double StressAtExtremeCompressionFibre { get; set; }
        public double StressAtExtremeTensionFibre { get; set; }
        public double StressAtTensionReinforcement { get; set; }
        public double StressAtCompressionReinforcement { get; set; }
    }
    public class StrainData
    {
        public double StrainAtExtremeCompressionFibre { get; set; }  // m/m
        public double StrainAtCgOfCompressionForce { get; set; }// m/m
        public double StrainAtCompressionReinforcement { get; set; }// m/m
        public double StrainAtMidSection { get; set; }// m/m
        public double StrainAtTensionReinforcement { get; set; }// m/m
        public double StrainAtExtremeTensionFibre { get; set; }// m/m
        /// <summary>
        /// Never smaller in magnitude than 1e-8. A smaller difference is replaced by ±1e-8 with its
        /// sign kept, and an exact zero becomes -1e-8, so divisions by it stay finite.
        /// </summary>
        public double StrainDifferenceBetweenExtremeFibre
        {
            get
            {
                double difference = StrainAtExtremeTensionFibre - StrainAtExtremeCompressionFibre; // m/m
                if (System.Math.Abs(difference) < 1e-8)  // compression and tension strains cannot be equal
                {
                    if (difference > 0) return 1e-8; else return -1e-8;
                }
                else
                    return difference;
            }
        }
        public double StrainSlope { get; set; } // (m/m)/m
        /// <summary>
        /// The four cases overlap only when both strains are zero, where WholeTension and
        /// WholeCompression are both true; together they cover every sign combination.
        /// </summary>
        public bool WholeTension { get { return StrainAtExtremeCompressionFibre >= 0 && StrainAtExtremeTensionFibre >= 0; } }
        public bool WholeCompression { get { return StrainAtExtremeCompressionFibre <= 0 && StrainAtExtremeTensionFibre <= 0; } }
        public bool NormalNeutralAxis { get { return StrainAtExtremeCompressionFibre < 0 && StrainAtExtremeTensionFibre > 0; } }
        public bool ReverseNeutralAxis { get { return StrainAtExtremeCompressionFibre > 0 && StrainAtExtremeTensionFibre < 0; } }
    }
}
