/*
 * Holds the axial force and moment applied to a section, plus the same moment moved to other
 * reference lines, which the solver writes on each trial.
 */
namespace ConcreteCrackWidthCalculationSource.Calculation
{
    public class AppliedForceMoment
    {
        public double MomentOfTheSection { get; set; }//KN-m
        public double AxialForceOfTheSection { get; set; }//KN
        public double MomentOfTheSectionWrtEcf { get; set; }
        public double MomentOfTheSectionWrtEtf { get; set; }
        public double MomentOfTheSectionWrtNeutralAxis { get; set; }
        public double MomentOfTheSectionWrtCR { get; set; } // KN-m
        public double MomentOfTheSectionWrtTR { get; set; } // KN-m

        /// <summary>
        /// A negative mid-section moment only brings up a message box; no value is changed and the
        /// caller carries on.
        /// </summary>
        public void CheckMoment()
        {
            if (MomentOfTheSection < 0)
            {
                string msg = "Moment of the Section with respect to Midsection decides " +
                    "Sides for Tension or Compression Reinforcement!";
                msg += "\n It is always positive. Interchange tension & compression Reinforcements";
                System.Windows.MessageBox.Show(msg);
            }

        }
    }
}
