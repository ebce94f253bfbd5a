/*
 * Models a plano-concave lens as a shape that a MoveGraphLibrary Mover can drag, reshape and
 * rotate; the class also draws it with GDI+ and stores it in the Windows registry. The free
 * parameters are vertex M, radius of curvature, diameter, axis angle and centre thickness. Sagitta
 * and alpha are derived from the radius and diameter, and CalcMainPoints derives the points C, N,
 * A, B, D and E from those. Any member that changes a parameter must refresh the derived values,
 * call CalcMainPoints and usually call DefineCover. Press records where a left drag starts and the
 * segment the cursor may slide along. MoveNode then turns each cursor step into a new sagitta,
 * diameter, thickness, position or angle, depending on the node index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using MoveGraphLibrary;


namespace GeometricOptics
{
	public class Lens_PlanoConcave : GraphicalObject
	{
		/// <summary>
		/// Prefix of the registry value name; IntoRegistry and FromRegistry append the caller's
		/// strAdd to it, so both must pass the same suffix.
		/// </summary>
		private const string nameMain = "Lens_PlanoConcave_";
		/// <summary>
		/// Shape limits shared by every lens. The allowed radius and diameter ranges and the drag
		/// segments built in Press are all derived from these values.
		/// </summary>
		public static float minDiameter = 50;
		public static float minSagitta = 6;
		public static float minThickness = 4;
		public static float maxThickness = 60;

		/// <summary>
		/// Written as slot 0 of the registry record. FromRegistry compares that slot with the
		/// literal 801, so the two values must change together.
		/// </summary>
		private int m_version = 801;

		/// <summary>
		/// Used to measure label text and, when no tab page is set, to convert cursor points to
		/// screen coordinates.
		/// </summary>
		private Form m_form;
		private TabPage m_tabpage;
		private Mover m_supervisor;
		private double m_radiusCurvature;
		private double m_diameter;
		private double m_thickness;
		/// <summary>
		/// Axis direction in radians, pointing from C through M to N.
		/// </summary>
		private double m_angle;
		/// <summary>
		/// Half-angle that the arc subtends at C, equal to asin(semi-diameter / radius). It reaches
		/// π/2 when the radius equals the semi-diameter.
		/// </summary>
		private double alpha;
		/// <summary>
		/// Depth of the concave arc, measured along the axis from the chord AB to the vertex M. The
		/// code recomputes it from the radius and diameter after most changes.
		/// </summary>
		private double m_sagitta;
		/// <summary>
		/// C is the centre of curvature, M the arc vertex, N the centre of the flat face, A and B
		/// the arc ends, and D and E the flat-face ends beside A and B.
		/// </summary>
		private PointF ptA, ptB, ptC, ptD, ptE, ptM, ptN;
		private bool bReconfigurable;
		private bool bRotatable;
		private SolidBrush m_brush;
		private bool bShow_nameA, bShow_nameB, bShow_nameC,
			bShow_nameD, bShow_nameE, bShow_nameM, bShow_markA, bShow_markB,
			bShow_markC, bShow_markD, bShow_markE, bShow_markM, bShow_Axis;
		private Pen m_penAxis;
		private Font fntPointNames;
		private Color clrPointNames, clrPointMarks;
		/// <summary>
		/// Distance from a point to its label, 0.7 of the larger side of a measured "W".
		/// </summary>
		private double shiftLetters;
		/// <summary>
		/// Clamps the diameter to at least minDiameter. It then clamps the radius so that the
		/// resulting sagitta lies between minSagitta and the semi-diameter. The thickness starts at
		/// minThickness.
		/// </summary>
		public Lens_PlanoConcave (Form frm, Mover mvr, PointF ptM_init, 
			double radCurve_init, double diameter_init, double angleAxis_Degree, Color clr)
		{
			m_form = frm;		
			m_supervisor = mvr;	
			m_diameter = Math.Max (minDiameter, diameter_init);
			double dblSemimajor = m_diameter / 2.0;
			// Example: diameter 50 gives semi 25. The radius range is [25, (625/6 + 6)/2 ≈ 55.08],
			// so an initial radius of 100 becomes 55.08 and one of 10 becomes 25.
			m_radiusCurvature = Math.Min (Math.Max (dblSemimajor, 
				radCurve_init), (dblSemimajor * dblSemimajor / minSagitta + 
				minSagitta) / 2.0);
			// Sagitta s = R − √(R² − h²). For R = 55.08 and h = 25 this gives ≈ 6, and for R = h =
			// 25 it gives 25 (a hemisphere).
			m_sagitta = m_radiusCurvature - Math.Sqrt (
				(m_radiusCurvature-dblSemimajor) * 
				(m_radiusCurvature+dblSemimajor));
			m_thickness = minThickness;
			ptM = ptM_init;
			m_angle = Auxi_Convert.DegreeToRadian (Auxi_Common.
				LimitedDegree (angleAxis_Degree));
			alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
			CalcMainPoints ();
			m_brush = new SolidBrush (clr);
			bReconfigurable = true;
			bRotatable = true;
			ShowNames_All = false;
			ShowMarks_All = false;
			bShow_Axis = false;
			m_penAxis = new Pen (Color.DarkBlue);
			clrPointMarks = m_penAxis.Color;
			fntPointNames = new Font ("Times New Roman", 12f);
			clrPointNames = Color.DarkGray;
			// The label offset scales with the font, so it is recomputed whenever Font_PointNames
			// changes.
			SizeF sizTestWidth = Auxi_Geometry.String_Measure (m_form, "W", 
				fntPointNames);
			shiftLetters = Math.Max (sizTestWidth.Height, 
				sizTestWidth.Width) * 0.7;
		}
//************************************************************************
		public TabPage TabPage
		{
			get
			{
				return m_tabpage;
			}
			// Once set, AdjustCursorPosition converts lens coordinates through this page instead
			// of through the form.
			set
			{
				m_tabpage = value;
			}
		}
//************************************************************************
		private void CalcMainPoints ()
		{
			// Order matters. C is placed a radius behind M, and N lies a radius plus the thickness
			// from C, so N is thickness away from M. A and B lie on the circle at ±alpha. D and E
			// sit the semi-diameter to either side of N, so AD and BE run parallel to the axis.
			double dblSemimajor = m_diameter/2.0;
			ptC = Auxi_Geometry.PointToPoint (ptM, m_angle + Math.PI, 
				m_radiusCurvature);
			ptN = Auxi_Geometry.PointToPoint (ptC, m_angle, 
				m_radiusCurvature + m_thickness);
			ptA = Auxi_Geometry.PointToPoint (ptC, m_angle + alpha, 
				m_radiusCurvature);
			ptB = Auxi_Geometry.PointToPoint (ptC, m_angle - alpha, 
				m_radiusCurvature);
			ptD = Auxi_Geometry.PointToPoint (ptN, m_angle + Math.PI/2, 
				dblSemimajor);
			ptE = Auxi_Geometry.PointToPoint (ptN, m_angle - Math.PI/2, 
				dblSemimajor);
		}
//************************************************************************
		public PointF Location
		{
			get
			{
				return ptM;
			}
			// The offset is cast to int, so fractional parts are dropped. A move of (3.7, −2.9)
			// shifts by (3, −2).
			set
			{
				Move ((int)(value.X - ptM.X), (int)(value.Y - ptM.Y));
			}
		}
		/// <summary>
		/// Returns a fresh array in the order A, B, C, D, E, M, N.
		/// </summary>
		public PointF[] BasicPoints
		{
			get
			{
				PointF[] pts = new PointF[7] {ptA, ptB, ptC, ptD, 
											  ptE, ptM, ptN};
				return (pts);
			}
		}
		public PointF Point_A
		{
			get
			{
				return ptA;
			}
		}
		public PointF Point_B
		{
			get
			{
				return ptB;
			}
		}
		public PointF Point_D
		{
			get
			{
				return ptD;
			}
		}
		public PointF Point_E
		{
			get
			{
				return ptE;
			}
		}
		public PointF Point_M
		{
			get
			{
				return ptM;
			}
		}
		public PointF Point_N
		{
			get
			{
				return ptN;
			}
		}

		/// <summary>
		/// The order A, B, E, D walks around the outline without crossing itself. The polygon test
		/// in Contains and cover node 7 rely on this order.
		/// </summary>
		public PointF[] Corners
		{
			get
			{
				PointF[] ptDelimits = new PointF[4] {ptA, ptB, ptE, ptD};
				return ptDelimits;
			}
		}

		public RectangleF RectAround
		{
			get
			{
				return Auxi_Geometry.RectangleAroundPoints (Corners);
			}
		}

		public PointF Center
		{
			get
			{
				return ptC;
			}
			// Unlike Location, this setter rounds each offset with Convert.ToInt32, which sends
			// halves to the nearest even number.
			set
			{
				Move (Convert.ToInt32 (value.X - ptC.X), 
					Convert.ToInt32 (value.Y - ptC.Y));
			}
		}

		public double RadiusCurvature
		{
			get
			{
				return m_radiusCurvature;
			}
		}

		/// <summary>
		/// The lower limit, radius = semi-diameter, makes the lens a hemisphere. The upper limit is
		/// the radius whose sagitta equals minSagitta. For diameter 50 the range is [25, ≈55.08].
		/// </summary>
		public double[] RadiusRange_forCurrentDiameter ()
		{
			double dblSemimajor = m_diameter/2.0;
			double[] radlims = new double[2] {dblSemimajor, 
				(dblSemimajor * dblSemimajor / minSagitta + minSagitta) / 2.0};
			return (radlims);
		}
		/// <summary>
		/// Values outside the range are ignored without notice. When accepted, M and the diameter
		/// stay fixed, while C, A and B move to match the new curvature.
		/// </summary>
		public double SetRadiusCurvature_forFixedDiameter
		{
			set
			{
				double dblSemimajor = m_diameter/2.0;
				double[] radlim = RadiusRange_forCurrentDiameter ();
				if ((radlim[0] <= value) && (value <= radlim[1])) 
				{
					m_radiusCurvature = value;
					m_sagitta = m_radiusCurvature - Math.Sqrt (
						(m_radiusCurvature-dblSemimajor) * 
						(m_radiusCurvature+dblSemimajor));
					alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
					CalcMainPoints ();
					DefineCover ();
				}
			}
		}

		/// <summary>
		/// Power = (nInside/nOutside − 1)/R and focal length = −1/power. For R = 50, inside 1.5 and
		/// outside 1, the power is 0.01 and the focal length is −100. Equal indices give a power of
		/// 0 and a focal length of −∞.
		/// </summary>
		public double FocalLength (double indexOutside, double indexInside)
		{
			double dblRefractionPower = (indexInside/indexOutside-1) *
				(1/m_radiusCurvature);
			double dblFocalLenghth = -1/ dblRefractionPower;
			return dblFocalLenghth;
		}

		public double Diameter
		{
			get
			{
				return m_diameter;
			}
		}
		/// <summary>
		/// Keeps the current sagitta and derives R = (h²/s + s)/2 from the new semi-diameter h. The
		/// lower limit 2·s keeps h ≥ s, so R ≥ h and the Asin argument stays ≤ 1. There is no upper
		/// limit.
		/// </summary>
		public double SetDiameter_forFixedSagitta
		{
			set
			{
				double semimin = m_sagitta;
				double diamin = Math.Max (minDiameter, 2.0 * semimin);
				if (diamin <= value) 
				{
					m_diameter = value;
					double dblSemimajor = m_diameter/2.0;
					m_radiusCurvature = (dblSemimajor * dblSemimajor / 
						m_sagitta + m_sagitta) / 2.0;
					alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
					CalcMainPoints ();
					DefineCover ();
				}
			}
		}
		/// <summary>
		/// Lower limit: the chord whose sagitta is minSagitta, 2·√(s·(2R − s)); for R ≈ 55.08 this
		/// is 50. Upper limit: 2R, where the arc becomes a half circle.
		/// </summary>
		public double[] DiameterRange_forCurrentRadius ()
		{
			double[] diamlims = new double[2]; 
			diamlims[0] = Math.Max (minDiameter, 2.0 * Math.Sqrt (minSagitta * 
				(2.0 * m_radiusCurvature - minSagitta)));
			diamlims[1] = 2.0 * m_radiusCurvature; 
			return (diamlims);
		}
		/// <summary>
		/// Keeps M and the radius fixed. Sagitta and alpha follow from the new diameter, and
		/// out-of-range values are ignored.
		/// </summary>
		public double SetDiameter_forFixedRadiusCurvature
		{
			set 
			{
				double[] diamlims = DiameterRange_forCurrentRadius ();
				if ( (diamlims[0] <= value) && (value <= diamlims[1]) )
				{
					m_diameter = value;
					double dblSemimajor = m_diameter/2.0;
					m_sagitta = m_radiusCurvature - Math.Sqrt (
						(m_radiusCurvature-dblSemimajor) * (m_radiusCurvature
						+dblSemimajor));
					alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
					CalcMainPoints ();
					DefineCover ();
				}
			}
		}

		/// <summary>
		/// This getter also writes the recomputed value back into m_sagitta.
		/// </summary>
		public double Sagitta
		{
			get
			{
				double dblSemimajor = m_diameter/2.0;
				m_sagitta = m_radiusCurvature - Math.Sqrt (
					(m_radiusCurvature-dblSemimajor) * (m_radiusCurvature
					+dblSemimajor));
				return (m_sagitta);
			}
		}

		/// <summary>
		/// Thickness is the distance between M and N, the thinnest part of the lens. Values outside
		/// [minThickness, maxThickness] are ignored.
		/// </summary>
		public double Thickness
		{
			get
			{
				return m_thickness;
			}
			set
			{
				if ( (minThickness <= value) && (value <= maxThickness) )
				{
					m_thickness = value;
					CalcMainPoints ();
					DefineCover ();
				}
			}
		}

		public static float MinimumDiameter
		{
			get
			{
				return (minDiameter);
			}
		}
		public static float MinimumSagitta
		{
			get
			{
				return (minSagitta);
			}
		}
		public static float MinimumThickness
		{
			get
			{
				return (minThickness);
			}
		}
		public static float MaximumThickness
		{
			get
			{
				return (maxThickness);
			}
		}

		/// <summary>
		/// The getter compares float coordinates exactly. The setter acts only on true and snaps to
		/// 0 or π, whichever direction the axis already faces.
		/// </summary>
		public bool HorizontalAxis
		{
			get
			{
				return (ptC.Y == ptM.Y);
			}
			set
			{
				if (value)
				{
					if ((-Math.PI/2 <= m_angle) && (m_angle <= 
						Math.PI/2)) Angle = 0.0;
					else Angle = Math.PI;
				}
			}
		}
		/// <summary>
		/// Setting true snaps to π/2 for a non-negative angle and to −π/2 otherwise; false does
		/// nothing.
		/// </summary>
		public bool VerticalAxis
		{
			get
			{
				return (ptC.X == ptM.X);
			}
			set
			{
				if (value)
				{
					if (0 <= m_angle) Angle = Math.PI/2;
					else Angle = -Math.PI/2;
				}
			}
		}

		public double AlphaAngle
		{
			get
			{
				return (alpha);
			}
		}

		public double Angle
		{
			get
			{
				return (m_angle);
			}
			// The angle is normalised through LimitedRadian before the points and the cover are
			// rebuilt. Rotation happens about M, because CalcMainPoints places everything relative
			// to M.
			set
			{
				m_angle = Auxi_Common.LimitedRadian (value);
				CalcMainPoints ();
				DefineCover ();
			}
		}
		public double Angle_Degree
		{
			get
			{
				return (Auxi_Convert.RadianToDegree(m_angle));
			}
		}
		public double AngleCenterToA
		{
			get
			{
				return (Auxi_Geometry.Angle (ptC, ptA));
			}
		}
		public Color Color
		{
			get
			{
				return (m_brush.Color) ;
			}
			set
			{
				m_brush.Color = value; 
			}
		}
		/// <summary>
		/// Copies the colour, width and dash style into the existing pen instead of keeping the
		/// caller's Pen object.
		/// </summary>
		public Pen PenAxis
		{
			get
			{
				return (m_penAxis);
			}
			set
			{
				m_penAxis.Color = value.Color;
				m_penAxis.Width = value.Width;
				m_penAxis.DashStyle = value.DashStyle;
			}
		}
		public Color Color_Axis
		{
			get
			{
				return (m_penAxis.Color);
			}
			set
			{
				m_penAxis.Color = value;
			}
		}
		public bool ShowAxis
		{
			get
			{
				return (bShow_Axis);
			}
			set
			{
				bShow_Axis = value;
			}
		}
		/// <summary>
		/// Covers the six named points; N has no mark or name flag.
		/// </summary>
		public bool ShowMarks_All
		{
			set
			{
				bShow_markA = value;
				bShow_markB = value;
				bShow_markC = value;
				bShow_markD = value;
				bShow_markE = value;
				bShow_markM = value;
			}
		}
		public bool ShowMark_A
		{
			get
			{
				return (bShow_markA);
			}
			set
			{
				bShow_markA = value;
			}
		}
		public bool ShowMark_B
		{
			get
			{
				return (bShow_markB);
			}
			set
			{
				bShow_markB = value;
			}
		}
		public bool ShowMark_C
		{
			get
			{
				return (bShow_markC);
			}
			set
			{
				bShow_markC = value;
			}
		}
		public bool ShowMark_D
		{
			get
			{
				return (bShow_markD);
			}
			set
			{
				bShow_markD = value;
			}
		}
		public bool ShowMark_E
		{
			get
			{
				return (bShow_markE);
			}
			set
			{
				bShow_markE = value;
			}
		}
		public bool ShowMark_M
		{
			get
			{
				return (bShow_markM);
			}
			set
			{
				bShow_markM = value;
			}
		}
		public bool ShowNames_All
		{
			set
			{
				bShow_nameA = value;
				bShow_nameB = value;
				bShow_nameC = value;
				bShow_nameD = value;
				bShow_nameE = value;
				bShow_nameM = value;
			}
		}
		public bool ShowName_A
		{
			get
			{
				return (bShow_nameA);
			}
			set
			{
				bShow_nameA = value;
			}
		}
		public bool ShowName_B
		{
			get
			{
				return (bShow_nameB);
			}
			set
			{
				bShow_nameB = value;
			}
		}
		public bool ShowName_C
		{
			get
			{
				return (bShow_nameC);
			}
			set
			{
				bShow_nameC = value;
			}
		}
		public bool ShowName_D
		{
			get
			{
				return (bShow_nameD);
			}
			set
			{
				bShow_nameD = value;
			}
		}
		public bool ShowName_E
		{
			get
			{
				return (bShow_nameE);
			}
			set
			{
				bShow_nameE = value;
			}
		}
		public bool ShowName_M
		{
			get
			{
				return (bShow_nameM);
			}
			set
			{
				bShow_nameM = value;
			}
		}
		public Font Font_PointNames
		{
			get
			{
				return (fntPointNames);
			}
			// Recomputes shiftLetters so that label offsets match the new font.
			set
			{
				fntPointNames = value;
				SizeF sizTestWidth = Auxi_Geometry.String_Measure (m_form, 
					"W", fntPointNames);
				shiftLetters = Math.Max (sizTestWidth.Height, 
					sizTestWidth.Width) * 0.7;
			}
		}
		public double LettersShift
		{
			get
			{
				return (shiftLetters);
			}
		}
		public SizeF LettersSize
		{
			get
			{
				SizeF sizTestWidth = Auxi_Geometry.String_Measure (m_form, 
					"W", fntPointNames);
				return (sizTestWidth);
			}
		}
		public Color Color_PointNames
		{
			get
			{
				return (clrPointNames);
			}
			set
			{
				clrPointNames = value;
			}
		}
		public Color Color_PointMarks
		{
			get
			{
				return (clrPointMarks);
			}
			set
			{
				clrPointMarks = value;
			}
		}

		/// <summary>
		/// A point is inside when it lies in the ABED quadrilateral and outside the circle of
		/// curvature, which cuts the concave bite out of that quadrilateral.
		/// </summary>
		public bool Contains (PointF pt)
		{
			return (Auxi_Geometry.PointInsideConvexPolygon (pt, Corners) && 
				(Auxi_Geometry.Distance (ptC, pt) > m_radiusCurvature));
		}

		public bool Reconfigurable
		{
			get
			{
				return (bReconfigurable);
			}
			// Cover node sizes depend on this flag, so the cover is rebuilt.
			set
			{
				bReconfigurable = value;
				DefineCover ();
			}
		}
		public bool Rotatable
		{
			get
			{
				return (bRotatable);
			}
			set
			{
				bRotatable = value;
			}
		}

		/// <summary>
		/// Snapshot filled by SavePosition. Sagitta and alpha are not stored because they can be
		/// derived from the radius and diameter.
		/// </summary>
		PointF ptM_previous; double radius_previous, diameter_previous, 
			angle_previous, thickness_previous;
		public void SavePosition ()
		{
			ptM_previous = ptM;
			radius_previous = m_radiusCurvature;
			diameter_previous = m_diameter;
			angle_previous = m_angle;
			thickness_previous = m_thickness;
		}

		/// <summary>
		/// Restores the snapshot, re-derives sagitta and alpha from the restored radius and
		/// diameter, then rebuilds the points and cover.
		/// </summary>
		public void MoveToSavedPosition ()
		{
			ptM = ptM_previous;
			m_radiusCurvature = radius_previous;
			m_diameter = diameter_previous;
			double dblSemimajor = m_diameter/2.0;
			m_sagitta = m_radiusCurvature - Math.Sqrt (
				(m_radiusCurvature-dblSemimajor) * 
				(m_radiusCurvature+dblSemimajor));
			m_angle = angle_previous;
			m_thickness = thickness_previous;
			alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
			CalcMainPoints ();
			DefineCover ();
		}

		/// <summary>
		/// Opens the tuning form only while TuningForm is null. This method does not assign
		/// TuningForm itself.
		/// </summary>
		public void ParametersDialog (Form formOwner, EventHandler onChanged, 
			Point ptScreen)
		{
			if (TuningForm == null)
			{
				Form_Tuning_Lens_PlanoConcave frmForm = 
					new Form_Tuning_Lens_PlanoConcave (ptScreen);
				frmForm.Owner = formOwner;
				frmForm.InitParams (this);
				if (onChanged != null) frmForm.Changed += new 
					EventHandler (onChanged);
				frmForm.Show ();
			}
		}
		Form_Tuning_Lens_PlanoConcave formSetParams;
		public Form_Tuning_Lens_PlanoConcave TuningForm
		{
			get
			{
				return (formSetParams);
			}
			set
			{
				formSetParams = value;
			}
		}
		public void CloseTuningForm ()
		{
			if (formSetParams != null) formSetParams.Close ();
		}

		/// <summary>
		/// Fills the outline: the arc from A to B, then the straight edges B–E, E–D and D–A, closed
		/// into a single path.
		/// </summary>
		public void Draw (Graphics grfx)
		{
			float fltCurv = Convert.ToSingle (m_radiusCurvature);
			RectangleF rectCurv = new RectangleF (ptC.X - fltCurv, ptC.Y - 
				fltCurv, 2f * fltCurv, 2f * fltCurv);
			GraphicsPath grfpthNet = new GraphicsPath ();
			// The start angle is negated to match GDI+'s clockwise degree angles. The arc starts
			// in the direction of A and sweeps 2·alpha to B.
			grfpthNet.AddArc (rectCurv, 
				-Convert.ToSingle (Auxi_Convert.RadianToDegree 
					(m_angle + alpha)), 
				Convert.ToSingle (Auxi_Convert.RadianToDegree (2.0 * alpha)));
			grfpthNet.AddLine (ptB, ptE);
			grfpthNet.AddLine (ptE, ptD);
			grfpthNet.AddLine (ptD, ptA);
			grfx.FillPath (m_brush, grfpthNet);
			grfpthNet.Reset ();

			// When shown, the axis runs from the centre of curvature to the centre of the flat
			// face.
			if (bShow_Axis) grfx.DrawLine (m_penAxis, ptC, ptN);

			float markRadius = 2f;
			if (bShow_markA) Auxi_Drawing.FillCircle (grfx, ptA, markRadius, 
				clrPointMarks);
			if (bShow_markB) Auxi_Drawing.FillCircle (grfx, ptB, markRadius, 
				clrPointMarks);
			if (bShow_markC) Auxi_Drawing.FillCircle (grfx, ptC, markRadius, 
				clrPointMarks);
			if (bShow_markD) Auxi_Drawing.FillCircle (grfx, ptD, markRadius, 
				clrPointMarks);
			if (bShow_markE) Auxi_Drawing.FillCircle (grfx, ptE, markRadius, 
				clrPointMarks);
			if (bShow_markM) Auxi_Drawing.FillCircle (grfx, ptM, markRadius, 
				clrPointMarks);

			// A and D labels sit on the +90° side of the axis; B, E and C labels sit on the −90°
			// side. M's label is placed at −112.5°, clear of the axis line.
			if (bShow_nameA) Auxi_Drawing.Text (grfx, "A", 
				fntPointNames, 0, clrPointNames, 
				Auxi_Geometry.PointToPoint (ptA, m_angle + Math.PI/2, 
					shiftLetters), TextBasis.M);
			if (bShow_nameD) Auxi_Drawing.Text (grfx, "D", 
				fntPointNames, 0, clrPointNames, 
				Auxi_Geometry.PointToPoint (ptD, m_angle + Math.PI/2, 
				shiftLetters), TextBasis.M);
			if (bShow_nameB) Auxi_Drawing.Text (grfx, "B", 
				fntPointNames, 0, clrPointNames, 
				Auxi_Geometry.PointToPoint (ptB, m_angle - Math.PI/2, 
				shiftLetters), TextBasis.M);
			if (bShow_nameE) Auxi_Drawing.Text (grfx, "E", 
				fntPointNames, 0, clrPointNames, 
				Auxi_Geometry.PointToPoint (ptE, m_angle - Math.PI/2, 
				shiftLetters), TextBasis.M);
			if (bShow_nameM) Auxi_Drawing.Text (grfx, "M", 
				fntPointNames, 0, clrPointNames,
				Auxi_Geometry.PointToPoint (ptM, m_angle - 5*Math.PI/8, 
				shiftLetters), TextBasis.M);
			if (bShow_nameC) Auxi_Drawing.Text (grfx, "C", 
				fntPointNames, 0, clrPointNames, 
				Auxi_Geometry.PointToPoint (ptC, m_angle - Math.PI/2, 
				shiftLetters), TextBasis.M);
		}

		/// <summary>
		/// Must place labels exactly as Draw does. Each label rectangle is computed from the size
		/// of "W" at the same point and offset that Draw uses.
		/// </summary>
		public RectangleF RectAround_withAuxi ()
		{
			RectangleF rectf = RectAround;
			SizeF sizTestWidth = Auxi_Geometry.String_Measure (m_form, "W", 
				fntPointNames);
			if (bShow_nameA) rectf = RectangleF.Union (rectf, 
				 Auxi_Geometry.RectangleAroundPoints (
					Auxi_Geometry.TextGeometry (sizTestWidth, 0, 
					Auxi_Geometry.PointToPoint (ptA, m_angle + Math.PI/2, 
					shiftLetters), TextBasis.M)));
			if (bShow_nameD) rectf = RectangleF.Union (rectf, 
				Auxi_Geometry.RectangleAroundPoints (
				Auxi_Geometry.TextGeometry (sizTestWidth, 0, 
				Auxi_Geometry.PointToPoint (ptD, m_angle + Math.PI/2, 
					shiftLetters), TextBasis.M)));
			if (bShow_nameB) rectf = RectangleF.Union (rectf, 
				Auxi_Geometry.RectangleAroundPoints (
				Auxi_Geometry.TextGeometry (sizTestWidth, 0, 
				Auxi_Geometry.PointToPoint (ptB, m_angle - Math.PI/2, 
					shiftLetters), TextBasis.M)));
			if (bShow_nameE) rectf = RectangleF.Union (rectf, 
				Auxi_Geometry.RectangleAroundPoints (
				Auxi_Geometry.TextGeometry (sizTestWidth, 0, 
				Auxi_Geometry.PointToPoint (ptE, m_angle - Math.PI/2, 
					shiftLetters), TextBasis.M)));
			if (bShow_nameM) rectf = RectangleF.Union (rectf, 
				Auxi_Geometry.RectangleAroundPoints (
				Auxi_Geometry.TextGeometry (sizTestWidth, 0, 
				Auxi_Geometry.PointToPoint (ptM, m_angle - 5*Math.PI/8, 
					shiftLetters), TextBasis.M)));
			if (bShow_nameC) rectf = RectangleF.Union (rectf, 
				Auxi_Geometry.RectangleAroundPoints (
				Auxi_Geometry.TextGeometry (sizTestWidth, 0, 
				Auxi_Geometry.PointToPoint (ptC, m_angle - Math.PI/2, 
					shiftLetters), TextBasis.M)));
			// The axis can reach far outside the outline, because C lies a radius behind M, so all
			// basic points are included.
			if (bShow_Axis) rectf = RectangleF.Union (rectf, 
				Auxi_Geometry.RectangleAroundPoints (this.BasicPoints));
			return (rectf);
		}

		/// <summary>
		/// The mover's MouseTraced flag is turned off while the cursor jumps to pt and turned back
		/// on afterwards. The point is converted to the screen through the tab page if one is set,
		/// otherwise through the form.
		/// </summary>
		private void AdjustCursorPosition (PointF pt)
		{
			m_supervisor.MouseTraced = false;
			if (m_tabpage != null) Cursor.Position =
				m_tabpage.PointToScreen (Point.Round (pt));
			else Cursor.Position = m_form.PointToScreen (Point.Round (pt));
			m_supervisor.MouseTraced = true;
		}
//************************************************************************
		public override void DefineCover ()
		{
			float fltOverlap = bReconfigurable ? 4 : 0;
			float fltFatten = bReconfigurable ? 3 : 0;

			// The indices 0–5 are the same ones that Press and MoveNode switch on: vertex A,
			// vertex B, vertex M, edges AD, BE and DE. Node 6 is a transparent circle over the
			// curvature circle. Node 7 is the outline polygon.
			CoverNode[] nodes = new CoverNode [8]
				{
					new CoverNode (0, ptA, fltOverlap), 
					new CoverNode (1, ptB, fltOverlap), 
					new CoverNode (2, ptM, fltOverlap), 
					new CoverNode (3, ptA, ptD, fltFatten), 
					new CoverNode (4, ptB, ptE, fltFatten), 
					new CoverNode (5, ptD, ptE, fltFatten), 
					new CoverNode (6, ptC, m_radiusCurvature, 
						Behaviour.Transparent), 
					new CoverNode (7, Corners)
				};
			cover = new Cover (nodes);
			// For an axis-aligned lens, each strip gets a cursor matching its drag direction. AD
			// and BE run along the axis, so they resize across it; DE crosses the axis, so it
			// moves along it.
			if (ptC.Y == ptM.Y)
			{
				cover.SetCursor (NodeShape.Strip, Cursors.SizeWE);
				cover.SetNodeCursor (3, Cursors.SizeNS);
				cover.SetNodeCursor (4, Cursors.SizeNS);
				cover.SetNodeCursor (5, Cursors.SizeWE);
			}
			else if (ptC.X == ptM.X)
			{
				cover.SetCursor (NodeShape.Strip, Cursors.SizeNS);
				cover.SetNodeCursor (3, Cursors.SizeWE);
				cover.SetNodeCursor (4, Cursors.SizeWE);
				cover.SetNodeCursor (5, Cursors.SizeNS);
			}
			// A lens that cannot be moved shows NoMove2D over its polygon.
			if (! Movable) cover.SetCursor (NodeShape.Polygon, 
				Cursors.NoMove2D);
			if (TransparentForMover) cover.SetBehaviour 
				(Behaviour.Transparent);

		}
//************************************************************************
		PointF ptPressed;
		PointF ptEndIn, ptEndOut;		// for the edges
		/// <summary>
		/// Saves the state first so that MoveToSavedPosition can undo the drag. For a left press it
		/// computes ptEndIn and ptEndOut, the segment that MoveNode clamps the cursor to, and snaps
		/// the cursor onto the grabbed point.
		/// </summary>
		public void Press (Point ptMouse, MouseButtons catcher, int iNode)
		{
			SavePosition ();
			ptPressed = ptMouse;
			if (catcher == MouseButtons.Left)
			{
				// The segment runs parallel to the axis, the semi-diameter off it on A's side. It
				// starts minSagitta and ends one semi-diameter behind M's cross-line, so the
				// sagitta stays in [minSagitta, h]. With h = 25 that is 6..25.
				if (iNode == 0) 
				{
					ptPressed = ptA;
					PointF ptPerpend = Auxi_Geometry.PointToPoint (ptM, 
						m_angle + Math.PI/2, m_diameter/2.0);
					ptEndIn = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle + Math.PI, minSagitta);
					ptEndOut = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle + Math.PI, m_diameter/2.0);
				}
				else if (iNode == 1) 
				{
					ptPressed = ptB;
					PointF ptPerpend = Auxi_Geometry.PointToPoint (ptM, 
						m_angle - Math.PI/2, m_diameter/2.0);
					ptEndIn = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle + Math.PI, minSagitta);
					ptEndOut = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle + Math.PI, m_diameter/2.0);
				}
				else if (iNode == 2) 
				{
					ptPressed = ptM;
					PointF ptMiddle = Auxi_Geometry.Middle (ptA, ptB);
					ptEndIn = Auxi_Geometry.PointToPoint (ptMiddle, m_angle, 
						minSagitta);
					ptEndOut = Auxi_Geometry.PointToPoint (ptMiddle, m_angle, 
						m_diameter/2.0);
				}
				else if (iNode == 3)
				{
					// Starting from the pressed point on AD, the code drops to the axis, then sets
					// the segment outward from max(minDiameter/2, sagitta) to 4000. Keeping the
					// semi-diameter at least the sagitta keeps the radius valid.
					ptPressed = Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptA, ptD);
					PointF ptPerpend = Auxi_Geometry.PointToPoint (ptPressed, 
						m_angle - Math.PI/2, m_diameter/2.0);
					double minsemi = Math.Max (minDiameter/2f, m_sagitta);
					ptEndIn = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle + Math.PI/2, minsemi);
					ptEndOut = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle + Math.PI/2, 4000);
				}
				else if (iNode == 4)
				{
					ptPressed = Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptB, ptE);
					PointF ptPerpend = Auxi_Geometry.PointToPoint (ptPressed, 
						m_angle + Math.PI/2, m_diameter/2.0);
					double minsemi = Math.Max (minDiameter/2f, m_sagitta);
					ptEndIn = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle - Math.PI/2, minsemi);
					ptEndOut = Auxi_Geometry.PointToPoint (ptPerpend, 
						m_angle - Math.PI/2, 4000);
				}
				else if (iNode == 5)
				{
					// The pressed point on DE lies sagitta + thickness from chord AB. Stepping
					// back by thickness − minThickness puts ptEndIn where the thickness would
					// equal minThickness. The segment then extends 4000 along the axis.
					ptPressed = Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptD, ptE);
					double dblDistDE = Auxi_Geometry.Distance_PointLine (
						ptPressed, ptA, ptB);
					ptEndIn = Auxi_Geometry.PointToPoint (ptPressed, 
						m_angle - Math.PI, dblDistDE - (m_sagitta + 
						minThickness));
					ptEndOut = Auxi_Geometry.PointToPoint (ptEndIn, m_angle, 
						4000);
				}
				AdjustCursorPosition (ptPressed);
			}
			else if ((catcher == MouseButtons.Right) && bRotatable)
			{
				double dblFromRotCenter = Auxi_Geometry.Angle (ptM, ptMouse);
				compensation = Auxi_Common.LimitedRadian 
					(dblFromRotCenter - m_angle);
			}
		}
//************************************************************************
		public override void Move (int dx, int dy)
		{
			// Translates all seven points by the same integer offset; no shape parameter changes.
			Size size = new Size (dx, dy);
			ptA += size;
			ptB += size;
			ptC += size;
			ptD += size;
			ptE += size;
			ptM += size;
			ptN += size;
		}
//************************************************************************
		double compensation;

		/// <summary>
		/// Returns true when the step changed the lens. Each reshaping branch clamps the cursor to
		/// the segment set in Press, moves the cursor there and derives one parameter from that
		/// position.
		/// </summary>
		public override bool MoveNode (int iNode, int dx, int dy, 
			Point ptMouse, MouseButtons catcher)
		{
			bool bTraced = false;
			if (catcher == MouseButtons.Left)
			{
				// Projecting the clamped point onto CM gives its along-axis distance from M, which
				// is the new sagitta. The radius follows from (h²/s + s)/2. M and the flat face
				// stay put, while C, A and B shift.
				if ((iNode == 0) || (iNode == 1)) 
				{
					PointF ptIntuitive1 = 
						Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptEndIn, ptEndOut);
					AdjustCursorPosition (ptIntuitive1);
					double dblSemimajor = m_diameter/2.0;
					PointF ptProjection1 = Auxi_Geometry.NearestPointOnSegment 
						(ptIntuitive1, ptC, ptM);
					m_sagitta = Auxi_Geometry.Distance (ptProjection1, ptM);
					m_radiusCurvature = (dblSemimajor * dblSemimajor / 
						m_sagitta + m_sagitta) / 2.0;
					alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
					CalcMainPoints ();
					bTraced = true;
				}
				else if (iNode == 2)
				{
					// The sagitta is the distance from the chord midpoint to the new M. N moves
					// with M, so the thickness is kept.
					ptM = Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptEndIn, ptEndOut);
					AdjustCursorPosition (ptM);
					PointF ptMiddle = Auxi_Geometry.Middle (ptA, ptB);
					m_sagitta = Auxi_Geometry.Distance (ptMiddle, ptM);
					double dblSemimajor = m_diameter/2.0;
					m_radiusCurvature = (dblSemimajor * dblSemimajor / 
						m_sagitta + m_sagitta) / 2.0;
					alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
					CalcMainPoints ();
				}
				else if ((iNode == 3) || (iNode == 4))
				{
					// The distance from the clamped point to the axis line becomes the new
					// semi-diameter. The radius is re-derived with the sagitta held fixed.
					PointF ptIntuitive34 = 
						Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptEndIn, ptEndOut);
					AdjustCursorPosition (ptIntuitive34);
					double dblSemimajor = Auxi_Geometry.
						Distance_PointLine (ptIntuitive34, ptC, ptM);
					m_diameter = 2.0 * dblSemimajor;
					m_radiusCurvature = (dblSemimajor * dblSemimajor / m_sagitta
						+ m_sagitta) / 2.0;
					alpha = Math.Asin (dblSemimajor / m_radiusCurvature);
					CalcMainPoints ();
					bTraced = true;
				}
				else if (iNode == 5)
				{
					// The distance to chord AB minus the sagitta gives the new thickness, which
					// the segment keeps at minThickness or more.
					PointF ptIntuitive5 = 
						Auxi_Geometry.NearestPointOnSegment (ptMouse, 
						ptEndIn, ptEndOut);
					AdjustCursorPosition (ptIntuitive5);
					m_thickness = Auxi_Geometry.Distance_PointLine (
						ptIntuitive5, ptA, ptB) - m_sagitta;
					CalcMainPoints ();
					bTraced = true;
				}
				else if (Movable)
				{
					// Any other node moves the whole lens if allowed. Otherwise the cursor is sent
					// back to where it was pressed.
					this.Move (dx, dy);
					bTraced = true;
				}
				else AdjustCursorPosition (ptPressed);
			}
			else if (catcher == MouseButtons.Right)
			{
				if (bRotatable)
				{
					// The axis angle becomes the cursor's angle around M minus the offset stored
					// in Press.
					double dblFromCenter = 
						Auxi_Geometry.Angle (ptM, ptMouse);
					Angle = dblFromCenter - compensation;
					CalcMainPoints ();
					bTraced = true;
				}
				else AdjustCursorPosition (ptPressed);
			}
			return (bTraced);
		}
//************************************************************************
		// Upload to registry
		public void IntoRegistry (RegistryKey regkey, string strAdd)
		{
			// Writes one MultiString value of 45 strings. Any exception is swallowed, so a failed
			// write leaves no trace. Numbers are written with the current culture's format, and
			// FromRegistry parses them back with Convert.
			try
			{
				// The slot layout is fixed: 0 version, 1–2 M, 3 radius, 4 diameter, 5 angle in
				// radians, 6–9 fill ARGB, 10 thickness, 11–17 axis flag and pen, 18–23 marks,
				// 24–27 mark colour, 28–33 names, 34–37 name colour, 38–40 font, 41–44 behaviour
				// flags.
				regkey.SetValue (nameMain + strAdd, 
					new string [45]
					{
						m_version.ToString (), 
						// 1..2
						ptM.X.ToString (), 
						ptM.Y.ToString (), 
						// 3..5
						m_radiusCurvature.ToString (), 
						m_diameter.ToString (), 
						m_angle.ToString (), 
						// 6..9
						Color.A.ToString (), 
						Color.R.ToString (), 
						Color.G.ToString (), 
						Color.B.ToString (), 
						// 10..17
						m_thickness.ToString (),
						bShow_Axis.ToString (), 
						m_penAxis.Color.A.ToString (), 
						m_penAxis.Color.R.ToString (), 
						m_penAxis.Color.G.ToString (), 
						m_penAxis.Color.B.ToString (), 
						m_penAxis.Width.ToString (), 
						((int)m_penAxis.DashStyle).ToString (), 
						// 18..23
						bShow_markA.ToString (), 
						bShow_markB.ToString (), 
						bShow_markC.ToString (), 
						bShow_markD.ToString (), 
						bShow_markE.ToString (), 
						bShow_markM.ToString (), 
						// 24..27
						clrPointMarks.A.ToString (), 
						clrPointMarks.R.ToString (), 
						clrPointMarks.G.ToString (), 
						clrPointMarks.B.ToString (), 
						// 28..33
						bShow_nameA.ToString (), 
						bShow_nameB.ToString (), 
						bShow_nameC.ToString (), 
						bShow_nameD.ToString (), 
						bShow_nameE.ToString (), 
						bShow_nameM.ToString (), 
						// 34..37
						clrPointNames.A.ToString (), 
						clrPointNames.R.ToString (), 
						clrPointNames.G.ToString (), 
						clrPointNames.B.ToString (), 
						// 38..40
						fntPointNames.Name, 
						fntPointNames.SizeInPoints.ToString (), 
						((int)fntPointNames.Style).ToString (), 
						// 41..44
						Reconfigurable.ToString (), 
						Rotatable.ToString (), 
						Movable.ToString (), 
						TransparentForMover.ToString ()
					}, RegistryValueKind.MultiString);
			}
			catch 
			{
				return;
			}
		}

		// Initialize from registry
		// If the registry is damaged then return none
		public static Lens_PlanoConcave FromRegistry (Form frm, Mover mvr, 
			RegistryKey regkey, string strAdd)
		{
			// Returns null for a missing form or mover, a missing value, a wrong slot count or
			// version, or any parse exception.
			try
			{
				string [] strData = (string[]) regkey.GetValue 
					(nameMain + strAdd);
				// if the registry is damaged, return none
                if ((frm == null) || (mvr == null) || (strData == null) || 
					(strData.Length != 45) || 
					(Convert.ToInt32 (strData [0]) != 801)) return (null);
				// The stored angle is in radians but the constructor takes degrees, so it is
				// converted. The constructor clamps the diameter and radius again, so out-of-range
				// stored values come back adjusted.
				Lens_PlanoConcave lens_PlanoConcave =
					new Lens_PlanoConcave (frm, mvr, 
					Auxi_Convert.ToPointF (strData, 1),
					Convert.ToDouble (strData[3]),
					Convert.ToDouble (strData[4]), 
					Auxi_Convert.RadianToDegree (
						Convert.ToDouble (strData[5])),
					Auxi_Convert.ToColor (strData, 6));

				if (lens_PlanoConcave != null)
				{
					// The constructor set minThickness; a stored value outside the allowed range
					// is ignored by the setter and leaves that default in place.
					lens_PlanoConcave.Thickness = 
						Convert.ToDouble (strData[10]);
					lens_PlanoConcave.ShowAxis = 
						Convert.ToBoolean (strData[11]);
					lens_PlanoConcave.PenAxis = 
						Auxi_Convert.ToPen (strData, 12);
					lens_PlanoConcave.ShowMark_A = 
						Convert.ToBoolean (strData[18]);
					lens_PlanoConcave.ShowMark_B = 
						Convert.ToBoolean (strData[19]);
					lens_PlanoConcave.ShowMark_C = 
						Convert.ToBoolean (strData[20]);
					lens_PlanoConcave.ShowMark_D = 
						Convert.ToBoolean (strData[21]);
					lens_PlanoConcave.ShowMark_E = 
						Convert.ToBoolean (strData[22]);
					lens_PlanoConcave.ShowMark_M = 
						Convert.ToBoolean (strData[23]);
					lens_PlanoConcave.Color_PointMarks = 
						Auxi_Convert.ToColor (strData, 24);
					lens_PlanoConcave.ShowName_A = 
						Convert.ToBoolean (strData[28]);
					lens_PlanoConcave.ShowName_B = 
						Convert.ToBoolean (strData[29]);
					lens_PlanoConcave.ShowName_C = 
						Convert.ToBoolean (strData[30]);
					lens_PlanoConcave.ShowName_D = 
						Convert.ToBoolean (strData[31]);
					lens_PlanoConcave.ShowName_E = 
						Convert.ToBoolean (strData[32]);
					lens_PlanoConcave.ShowName_M = 
						Convert.ToBoolean (strData[33]);
					lens_PlanoConcave.Color_PointNames = 
						Auxi_Convert.ToColor (strData, 34);
					lens_PlanoConcave.Font_PointNames = 
						Auxi_Convert.ToFont (strData, 38);
					lens_PlanoConcave.Reconfigurable = 
						Convert.ToBoolean (strData[41]);
					lens_PlanoConcave.Rotatable = 
						Convert.ToBoolean (strData[42]);
	                lens_PlanoConcave.Movable = 
						Convert.ToBoolean (strData[43]);
					lens_PlanoConcave.TransparentForMover = 
						Convert.ToBoolean (strData[44]);
				}
				return (lens_PlanoConcave);
			}
			catch 
			{
				return (null);
			}
		}
//************************************************************************
	}
}
