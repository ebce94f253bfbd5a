/*
 * Models a convex meniscus lens as a shape on a form that can be moved, reshaped and rotated with
 * the mouse through MoveGraphLibrary's Mover. The shape is stored as diameter, inner and outer
 * surface radii, axis angle and vertex point M. Sagitta, thickness, arc half-angles and the points
 * A, B, N and both arc centres are derived from these and recomputed whenever one of them changes.
 * A left drag starts in Press, which saves the state and fixes a segment for the grabbed point;
 * MoveNode then projects the mouse onto that segment, so only allowed shapes can arise. A right
 * drag rotates the lens around M. The lens can be written to and read back from a registry value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
	/// <summary>
	/// Overrides DefineCover, Move and MoveNode so the Mover can grab the four shape points, the
	/// whole body or the rotation.
	/// </summary>
	public class Lens_ConvexMeniscus : GraphicalObject
	{
		/// <summary>
		/// Stored as the first registry entry; FromRegistry accepts only data whose first entry is
		/// 801.
		/// </summary>
		private int m_version = 801;
		private Form m_form;
		private TabPage m_tabpage;
		private Mover m_supervisor;
		/// <summary>
		/// m_sagitta is the depth of the inner arc over chord AB, and m_sagitta + m_thickness is
		/// the depth of the outer arc over the same chord.
		/// </summary>
		private double m_radiusInner, m_radiusOuter, m_diameter, m_sagitta, m_thickness, m_angle;
		/// <summary>
		/// Half-angles of the inner and outer arcs, seen from their centres: asin(R / radius).
		/// </summary>
		private double m_alphaInner, m_alphaOuter;
		/// <summary>
		/// M and N are the inner and outer vertices on the axis, A and B are the chord ends, and
		/// the two centres lie behind M and N along the axis.
		/// </summary>
		private PointF ptA, ptB, ptM, ptN, ptC_Inner, ptC_Outer;
		private bool bReconfigurable, bRotatable;
		private SolidBrush m_brush;
		/// <summary>
		/// Public static lower limits that every setter and drag range checks against.
		/// </summary>
		public static float minDiameter = 50, minSagitta = 3, minThickness = 6;
		private bool bShow_nameA, bShow_nameB, bShow_nameM, bShow_nameN;
		private bool bShow_markA, bShow_markB, bShow_markM, bShow_markN;
		private bool bShowAxis;
		private Pen m_penAxis;
		private Font fntPointNames;
		private Color clrPointNames, clrPointMarks;
		/// <summary>
		/// Snapshot written by SavePosition and read back by MoveToSavedPosition.
		/// </summary>
		private PointF ptM_previous;
		private double radiusInner_previous, radiusOuter_previous, diameter_previous, angle_previous;
		private PointF ptPressed;
		/// <summary>
		/// Ends of the segment that MoveNode projects the mouse onto; Press sets them for the
		/// grabbed node.
		/// </summary>
		private PointF ptEndIn, ptEndOut;
		/// <summary>
		/// Offset of a point name from its point: 70% of the larger side of the measured letter
		/// "W".
		/// </summary>
		private double shiftLetters;
		/// <summary>
		/// Difference between the mouse direction and the axis at a right press, so rotating starts
		/// without a jump.
		/// </summary>
		private double compensation;
		private const string nameMain = "Lens_ConvexMeniscus_";
		private Form_Tuning_Lens_ConvexMeniscus formSetParams;

		public Lens_ConvexMeniscus(Form frm, Mover mvr, PointF ptM_init, double radInner_init, double radOuter_init,
			double diameter_init, double angleAxis_Degree, Color clr)
		{
			m_form = frm;
			m_supervisor = mvr;
			// Each radius is clamped from the chord half-width R, using r = (R²/s + s)/2 for the
			// radius with sagitta s.
			m_diameter = Math.Max(minDiameter, diameter_init);
			double R = m_diameter / 2.0;
			//
			double minRadius = (R*R/minSagitta + minSagitta)/2.0;
			double d = R - minThickness;
			// The inner radius at sagitta R - minThickness is 50.41 for R = 50. This is the
			// smallest allowed, and it leaves room for minThickness before the outer arc becomes a
			// half circle.
			double maxRadius = (R*R/d + d)/2.0;
			m_radiusInner = Math.Min(Math.Max(maxRadius, radInner_init), minRadius);
			// The sagitta follows from the clamped radius. For R = 50 and an inner radius of 100,
			// it is 100 - sqrt(50·150) = 13.40.
			m_sagitta = m_radiusInner -Math.Sqrt((m_radiusInner-R)*(m_radiusInner+R));
			//
			d = m_sagitta + minThickness;
			// The outer arc must be at least minThickness deeper than the inner one. With sagitta
			// 13.40, the depth is 19.40, so the outer radius is at most 74.13 and at least R = 50.
			minRadius = (R*R/d + d)/2.0;
			m_radiusOuter = Math.Min(Math.Max(R, radOuter_init), minRadius);
			d = m_radiusOuter - Math.Sqrt((m_radiusOuter-R)*(m_radiusOuter+R));
			// With an outer radius of 60, the outer depth is 60 - sqrt(10·110) = 26.83, so the
			// thickness is 26.83 - 13.40 = 13.43.
			m_thickness = d - m_sagitta;
			//
			m_alphaInner = Math.Asin(R/m_radiusInner);
			m_alphaOuter = Math.Asin(R/m_radiusOuter);
			// The angle arrives in degrees and is kept in radians.
			m_angle = Auxi_Convert.DegreeToRadian(Auxi_Common.LimitedDegree(angleAxis_Degree));
			ptM = ptM_init;
			CalcMainPoints();
			m_brush = new SolidBrush(clr);

			bReconfigurable = true;
			bRotatable = true;
			ShowNames_All = false;
			ShowMarks_All = false;
			bShowAxis = false;
			m_penAxis = new Pen(Color.DarkBlue);
			clrPointMarks = m_penAxis.Color;
			fntPointNames = new Font("Times New Roman", 12);
			clrPointNames = Color.DarkGray;
			SizeF sizeLetter = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
			// The name offset is measured once here and again whenever Font_PointNames changes.
			shiftLetters = Math.Max(sizeLetter.Height, sizeLetter.Width)*7/10;
		}

		public TabPage TabPage
		{
			get { return m_tabpage; }
			set { m_tabpage = value; }
		}

		/// <summary>
		/// Rebuilds all points from M, the angle and the scalar sizes. N lies ahead of M by the
		/// thickness. The chord midpoint lies behind M by the sagitta. A and B lie across the axis
		/// from the midpoint by R, and each centre lies behind its vertex by its radius.
		/// </summary>
		private void CalcMainPoints()
		{
			ptN = Auxi_Geometry.PointToPoint(ptM, m_angle, m_thickness);
			PointF ptMiddle = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_sagitta);
			double R = m_diameter/2.0;
			ptA = Auxi_Geometry.PointToPoint(ptMiddle, m_angle + Math.PI/2, R);
			ptB = Auxi_Geometry.PointToPoint(ptMiddle, m_angle - Math.PI/2, R);
			ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
			ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
		}

		public PointF Location
		{
			get { return ptM; }
			// The offset is truncated to whole pixels because Move takes integers.
			set { Move((int)(value.X-ptM.X), (int)(value.Y-ptM.Y)); }
		}

		public PointF[] BasicPoints
		{
			get
			{
				PointF[] pts = new PointF[4];
				pts[0] = ptA;
				pts[1] = ptB;
				pts[2] = ptM;
				pts[3] = ptN;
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
		public PointF Point_M
		{
			get { return ptM; }
		}
		public PointF Point_N
		{
			get { return ptN; }
		}
		public RectangleF RectAround
		{
			get
			{
				// Bounding rectangle of the outer arc, which runs from B to A around the outer
				// centre. The inner arc lies within the same rectangle.
				return Auxi_Geometry.RectangleAroundArc(ptC_Outer, m_radiusOuter,
					Auxi_Geometry.Angle_Positive(ptC_Outer, ptB), Auxi_Geometry.AngleBetweenLines(ptB, ptC_Outer, ptA));
			}
		}

		public PointF Center_Inner
		{
			get { return ptC_Inner; }
			// Convert.ToInt32 rounds the offset here, while Location truncates it.
			set { Move(Convert.ToInt32(value.X-ptC_Inner.X), Convert.ToInt32(value.Y-ptC_Inner.Y)); }
		}

		public PointF Center_Outer
		{
			get { return ptC_Outer; }
			set { Move(Convert.ToInt32(value.X-ptC_Outer.X), Convert.ToInt32(value.Y-ptC_Outer.Y)); }
		}

		/// <summary>
		/// The bounds are returned as [smaller radius, larger radius], which is the order
		/// Radius_Inner checks them in.
		/// </summary>
		public double[] InnerRadiusRange()
		// Range for m_radiusInner
		{
			double R = m_diameter / 2.0;
			double min, max;
			double minRadius = (R*R/minSagitta + minSagitta)/2.0;
			// The deepest allowed inner arc still leaves minThickness below the outer vertex N.
			double d = m_sagitta + m_thickness - minThickness;
			max = (R*R/d + d)/2.0;
			min = minRadius;
			double[] outputs = new double[2];
			outputs[0] = max;
			outputs[1] = min;
			return outputs;
		}

		public double Radius_Inner
		{
			get { return m_radiusInner; }
			set
			{
				// Out-of-range values are ignored silently.
				double[] rnge = InnerRadiusRange();
				if (rnge[0] <= value && value <= rnge[1])
				{
					m_radiusInner = value;
					double R = m_diameter / 2.0;
					m_sagitta = m_radiusInner - Math.Sqrt((m_radiusInner-R)*(m_radiusInner+R));
					PointF ptMiddle = Auxi_Geometry.Middle(ptA, ptB);
					// M moves along the axis while A, B and N stay fixed, so the outer surface is
					// unchanged and only the thickness changes.
					ptM = Auxi_Geometry.PointToPoint(ptMiddle, m_angle, m_sagitta);
					m_thickness = Auxi_Geometry.Distance(ptM, ptN);
					//
					ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
					m_alphaInner = Math.Asin(R/m_radiusInner);
					DefineCover();
				}
			}
		}

		public double[] OuterRadiusRange()
		// Range for m_radiusOuter
		{
			// The bounds are returned as [R, radius at depth sagitta + minThickness]. An outer
			// radius of R gives a half circle.
			double R = m_diameter / 2.0;
			double min, max;
			double d = m_sagitta + minThickness;
			double minRadius = (R*R/d + d)/2.0;
			min = R;
			max = minRadius;
			double[] outputs = new double[2];
			outputs[0] = min;
			outputs[1] = max;
			return outputs;
		}

		public double Radius_Outer
		{
			get { return m_radiusOuter; }
			set
			{
				double[] rnge = OuterRadiusRange();
				if (rnge[0] <= value && value <= rnge[1])
				{
					m_radiusOuter = value;
					double R = m_diameter / 2.0;
					// The new outer radius's arc depth over chord AB, minus the inner sagitta,
					// gives the new thickness; N then moves while M stays fixed.
					double d = m_radiusOuter - Math.Sqrt((m_radiusOuter-R)*(m_radiusOuter+R));
					m_thickness = d - m_sagitta;
					m_alphaOuter = Math.Asin(R/m_radiusOuter);
					//
					ptN = Auxi_Geometry.PointToPoint(ptM, m_angle, m_thickness);
					ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
					DefineCover();
				}
			}
		}

		public double Sagitta
		{
			get { return m_sagitta; }
			set
			{
				double R = m_diameter / 2.0;
				// The largest sagitta keeps at least minThickness between M and the fixed N.
				double maxSagitta = m_sagitta + m_thickness - minThickness;
				if (minSagitta <= value && value <= maxSagitta)
				{
					m_sagitta = value;
					// The radius is derived from the new sagitta, not the other way round.
					m_radiusInner = (R*R/m_sagitta + m_sagitta)/2.0;
					m_alphaInner = Math.Asin(R/m_radiusInner);
					PointF ptMiddle = Auxi_Geometry.Middle(ptA, ptB);
					ptM = Auxi_Geometry.PointToPoint(ptMiddle, m_angle, m_sagitta);
					// N stays put, so the thickness becomes the new gap between M and N.
					m_thickness = Auxi_Geometry.Distance(ptM, ptN);
					//
					ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
					DefineCover();
				}
			}
		}

		public double Thickness
		{
			get { return m_thickness; }
			set
			{
				double R = m_diameter / 2.0;
				// Sagitta plus thickness may not exceed R, so the outer arc is at most a half
				// circle.
				if (minThickness <= value && value <= R - m_sagitta)
				{
					m_thickness = value;
					double d = m_sagitta + m_thickness;
					// The outer radius is derived from the outer depth sagitta + thickness, and N
					// moves away from the fixed M.
					m_radiusOuter = (R*R/d + d)/2.0;
					m_alphaOuter = Math.Asin(R/m_radiusOuter);
					//
					ptN = Auxi_Geometry.PointToPoint(ptM, m_angle, m_thickness);
					ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
					DefineCover();
				}
			}
		}

		public double Diameter
		{
			get { return m_diameter; }
			set
			{
				// The new diameter must be at least twice the outer depth, the same half-circle
				// rule that Thickness enforces, and at least minDiameter.
				if (Math.Max(minDiameter, 2*(m_sagitta+m_thickness)) <= value)
				{
					// The chord midpoint is found before m_diameter changes. Sagitta, thickness, M
					// and N stay fixed, and both radii are recomputed for the new chord.
					PointF ptMiddle = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_sagitta);
					m_diameter = value;
					double R = m_diameter / 2.0;
					ptA = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+Math.PI/2, R);
					ptB = Auxi_Geometry.PointToPoint(ptMiddle, m_angle-Math.PI/2, R);
					m_radiusInner = (R*R/m_sagitta + m_sagitta)/2.0;
					m_alphaInner = Math.Asin(R/m_radiusInner);
					ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
					double d = m_sagitta + m_thickness;
					m_radiusOuter = (R*R/d + d)/2.0;
					m_alphaOuter = Math.Asin(R/m_radiusOuter);
					ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
					DefineCover();
				}
			}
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

		public double Alpha_Inner
		{
			get { return m_alphaInner; }
		}
		public double Alpha_Outer
		{
			get { return m_alphaOuter; }
		}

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

		public double Angle_InnerCenterToA
		{
			get { return Auxi_Geometry.Angle(ptC_Inner, ptA); }
		}
		public double Angle_OuterCenterToA
		{
			get { return Auxi_Geometry.Angle(ptC_Outer, ptA); }
		}

		public bool HorizontalAxis
		{
			// Exact float comparison, so only an axis lying exactly horizontal reports true.
			get { return (ptC_Inner.Y == ptN.Y); }
			set
			{
				// Setting false does nothing. Setting true snaps to 0 when the angle is in [-π/2,
				// π/2] and to π otherwise.
				if (value)
				{
					if (-Math.PI/2 <= m_angle && m_angle <= Math.PI/2)
						Angle = 0;
					else
						Angle = Math.PI;
				}
			}
		}

		public bool VerticalAxis
		{
			get { return (ptC_Inner.X == ptN.X); }
			set
			{
				if (value)
				{
					// Setting false does nothing. Setting true snaps to π/2 for a non-negative
					// angle and to -π/2 otherwise.
					if (0 <= m_angle)
						Angle = Math.PI/2;
					else
						Angle = -Math.PI/2;
				}
			}
		}

		public Color Color
		{
			get { return m_brush.Color; }
			set { m_brush.Color = value; }
		}

        public Pen PenAxis
        {
            get { return m_penAxis; }
            // Copies colour, width and dash style into the owned pen instead of keeping the passed
            // Pen.
            set
            {
                m_penAxis.Color = value.Color;
                m_penAxis.Width = value.Width;
                m_penAxis.DashStyle = value.DashStyle;
            }
        }
		public Color Color_Axis
		{
            get { return m_penAxis.Color; }
            set { m_penAxis.Color = value; }
        }

		public bool ShowAxis
		{
			get { return bShowAxis; }
			set { bShowAxis = value; }
		}

		/// <summary>
		/// Write-only switch for all four point marks at once.
		/// </summary>
		public bool ShowMarks_All
		{
			set
			{
				bShow_markA = value;
				bShow_markB = value;
				bShow_markM = value;
				bShow_markN = value;
			}
		}
		public bool ShowMark_A
		{
			get { return bShow_markA; }
			set	{ bShow_markA = value; }
		}
		public bool ShowMark_B
		{
			get { return bShow_markB; }
			set	{ bShow_markB = value; }
		}
		public bool ShowMark_M
		{
			get { return bShow_markM; }
			set	{ bShow_markM = value; }
		}
		public bool ShowMark_N
		{
			get { return bShow_markN; }
			set	{ bShow_markN = value; }
		}

		/// <summary>
		/// Write-only switch for all four point names at once.
		/// </summary>
		public bool ShowNames_All
		{
			set
			{
				bShow_nameA = value;
				bShow_nameB = value;
				bShow_nameM = value;
				bShow_nameN = value;
			}
		}
		public bool ShowName_A
		{
			get { return bShow_nameA; }
			set	{ bShow_nameA = value; }
		}
		public bool ShowName_B
		{
			get { return bShow_nameB; }
			set	{ bShow_nameB = value; }
		}
		public bool ShowName_M
		{
			get { return bShow_nameM; }
			set	{ bShow_nameM = value; }
		}
		public bool ShowName_N
		{
			get { return bShow_nameN; }
			set	{ bShow_nameN = value; }
		}

		public Font Font_PointNames
		{
			get { return fntPointNames; }
			set
			{
				fntPointNames = value;
				SizeF sizeLetter = Auxi_Geometry.String_Measure(m_form, "W", fntPointNames);
				shiftLetters = Math.Max(sizeLetter.Height, sizeLetter.Width)*7/10;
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

		public PointF MouseWay_InnerPoint
		{
			get { return ptEndIn; }
		}

		public PointF MouseWay_OuterPoint
		{
			get { return ptEndOut; }
		}

		public bool Contains(PointF pt)
		{
			// A point is inside when it is in the outer disc and outside the inner disc, and on
			// M's side of chord AB. The last test cuts off the far parts of the circles.
			bool bContains = (Auxi_Geometry.Distance(ptC_Outer, pt) < m_radiusOuter) &&
							 (Auxi_Geometry.Distance(ptC_Inner, pt) > m_radiusInner) &&
							 (Auxi_Geometry.SameSideOfLine(ptA, ptB, pt, ptM));
			return bContains;
		}

		public bool Reconfigurable
		{
			get { return bReconfigurable; }
			set
			{
				// The cover is rebuilt because node sizes depend on this flag.
				bReconfigurable = value;
				DefineCover();
			}
		}
		public bool Rotatable
		{
			get { return bRotatable; }
			set
			{
				bRotatable = value;
			}
		}

		/// <summary>
		/// Only the five stored values are saved; everything else can be derived from them.
		/// </summary>
		public void SavePosition()
		{
			ptM_previous = ptM;
			radiusInner_previous = m_radiusInner;
			radiusOuter_previous = m_radiusOuter;
			diameter_previous = m_diameter;
			angle_previous = m_angle;
		}

		public void MoveToSavedPosition()
		{
			ptM = ptM_previous;
			m_radiusInner = radiusInner_previous;
			m_radiusOuter = radiusOuter_previous;
			m_diameter = diameter_previous;
			m_angle = angle_previous;
			double R = m_diameter / 2.0;
			// Derived values are rebuilt in the same order as in the constructor: sagitta,
			// thickness, half-angles, then points and cover.
			m_sagitta = m_radiusInner - Math.Sqrt((m_radiusInner-R)*(m_radiusInner+R));
			double d = m_radiusOuter - Math.Sqrt((m_radiusOuter-R)*(m_radiusOuter+R));
			m_thickness = d - m_sagitta;
			m_alphaInner = Math.Asin(R/m_radiusInner);
			m_alphaOuter = Math.Asin(R/m_radiusOuter);
			CalcMainPoints();
			DefineCover();
		}

		public void ParametersDialog(Form formOwner, EventHandler onChanged, Point ptScreen)
		{
			// A new tuning window opens only when none is registered in TuningForm.
			if (TuningForm == null)
			{
				Form_Tuning_Lens_ConvexMeniscus form = new Form_Tuning_Lens_ConvexMeniscus(ptScreen);
				form.Owner = formOwner;
				form.InitParams(this);
				if (onChanged != null)
					form.Changed += new EventHandler(onChanged);
				form.Show();
			}
		}

		public Form_Tuning_Lens_ConvexMeniscus TuningForm
		{
            get { return formSetParams; }
            set { formSetParams = value; }
        }

		public void CloseTuningForm()
		{
			if (formSetParams != null)
				formSetParams.Close();
		}

		public void Draw(Graphics grfx)
		{
			float r1 = Convert.ToSingle(m_radiusInner), r2 = Convert.ToSingle(m_radiusOuter);
			RectangleF rectInner = new RectangleF(ptC_Inner.X-r1, ptC_Inner.Y-r1, 2*r1, 2*r1);
			RectangleF rectOuter = new RectangleF(ptC_Outer.X-r2, ptC_Outer.Y-r2, 2*r2, 2*r2);
			double R = m_diameter / 2.0;
			// The half-angles are computed again from the current radii rather than read from the
			// fields.
			double alpha2 = Math.Asin(R/m_radiusOuter);
			double alpha1 = Math.Asin(R/m_radiusInner);
			GraphicsPath graphicspath = new GraphicsPath();
			// GDI+ AddArc measures degrees clockwise, so the angles are negated. The outer arc is
			// swept through 2·alpha2 around the axis. The inner arc is then swept back in the
			// opposite direction, and the path closes into the crescent outline.
			graphicspath.AddArc(rectOuter,
				-Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle+alpha2)),
				 Convert.ToSingle(Auxi_Convert.RadianToDegree(2*alpha2)));
			graphicspath.AddArc(rectInner,
				-Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle-alpha1)),
				-Convert.ToSingle(Auxi_Convert.RadianToDegree(2*alpha1)));
			grfx.FillPath(m_brush, graphicspath);
			graphicspath.Reset();

			if (bShowAxis)
				grfx.DrawLine(m_penAxis, ptC_Inner, ptN);
			if (bShow_markA)
				Auxi_Drawing.FillCircle(grfx, ptA, 2.0f, clrPointMarks);
			if (bShow_markB)
				Auxi_Drawing.FillCircle(grfx, ptB, 2.0f, clrPointMarks);
			if (bShow_markM)
				Auxi_Drawing.FillCircle(grfx, ptM, 2.0f, clrPointMarks);
			if (bShow_markN)
				Auxi_Drawing.FillCircle(grfx, ptN, 2.0f, clrPointMarks);

			if (bShow_nameA)
				Auxi_Drawing.Text(grfx, "A", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptA, m_angle+Math.PI/2, shiftLetters), TextBasis.M);
			if (bShow_nameB)
				Auxi_Drawing.Text(grfx, "B", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptB, m_angle-Math.PI/2, shiftLetters), TextBasis.M);
			if (bShow_nameM)
				Auxi_Drawing.Text(grfx, "M", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptM, m_angle-3*Math.PI/4, shiftLetters), TextBasis.M);
			if (bShow_nameN)
				Auxi_Drawing.Text(grfx, "N", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptN, m_angle-Math.PI/4, shiftLetters), TextBasis.M);
		}

		private void AdjustCursorPosition(PointF pt)
		{
			// Mouse tracing is switched off while the cursor is placed from code, so that jump is
			// not handled as a drag, then switched back on.
			m_supervisor.MouseTraced = false;
			if (m_tabpage != null)
				Cursor.Position = m_tabpage.PointToScreen(Point.Round(pt));
			else
				Cursor.Position = m_form.PointToScreen(Point.Round(pt)) ;
			m_supervisor.MouseTraced = true;
		}

		public override void DefineCover()
		{
			// Size 0 makes the four shape nodes ungrabbable when the lens is not reconfigurable.
			float size = bReconfigurable ? 4 : 0;
			CoverNode[] nds = {new CoverNode(0, ptA, size),
							new CoverNode(1, ptB, size),
							new CoverNode(2, ptM, size),
							new CoverNode(3, ptN, size),
							new CoverNode(4, ptC_Inner, Convert.ToSingle(m_radiusInner), Behaviour.Transparent),
							new CoverNode(5, ptC_Outer, Convert.ToSingle(m_radiusOuter), Cursors.SizeAll)};
			if (!Movable)
				nds[5].Cursor = Cursors.NoMove2D;
			cover = new Cover(nds);

			// When the axis is exactly horizontal or vertical, the node cursors show the direction
			// each point can move: A and B across the axis, M and N along it.
			if (ptC_Inner.Y == ptM.Y)
			{
				cover.SetNodeCursor(0, Cursors.SizeNS);
				cover.SetNodeCursor(1, Cursors.SizeNS);
				cover.SetNodeCursor(2, Cursors.SizeWE);
				cover.SetNodeCursor(3, Cursors.SizeWE);
			}
			else if (ptC_Inner.X == ptM.X)
			{
				cover.SetNodeCursor(0, Cursors.SizeWE);
				cover.SetNodeCursor(1, Cursors.SizeWE);
				cover.SetNodeCursor(2, Cursors.SizeNS);
				cover.SetNodeCursor(3, Cursors.SizeNS);
			}

			cover.SetClearance(false);
			if (TransparentForMover)
				cover.SetBehaviour(Behaviour.Transparent);
		}

		public void Press(Point ptMouse, MouseButtons catcher, int iNode)
		{
			// The state is saved first so a caller can restore it with MoveToSavedPosition.
			SavePosition();
			ptPressed = ptMouse;
			if (catcher == MouseButtons.Left)
			{
				PointF ptMiddle = Auxi_Geometry.Middle(ptA, ptB);
				if (iNode == 0)
				{
					ptPressed = ptA;
					// A moves along its half of the chord line, from the larger of minDiameter/2
					// and the midpoint-to-N distance out to 4000. This keeps R at or above the
					// outer depth.
					ptEndIn = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+Math.PI/2, Math.Max(minDiameter/2, Auxi_Geometry.Distance(ptMiddle, ptN)));
					ptEndOut = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+Math.PI/2, 4000);
				}
				else if (iNode == 1)
				{
					ptPressed = ptB;
					ptEndIn = Auxi_Geometry.PointToPoint(ptMiddle, m_angle-Math.PI/2, Math.Max(minDiameter/2, Auxi_Geometry.Distance(ptMiddle, ptN)));
					ptEndOut = Auxi_Geometry.PointToPoint(ptMiddle, m_angle-Math.PI/2, 4000);
				}
				else if (iNode == 2)
				{
					ptPressed = ptM;
					// M moves along the axis between minSagitta past the chord midpoint and
					// minThickness before N.
					ptEndIn = Auxi_Geometry.PointToPoint(ptMiddle, m_angle, minSagitta);
					ptEndOut = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, minThickness);
				}
				else if (iNode == 3)
				{
					ptPressed = ptN;
					ptEndIn = Auxi_Geometry.PointToPoint(ptM, m_angle, minThickness);
					// N moves between minThickness past M and R past the chord midpoint, so the
					// outer arc never exceeds a half circle.
					ptEndOut = Auxi_Geometry.PointToPoint(ptMiddle, m_angle, m_diameter/2);
				}
				// The cursor jumps onto the exact node point, so later projections start from it.
				AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right && bRotatable)
			{
				double angle = Auxi_Geometry.Angle(ptM, ptMouse);
				// Rotation keeps the offset between the press direction and the axis, and MoveNode
				// subtracts it again.
				compensation = Auxi_Common.LimitedRadian(angle - Angle);
			}
		}

		public override void Move(int dx, int dy)
		{
			// Only the six points move; radii, sizes and angle are unchanged.
			Size sz = new Size(dx, dy);
			ptA += sz;
			ptB += sz;
			ptM += sz;
			ptN += sz;
			ptC_Inner += sz;
			ptC_Outer += sz;
		}
		
        public override bool MoveNode(int i, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
        	bool bResult = false;
        	if (catcher == MouseButtons.Left)
        	{
        		if (i < 4)
        		{
        			// The mouse is projected onto the segment fixed in Press, which keeps each
        			// drag inside the ranges the setters use.
        			PointF ptEnd = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
        			PointF ptMiddle = Auxi_Geometry.Middle(ptA, ptB);
        			double R;
        			if (i < 2)
        			{
        				if (i == 0)
        				{
        					ptA = ptEnd;
        					R = Auxi_Geometry.Distance(ptA, ptMiddle);
        					// Dragging one chord end mirrors the other across the axis. Sagitta
        					// and thickness stay fixed, and both radii follow the new R.
        					ptB = Auxi_Geometry.PointToPoint(ptMiddle, m_angle-Math.PI/2, R);
        				}
        				else
        				{
        					ptB = ptEnd;
        					R = Auxi_Geometry.Distance(ptB, ptMiddle);
        					ptA = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+Math.PI/2, R);
        				}
        				m_diameter = 2*R;
        				m_radiusInner = (R*R/m_sagitta + m_sagitta)/2.0;
        				m_radiusOuter = (R*R/(m_sagitta+m_thickness) + (m_sagitta+m_thickness))/2.0;
        				ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
        				ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
        				m_alphaInner = Math.Asin(R/m_radiusInner);
        				m_alphaOuter = Math.Asin(R/m_radiusOuter);
        			}
        			else if (i == 2)
        			{
        				ptM = ptEnd;
        				m_sagitta = Auxi_Geometry.Distance(ptM, ptMiddle);
        				// N is fixed, so a deeper inner arc leaves a thinner lens and the outer
        				// surface keeps its shape.
        				m_thickness = Auxi_Geometry.Distance(ptM, ptN);
        				R = m_diameter / 2.0;
        				m_radiusInner = (R*R/m_sagitta + m_sagitta)/2.0;
        				ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
        				m_alphaInner = Math.Asin(R/m_radiusInner);
        			}
        			else
        			{
        				ptN = ptEnd;
        				m_thickness = Auxi_Geometry.Distance(ptM, ptN);
        				R = m_diameter / 2.0;
        				// The outer depth sagitta + thickness gives the new outer radius, and the
        				// inner surface is untouched.
        				m_radiusOuter = (R*R/(m_sagitta+m_thickness) + (m_sagitta+m_thickness))/2.0;
        				ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
        				m_alphaOuter = Math.Asin(R/m_radiusOuter);
        			}
        			// The cursor is pulled onto the projected point, so it never leaves the
        			// allowed segment.
        			AdjustCursorPosition(ptEnd);
        			bResult = true;
        		}
        		else if (Movable)
        		{
        			Move(dx, dy);
        			bResult = true;
        		}
        		else
        			AdjustCursorPosition(ptPressed);
        	}
        	else if (catcher == MouseButtons.Right)
        	{
        		if (Rotatable)
        		{
					double angle = Auxi_Geometry.Angle(ptM, ptMouse);
					// The angle is not passed through LimitedRadian here, unlike the Angle setter.
					// Every point except M is then rebuilt from it.
					m_angle = angle - compensation;
					ptN = Auxi_Geometry.PointToPoint(ptM, m_angle, m_thickness);
					PointF ptMiddle = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_sagitta);
					double R = m_diameter / 2.0;
					ptA = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+Math.PI/2, R);
					ptB = Auxi_Geometry.PointToPoint(ptMiddle, m_angle-Math.PI/2, R);
					ptC_Inner = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, m_radiusInner);
					ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
					bResult = true;
				}
				else
					AdjustCursorPosition(ptPressed);
        	}
        	return bResult;
        }
		
		public void IntoRegistry(RegistryKey regkey, string strAdd)
		{
			try {
				// The values go into one multi-string registry value of 41 entries, in the fixed
				// order FromRegistry reads: version, M, radii, diameter, angle in radians,
				// colours, pen, flags and font.
				regkey.SetValue(nameMain+strAdd, new string[] {
				                	m_version.ToString(),
				                	Convert.ToString(ptM.X), Convert.ToString(ptM.Y),
				                	Convert.ToString(m_radiusInner),
				                	Convert.ToString(m_radiusOuter),
				                	Convert.ToString(m_diameter),
				                	Convert.ToString(m_angle),
				                	Convert.ToString(Color.A),
				                	Convert.ToString(Color.R),
				                	Convert.ToString(Color.G),
				                	Convert.ToString(Color.B),
				                	bShowAxis.ToString(),
				                	Convert.ToString(m_penAxis.Color.A),
				                	Convert.ToString(m_penAxis.Color.R),
				                	Convert.ToString(m_penAxis.Color.G),
				                	Convert.ToString(m_penAxis.Color.B),
				                	Convert.ToString(m_penAxis.Width),
				                	Convert.ToString((int)m_penAxis.DashStyle),
				                	bShow_markA.ToString(),
				                	bShow_markB.ToString(),
				                	bShow_markM.ToString(),
				                	bShow_markN.ToString(),
				                	Convert.ToString(clrPointMarks.A),
				                	Convert.ToString(clrPointMarks.R),
				                	Convert.ToString(clrPointMarks.G),
				                	Convert.ToString(clrPointMarks.B),
				                	bShow_nameA.ToString(),
				                	bShow_nameB.ToString(),
				                	bShow_nameM.ToString(),
				                	bShow_nameN.ToString(),
				                	Convert.ToString(clrPointNames.A),
				                	Convert.ToString(clrPointNames.R),
				                	Convert.ToString(clrPointNames.G),
				                	Convert.ToString(clrPointNames.B),
				                	fntPointNames.Name,
				                	Convert.ToString(fntPointNames.SizeInPoints),
				                	Convert.ToString((int)fntPointNames.Style),
				                	Reconfigurable.ToString(), Rotatable.ToString(), Movable.ToString(), TransparentForMover.ToString()},
				                RegistryValueKind.MultiString);
			}
			catch {}
		}

		public static Lens_ConvexMeniscus FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
		{
			try {
				string[] sarr = (string[])regkey.GetValue(nameMain+strAdd);
				// Only data with exactly 41 entries and version 801 is accepted; anything else
				// returns null.
				if (frm != null && mvr != null && sarr != null && sarr.Length == 41 && Convert.ToInt32(sarr[0]) == 801)
				{
					// The stored angle is in radians and the constructor takes degrees, so it is
					// converted back. The constructor clamps the radii again, and sagitta and
					// thickness are derived rather than stored.
					Lens_ConvexMeniscus lens_convmeniscus = new Lens_ConvexMeniscus(frm, mvr,
						Auxi_Convert.ToPointF(sarr, 1), Convert.ToDouble(sarr[3]), Convert.ToDouble(sarr[4]),
						Convert.ToDouble(sarr[5]), Auxi_Convert.RadianToDegree(Convert.ToDouble(sarr[6])), Auxi_Convert.ToColor(sarr, 7));
					if (lens_convmeniscus != null)
					{
						lens_convmeniscus.ShowAxis = Convert.ToBoolean(sarr[11]);
						// The pen starts at index 12 and spans six entries, up to the mark flags
						// at 18.
						lens_convmeniscus.PenAxis = Auxi_Convert.ToPen(sarr, 12);
						lens_convmeniscus.ShowMark_A = Convert.ToBoolean(sarr[18]);
						lens_convmeniscus.ShowMark_B = Convert.ToBoolean(sarr[19]);
						lens_convmeniscus.ShowMark_M = Convert.ToBoolean(sarr[20]);
						lens_convmeniscus.ShowMark_N = Convert.ToBoolean(sarr[21]);
						lens_convmeniscus.Color_PointMarks = Auxi_Convert.ToColor(sarr, 22);
						lens_convmeniscus.ShowName_A = Convert.ToBoolean(sarr[26]);
						lens_convmeniscus.ShowName_B = Convert.ToBoolean(sarr[27]);
						lens_convmeniscus.ShowName_M = Convert.ToBoolean(sarr[28]);
						lens_convmeniscus.ShowName_N = Convert.ToBoolean(sarr[29]);
						lens_convmeniscus.Color_PointNames = Auxi_Convert.ToColor(sarr, 30);
						lens_convmeniscus.Font_PointNames = Auxi_Convert.ToFont(sarr, 34);
						// Setting Reconfigurable also rebuilds the cover.
						lens_convmeniscus.Reconfigurable = Convert.ToBoolean(sarr[37]);
						lens_convmeniscus.Rotatable = Convert.ToBoolean(sarr[38]);
						lens_convmeniscus.Movable = Convert.ToBoolean(sarr[39]);
						lens_convmeniscus.TransparentForMover = Convert.ToBoolean(sarr[40]);
					}
					return lens_convmeniscus;
				}
				else
					return null;
			}
			catch {
				// A missing key or an unparsable entry gives null instead of an exception.
				return null;
			}
		}
	}
}
