/*
 * Finds the strain profile of a rectangular reinforced concrete section under an applied axial
 * force and moment, by searching the two extreme-fibre strains until the internal forces balance
 * the load. It owns one instance of each input and result object. The caller fills the material,
 * reinforcement, section and load, calls CalculateSectionData, then SearchStrainParameter. Each
 * trial strain pair runs through strains, applied moment about the neutral axis, stresses, forces
 * and moments, all written into those shared objects. After the search they hold the state of the
 * last trial.
 */
using ConcreteCrackWidthCalculationSource.Constitutive;
using ConcreteCrackWidthCalculationSource.Data;
using System;
using System.Windows;

namespace ConcreteCrackWidthCalculationSource.Calculation
{
    public class MainCalculation
    {
        public Material MT { get; }
        public TensionReinforcement TR { get; }
        public CompressionReinforcement CR { get; }
        public StirrupReinforcement SR { get; }
        public BeamSection BS { get; }
        public NeutralAxis NA { get; }// the result of the calculation
        public StrainData SD { get; }// the result of the calculation
        public StressData SS { get; }// the result of the calculation
        public AppliedForceMoment FM { get; }// the result of the calculation
        public ResistanceForce RF { get; }
        public ResistanceMoment RM { get; }

        /// <summary>
        /// Each component object is created once here and never replaced, so input is set on their
        /// properties and results are read from the same instances after the search.
        /// </summary>
        public MainCalculation()
        {
            MT = new Material();
            TR = new TensionReinforcement();
            CR = new CompressionReinforcement();
            SR = new StirrupReinforcement();
            BS = new BeamSection();
            NA = new NeutralAxis();
            SD = new StrainData();
            SS = new StressData();
            FM = new AppliedForceMoment();
            RF = new ResistanceForce();
            RM = new ResistanceMoment();
        }
        /// <summary>
        /// Starts from zero strain at both fibres. A summed absolute force and moment error below
        /// 0.001 counts as converged; otherwise the last errors are shown in a message box, and the
        /// shared objects keep the last trial state.
        /// </summary>
        public void SearchStrainParameter()
        {
            var err = TryMinusPlus(0, 0);
            if (err < 0.001)
                return;
            MessageBox.Show("Result Not Converged!! \n Force Balance Error=" +
                RF.ErrorOfAxialForce.ToString("N3") + "kN  \n Moment Balance Error=" +
                RM.ErrorOfMomentWrtNeutralAxis.ToString("N3") + " kN-m");
        }
        /// <summary>
        /// Runs 200 rounds of ForceMomentAdjust with a step that is halved before each round: 5,
        /// 2.5, 1.25 and so on, in the microstrain units the stress laws read. The strains are
        /// passed by ref, so each round continues where the previous one stopped. The last round's
        /// errors are stored on RF and RM, and the sum of their magnitudes is returned.
        /// </summary>
        private double TryMinusPlus(double compStrn1, double tensStrn1)
        {
            //  https://en.wikipedia.org/wiki/Learning_rate
            double ratio = 0.5;//Learing Rate when error changes
            double learningRateInit = 10;
            for (int i = 0; i < 200; i++)
            {
                learningRateInit = learningRateInit * ratio;
                var errors = ForceMomentAdjust(ref compStrn1, ref tensStrn1, learningRateInit);
                RF.ErrorOfAxialForce = errors.Item1;
                RM.ErrorOfMomentWrtNeutralAxis = errors.Item2;
            }
            return Math.Abs(RF.ErrorOfAxialForce) + Math.Abs(RM.ErrorOfMomentWrtNeutralAxis);
        }

        /// <summary>
        /// Each of the 1000 iterations evaluates the section at the current strains, then takes two
        /// fixed-size steps. The force error shifts both fibre strains together, and the moment
        /// error rotates the profile by moving the two fibres in opposite directions. Only the
        /// signs are used, so the strains end up oscillating around balance within about one step.
        /// The returned errors are those measured before the final pair of steps.
        /// </summary>
        private Tuple<double, double> ForceMomentAdjust(ref double compStrn1, ref double tensStrn1, double learningRate)
        {
            double errF = 0;
            double errM = 0;
            for (int i = 0; i < 1000; i++)
            {
                CalculateForceMoment(compStrn1, tensStrn1);
                // Force
                errF = RF.SumationOfAxialForce - FM.AxialForceOfTheSection;// KN
                errM = RM.SumationOfMomentWrtNeutralAxis - FM.MomentOfTheSectionWrtNeutralAxis;// KN-m
                // Adjust
                if (errF < 0.0)
                {
                    compStrn1 = compStrn1 + learningRate;
                    tensStrn1 = tensStrn1 + learningRate;
                }
                else
                {
                    compStrn1 = compStrn1 - learningRate;
                    tensStrn1 = tensStrn1 - learningRate;
                }
                // Example with a rate of 5: errF = -3 and errM = 2 give a net +10 on the
                // compression fibre and 0 on the tension fibre.
                if (errM > 0.0)
                {
                    compStrn1 = compStrn1 + learningRate;
                    tensStrn1 = tensStrn1 - learningRate;
                }
                else
                {
                    compStrn1 = compStrn1 - learningRate;
                    tensStrn1 = tensStrn1 + learningRate;
                }
            }
            return Tuple.Create(errF, errM);
        }
        /// <summary>
        /// The order matters. MomentCalculation needs the neutral-axis depth set by
        /// StrainCalculation, stresses need the strains, forces need the stresses, and moments need
        /// the forces and lever arms.
        /// </summary>
        private void CalculateForceMoment(double compStrn1, double tensStrn1)
        {
            StrainCalculation(compStrn1, tensStrn1);
            MomentCalculation();
            StressCalculation();
            ResistiveForceCalculation();
            ResistiveMomentCalculation();
        }
        /// <summary>
        /// Lever arms are in mm and forces in kN, so dividing by 1000 gives kN-m. Concrete tension
        /// adds nothing. The concrete and compression-steel lever arms are measured toward the
        /// compression side, so negating those terms makes a negative (compressive) force there add
        /// to the tension steel's moment with the same sign.
        /// </summary>
        private void ResistiveMomentCalculation()
        {
            RM.ConcreteCompressionMomentWrtNeutralAxis = -RF.ConcreteCompression * NA.DepthOfNeutralAxisFromCgOfConcreteCompression / 1000; //KN-M
            RM.ConcreteTensionMomentWrtNeutralAxis = 0;   //  KN-M
            RM.TensionReinforcementMomentWrtNeutralAxis = RF.ForceAtTensionReinforcement * NA.DepthOfNeutralAxisFromTensionReinforcement / 1000; //KN-M
            RM.CompressionReinforcementMomentWrtNeutralAxis = -RF.ForceAtCompressionReinforcement * NA.DepthOfNeutralAxisFromCompressionReinforcement / 1000; //KN-M
        }
        /// <summary>
        /// MPa times mm² gives N, and dividing by 1000 gives kN. Steel forces take the sign of
        /// their stresses: positive in tension, negative in compression.
        /// </summary>
        private void ResistiveForceCalculation()
        {
            RF.ConcreteTension = 0; //KN
            RF.ForceAtTensionReinforcement = SS.StressAtTensionReinforcement * TR.Area / 1000; //KN
            RF.ForceAtCompressionReinforcement = SS.StressAtCompressionReinforcement * CR.Area / 1000; //KN
            ConcreteCompressionResistanceForce();
        }
        /// <summary>
        /// Picks the compressed depth by strain case: none when all in tension, the full depth when
        /// all compressed, the neutral-axis depth in the normal case, and the remaining depth when
        /// the axis is reversed. WholeTension is tested first, so zero strain at both fibres gives
        /// zero force. The four predicates cover every sign combination of the two strains, so one
        /// branch always assigns.
        /// </summary>
        private void ConcreteCompressionResistanceForce()
        {
            if (SD.WholeTension)
            {
                RF.ConcreteCompression = 0;
                return;
            }
            if (SD.WholeCompression)
            {
                RF.ConcreteCompression = SS.AverageStressAtConcrete * BS.WidthOfTheSection * BS.OverallDepthOfTheSection / 1000; //KN
                return;
            }
            if (SD.NormalNeutralAxis)
            {
                RF.ConcreteCompression = SS.AverageStressAtConcrete * BS.WidthOfTheSection * NA.DepthOfNeutralAxisFromExtremeCompressionFibre / 1000; //KN
                return;
            }
            if (SD.ReverseNeutralAxis)
            {
                RF.ConcreteCompression = SS.AverageStressAtConcrete * BS.WidthOfTheSection * (BS.OverallDepthOfTheSection - NA.DepthOfNeutralAxisFromExtremeCompressionFibre) / 1000; //KN
                return;
            }
        }

        /// <summary>
        /// Concrete force uses the mean of the sampled stress profile, while the fibre stresses
        /// come from the fibre strains. Both bar layers share the bilinear steel law, and every
        /// stress is negative in compression.
        /// </summary>
        private void StressCalculation()
        {
            SS.AverageStressAtConcrete = Concrete.AverageStress(MT.ConcreteGrade, SD.StrainAtExtremeCompressionFibre, SD.StrainAtExtremeTensionFibre); //Mpa
            SS.StressAtExtremeCompressionFibre = Concrete.Stress(MT.ConcreteGrade, SD.StrainAtExtremeCompressionFibre);//Mpa
            SS.StressAtExtremeTensionFibre = Concrete.Stress(MT.ConcreteGrade, SD.StrainAtExtremeTensionFibre);//Mpa

            SS.StressAtTensionReinforcement = Steel.Stress(MT.TensionReinforcementElasticModulus, MT.CompressionReinforcementElasticModulus, MT.SteelGrade, SD.StrainAtTensionReinforcement); //Mpa
            SS.StressAtCompressionReinforcement = Steel.Stress(MT.TensionReinforcementElasticModulus, MT.CompressionReinforcementElasticModulus, MT.SteelGrade, SD.StrainAtCompressionReinforcement); //Mpa
        }

        /// <summary>
        /// Moves the applied moment from mid-depth to other reference lines by adding axial force
        /// times the offset. Example: M = 100, N = 200, D = 500 gives 100 + 200 × 250 / 1000 = 150
        /// about the compression fibre and 50 about the tension fibre.
        /// </summary>
        private void MomentCalculation()
        {
            FM.MomentOfTheSectionWrtEcf = FM.MomentOfTheSection + FM.AxialForceOfTheSection * BS.OverallDepthOfTheSection / 2 / 1000; //KN-M
            FM.MomentOfTheSectionWrtEtf = FM.MomentOfTheSection - FM.AxialForceOfTheSection * BS.OverallDepthOfTheSection / 2 / 1000; //KN-M
            // Uses the neutral-axis depth from the current trial strains, so this target moment
            // shifts as the search moves.
            FM.MomentOfTheSectionWrtNeutralAxis = FM.MomentOfTheSection + FM.AxialForceOfTheSection * NA.DepthOfNeutralAxisFromMidSection / 1000; //KN-M
            FM.MomentOfTheSectionWrtCR = FM.MomentOfTheSectionWrtEcf - FM.AxialForceOfTheSection * CR.EffectiveCover / 1000; //KN-M
            FM.MomentOfTheSectionWrtTR = FM.MomentOfTheSectionWrtEtf + FM.AxialForceOfTheSection * TR.EffectiveCover / 1000; //KN-M
        }
        /// <summary>
        /// With Δ the tension-minus-compression strain difference, the neutral axis lies at x =
        /// -D·εc/Δ from the compression fibre, and the slope is Δ/D. Example: εc = -1000, εt =
        /// 2000, D = 500 gives Δ = 3000, x = 166.7 and a slope of 6. With d = 450 the tension steel
        /// strain is 6 × 283.3 = 1700, and with a 50 mm cover the compression steel strain is -6 ×
        /// 116.7 = -700.
        /// </summary>
        private void StrainCalculation(double compStrn, double tenStrn)
        {
            SD.StrainAtExtremeCompressionFibre = compStrn;
            SD.StrainAtExtremeTensionFibre = tenStrn;
            SD.StrainSlope = SD.StrainDifferenceBetweenExtremeFibre / BS.OverallDepthOfTheSection; //(m-m)/m
            NA.DepthOfNeutralAxisFromExtremeCompressionFibre = -BS.OverallDepthOfTheSection * (SD.StrainAtExtremeCompressionFibre / SD.StrainDifferenceBetweenExtremeFibre); //(m)
            NA.DepthOfNeutralAxisFromExtremeTensionFibre = BS.OverallDepthOfTheSection - NA.DepthOfNeutralAxisFromExtremeCompressionFibre; //(m)
            NA.DepthOfNeutralAxisFromTensionReinforcement = BS.EffectiveDepthOfTheSecton - NA.DepthOfNeutralAxisFromExtremeCompressionFibre; //(m)
            NA.DepthOfNeutralAxisFromCompressionReinforcement = NA.DepthOfNeutralAxisFromExtremeCompressionFibre - CR.EffectiveCover; //(m)
            NA.DepthOfNeutralAxisFromMidSection = 0.5 * BS.OverallDepthOfTheSection - NA.DepthOfNeutralAxisFromExtremeCompressionFibre; //(m)
            SD.StrainAtTensionReinforcement = SD.StrainSlope * NA.DepthOfNeutralAxisFromTensionReinforcement; //m/m
            SD.StrainAtCompressionReinforcement = -SD.StrainSlope * NA.DepthOfNeutralAxisFromCompressionReinforcement; //m/m
            SD.StrainAtMidSection = SD.StrainSlope * NA.DepthOfNeutralAxisFromMidSection; //m/m
            // Must run last, because it reads the slope and neutral-axis depth set above.
            ConcreteForceCGCalculation();
        }
        /// <summary>
        /// StressCG returns the centroid of the sampled stress as a fraction of the sampled length,
        /// measured from the first sample. Each branch turns that fraction into the signed distance
        /// from the neutral axis to the concrete resultant. Normal case: sampling runs from the
        /// neutral axis to the compression fibre. All-compressed case: from the tension fibre
        /// across the full depth. Reversed case: from the neutral axis toward the tension fibre,
        /// which gives a negative distance.
        /// </summary>
        private void ConcreteForceCGCalculation()
        {
            if (SD.WholeTension)
            {
                NA.DepthOfNeutralAxisFromCgOfConcreteCompression = 0; //m
                SD.StrainAtCgOfCompressionForce = 0; // microStrain
                return;
            }

            double DepthOfccrFromExt = Concrete.StressCG(MT.ConcreteGrade, SD.StrainAtExtremeCompressionFibre, SD.StrainAtExtremeTensionFibre);

            if (SD.NormalNeutralAxis)
            {
                NA.DepthOfNeutralAxisFromCgOfConcreteCompression = DepthOfccrFromExt * NA.DepthOfNeutralAxisFromExtremeCompressionFibre; //m
                SD.StrainAtCgOfCompressionForce = -SD.StrainSlope * NA.DepthOfNeutralAxisFromCgOfConcreteCompression; //m/m
                return;
            }
            if (SD.WholeCompression)
            {
                // (1 - fraction) × D is the distance from the compression fibre to the centroid;
                // subtracting it from x measures from the neutral axis instead.
                NA.DepthOfNeutralAxisFromCgOfConcreteCompression = NA.DepthOfNeutralAxisFromExtremeCompressionFibre - (1 - DepthOfccrFromExt) * BS.OverallDepthOfTheSection; //m
                SD.StrainAtCgOfCompressionForce = -SD.StrainSlope * NA.DepthOfNeutralAxisFromCgOfConcreteCompression; //m/m
                return;
            }
            if (SD.ReverseNeutralAxis)
            {
                NA.DepthOfNeutralAxisFromCgOfConcreteCompression = -DepthOfccrFromExt * (BS.OverallDepthOfTheSection - NA.DepthOfNeutralAxisFromExtremeCompressionFibre); //m
                SD.StrainAtCgOfCompressionForce = -SD.StrainSlope * NA.DepthOfNeutralAxisFromCgOfConcreteCompression; //m/m
                return;
            }
        }

        /// <summary>
        /// Any conversion failure returns 0, so unparseable text cannot be told apart from a typed
        /// zero.
        /// </summary>
        public static double ConvertToDouble(string text)
        {
            try { return Convert.ToDouble(text); } catch { return 0; }
        }

        /// <summary>
        /// Must run before the search, because the strain and moment steps read the effective
        /// covers and depth. Each line uses the one before it. Example: clear cover 25, stirrup 8
        /// and bar 16 give 25 + 8 + 8 = 41, so D = 500 gives an effective depth of 459. A zero
        /// width or effective depth gives an infinite or undefined percentage rather than an
        /// exception.
        /// </summary>
        public void CalculateSectionData()
        {
            TR.EffectiveCover = TR.ClearCover + SR.Diameter + 0.5 * TR.Diameter;
            BS.EffectiveDepthOfTheSecton = BS.OverallDepthOfTheSection - TR.EffectiveCover;
            TR.Percentage = TR.Area * 100 / BS.EffectiveAreaOfTheSecton;
            CR.Percentage = CR.Area * 100 / BS.EffectiveAreaOfTheSecton;
            CR.EffectiveCover = CR.ClearCover + SR.Diameter + 0.5 * CR.Diameter;
        }
    }
}
