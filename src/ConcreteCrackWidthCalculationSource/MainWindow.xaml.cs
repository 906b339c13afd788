/*
 * Takes a reinforced concrete beam section and its loads from the window's text boxes, runs the
 * section analysis in MainCalculation, and shows the results as numbers, two crack width checks
 * and a drawing on SectionCanvas. Update drives each pass: it copies inputs into MC, calls
 * CalculateSectionData then SearchStrainParameter, writes the results back to the boxes, redraws,
 * and warns when the strains at the two extreme fibres put the neutral axis outside the section or
 * reverse it. The drawing code maps section depth onto canvas rows through topY and higY, and
 * keeps every shape it builds in a field or in ConcLn so the next pass can remove it. Files are
 * plain label,value lines: Save writes them from MC, and OpenButton_Click fills the text boxes
 * from them while FileLoading holds Update off.
 */
using ConcreteCrackWidthCalculationSource.Calculation;
using ConcreteCrackWidthCalculationSource.Constitutive;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace ConcreteCrackWidthCalculationSource
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds all inputs and results. The constructor sets it after InitializeComponent, so it
        /// is still null while the XAML's initial values are applied.
        /// </summary>
        public MainCalculation MC { get; }
        /// <summary>
        /// The arrows now on SectionCanvas. Each draw method removes the stored shape before adding
        /// its replacement, so there is at most one of each on the canvas.
        /// </summary>
        private Shape CompressionReinforcementArrow;
        private Shape TensionReinforcementArrow;
        private Shape ConcreteCompressionArrow;
        /// <summary>
        /// Path used by Save. An empty string means no file has been chosen yet, which makes
        /// SaveButton_Click ask for one.
        /// </summary>
        private string OpenedFileName = "";
        /// <summary>
        /// While true, Update returns at once. OpenButton_Click sets it so the text boxes can be
        /// filled one by one without calculating on a half-loaded section.
        /// </summary>
        private bool FileLoading = false;
        /// <summary>
        /// Canvas y of the section's top edge, and the height in pixels over which the full depth
        /// is drawn. A depth z maps to topY + higY * z / overall depth.
        /// </summary>
        private double topY = 100;
        private double higY = 500;
        /// <summary>
        /// Concrete stress segments now on the canvas, kept so that DrawConcreteStressLineClear can
        /// take them off before the next draw.
        /// </summary>
        private List<Shape> ConcLn = new List<Shape>();

        public MainWindow()
        {
            // InitializeComponent must run before the title is set and before Update, because both
            // use elements created from the XAML.
            InitializeComponent();
            this.Title = "Concrete Analysis: Default File";

            // Create Calculator Class Elements
            MC = new MainCalculation();

            // The first pass calculates from the text boxes' initial contents, so the window opens
            // with results already shown.
            Update();
        }


        private void Update()
        {
            // Skipped while a file is loading. OpenButton_Click clears the flag and calls Update
            // once all boxes are filled.
            if (FileLoading == true) return;

            // Calculate
            TakeSectionData();
            // Inputs must be in MC before CalculateSectionData and SearchStrainParameter run, in
            // that order. The Push and Draw steps after them only read MC's results.
            TakeMomentData();
            MC.CalculateSectionData();
            MC.SearchStrainParameter();
            PushSectionData();
            PushMomentData();
            PushCrackData();
            DrawCanvas();

            // Negative strain is taken as compression here. Both fibres negative means the whole
            // section is compressed, and both positive means it is wholly in tension. A negative
            // tension-fibre strain with a positive compression-fibre strain means the axis is
            // reversed. A zero strain at either fibre triggers none of the three messages.
            if (MC.SD.StrainAtExtremeTensionFibre < 0 && MC.SD.StrainAtExtremeCompressionFibre < 0)
                MessageBox.Show("Neutral Axis Outside Section! \nConcrete is in Compression Only!  \nResults are Not Correct !!!!!");
            if (MC.SD.StrainAtExtremeTensionFibre > 0 && MC.SD.StrainAtExtremeCompressionFibre > 0)
                MessageBox.Show("Neutral Axis Outside Section! \nConcrete is in Tension Only!  \nResults are Not Correct !!!!!");
            if (MC.SD.StrainAtExtremeTensionFibre < 0 && MC.SD.StrainAtExtremeCompressionFibre > 0)
                MessageBox.Show("Reverse Neutral Axis within Section!  \nResults are Not Correct !!!!!");
    }
    #region Canvas
    /// <summary>
    /// The strain line and neutral axis only move existing lines, while the arrows and stress
    /// segments are rebuilt on every call.
    /// </summary>
    private void DrawCanvas()
        {

            DrawStrainLine();
            DrawNeutralAxis();
            DrawArrow();
            DrawConcreteStressLine(this.topY, this.higY);

        }

        // Draw Arrow
        private void DrawArrow()
        {
            // All three arrows are scaled against the same force, so their lengths can be
            // compared. The 0.001 floor keeps the divisor above zero when no force is positive.
            double maxForce = Math.Max(0.001, MC.RF.Max());
            DrawTensionReinforcementArrow(maxForce);
            DrawCompressionReinforcementArrow(maxForce);
            DrawConcreteCompressionArrow(maxForce);
        }

        private void DrawConcreteCompressionArrow(double maxForce)
        {
            // Arrow length in pixels: a force equal to maxForce gets 100. With a compression of
            // 250 and maxForce 500, w = 50 and the arrow runs from x = 160 to x = 210. A negative
            // force makes w negative, so the arrow starts right of 210 and its head points left.
            double w = 100 * MC.RF.ConcreteCompression / maxForce;
            // Places the arrow at the depth of the compression resultant. A depth of 50 in a 600
            // deep section gives y = 100 + 500 * 50 / 600 ≈ 141.7.
            double y = this.topY + this.higY * MC.NA.DepthOfExtremeFromCgOfConcreteCompression / MC.BS.OverallDepthOfTheSection;

            if (ConcreteCompressionArrow != null) this.SectionCanvas.Children.Remove(ConcreteCompressionArrow);
            ConcreteCompressionArrow = DrawLinkArrow(new Point(210 - w, y + 4), new Point(210, y + 4));
            this.SectionCanvas.Children.Add(ConcreteCompressionArrow);
        }

        private void DrawCompressionReinforcementArrow(double maxForce)
        {
            double w = 100 * MC.RF.ForceAtCompressionReinforcement / maxForce;
            // Compression bars are drawn at their effective cover below the top.
            double y = this.topY + this.higY * MC.CR.EffectiveCover / MC.BS.OverallDepthOfTheSection;

            // Moves the bar marker to the same y, so marker and arrow stay level.
            this.CompressionReinforcementCnv.Margin = new Thickness(25, y, 0, 0);
            if (CompressionReinforcementArrow != null) this.SectionCanvas.Children.Remove(CompressionReinforcementArrow);
            CompressionReinforcementArrow = DrawLinkArrow(new Point(210 - w, y + 4), new Point(210, y + 4));
            this.SectionCanvas.Children.Add(CompressionReinforcementArrow);
        }

        private void DrawTensionReinforcementArrow(double maxForce)
        {
            double w = 100 * MC.RF.ForceAtTensionReinforcement / maxForce;
            // Tension bars are drawn at the effective depth. For d = 550 and h = 600, y = 100 +
            // 500 * 550 / 600 ≈ 558.3.
            double y = this.topY + this.higY * MC.BS.EffectiveDepthOfTheSecton / MC.BS.OverallDepthOfTheSection;

            this.TensionReinforcementCnv.Margin = new Thickness(25, y, 0, 0);
            if (TensionReinforcementArrow != null) this.SectionCanvas.Children.Remove(TensionReinforcementArrow);
            TensionReinforcementArrow = DrawLinkArrow(new Point(210 - w, y + 4), new Point(210, y + 4));
            this.SectionCanvas.Children.Add(TensionReinforcementArrow);
        }

        // Draw Line
        private void DrawNeutralAxis()
        {
            // -εc / Δε is the fraction of the drawn depth at which the axis is placed. With εc =
            // -1000 and Δε = 4000, y = 100 + 500 * 0.25 = 225. Y1 and Y2 are set alike, so the
            // line stays horizontal, and its x ends are not changed here.
            double y = this.topY - this.higY * MC.SD.StrainAtExtremeCompressionFibre / MC.SD.StrainDifferenceBetweenExtremeFibre;
            this.NeutralAxisLine.Y1 = y;
            this.NeutralAxisLine.Y2 = y;
        }
        private void DrawStrainLine()
        {
            double x = 210;
            double wid = 100;
            double tension = Math.Abs(MC.SD.StrainAtExtremeTensionFibre);
            double compression = Math.Abs(MC.SD.StrainAtExtremeCompressionFibre);
            // Scales the drawing so that the larger absolute strain spans 100 px.
            double mdl = wid / (Math.Max(tension, compression));
            // Strains are drawn about x = 210, with negative (compression) values to the right.
            // With εc = -1000 and εt = 3000, mdl = 1/30, X1 ≈ 243.3 and X2 = 110.
            this.StrainLine.X1 = x - (mdl * MC.SD.StrainAtExtremeCompressionFibre);
            this.StrainLine.X2 = x - (mdl * MC.SD.StrainAtExtremeTensionFibre);
        }

        // Concrete Stress Line Draw
        private void DrawConcreteStressLine(double topY, double higY)
        {
            // Old segments go first, so a wholly tensile section ends up with no stress line at
            // all.
            DrawConcreteStressLineClear();
            if (MC.SD.WholeTension == true) return;
            if (MC.SD.WholeCompression == true)
            {
                // The stresses from AllStress are spread over the full drawn height in Count - 1
                // equal steps, since the whole section is compressed.
                var Stress = Concrete.AllStress(MC.MT.ConcreteGrade, MC.SD.StrainAtExtremeCompressionFibre, MC.SD.StrainAtExtremeTensionFibre);
                double ht = higY / (Stress.Count - 1);
                DrawCompre(topY, ht, Stress);
            }
            else if (MC.SD.NormalNeutralAxis == true)
            {
                var Stress = Concrete.AllStress(MC.MT.ConcreteGrade, MC.SD.StrainAtExtremeCompressionFibre, MC.SD.StrainAtExtremeTensionFibre);
                // Here the stresses span only from the top down to the neutral axis. With εc =
                // -1000, Δε = 4000 and 11 stresses, ht = 500 * 0.25 / 10 = 12.5 px.
                double ht = (-1) * higY * MC.SD.StrainAtExtremeCompressionFibre / MC.SD.StrainDifferenceBetweenExtremeFibre / (Stress.Count - 1);
                DrawCompre(topY, ht, Stress);
            }
            else if (MC.SD.ReverseNeutralAxis == true)
            {
                var Stress = Concrete.AllStress(MC.MT.ConcreteGrade, MC.SD.StrainAtExtremeCompressionFibre, MC.SD.StrainAtExtremeTensionFibre);
                double ht = (-1) * higY * MC.SD.StrainAtExtremeCompressionFibre / MC.SD.StrainDifferenceBetweenExtremeFibre / (Stress.Count - 1);
                // Uses the same step formula as the normal case, but draws through DrawTens.
                DrawTens(topY, ht, Stress);
            }
        }
        private void DrawConcreteStressLineClear()
        {
            foreach (var item in ConcLn)
            {
                SectionCanvas.Children.Remove(item);
            }
            ConcLn.Clear();
        }
        private void DrawCompre(double topY, double ht, System.Collections.ObjectModel.ReadOnlyCollection<double> str)
        {
            // With fewer than two stresses nothing is drawn, so the caller's ht, computed from
            // Count - 1, is unused then.
            if (str.Count != 0)
            {
                for (int i = 1; i < str.Count; ++i)
                {
                    // Widths scale stress against the concrete grade: a stress equal to the grade
                    // is drawn 100 px left of x = 210.
                    double wi1 = 100 * str[i - 1] / MC.MT.ConcreteGrade;
                    double wi2 = 100 * str[i] / MC.MT.ConcreteGrade;
                    Line l = new Line();
                    l.StrokeThickness = 2;
                    l.Stroke = Brushes.Black;

                    l.X1 = 210 - wi1;
                    l.X2 = 210 - wi2;
                    // Index 0 is drawn lowest and the last index at topY. With Count = 3 and ht =
                    // 50, str[0] sits at topY + 100, str[1] at topY + 50 and str[2] at topY.
                    l.Y1 = topY + ht * (str.Count - i);
                    l.Y2 = topY + ht * (str.Count - i - 1);
                    SectionCanvas.Children.Add(l);
                    // Recorded so that the next draw can remove it.
                    this.ConcLn.Add(l);
                }
            }
        }
        /// <summary>
        /// Places the stresses just as DrawCompre does: index 0 lowest, the last index at topY, and
        /// widths scaled by the concrete grade.
        /// </summary>
        private void DrawTens(double topY, double ht, System.Collections.ObjectModel.ReadOnlyCollection<double> str)
        {
            if (str.Count != 0)
            {
                for (int i = 1; i < str.Count; ++i)
                {
                    double wi1 = 100 * str[i - 1] / MC.MT.ConcreteGrade;
                    double wi2 = 100 * str[i] / MC.MT.ConcreteGrade;
                    Line l = new Line();
                    l.StrokeThickness = 2;
                    l.Stroke = Brushes.Black;

                    l.X1 = 210 - wi1;
                    l.X2 = 210 - wi2;
                    l.Y1 = topY + ht * (str.Count - i);
                    l.Y2 = topY + ht * (str.Count - i - 1);
                    SectionCanvas.Children.Add(l);
                    this.ConcLn.Add(l);
                }
            }
        }

        // Draw link arrow
        private static Shape DrawLinkArrow(Point p1, Point p2)
        {
            // Builds a shaft from p1 to p2 and a filled triangular head, both in one Path.
            var group = new GeometryGroup();
            // Direction of the shaft in degrees. Every caller passes two points on one row, so
            // this is 0 for a rightward arrow and 180 for a leftward one.
            var angleRadians = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);
            var angleDegrees = angleRadians * (180 / Math.PI);

            var arrow = new PathGeometry();
            var pathFigures = new PathFigure();

            // The head's tip is placed 1/1.35 of the way from p1 to p2, about 74%, rather than at
            // p2. For p1.X = 110 and p2.X = 210, the tip is at x ≈ 184.1.
            var center = new Point(p1.X + ((p2.X - p1.X) / 1.35), p1.Y + ((p2.Y - p1.Y) / 1.35));
            pathFigures.StartPoint = center;
            // Before rotation, the triangle has its tip on top and a 12 px wide base 15 px below
            // it.
            var locationPointA = new Point(center.X + 6, center.Y + 15);
            var locationPointB = new Point(center.X - 6, center.Y + 15);

            var lineSegment1 = new LineSegment();
            lineSegment1.Point = locationPointA;
            pathFigures.Segments.Add(lineSegment1);

            var lineSegment2 = new LineSegment();
            lineSegment2.Point = locationPointB;
            pathFigures.Segments.Add(lineSegment2);

            var lineSegment3 = new LineSegment();
            lineSegment3.Point = center;
            pathFigures.Segments.Add(lineSegment3);

            arrow.Figures.Add(pathFigures);
            var transform = new RotateTransform();
            // Adding 90° turns the upward tip toward the shaft's direction. At angle 0, a 90°
            // clockwise turn in screen coordinates points the tip right, toward p2. At 180° the
            // 270° turn points it left.
            transform.Angle = angleDegrees + 90;
            transform.CenterX = center.X;
            transform.CenterY = center.Y;
            arrow.Transform = transform;
            group.Children.Add(arrow);

            var line = new LineGeometry();
            line.StartPoint = p1;
            line.EndPoint = p2;
            group.Children.Add(line);

            // Fill colours the head, while the shaft, being a line, shows only its stroke.
            return new System.Windows.Shapes.Path { Data = group, StrokeThickness = 2, Stroke = Brushes.Black, Fill = Brushes.Black };
        }
        #endregion

        #region LoadCalculate

        /// <summary>
        /// Copies results from MC into the text boxes. Elastic moduli are rounded to whole numbers
        /// and everything else to three places, with Math.Round's default rounding of halves to
        /// even.
        /// </summary>
        private void PushMomentData()
        {
            this.TensionReinforcementElasticModulusTxt.Text = Convert.ToString(Math.Round(MC.MT.TensionReinforcementElasticModulus, 0));
            this.CompressionReinforcementElasticModulusTxt.Text = Convert.ToString(Math.Round(MC.MT.CompressionReinforcementElasticModulus, 0));

            this.MomentOfTheSectionWrtEcfTxt.Text = Convert.ToString(Math.Round(MC.FM.MomentOfTheSectionWrtEcf, 3));
            this.MomentOfTheSectionWrtEtfTxt.Text = Convert.ToString(Math.Round(MC.FM.MomentOfTheSectionWrtEtf, 3));
            this.MomentOfTheSectionWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.FM.MomentOfTheSectionWrtNeutralAxis, 3));
            this.MomentOfTheSectionWrtCRTxt.Text = Convert.ToString(Math.Round(MC.FM.MomentOfTheSectionWrtCR, 3));
            this.MomentOfTheSectionWrtTRTxt.Text = Convert.ToString(Math.Round(MC.FM.MomentOfTheSectionWrtTR, 3));

            this.DepthOfNeutralAxisFromExtremeCompressionFibreTxt.Text = Convert.ToString(Math.Round(MC.NA.DepthOfNeutralAxisFromExtremeCompressionFibre, 3));
            this.DepthOfNeutralAxisFromExtremeTensionFibreTxt.Text = Convert.ToString(Math.Round(MC.NA.DepthOfNeutralAxisFromExtremeTensionFibre, 3));
            this.DepthOfNeutralAxisFromTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.NA.DepthOfNeutralAxisFromTensionReinforcement, 3));
            this.DepthOfNeutralAxisFromCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.NA.DepthOfNeutralAxisFromCompressionReinforcement, 3));
            this.DepthOfNeutralAxisFromMidSectionTxt.Text = Convert.ToString(Math.Round(MC.NA.DepthOfNeutralAxisFromMidSection, 3));
            this.DepthOfNeutralAxisFromCgOfConcreteCompressionTxt.Text = Convert.ToString(Math.Round(MC.NA.DepthOfNeutralAxisFromCgOfConcreteCompression, 3));

            this.StrainAtExtremeCompressionFibreTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtExtremeCompressionFibre, 3));
            this.StrainAtCgOfCompressionForceTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtCgOfCompressionForce, 3));
            this.StrainAtMidSectionTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtMidSection, 3));
            this.StrainAtExtremeTensionFibreTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtExtremeTensionFibre, 3));
            this.StrainDifferenceBetweenExtremeFibreTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainDifferenceBetweenExtremeFibre, 3));
            this.StrainSlopeTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainSlope, 3));
            this.StrainAtTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtTensionReinforcement, 3));
            this.StrainAtCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtCompressionReinforcement, 3));

            this.StressAtExtremeCompressionFibreTxt.Text = Convert.ToString(Math.Round(MC.SS.StressAtExtremeCompressionFibre, 3));
            this.StressAtExtremeTensionFibreTxt.Text = Convert.ToString(Math.Round(MC.SS.StressAtExtremeTensionFibre, 3));
            this.StressAtTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.SS.StressAtTensionReinforcement, 3));
            this.StressAtCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.SS.StressAtCompressionReinforcement, 3));
            this.AverageStressAtConcreteTxt.Text = Convert.ToString(Math.Round(MC.SS.AverageStressAtConcrete, 3));

            this.ConcreteCompressionTxt.Text = Convert.ToString(Math.Round(MC.RF.ConcreteCompression, 3));
            this.ConcreteTensionTxt.Text = Convert.ToString(Math.Round(MC.RF.ConcreteTension, 3));
            this.ForceAtTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.RF.ForceAtTensionReinforcement, 3));
            this.ForceAtCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.RF.ForceAtCompressionReinforcement, 3));
            this.SumationOfAxialForceTxt.Text = Convert.ToString(Math.Round(MC.RF.SumationOfAxialForce, 3));
            this.ErrorOfAxialForceTxt.Text = Convert.ToString(Math.Round(MC.RF.ErrorOfAxialForce, 3));

            this.ConcreteCompressionMomentWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.RM.ConcreteCompressionMomentWrtNeutralAxis, 3));
            this.CompressionReinforcementMomentWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.RM.CompressionReinforcementMomentWrtNeutralAxis, 3));
            this.TensionReinforcementMomentWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.RM.TensionReinforcementMomentWrtNeutralAxis, 3));
            this.ConcreteTensionMomentWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.RM.ConcreteTensionMomentWrtNeutralAxis, 3));
            this.SumationOfMomentWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.RM.SumationOfMomentWrtNeutralAxis, 3));
            this.ErrorOfMomentWrtNeutralAxisTxt.Text = Convert.ToString(Math.Round(MC.RM.ErrorOfMomentWrtNeutralAxis, 3));
        }
        private void PushCrackData()
        {
            // Bars are taken as evenly spread over the full width: a width of 300 with 3 bars
            // gives a spacing of 100.
            double spacing = MC.BS.WidthOfTheSection / MC.TR.Number;
            // Concrete area around one bar, twice the effective cover deep. A cover of 50 and a
            // spacing of 100 give 10000.
            double EffArea = 2 * MC.TR.EffectiveCover * spacing;
            double cubRt = Math.Pow(MC.TR.EffectiveCover * EffArea, 1.0 / 3.0);
            // Scales the steel stress by 1.2 and divides by 0.00689, giving the value the code
            // names fsPsi.
            double fsPsi = 1.2 * MC.SS.StressAtTensionReinforcement / 0.00689;
            // With cover 50, area 10000 and a stress of 200: the cube root of 500000 is about
            // 79.37, fsPsi is about 34833, and wm ≈ 0.076 * 79.37 * 34833e-6 ≈ 0.210, which passes
            // the 0.3 check below.
            double wm = 0.076 * cubRt * fsPsi * Math.Pow(10, -6);

            this.YieldStrengthOfSteel1Txt.Text = Convert.ToString(Math.Round(MC.MT.SteelGrade, 3));
            this.SteelStressAtServiceLoadTxt.Text = Convert.ToString(Math.Round(MC.SS.StressAtTensionReinforcement, 3));
            this.SteelMicroStrainAtServiceLoadTxt.Text = Convert.ToString(Math.Round(MC.SD.StrainAtTensionReinforcement, 3));
            this.EffectiveCoverTbTxt.Text = Convert.ToString(Math.Round(MC.TR.EffectiveCover, 3));
            this.SpacingOfBarTxt.Text = Convert.ToString(Math.Round(spacing, 3));
            this.EffectiveAreaOfBarTxt.Text = Convert.ToString(Math.Round(EffArea, 3));
            this.MaximumCrackWidthTxt.Text = Convert.ToString(Math.Round(wm, 3));

            // ACI
            this.AciIsOK.Content = "OK";
            this.AciIsOK.Foreground = new SolidColorBrush(Colors.Green);
            // The label is set to OK first and overwritten only when wm exceeds 0.3, so exactly
            // 0.3 passes.
            if (wm > 0.3)
            {
                this.AciIsOK.Content = "Not OK";
                this.AciIsOK.Foreground = new SolidColorBrush(Colors.Red);
            }

            double b = MC.BS.WidthOfTheSection;
            double h = MC.BS.OverallDepthOfTheSection;
            this.OverallDepthOfTheMember1Txt.Text = Convert.ToString(Math.Round(h, 3));

            double d = MC.BS.EffectiveDepthOfTheSecton;
            double x = MC.NA.DepthOfNeutralAxisFromExtremeCompressionFibre;
            this.DepthOftheNeutralAxis1Txt.Text = Convert.ToString(Math.Round(x, 3));

            double lv = b * (h - x) * (h - x);
            double lb = 3 * MC.MT.TensionReinforcementElasticModulus * MC.TR.Area * (d - x);
            double max = (lv / lb) * Math.Pow(10, 6);

            double c = MC.TR.ClearCover;
            this.MinimumCoverToTheLongitudinalBarTxt.Text = Convert.ToString(Math.Round(c, 3));

            // t is the distance from the surface point midway between two bars to the nearer bar's
            // surface: the hypotenuse of half the spacing and the effective cover, less the bar
            // radius. A spacing of 100, cover 50 and diameter 20 give 70.71 - 10 = 60.71.
            double w = spacing / 2;
            double v = MC.TR.EffectiveCover;
            double u = MC.TR.Diameter;
            double t = Math.Sqrt(w * w + v * v) - u / 2;
            this.DistanceFromSurfaceToNearestBar1Txt.Text = Convert.ToString(Math.Round(t, 3));

            // The reinforcement strain is shown as micro-strain, so it is divided by 10^6 before
            // use. The unrounded value is used, not the rounded one displayed above.
            double sU_in = MC.SD.StrainAtTensionReinforcement / Math.Pow(10, 6);
            double s = 3 * t * sU_in;
            // r grows with t - c relative to the depth below the neutral axis, h - x.
            double r = 1 + 2 * (t - c) / (h - x);
            // With t = 60.71, a strain of 1000e-6, c = 40, h = 600 and x = 200: s ≈ 0.182, r ≈
            // 1.104 and wd ≈ 0.165.
            double wd = s / r;
            this.DesignSurfaceCrackWidthTxt.Text = Convert.ToString(Math.Round(wd, 3));

            this.IsIsOK.Content = "OK";
            this.IsIsOK.Foreground = new SolidColorBrush(Colors.Green);
            // Follows the same pattern as the first check, so exactly 0.3 passes.
            if (wd > 0.3)
            {
                this.IsIsOK.Content = "Not OK";
                this.IsIsOK.Foreground = new SolidColorBrush(Colors.Red);
            }

        }
        /// <summary>
        /// Besides copying MC values, this derives two values for display only. Neither is written
        /// back into MC.
        /// </summary>
        private void PushSectionData()
        {
            this.AreaOfTheSectionTxt.Text = Convert.ToString(Math.Round(MC.BS.AreaOfTheSection, 3));
            this.ConcreteGradeCubeTxt.Text = Convert.ToString(Math.Round(MC.MT.ConcreteGradeCube, 3));

            // For f'c = 25, ec = 4700 * 5 = 23500.
            double ec = 4700 * Math.Sqrt(MC.MT.ConcreteGrade);
            this.ConcreteModulusOfElasticityTxt.Text = Convert.ToString(Math.Round(ec, 3));
            // 0.85 of the grade: 25 gives 21.25.
            double fm = MC.MT.ConcreteGrade * 0.85;
            this.ConcreteMaximumTxt.Text = Convert.ToString(Math.Round(fm, 3));

            this.AreaOfTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.TR.Area, 3));
            this.PercentageOfTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.TR.Percentage, 3));
            this.EffectiveCoverOfTensionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.TR.EffectiveCover, 3));
            this.EffectiveDepthOfTheSectonTxt.Text = Convert.ToString(Math.Round(MC.BS.EffectiveDepthOfTheSecton, 3));
            this.EffectiveAreaOfTheSectonTxt.Text = Convert.ToString(Math.Round(MC.BS.EffectiveAreaOfTheSecton, 3));

            this.AreaOfCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.CR.Area, 3));
            this.PercentageOfCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.CR.Percentage, 3));
            this.EffectiveCoverOfCompressionReinforcementTxt.Text = Convert.ToString(Math.Round(MC.CR.EffectiveCover, 3));
        }


        /// <summary>
        /// Copies geometry, material grades and bar data from the text boxes into MC.
        /// MainCalculation.ConvertToDouble does all the parsing, so it decides what happens to text
        /// that is not a number.
        /// </summary>
        private void TakeSectionData()
        {
            MC.BS.WidthOfTheSection = MainCalculation.ConvertToDouble(WidthOfTheSectionTxt.Text);
            MC.BS.OverallDepthOfTheSection = MainCalculation.ConvertToDouble(OverallDepthOfTheSectionTxt.Text);
            MC.MT.ConcreteGrade = MainCalculation.ConvertToDouble(ConcreteGradeTxt.Text);
            MC.MT.SteelGrade = MainCalculation.ConvertToDouble(SteelGradeTxt.Text);

            MC.TR.Diameter = MainCalculation.ConvertToDouble(TensionReinforcementDiameterTxt.Text);
            MC.TR.Number = MainCalculation.ConvertToDouble(NumberOfTensionReinforcementTxt.Text);
            MC.TR.ClearCover = MainCalculation.ConvertToDouble(ClearCoverOfTensionReinforcementTxt.Text);

            MC.CR.Diameter = MainCalculation.ConvertToDouble(CompressionReinforcementDiameterTxt.Text);
            MC.CR.Number = MainCalculation.ConvertToDouble(NumberOfCompressionReinforcementTxt.Text);
            MC.CR.ClearCover = MainCalculation.ConvertToDouble(ClearCoverOfCompressionReinforcementTxt.Text);

            // Only the stirrup diameter is read here.
            MC.SR.Diameter = MainCalculation.ConvertToDouble(DiameterOfStirrupTxt.Text);
        }
        private void TakeMomentData()
        {
            // CheckMoment is called only after both values are set, so it sees the current moment
            // and axial force.
            MC.FM.MomentOfTheSection = MainCalculation.ConvertToDouble(MomentOfTheSectionTxt.Text);
            MC.FM.AxialForceOfTheSection = MainCalculation.ConvertToDouble(AxialForceOfTheSectionTxt.Text);

            MC.FM.CheckMoment();
        }
        #endregion

        #region File
        /// <summary>
        /// Asks for a path only when none is stored. A cancelled dialog returns without saving and
        /// without changing the stored name.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.OpenedFileName == "")
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "Browse Beam Section Files";
                saveFileDialog.Filter = "Beam Section Files (*.csv)|*.csv";
                saveFileDialog.FilterIndex = 2;
                saveFileDialog.RestoreDirectory = true;
                if (saveFileDialog.ShowDialog() != true) return;
                this.OpenedFileName = saveFileDialog.FileName;
                this.Title = "Concrete Analysis:  " + this.OpenedFileName;
            }
            Save();
        }
        /// <summary>
        /// Always asks for a path and, once one is chosen, keeps it as the current file for later
        /// saves.
        /// </summary>
        private void SaveAsButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Browse Beam Section Files";
            saveFileDialog.Filter = "Beam Section Files (*.csv)|*.csv";
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() != true) return;
            this.OpenedFileName = saveFileDialog.FileName;
            this.Title = "Concrete Analysis:  " + this.OpenedFileName;
            Save();
        }
        /// <summary>
        /// Writes one line per input, taken from MC rather than from the text boxes, so it saves
        /// the values as of the last Update.
        /// </summary>
        private void Save()
        {
            try
            {
                // StreamWriter creates or overwrites the file. A write error is traced and shown.
                using (TextWriter writer = new StreamWriter(this.OpenedFileName))
                {
                    // Write Section data
                    writer.WriteLine("Width of the Section," + this.MC.BS.WidthOfTheSection.ToString());
                    // Each label must match a case string in OpenButton_Click character for
                    // character, or that value is ignored on load.
                    writer.WriteLine("Overall Depth of the Section," + this.MC.BS.OverallDepthOfTheSection.ToString());
                    writer.WriteLine("Concrete Grade f'c (Cylindrical Strength)," + this.MC.MT.ConcreteGrade.ToString());
                    writer.WriteLine("Steel Grade," + this.MC.MT.SteelGrade.ToString());

                    writer.WriteLine("Tension Reinforcement Diameter," + this.MC.TR.Diameter.ToString());
                    writer.WriteLine("Number of Tension Reinforcement," + this.MC.TR.Number.ToString());
                    writer.WriteLine("Clear Cover of Tension Reinforcement," + this.MC.TR.ClearCover.ToString());

                    writer.WriteLine("Compression Reinforcement Diameter," + this.MC.CR.Diameter.ToString());
                    writer.WriteLine("Number of Compression Reinforcement," + this.MC.CR.Number.ToString());
                    writer.WriteLine("Clear Cover of Compression Reinforcement," + this.MC.CR.ClearCover.ToString());

                    writer.WriteLine("Diameter of Stirrup," + this.MC.SR.Diameter.ToString());
                    writer.WriteLine("Spacing of Stirrup," + this.MC.SR.Spacing.ToString());

                    writer.WriteLine("Axial Force of the Section (Tension +ve),"+ MC.FM.AxialForceOfTheSection.ToString());
                    writer.WriteLine("Moment of the Section wrt Mid Section (+ve always),"+ MC.FM.MomentOfTheSection.ToString());
                }
            }
            catch (Exception e)
            {
                // The full exception goes to the trace and only its message to the user.
                // OpenedFileName keeps the chosen path even when the write fails.
                Trace.Write(e.ToString());
                MessageBox.Show("File Not Saved!! \n" + e.Message);
            }
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before the dialog so Update stays idle until every box is filled. The cancel,
            // success and error paths below all clear it again.
            this.FileLoading = true;
            OpenFileDialog OpenFileDialog = new OpenFileDialog()
            {
                Title = "Browse Beam Section Files",
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = "csv",
                Filter = "Beam Section Files (*.csv)|*.csv",
                FilterIndex = 2,
                RestoreDirectory = true,
                ReadOnlyChecked = true,
                ShowReadOnly = true
            };
            if (OpenFileDialog.ShowDialog() != true)
            {
                this.FileLoading = false;
                return;
            }
            // The name and title are set before reading, so they remain even if reading throws.
            this.OpenedFileName = OpenFileDialog.FileName;
            this.Title = "Concrete Analysis:  " + this.OpenedFileName;
            try
            {
                // Passing true lets StreamReader pick the encoding from a byte order mark.
                using (TextReader textReader = new StreamReader(this.OpenedFileName, true))
                {
                    // Starting with an empty line makes the first pass split to nothing and skip.
                    // The loop condition then reads the file's first line.
                    string line = "";
                    do
                    {
                        // Only the first comma splits, so a value written with a decimal comma
                        // stays whole. RemoveEmptyEntries together with the check for exactly two
                        // parts skips blank lines and lines with an empty value.
                        // Unknown labels fall through the switch unchanged.
                        string[] arr = line.Split(new string[] { "," }, 2, StringSplitOptions.RemoveEmptyEntries);
                        if (arr.Length != 2) continue;
                        switch (arr[0])
                        {
                            case "":
                                break;
                            case "Width of the Section":
                                this.WidthOfTheSectionTxt.Text = arr[1];
                                break;
                            case "Overall Depth of the Section":
                                this.OverallDepthOfTheSectionTxt.Text = arr[1];
                                break;
                            case "Concrete Grade f'c (Cylindrical Strength)":
                                this.ConcreteGradeTxt.Text = arr[1];
                                break;
                            case "Steel Grade":
                                this.SteelGradeTxt.Text = arr[1];
                                break;
                            case "Tension Reinforcement Diameter":
                                this.TensionReinforcementDiameterTxt.Text = arr[1];
                                break;
                            case "Number of Tension Reinforcement":
                                this.NumberOfTensionReinforcementTxt.Text = arr[1];
                                break;
                            case "Clear Cover of Tension Reinforcement":
                                this.ClearCoverOfTensionReinforcementTxt.Text = arr[1];
                                break;
                            case "Compression Reinforcement Diameter":
                                this.CompressionReinforcementDiameterTxt.Text = arr[1];
                                break;
                            case "Number of Compression Reinforcement":
                                this.NumberOfCompressionReinforcementTxt.Text = arr[1];
                                break;
                            case "Clear Cover of Compression Reinforcement":
                                this.ClearCoverOfCompressionReinforcementTxt.Text = arr[1];
                                break;
                            case "Diameter of Stirrup":
                                this.DiameterOfStirrupTxt.Text = arr[1];
                                break;
                            case "Axial Force of the Section (Tension +ve)":
                                this.AxialForceOfTheSectionTxt.Text = arr[1];
                                break;
                            case "Moment of the Section wrt Mid Section (+ve always)":
                                this.MomentOfTheSectionTxt.Text = arr[1];
                                break;
                        }
                    } while ((line = textReader.ReadLine()) != null);
                }
                // Cleared before Update, which would otherwise return at once. A single
                // calculation then runs with all the loaded values.
                this.FileLoading = false;
                Update();
            }
            catch (Exception ex)
            {
                // A read error is only traced: no message is shown and Update is not run, so boxes
                // filled before the error keep their new text.
                Trace.Write(ex.ToString());
                this.FileLoading = false;
            }

        }
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Kill ends the process at once, so the window's closing events never run and nothing
            // is saved.
            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.Kill();
        }

        private void NewButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the file name, so the next Save asks for a path. The text boxes and
            // results stay as they are.
            this.OpenedFileName = "";
            this.Title = "Concrete Analysis:  New (Not Saved Yet)";
        }
        #endregion

        private void Calculate_Click(object sender, RoutedEventArgs e)
        {
                // Recalculates from whatever the text boxes hold now.
                Update();
        }

        /// <summary>
        /// Has no body, so editing a box does not recalculate by itself. Update runs only from the
        /// constructor, Calculate_Click and file loading.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void MomentChanged(object sender, TextChangedEventArgs e)
        {
            // MC is null while InitializeComponent applies the XAML, because the constructor sets
            // it afterwards. Apart from this check, the handler does nothing.
            if (MC == null) { return; }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to Process.Start. Setting Handled to true stops the
            // Hyperlink from navigating on its own.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
