/*
 * Describes the inputs of a rectangular reinforced concrete section, in mm and MPa: two bar
 * layers, stirrups, section size and material grades. Bar and section areas are computed on each
 * read. Effective covers, effective depth and percentages are stored values that stay 0 until the
 * solver's section step fills them.
 */
using System;
using System.Linq;

namespace ConcreteCrackWidthCalculationSource.Data
{
    public class CompressionReinforcement
    {
        public double Diameter { get; set; }// mm
        public double Radius { get { return Diameter / 2; } }// mm
        public double Number { get; set; }
        /// <summary>
        /// n π d² / 4: four 16 mm bars give 4 × 201.06 ≈ 804.2 mm².
        /// </summary>
        public double Area { get { return Number * Math.PI * Diameter * Diameter * 0.25; } }//mm2
        public double Percentage { get; set; }// %
        public double ClearCover { get; set; }// mm
        public double EffectiveCover { get; set; } // mm Depth of centre of Compression Reinforcement from the extreme fibre
        public CompressionReinforcement()
        {
        }
        public void Update()
        {
        }
    }
    public class BeamSection
    {
        public double WidthOfTheSection { get; set; }//mm
        public double OverallDepthOfTheSection { get; set; }//mm
        public double AreaOfTheSection
        {
            get { return WidthOfTheSection * OverallDepthOfTheSection; }//mm2
        }
        /// <summary>
        /// Stored, not derived: it stays 0 until the section step subtracts the tension effective
        /// cover from the overall depth.
        /// </summary>
        public double EffectiveDepthOfTheSecton { get; set; }//mm
        public double EffectiveAreaOfTheSecton
        {
            get { return EffectiveDepthOfTheSecton * WidthOfTheSection; } //mm2
        }
    }
    public class StirrupReinforcement
    {
        public double Diameter { get; set; }// mm
        public double Radius { get { return Diameter / 2; } }// mm
        public double NumberOfLeg { get; set; }
        /// <summary>
        /// Area of all legs of one stirrup set: two 8 mm legs give about 100.5 mm².
        /// </summary>
        public double AreaSingle { get { return NumberOfLeg * Math.PI * Diameter * Diameter * 0.25; } }//mm2
        public double Spacing { get; set; }// mm
        public double Percentage { get; set; }
    }
    public class Material
    {
        /// <summary>
        /// Dividing by 0.8 turns the grade into a cube strength, so 32 gives 40.
        /// </summary>
        public double ConcreteGradeCube { get { return ConcreteGrade / 0.8; } }
        public double ConcreteGrade { get; set; }
        public double SteelGrade { get; set; }
        public double TensionReinforcementElasticModulus { get; }
        public double CompressionReinforcementElasticModulus { get; }
        /// <summary>
        /// Both moduli are fixed at 200000 MPa and have no setters.
        /// </summary>
        public Material()
        {
            this.TensionReinforcementElasticModulus = 200000;
            this.CompressionReinforcementElasticModulus = this.TensionReinforcementElasticModulus;
        }
    }
    public class TensionReinforcement
    {
        public double Diameter { get; set; }// mm
        public double Radius { get { return Diameter / 2; } }// mm
        public double Number { get; set; }
        public double Area { get { return Number * Math.PI * Diameter * Diameter * 0.25; } }//mm2
        public double Percentage { get; set; }// %
        public double ClearCover { get; set; }// mm 
        /// <summary>
        /// Filled by the section step as clear cover plus stirrup diameter plus half the bar
        /// diameter.
        /// </summary>
        public double EffectiveCover { get; set; } // mm Depth of centre of Tension Reinforcement from the extreme fibre
    }
}
