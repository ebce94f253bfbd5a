/*
 * Models a double-concave lens as a screen object that a MoveGraphLibrary Mover can drag, reshape
 * and rotate. The constructor clamps the inputs and derives the sagittas and arc half-angles, and
 * CalcMainPoints places every reference point from M, the angle, the sagittas, the radii and the
 * diameter. Draw fills an outline made of the two arcs, and DefineCover gives the mover numbered
 * corner, edge and body nodes. A drag runs Press, which takes a snapshot and sets travel limits,
 * and then repeated MoveNode calls that recompute a sagitta, the diameter or the angle before
 * rebuilding the points. Focus and ImageByEquations apply thin-lens formulas, and
 * IntoRegistry/FromRegistry save and restore the whole state as a 46-string value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Microsoft.Win32;
using System.Drawing.Drawing2D;

namespace GeometricOptics
{
    /// <summary>
    /// Every derived point depends on m_angle, the sagittas, the radii and the diameter, so any
    /// change to these is followed by CalcMainPoints, and by DefineCover wherever the cover must
    /// follow the new shape.
    /// </summary>
    public class Lens_DoubleConcave : GraphicalObject
    {
        /// <summary>
        /// Prefix of the registry value name; IntoRegistry and FromRegistry append the caller's
        /// strAdd, so each lens stored under one key needs a distinct suffix.
        /// </summary>
        private const string nameMain = "Lens_DoubleConcave_";
        /// <summary>
        /// Written as the first string of the saved record; FromRegistry rejects any record whose
        /// first string does not parse to this same number.
        /// </summary>
        private static int m_version = 801;
        private Form m_form;            // the owner form
        private TabPage m_tabpage;      // the owner tabpage, if exists
        private Mover m_supervisor;     // the master shell
        /// <summary>
        /// The constructor keeps it between the half-diameter and the radius that gives a sagitta
        /// of minSagitta; every later change derives it from sagitta and half-diameter.
        /// </summary>
        private double radius_L;         // radius of the left curvature in pixels
        private double radius_R;         // radius of the right curvature in pixels
        private double m_diameter;        // diameter of the lens in pixels
        private double sagitta_L;         // left sagitta in pixels (at least minSagitta)
        private double sagitta_R;         // right sagitta in pixels (at least minSagitta)
        private double m_angle;           // angle between M-N and horizontal axis in radiansit
        /// <summary>
        /// Half of the angle that the left arc subtends at ptCL, asin(halfDiam / radius_L); Draw
        /// sweeps twice this. Example: half-diameter 50 and radius 100 give 30 degrees, so a
        /// 60-degree arc.
        /// </summary>
        private double alpha_L;
        private double alpha_R;
        private bool bReconfigurable;   // indicates whether it can be reconfigurable or just movable
        private bool bRotatable;        // indicates whether it can be rotated
        private bool bSymmetric;        // indicates whether it is a symmetric lens 

        /// <summary>
        /// These are public mutable statics shared by every lens; the constructor clamps and the
        /// Press limits read them, so changing one affects all instances from then on.
        /// </summary>
        public static float minDiameter = 50;     // minimum diameter of lens in pixels
        /// <summary>
        /// Used both for the constructor's radius cap and for the inner end of a corner drag, so a
        /// face can never get flatter than this.
        /// </summary>
        public static float minSagitta = 6;       // minimum sagitta for drawing in pixels
        /// <summary>
        /// N and K always sit minThickness/2 on either side of M, so the thickness on the axis
        /// never changes.
        /// </summary>
        public static float minThickness = 6;     // minimum thickness for drawing in pixels

        /// <summary>
        /// A and B lie on the perpendicular through ptHL at plus and minus halfDiam, so A-B is the
        /// chord of the left arc; D and E do the same through ptHR.
        /// </summary>
        private PointF ptA;             // the lowest point of the lens
        private PointF ptB;             // the highest point of the lens
        /// <summary>
        /// Placed radius_L beyond N on the outer side, so the left arc passes through N and bulges
        /// toward the middle, which makes the face concave.
        /// </summary>
        private PointF ptCL;            // the center of the left arc
        private PointF ptCR;            // the center of the right arc
        private PointF ptD;             // the lowest point of the lens
        private PointF ptE;             // the highest point of the lens
        private PointF ptHL;            // the point on the left curve closest to M
        private PointF ptHR;            // the point on the right curve closest to M
        /// <summary>
        /// Anchor of the whole shape: Move, Location and rotation all work relative to it, and
        /// CalcMainPoints rebuilds every other point from it.
        /// </summary>
        private PointF ptM;             // the reference point O
        /// <summary>
        /// Vertex of the left arc, minThickness/2 from M on the left side; ptK is its mirror on the
        /// right.
        /// </summary>
        private PointF ptN;
        private PointF ptK;

        /// <summary>
        /// The Color setter changes this brush in place rather than replacing it.
        /// </summary>
        private SolidBrush m_brush;
        // names of points
        private bool bShow_nameA = false;
        private bool bShow_nameB = false;
        private bool bShow_nameD = false;
        private bool bShow_nameE = false;
        private bool bShow_nameK = false;
        private bool bShow_nameN = false;
        // markers of points
        private bool bShow_markA = false;
        private bool bShow_markB = false;
        private bool bShow_markD = false;
        private bool bShow_markE = false;
        private bool bShow_markK = false;
        private bool bShow_markM = false;
        private bool bShow_markN = false;
        private bool bShow_AxisBetweenCenters = false;
        /// <summary>
        /// The PenAxis setter copies the colour, width and dash style into this pen instead of
        /// keeping the caller's pen object.
        /// </summary>
        private Pen m_penAxis;              // auxiliary component
        private Font fntPointNames;         // names of points
        private Color clrPointNames;        // color of names of points
        private Color clrPointMarks;        // color of mark of points

        // previous state
        private PointF ptM_previous; // the reference point O
        /// <summary>
        /// Sagittas are saved, not radii: MoveToSavedPosition derives the radii again from them and
        /// the saved diameter.
        /// </summary>
        private double sagittaL_previous;
        private double sagittaR_previous;
        private double diameter_previous;    // diameter of the lens in pixels
        private double angle_previous;       // angle between M-N and horizontal axis in radiansit

        // limits
        private PointF ptPressed;
        /// <summary>
        /// Inner and outer ends of the segment that a grabbed node may travel along. Press sets
        /// them for each node, and MoveNode projects the mouse onto this segment, which clamps the
        /// drag.
        /// </summary>
        private PointF ptEndIn;
        private PointF ptEndOut;
        private double shiftLetters;        // extra shift for nicer text positioning with letters
        // rotation
        private double compensation;        // rotation compensation in radians
        /// <summary>
        /// Set only through TuningForm; ParametersDialog opens a new tuning window only while this
        /// is null.
        /// </summary>
        private Form_Tuning_Lens_DoubleConcave formSetParams;    // the tool for getting the parameters

        /// <summary>
        /// The inputs are clamped. Example: diameter 100 gives halfDiam 50 and a radius cap of
        /// (2500/6 + 6)/2 ≈ 211.3. A requested radius of 300 becomes 211.3 with sagitta 6, and one
        /// of 30 becomes 50 with sagitta 50.
        /// </summary>
        public Lens_DoubleConcave(Form frm, Mover mvr, PointF ptM_init, double radCurve_init_Left, double radCurve_init_Right, double diameter_init,
            double angleDegree_LR, Color clr)
        {
            m_form = frm;
            m_supervisor = mvr;
            // DEFINE POINTS
            m_diameter = Math.Max(minDiameter, diameter_init);
            double halfDiam = m_diameter / 2;
            // This range keeps each sagitta between minSagitta and halfDiam, so every face is at
            // most a half circle and asin(halfDiam / radius) stays defined.
            radius_L = Math.Min(Math.Max(halfDiam, radCurve_init_Left), (halfDiam * halfDiam / minSagitta + minSagitta) / 2);
            radius_R = Math.Min(Math.Max(halfDiam, radCurve_init_Right), (halfDiam * halfDiam / minSagitta + minSagitta) / 2);
            // s = R - sqrt(R² - h²), written as a product; at R = halfDiam it gives s = R, a
            // half-circle face.
            sagitta_L = radius_L - Math.Sqrt((radius_L - halfDiam) * (radius_L + halfDiam));
            this.alpha_L = Math.Asin(halfDiam / radius_L);
            sagitta_R = radius_R - Math.Sqrt((radius_R - halfDiam) * (radius_R + halfDiam));
            this.alpha_R = Math.Asin(halfDiam / radius_R);
            ptM = ptM_init;
            // The angle arrives in degrees and is normalised by LimitedDegree before conversion;
            // it is stored in radians.
            m_angle = Auxi_Convert.DegreeToRadian(Auxi_Common.LimitedDegree(angleDegree_LR));
            // Must come after the sagittas, radii and angle are set, because every point is
            // computed from them.
            CalcMainPoints();
            // COLORS AND MORE
            m_brush = new SolidBrush(clr);
            bReconfigurable = true;   // initially the lens is reconfigurable
            bRotatable = false;
            // Uses the bulk setters to clear all marker and label flags.
            ShowMarks_All = false;   // initially no markers
            ShowNames_All = false;  // initially no point names
            bShow_AxisBetweenCenters = false;
            m_penAxis = new Pen(Color.DarkBlue);
            clrPointMarks = m_penAxis.Color;
            // for the names of points
            fntPointNames = new Font("Times New Roman", 12);
            clrPointNames = Color.DarkGray;
            // shift in the M-N direction for nicer text positioning with letters
            SizeF sizeFM = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
            shiftLetters = Math.Max(sizeFM.Height, sizeFM.Width) * 0.7;
            // Set false even when the symmetric overload is used; that overload sets it true after
            // this body runs.
            bSymmetric = false;
        }
        /// <summary>
        /// Delegates with the same radius for both faces and then marks the lens symmetric; the
        /// radii are already equal, so nothing has to be recomputed.
        /// </summary>
        public Lens_DoubleConcave(Form frm, Mover mvr, PointF ptM_init, double radCurve_init, double diameter_init, double angleDegree_LR, Color clr)
            : this(frm, mvr, ptM_init, radCurve_init, radCurve_init, diameter_init, angleDegree_LR, clr)
        {
            this.bSymmetric = true;
        }

        /// <summary>
        /// When set, cursor positions are converted to screen coordinates through this tab page
        /// instead of the form.
        /// </summary>
        public TabPage TabPage
        {
            get { return this.m_tabpage; }
            set { this.m_tabpage = value; }
        }
        /// <summary>
        /// Along the axis the order is CL, HL, N, M, K, HR, CR; A/B and D/E sit at plus and minus
        /// halfDiam off HL and HR. Example at angle 0 with M = (0,0), minThickness 6, sagittas 10
        /// and radii 130: N = (-3,0), HL = (-13,0), CL = (-133,0), K = (3,0), HR = (13,0), CR =
        /// (133,0).
        /// </summary>
        private void CalcMainPoints()
        {
            double halfDiam = m_diameter / 2;
            ptN = Auxi_Geometry.PointToPoint(ptM, m_angle + Math.PI, minThickness / 2);
            ptHL = Auxi_Geometry.PointToPoint(ptN, m_angle + Math.PI, sagitta_L);
            ptA = Auxi_Geometry.PointToPoint(ptHL, m_angle + Math.PI / 2, halfDiam);
            ptB = Auxi_Geometry.PointToPoint(ptHL, m_angle - Math.PI / 2, halfDiam);
            // Its distance to A is sqrt((R - s)² + h²), which equals R by the sagitta relation, so
            // the arc passes through A, N and B.
            ptCL = Auxi_Geometry.PointToPoint(ptN, m_angle + Math.PI, radius_L);
            ptK = Auxi_Geometry.PointToPoint(ptM, m_angle, minThickness / 2);
            ptHR = Auxi_Geometry.PointToPoint(ptK, m_angle, sagitta_R);
            ptD = Auxi_Geometry.PointToPoint(ptHR, m_angle + Math.PI / 2, halfDiam);
            ptE = Auxi_Geometry.PointToPoint(ptHR, m_angle - Math.PI / 2, halfDiam);
            ptCR = Auxi_Geometry.PointToPoint(ptK, m_angle, radius_R);
        }
        /// <summary>
        /// Returns a new array of all eleven points in the fixed order M, A, B, N, HL, CL, D, E, K,
        /// HR, CR; RectAround_withAuxi uses it to include the arc centres.
        /// </summary>
        public PointF[] BasicPoints
        {
            get
            {
                PointF[] pts = new PointF[11];
                // O 
                pts[0] = ptM;
                // A 
                pts[1] = ptA;
                // B
                pts[2] = ptB;
                // N
                pts[3] = ptN;
                // HL 
                pts[4] = ptHL;
                // CL
                pts[5] = ptCL;
                // D  
                pts[6] = ptD;
                // E 
                pts[7] = ptE;
                // K 
                pts[8] = ptK;
                // HR 
                pts[9] = ptHR;
                // CR
                pts[10] = ptCR;
                return pts;
            }
        }
        public PointF Point_A
        {
            get { return ptA; }
        }
        public PointF Point_B
        {
            get { return ptB; }
        }
        public PointF Point_D
        {
            get { return ptD; }
        }
        public PointF Point_E
        {
            get { return ptE; }
        }
        /// <summary>
        /// The order A, D, E, B walks around the quadrilateral without crossing, because A and D
        /// lie on one side of the axis and E and B on the other; DefineCover uses it as the body
        /// polygon.
        /// </summary>
        public PointF[] Corners
        {
            get
            {
                return new PointF[] { ptA, ptD, ptE, ptB };
            }
        }
        /// <summary>
        /// Only the four corners are needed: both arcs bulge inward, so no part of the filled shape
        /// extends past them.
        /// </summary>
        public RectangleF RectAround { get { return Auxi_Geometry.RectangleAroundPoints(Corners); } }

        /// <summary>
        /// The setter moves by the difference rounded to whole pixels, so a fractional target is
        /// not reached exactly. With ptM.X = 10.3 and value.X = 20, dx rounds to 10 and the new X
        /// is 20.3.
        /// </summary>
        public PointF Location
        {
            get { return ptM; }
            set { Move(Convert.ToInt32(value.X - ptM.X), Convert.ToInt32(value.Y - ptM.Y)); }
        }
        public PointF Center_Left
        {
            get { return ptCL; }
        }
        public PointF Center_Right
        {
            get { return ptCR; }
        }
        public double Radius_Left
        {
            get { return radius_L; }
        }
        public double Radius_Right
        {
            get { return radius_R; }
        }
        public double Sagitta_Left
        {
            get { return sagitta_L; }
        }
        public double Sagitta_Right
        {
            get { return sagitta_R; }
        }
        public double Thickness_OnAxis  // always minimum
        {
            get { return minThickness; }
        }
        /// <summary>
        /// Equals minThickness + sagitta_L + sagitta_R, because A and D share the same
        /// perpendicular offset; for example 6 + 10 + 10 = 26.
        /// </summary>
        public double Thickness_AtEnds
        {
            get { return Auxi_Geometry.Distance(ptA, ptD); }
        }

        public double Diameter
        {
            get { return m_diameter; }
        }
        /// <summary>
        /// Thin-lens lensmaker formula with both faces concave, so a lens denser than its
        /// surroundings gets a negative focus. Example: outside 1, inside 1.5 and radii 100 and 100
        /// give -1 / (0.5 × 0.02) = -100 pixels. Equal indices divide by zero in double arithmetic
        /// and give an infinite result, not an exception.
        /// </summary>
        public double Focus(double indexOutside, double indexInside)
        {
            double focus = -1 / ((indexInside / indexOutside - 1) * (1 / radius_L + 1 / radius_R));
            return focus;
        }
        /// <summary>
        /// Uses 1/d_image = 1/f - 1/d_object and magnification -d_image/d_object. Example with f =
        /// -100 and d_object = 200: d_image = 1 / (-0.01 - 0.005) ≈ -66.7, and h_image ≈ 0.33 ×
        /// h_object, an upright, reduced image on the object side.
        /// </summary>
        public bool ImageByEquations(double indexOutside, double indexInside, float d_object, float h_object, out float d_image, out float h_image)
        {
            bool works = true;
            double focus = Focus(indexOutside, indexInside);
            // A zero object distance would divide by zero, so the method returns false with fixed
            // placeholder outputs instead.
            if (d_object == 0)
            {
                d_image = 0;
                h_image = 100000;
                works = false;
            }
            else
            {
                d_image = (float)(1 / (1 / focus - 1 / d_object));
                h_image = (float)(-h_object * d_image / d_object);
            }
            return works;
        }

        public static float MinimumDiameter
        {
            get { return minDiameter; }
        }
        public static float MinimumSagitta
        {
            get { return minSagitta; }
        }
        public static float MinimumThickness
        {
            get { return minThickness; }
        }

        /// <summary>
        /// The setter normalises the value with LimitedRadian and rebuilds the points before the
        /// cover, because DefineCover reads the points.
        /// </summary>
        public double Angle
        {
            get { return m_angle; }
            set
            {
                m_angle = Auxi_Common.LimitedRadian(value);
                CalcMainPoints();
                DefineCover();
            }
        }
        public double Angle_Degree
        {
            get { return Auxi_Convert.RadianToDegree(m_angle); }
        }
        /// <summary>
        /// Direction from the left centre to A, one end of the left arc.
        /// </summary>
        public double AngleLeftCenterToA
        {
            get { return Auxi_Geometry.Angle(ptCL, ptA); }
        }
        public double AngleRightCenterToE
        {
            get { return Auxi_Geometry.Angle(ptCR, ptE); }
        }
        public double AlphaAngle_Left
        {
            get { return alpha_L; }
        }
        public double AlphaAngle_Right
        {
            get { return alpha_R; }
        }
        /// <summary>
        /// Changes the colour of the brush that Draw fills with.
        /// </summary>
        public Color Color
        {
            get { return m_brush.Color; }
            set { m_brush.Color = value; }
        }
        public Pen PenAxis
        {
            get { return m_penAxis; }
            set { m_penAxis.Color = value.Color; m_penAxis.Width = value.Width; m_penAxis.DashStyle = value.DashStyle; }
        }
        public Color Color_Axis
        {
            get { return m_penAxis.Color; }
            set { m_penAxis.Color = value; }
        }
        public bool Show_AxisBetweenCenters
        {
            get { return bShow_AxisBetweenCenters; }
            set { bShow_AxisBetweenCenters = value; }
        }

        /// <summary>
        /// Write-only switch for all seven markers, M included; ShowNames_All has no M entry
        /// because Draw never labels M.
        /// </summary>
        public bool ShowMarks_All
        {
            set
            {
                bShow_markA = value;
                bShow_markB = value;
                bShow_markN = value;
                bShow_markM = value;
                bShow_markD = value;
                bShow_markE = value;
                bShow_markK = value;
            }
        }
        public bool ShowMark_M
        {
            get { return bShow_markM; }
            set { bShow_markM = value; }
        }
        public bool ShowMark_A
        {
            get { return bShow_markA; }
            set { bShow_markA = value; }
        }
        public bool ShowMark_B
        {
            get { return bShow_markB; }
            set { bShow_markB = value; }
        }
        public bool ShowMark_N
        {
            get { return bShow_markN; }
            set { bShow_markN = value; }
        }
        public bool ShowMark_D
        {
            get { return bShow_markD; }
            set { bShow_markD = value; }
        }
        public bool ShowMark_E
        {
            get { return bShow_markE; }
            set { bShow_markE = value; }
        }
        public bool ShowMark_K
        {
            get { return bShow_markK; }
            set { bShow_markK = value; }
        }
        /// <summary>
        /// Write-only switch for all six label flags.
        /// </summary>
        public bool ShowNames_All
        {
            set
            {
                bShow_nameA = value;
                bShow_nameB = value;
                bShow_nameN = value;
                bShow_nameD = value;
                bShow_nameE = value;
                bShow_nameK = value;
            }
        }
        public bool ShowName_A
        {
            get { return bShow_nameA; }
            set { bShow_nameA = value; }
        }
        public bool ShowName_B
        {
            get { return bShow_nameB; }
            set { bShow_nameB = value; }
        }
        public bool ShowName_N
        {
            get { return bShow_nameN; }
            set { bShow_nameN = value; }
        }
        public bool ShowName_D
        {
            get { return bShow_nameD; }
            set { bShow_nameD = value; }
        }
        public bool ShowName_E
        {
            get { return bShow_nameE; }
            set { bShow_nameE = value; }
        }
        public bool ShowName_K
        {
            get { return bShow_nameK; }
            set { bShow_nameK = value; }
        }
        /// <summary>
        /// Replacing the font also recomputes shiftLetters, so label offsets scale with the new
        /// glyph size.
        /// </summary>
        public Font Font_PointNames
        {
            get { return fntPointNames; }
            set
            {
                fntPointNames = value;
                // shift for nicer text positioning
                SizeF sizeFM = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
                shiftLetters = Math.Max(sizeFM.Height, sizeFM.Width) * 0.7;
            }
        }
        public Color Color_PointNames
        {
            get { return clrPointNames; }
            set { clrPointNames = value; }
        }
        public Color Color_PointMarks
        {
            get { return clrPointMarks; }
            set { clrPointMarks = value; }
        }

        /// <summary>
        /// Turning it on with unequal sagittas gives both faces the smaller sagitta and rebuilds
        /// the radii, half-angles, points and cover; turning it off changes no geometry. Example:
        /// half-diameter 50 with sagittas 10 and 14 becomes 10 and 10, so both radii are (2500/10 +
        /// 10)/2 = 130.
        /// </summary>
        public bool Symmetric
        {
            get { return bSymmetric; }
            set
            {
                bSymmetric = value;
                // Exact comparison: if the sagittas are already equal, nothing is recomputed.
                if (bSymmetric && sagitta_L != sagitta_R)
                {
                    sagitta_L = sagitta_R = Math.Min(sagitta_L, sagitta_R);
                    double halfDiam = m_diameter / 2;
                    radius_L = radius_R = (halfDiam * halfDiam / sagitta_L + sagitta_L) / 2;
                    alpha_L = alpha_R = Math.Asin(halfDiam / radius_L);
                    CalcMainPoints();
                    DefineCover();   // defines the cover() of the mover
                }
            }
        }

        /// <summary>
        /// Rebuilds the cover because the corner and edge node sizes depend on this flag (4 and 3
        /// when true, 0 when false).
        /// </summary>
        public bool Reconfigurable
        {
            get { return bReconfigurable; }
            set { bReconfigurable = value; DefineCover(); }
        }
        /// <summary>
        /// Rebuilds the cover on change; Press and MoveNode read the flag to decide whether a
        /// right-button drag rotates.
        /// </summary>
        public bool Rotatable
        {
            get { return bRotatable; }
            set { bRotatable = value; DefineCover(); }
        }

        /// <summary>
        /// Press takes this snapshot at the start of every drag. It holds only the values that
        /// MoveToSavedPosition needs to rebuild everything else.
        /// </summary>
        public void SavePosition()
        {
            this.ptM_previous = ptM;
            diameter_previous = m_diameter;
            sagittaL_previous = sagitta_L;
            sagittaR_previous = sagitta_R;
            angle_previous = m_angle;
        }
        /// <summary>
        /// Restores the snapshot, derives the radii and half-angles again from the sagittas and
        /// diameter with R = (h²/s + s)/2, and then rebuilds the points and cover. Meaningful only
        /// after SavePosition has stored a snapshot.
        /// </summary>
        public void MoveToSavedPosition()
        {
            ptM = ptM_previous;
            m_diameter = diameter_previous;
            sagitta_L = sagittaL_previous;
            sagitta_R = sagittaR_previous;
            m_angle = angle_previous;
            double halfDiam = m_diameter / 2;
            radius_L = (halfDiam * halfDiam / sagitta_L + sagitta_L) / 2;
            radius_R = (halfDiam * halfDiam / sagitta_R + sagitta_R) / 2;
            alpha_L = Math.Asin(halfDiam / radius_L);
            alpha_R = Math.Asin(halfDiam / radius_R);
            CalcMainPoints();
            DefineCover();
        }

        /// <summary>
        /// Opens a non-modal tuning window at ptScreen, owned by formOwner, only while TuningForm
        /// is null; this method does not assign TuningForm itself. The optional onChanged handler
        /// is attached to the window's Changed event.
        /// </summary>
        public void ParametersDialog(Form formOwner, EventHandler onChanged, Point ptScreen)
        {
            if (TuningForm == null)
            {
                Form_Tuning_Lens_DoubleConcave formTuning = new Form_Tuning_Lens_DoubleConcave(ptScreen);
                formTuning.Owner = formOwner;
                formTuning.InitParams(this);
                if (onChanged != null) formTuning.Changed += onChanged.Invoke;
                formTuning.Show(); // show as a regular form
            }
        }

        public Form_Tuning_Lens_DoubleConcave TuningForm
        {
            set { formSetParams = value; }
            get { return formSetParams; }
        }
        /// <summary>
        /// Closes the recorded tuning window if there is one.
        /// </summary>
        public void CloseTuningForm()
        {
            if (formSetParams != null) formSetParams.Close();
        }
        /// <summary>
        /// Fills one path made of the left arc around CL, a joining segment and the right arc
        /// around CR, closed by FillPath. The optional axis, markers and labels are then drawn on
        /// top, each controlled by its own flag.
        /// </summary>
        public void Draw(Graphics grfx)
        {
            float frad_L = Convert.ToSingle(radius_L);
            float frad_R = Convert.ToSingle(radius_R);
            // Bounding squares of the full circles, which GraphicsPath.AddArc takes as input.
            RectangleF rectgonL = new RectangleF(ptCL.X - frad_L, ptCL.Y - frad_L, 2 * frad_L, 2 * frad_L);
            RectangleF rectgonR = new RectangleF(ptCR.X - frad_R, ptCR.Y - frad_R, 2 * frad_R, 2 * frad_R);
            GraphicsPath gpath = new GraphicsPath();
            // The angles are negated for GDI+, whose arc angles run clockwise on the y-down
            // screen. The 2 * alpha_L sweep is centred on m_angle, the direction from CL toward N,
            // so the arc passes through N and ends at A and B.
            gpath.AddArc(rectgonL, -(float)Auxi_Convert.RadianToDegree(m_angle + alpha_L), (float)Auxi_Convert.RadianToDegree(2 * alpha_L));
            // Same for the right face, centred on m_angle + π, the direction from CR toward K.
            gpath.AddArc(rectgonR, -Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle + Math.PI + alpha_R)), (float)Auxi_Convert.RadianToDegree(2 * alpha_R));
            grfx.FillPath(m_brush, gpath);
            gpath.Reset();
            if (bShow_AxisBetweenCenters)
            {
                // The axis line runs through both centres and extends 300 pixels beyond each.
                grfx.DrawLine(m_penAxis, Auxi_Geometry.PointToPoint(ptCL, m_angle + Math.PI, 300), Auxi_Geometry.PointToPoint(ptCR, m_angle, 300));
            }
            // Markers are filled circles of radius 2 in clrPointMarks.
            if (bShow_markA) Auxi_Drawing.FillCircle(grfx, ptA, 2, clrPointMarks);
            if (bShow_markB) Auxi_Drawing.FillCircle(grfx, ptB, 2, clrPointMarks);
            if (bShow_markN) Auxi_Drawing.FillCircle(grfx, ptN, 2, clrPointMarks);
            if (bShow_markM) Auxi_Drawing.FillCircle(grfx, ptM, 2, clrPointMarks);
            if (bShow_markD) Auxi_Drawing.FillCircle(grfx, ptD, 2, clrPointMarks);
            if (bShow_markE) Auxi_Drawing.FillCircle(grfx, ptE, 2, clrPointMarks);
            if (bShow_markK) Auxi_Drawing.FillCircle(grfx, ptK, 2, clrPointMarks);
            // A and D labels go shiftLetters toward the +π/2 side and B and E toward the -π/2
            // side, so each label sits outside its corner.
            if (bShow_nameA)
            {
                // shift for nicer text positioning
                Auxi_Drawing.Text(grfx, "A", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint(ptA, m_angle + Math.PI / 2, shiftLetters), TextBasis.M);
            }
            if (bShow_nameD)
            {
                // shift for nicer text positioning
                Auxi_Drawing.Text(grfx, "D", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint(ptD, m_angle + Math.PI / 2, shiftLetters), TextBasis.M);
            }
            if (bShow_nameB)
            {
                // shift for nicer text positioning
                Auxi_Drawing.Text(grfx, "B", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint(ptB, m_angle - Math.PI / 2, shiftLetters), TextBasis.M);
            }
            if (bShow_nameE)
            {
                // shift for nicer text positioning
                Auxi_Drawing.Text(grfx, "E", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint(ptE, m_angle - Math.PI / 2, shiftLetters), TextBasis.M);
            }
            // N goes at m_angle - 3π/4 and K at m_angle - π/4, so both lean outward along the axis
            // on the -π/2 side.
            if (bShow_nameN)
            {
                // shift for nicer text positioning
                Auxi_Drawing.Text(grfx, "N", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint(ptN, m_angle - (Math.PI + Math.PI / 2) / 2, shiftLetters), TextBasis.M);
            }
            if (bShow_nameK)
            {
                // shift for nicer text positioning
                Auxi_Drawing.Text(grfx, "K", fntPointNames, 0, clrPointNames,
                    Auxi_Geometry.PointToPoint(ptK, m_angle - Math.PI / 4, shiftLetters), TextBasis.M);
            }
        }
        /// <summary>
        /// Grows RectAround by the box of each visible label, placed as in Draw with a "W"-sized
        /// box, and by the box of all basic points when the axis is shown. The label positions here
        /// must stay in step with Draw.
        /// </summary>
        public RectangleF RectAround_withAuxi()
        {
            RectangleF rectAround = RectAround;
            SizeF sizeFM = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
            if (bShow_nameA) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(
                Auxi_Geometry.TextGeometry(sizeFM, 0, Auxi_Geometry.PointToPoint(ptA, m_angle + Math.PI / 2, shiftLetters), TextBasis.M)));
            if (bShow_nameD) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(
                Auxi_Geometry.TextGeometry(sizeFM, 0, Auxi_Geometry.PointToPoint(ptD, m_angle + Math.PI / 2, shiftLetters), TextBasis.M)));
            if (bShow_nameB) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(
                Auxi_Geometry.TextGeometry(sizeFM, 0, Auxi_Geometry.PointToPoint(ptB, m_angle - Math.PI / 2, shiftLetters), TextBasis.M)));
            if (bShow_nameE) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(
                Auxi_Geometry.TextGeometry(sizeFM, 0, Auxi_Geometry.PointToPoint(ptE, m_angle - Math.PI / 2, shiftLetters), TextBasis.M)));
            if (bShow_nameN) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(
                Auxi_Geometry.TextGeometry(sizeFM, 0, Auxi_Geometry.PointToPoint(ptN, m_angle - (Math.PI + Math.PI / 2) / 2, shiftLetters), TextBasis.M)));
            if (bShow_nameK) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(
                Auxi_Geometry.TextGeometry(sizeFM, 0, Auxi_Geometry.PointToPoint(ptK, m_angle - Math.PI / 4, shiftLetters), TextBasis.M)));
            // BasicPoints includes both arc centres, which lie far outside the corners for flat
            // faces.
            if (bShow_AxisBetweenCenters) rectAround = RectangleF.Union(rectAround, Auxi_Geometry.RectangleAroundPoints(BasicPoints));
            return rectAround;
        }
        /// <summary>
        /// Moves the system cursor to a client point. Mover tracing is switched off during the jump
        /// and back on afterwards; the conversion uses the tab page when one is set, otherwise the
        /// form.
        /// </summary>
        private void AdjustCursorPosition(PointF pt)
        {
            m_supervisor.MouseTraced = false;
            if (m_tabpage != null)
            {
                Cursor.Position = m_tabpage.PointToScreen(Point.Round(pt));
            }
            else
            {
                Cursor.Position = m_form.PointToScreen(Point.Round(pt));
            }
            m_supervisor.MouseTraced = true;
        }
        /// <summary>
        /// Press and MoveNode switch on these node indices: 0–3 are the corner circles A, B, D and
        /// E, 4 and 5 the strips A-D and B-E, 6 and 7 the transparent face circles, and 8 the body
        /// polygon. With Reconfigurable off, the corner and edge nodes get size zero.
        /// </summary>
        public override void DefineCover()
        {
            // set the cover and behaviour
            float sensCorner = bReconfigurable ? 4 : 0;
            float sensEdges = bReconfigurable ? 3 : 0;
            CoverNode[] nodes = new CoverNode[] {
            new CoverNode(0,ptA,sensCorner),
            new CoverNode(1,ptB,sensCorner),
            new CoverNode(2,ptD,sensCorner),
            new CoverNode(3,ptE,sensCorner),
            new CoverNode(4,ptA,ptD,sensEdges),
            new CoverNode(5,ptB,ptE,sensEdges),
            new CoverNode(6,ptCL,radius_L,Behaviour.Transparent),
            new CoverNode(7,ptCR,radius_R,Behaviour.Transparent),
            new CoverNode(8,Corners)
        };
            cover = new Cover(nodes);
            // Resize cursors are set only for an exactly horizontal or vertical axis: circles show
            // motion along the axis and strips across it. Other angles keep the cover's default
            // cursors.
            if (ptCL.Y == ptCR.Y)
            {
                cover.SetCursor(NodeShape.Circle, Cursors.SizeWE);
                cover.SetCursor(NodeShape.Strip, Cursors.SizeNS);
            }
            else if (ptCL.X == ptCR.X)
            {
                cover.SetCursor(NodeShape.Circle, Cursors.SizeNS);
                cover.SetCursor(NodeShape.Strip, Cursors.SizeWE);
            }
            // When not movable, the body shows a no-move cursor; TransparentForMover is applied
            // after all node setup.
            if (!base.Movable) cover.SetCursor(NodeShape.Polygon, Cursors.NoMove2D);
            if (base.TransparentForMover) cover.SetBehaviour(Behaviour.Transparent);
        }
        /// <summary>
        /// Takes a snapshot first. For the left button it then fixes the segment the grabbed node
        /// may travel on and snaps the cursor to the grab point. For the right button on a
        /// rotatable lens it records the compensation.
        /// </summary>
        public void Press(Point ptMouse, MouseButtons catcher, int iNode)
        {
            SavePosition();
            ptPressed = ptMouse;
            if (catcher == MouseButtons.Left)
            {
                PointF middle;
                double halfDiameter = m_diameter / 2;
                if (iNode == 0)
                {
                    ptPressed = ptA;
                    // middle is where the corner would be at zero sagitta, level with N. Sliding
                    // outward by s from it gives sagitta s, so the segment limits the left sagitta
                    // to minSagitta up to halfDiam, for example 6 to 50.
                    middle = Auxi_Geometry.PointToPoint(ptN, m_angle + Math.PI / 2, halfDiameter);
                    ptEndIn = Auxi_Geometry.PointToPoint(middle, m_angle + Math.PI, minSagitta);
                    ptEndOut = Auxi_Geometry.PointToPoint(middle, m_angle + Math.PI, halfDiameter);
                }
                else if (iNode == 1)
                {
                    ptPressed = ptB;
                    middle = Auxi_Geometry.PointToPoint(ptN, m_angle - Math.PI / 2, halfDiameter);
                    ptEndIn = Auxi_Geometry.PointToPoint(middle, m_angle + Math.PI, minSagitta);
                    ptEndOut = Auxi_Geometry.PointToPoint(middle, m_angle + Math.PI, halfDiameter);
                }
                else if (iNode == 2)
                {
                    ptPressed = ptD;
                    middle = Auxi_Geometry.PointToPoint(ptK, m_angle + Math.PI / 2, halfDiameter);
                    ptEndIn = Auxi_Geometry.PointToPoint(middle, m_angle, minSagitta);
                    ptEndOut = Auxi_Geometry.PointToPoint(middle, m_angle, halfDiameter);
                }
                else if (iNode == 3)
                {
                    ptPressed = ptE;
                    middle = Auxi_Geometry.PointToPoint(ptK, m_angle - Math.PI / 2, halfDiameter);
                    ptEndIn = Auxi_Geometry.PointToPoint(middle, m_angle, minSagitta);
                    ptEndOut = Auxi_Geometry.PointToPoint(middle, m_angle, halfDiameter);
                }
                else if (iNode == 4)
                {
                    // ptPressed becomes the mouse point projected onto edge A-D, and middle is its
                    // foot on the axis.
                    ptPressed = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptA, ptD);
                    middle = Auxi_Geometry.NearestPointOnSegment(ptPressed, ptCL, ptCR);
                    // The lower bound keeps the half-diameter at least minDiameter/2 and at least
                    // both sagittas, so no face goes beyond a half circle when the lens shrinks;
                    // 4000 pixels is the outer limit.
                    ptEndIn = Auxi_Geometry.PointToPoint(middle, m_angle + Math.PI / 2, Math.Max(Math.Max(minDiameter / 2, sagitta_L), sagitta_R));
                    ptEndOut = Auxi_Geometry.PointToPoint(middle, m_angle + Math.PI / 2, 4000);
                }
                else if (iNode == 5)
                {
                    ptPressed = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptB, ptE);
                    middle = Auxi_Geometry.NearestPointOnSegment(ptPressed, ptCL, ptCR);
                    ptEndIn = Auxi_Geometry.PointToPoint(middle, m_angle - Math.PI / 2, Math.Max(Math.Max(minDiameter / 2, sagitta_L), sagitta_R));
                    ptEndOut = Auxi_Geometry.PointToPoint(middle, m_angle - Math.PI / 2, 4000);
                }
                // The cursor jumps to the corner or edge point, so the first MoveNode starts
                // exactly on the allowed segment.
                AdjustCursorPosition(ptPressed);
            }
            else if (catcher == MouseButtons.Right)
            {
                if (bRotatable)
                {
                    // Example: with m_angle 0 and the mouse at 0.5 rad from M, compensation is
                    // 0.5; a later mouse direction of 0.8 sets m_angle to 0.3.
                    double rotDirection = Auxi_Geometry.Angle(ptM, ptMouse);
                    compensation = Auxi_Common.LimitedRadian(rotDirection - m_angle);
                }
            }
        }
        /// <summary>
        /// Shifts all eleven points by whole pixels; the sagittas, radii and angle are unchanged,
        /// so no recomputation is needed.
        /// </summary>
        public override void Move(int dx, int dy)
        {
            Size size = new Size(dx, dy);
            ptM += size;
            ptA += size;
            ptB += size;
            ptN += size;
            ptHL += size;
            ptCL += size;
            ptD += size;
            ptE += size;
            ptK += size;
            ptHR += size;
            ptCR += size;
        }
        /// <summary>
        /// Returns true when the shape or position changed. Left drags on corners change one
        /// sagitta, on edges the diameter, and on any other node move the lens; right drags rotate.
        /// Each reshaping branch recomputes the radius from R = (h²/s + s)/2 and calls
        /// CalcMainPoints.
        /// </summary>
        public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            bool bMoved = false;
            if (catcher == MouseButtons.Left)
            {
                if ((iNode == 0) || (iNode == 1))
                {
                    // Clamps the mouse to the segment from Press and pins the cursor there.
                    // Projecting that point onto the axis gives the new vertex of the left face,
                    // and its distance to N is the sagitta.
                    PointF ptBuff = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
                    AdjustCursorPosition(ptBuff);
                    double halfDiameter = m_diameter / 2;
                    ptHL = Auxi_Geometry.NearestPointOnSegment(ptBuff, ptCL, ptCR);
                    sagitta_L = Auxi_Geometry.Distance(ptHL, ptN);
                    // Example: halfDiameter 50 and sagitta 20 give radius (2500/20 + 20)/2 = 72.5
                    // and alpha_L = asin(50/72.5) ≈ 43.6 degrees.
                    radius_L = (halfDiameter * halfDiameter / sagitta_L + sagitta_L) / 2;
                    alpha_L = Math.Asin(halfDiameter / radius_L);
                    // A symmetric lens copies the new face to the other side, so both stay equal.
                    if (bSymmetric)
                    {
                        sagitta_R = sagitta_L;
                        radius_R = radius_L;
                        alpha_R = alpha_L;
                    }
                    CalcMainPoints();
                    bMoved = true;
                }
                else if ((iNode == 2) || (iNode == 3))
                {
                    PointF ptBuff = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
                    AdjustCursorPosition(ptBuff);
                    double halfDiameter = m_diameter / 2;
                    // Mirrors the left-face branch, measuring the sagitta from K.
                    ptHR = Auxi_Geometry.NearestPointOnSegment(ptBuff, ptCL, ptCR);
                    sagitta_R = Auxi_Geometry.Distance(ptHR, ptK);
                    radius_R = (halfDiameter * halfDiameter / sagitta_R + sagitta_R) / 2;
                    alpha_R = Math.Asin(halfDiameter / radius_R);
                    if (bSymmetric)
                    {
                        sagitta_L = sagitta_R;
                        radius_L = radius_R;
                        alpha_L = alpha_R;
                    }
                    CalcMainPoints();
                    bMoved = true;
                }
                else if ((iNode == 4) || (iNode == 5))
                {
                    PointF ptBuff = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
                    AdjustCursorPosition(ptBuff);
                    // The half-diameter is the distance from the clamped point to the axis. The
                    // sagittas stay fixed, so both radii change: sagitta 10 with half-diameter 60
                    // gives radius (3600/10 + 10)/2 = 185.
                    double halfDiameter = Auxi_Geometry.Distance_PointLine(ptBuff, ptCL, ptCR);
                    m_diameter = 2 * halfDiameter;
                    radius_L = (halfDiameter * halfDiameter / sagitta_L + sagitta_L) / 2;
                    alpha_L = Math.Asin(halfDiameter / radius_L);
                    radius_R = (halfDiameter * halfDiameter / sagitta_R + sagitta_R) / 2;
                    alpha_R = Math.Asin(halfDiameter / radius_R);
                    CalcMainPoints();
                    bMoved = true;
                }
                else if (base.Movable)
                {
                    Move(dx, dy);
                    bMoved = true;
                }
                else AdjustCursorPosition(ptPressed);
            }
            else if (catcher == MouseButtons.Right)
            {
                if (bRotatable)
                {
                    double rotDirection = Auxi_Geometry.Angle(ptM, ptMouse);
                    // Subtracting the compensation from the press keeps the lens turned relative
                    // to where it was grabbed.
                    m_angle = (rotDirection - compensation);
                    CalcMainPoints();
                    bMoved = true;
                }
                else AdjustCursorPosition(ptPressed);
            }
            return bMoved;
        }
        /// <summary>
        /// Stores 46 strings in one multi-string value: version, location, radii, diameter, angle
        /// in radians, colour, axis flag and pen, seven marker flags and their colour, six label
        /// flags, label colour, font name, size and style, and finally the Symmetric,
        /// Reconfigurable, Rotatable and Movable flags. FromRegistry's indices depend on this
        /// order. Any exception is swallowed.
        /// </summary>
        public void IntoRegistry(RegistryKey regkey, string strAdd)
        {
            try
            {
                regkey.SetValue(nameMain + strAdd,
                    new string[] {
                        m_version.ToString(),
                        Location.X.ToString(),
                        Location.Y.ToString(),
                        Radius_Left.ToString(),
                        Radius_Right.ToString(),
                        Diameter.ToString(),
                        Angle.ToString(),
                        Color.A.ToString(),
                        Color.R.ToString(),
                        Color.G.ToString(),
                        Color.B.ToString(),
                        this.bShow_AxisBetweenCenters.ToString(),
                        // PenAxis
                        PenAxis.Color.A.ToString(),
                        PenAxis.Color.R.ToString(),
                        PenAxis.Color.G.ToString(),
                        PenAxis.Color.B.ToString(),
                        PenAxis.Width.ToString(),
                        ((int)PenAxis.DashStyle).ToString(),

                        this.bShow_markA.ToString(),
                        this.bShow_markB.ToString(),
                        this.bShow_markD.ToString(),
                        this.bShow_markE.ToString(),
                        this.bShow_markM.ToString(),
                        this.bShow_markN.ToString(),
                        this.bShow_markK.ToString(),
                        this.clrPointMarks.A.ToString(),
                        this.clrPointMarks.R.ToString(),
                        this.clrPointMarks.G.ToString(),
                        this.clrPointMarks.B.ToString(),

                        this.bShow_nameA.ToString(),
                        this.bShow_nameB.ToString(),
                        this.bShow_nameD.ToString(),
                        this.bShow_nameE.ToString(),
                        this.bShow_nameN.ToString(),
                        this.bShow_nameK.ToString(),

                        this.clrPointNames.A.ToString(),
                        this.clrPointNames.R.ToString(),
                        this.clrPointNames.G.ToString(),
                        this.clrPointNames.B.ToString(),

                        this.fntPointNames.Name,
                        this.fntPointNames.SizeInPoints.ToString(),
                        ((int)this.fntPointNames.Style).ToString(),

                        Symmetric.ToString(),
                        Reconfigurable.ToString(),
                        Rotatable.ToString(),
                        Movable.ToString()
                    },
                    RegistryValueKind.MultiString
                );
            }
            catch { }
        }

        /// <summary>
        /// Returns null unless form, mover and value are present, the array has exactly 46 strings
        /// and the version matches; any parse or cast failure also returns null. The angle is
        /// converted back to degrees for the constructor, and the radii pass through its clamps
        /// again.
        /// </summary>
        public static Lens_DoubleConcave FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string[] st = (string[])regkey.GetValue(nameMain + strAdd);
                if (frm != null && mvr != null && (st != null) && (st.Length == 46) && (Convert.ToInt32(st[0]) == m_version))
                {
                    Lens_DoubleConcave lensObj = 
                        new Lens_DoubleConcave(frm, mvr, Auxi_Convert.ToPointF(st, 1),
                        Convert.ToDouble(st[3]), Convert.ToDouble(st[4]), Convert.ToDouble(st[5]), Auxi_Convert.RadianToDegree(Convert.ToDouble(st[6])), Auxi_Convert.ToColor(st, 7));
                    if (lensObj != null)
                    {
                        // The indices follow IntoRegistry's layout: the pen takes 12–17, each
                        // colour four strings from its start index, and the font 39–41.
                        lensObj.Show_AxisBetweenCenters = Convert.ToBoolean(st[11]);
                        lensObj.PenAxis = Auxi_Convert.ToPen(st, 12);
                        lensObj.ShowMark_A = Convert.ToBoolean(st[18]);
                        lensObj.ShowMark_B = Convert.ToBoolean(st[19]);
                        lensObj.ShowMark_D = Convert.ToBoolean(st[20]);
                        lensObj.ShowMark_E = Convert.ToBoolean(st[21]);
                        lensObj.ShowMark_M = Convert.ToBoolean(st[22]);
                        lensObj.ShowMark_N = Convert.ToBoolean(st[23]);
                        lensObj.ShowMark_K = Convert.ToBoolean(st[24]);
                        lensObj.Color_PointMarks = Auxi_Convert.ToColor(st, 25);

                        lensObj.ShowName_A = Convert.ToBoolean(st[29]);
                        lensObj.ShowName_B = Convert.ToBoolean(st[30]);
                        lensObj.ShowName_D = Convert.ToBoolean(st[31]);
                        lensObj.ShowName_E = Convert.ToBoolean(st[32]);
                        lensObj.ShowName_N = Convert.ToBoolean(st[33]);
                        lensObj.ShowName_K = Convert.ToBoolean(st[34]);
                        lensObj.Color_PointNames = Auxi_Convert.ToColor(st, 35);
                        lensObj.Font_PointNames = Auxi_Convert.ToFont(st, 39);
                        // Applied after the geometry, so a record with unequal radii and the flag
                        // set comes back with both faces at the smaller sagitta.
                        lensObj.Symmetric = Convert.ToBoolean(st[42]);
                        // The Reconfigurable and Rotatable setters each rebuild the cover; Movable
                        // is set last.
                        lensObj.Reconfigurable = Convert.ToBoolean(st[43]);
                        lensObj.Rotatable = Convert.ToBoolean(st[44]);
                        lensObj.Movable = Convert.ToBoolean(st[45]);
                    }
                    return lensObj;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
