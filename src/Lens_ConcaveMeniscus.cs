/*
 * A diverging meniscus lens held as a midpoint M, an axis angle, an inner and an outer radius and
 * a diameter, with the two sagittas kept in step with the radii. CalcMainPoints derives every
 * drawn point from these. The constructor and property setters clamp the inputs so the inner curve
 * stays at least 3 deeper than the outer one, then recompute the points and rebuild the cover. For
 * the caught node, Press works out a segment along which the mouse may drag it, and MoveNode
 * projects the cursor onto that segment to get a new sagitta or diameter. A right-button drag
 * turns the lens about M, and the whole state is saved to and rebuilt from a 41-string registry
 * value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
	// Diverging (concave) meniscus: both curves bend to the same side, their centres behind the lens.
	// Inner curve A-B (concave, more curved), outer curve D-E (convex, flatter), flat edges A-D and B-E;
	// M is the middle of the constant thickness along the axis (m_angle points from the centres to the lens)
	public class Lens_ConcaveMeniscus : GraphicalObject
	{
		private int m_version = 801;
		private Form m_form;
		private Mover m_supervisor;
		/// <summary>
		/// m_angle points from the curve centres toward the lens; each sagitta is the depth of its
		/// arc over the chord of half-diameter R.
		/// </summary>
		private double m_radiusInner, m_radiusOuter, m_diameter, m_sagittaInner, m_sagittaOuter, m_angle;
		/// <summary>
		/// Half the angle that each arc subtends at its own centre.
		/// </summary>
		private double m_alphaInner, m_alphaOuter;
		private PointF ptA, ptB, ptD, ptE, ptM, ptK, ptN, ptC_Inner, ptC_Outer;   // K, N - vertices of inner and outer curves
		private bool bReconfigurable, bRotatable;
		private SolidBrush m_brush;
		/// <summary>
		/// Lower limits for the clamps; minThickness is the fixed gap between the two vertices on
		/// the axis.
		/// </summary>
		private static float minDiameter = 50, minSagittaInner = 6, minSagittaOuter = 3, minSagittaDifference = 3, minThickness = 6;
		private bool bShow_nameA, bShow_nameB, bShow_nameD, bShow_nameE;
		private bool bShow_markA, bShow_markB, bShow_markD, bShow_markE;
		private bool bShowAxis;
		private Pen m_penAxis;
		private Font fntPointNames;
		private Color clrPointNames, clrPointMarks;
		private PointF ptPressed;
		/// <summary>
		/// Ends of the segment, set by Press, along which MoveNode lets a corner or an edge travel.
		/// </summary>
		private PointF ptEndIn, ptEndOut;
		private double shiftLetters;
		/// <summary>
		/// Offset between the lens angle and the cursor's angle around M at a right press. It is
		/// kept during rotation so the lens does not jump.
		/// </summary>
		private double compensation;
		private const string nameMain = "Lens_ConcaveMeniscus_";
		private Form_Tuning_Lens_ConcaveMeniscus formSetParams;

		public Lens_ConcaveMeniscus(Form frm, Mover mvr, PointF ptM_init, double radInner_init, double radOuter_init,
			double diameter_init, double angleAxis_Degree, Color clr)
		{
			m_form = frm;
			m_supervisor = mvr;
			m_diameter = Math.Max(minDiameter, diameter_init);
			double R = m_diameter / 2.0;
			// The inner radius lies between R (a hemisphere) and the radius whose sagitta is 6.
			// With diameter 200, R is 100 and the range is 100 to about 836.3.
			m_radiusInner = Math.Min(Math.Max(R, radInner_init), Radius(R, Math.Max(minSagittaInner, minSagittaOuter + minSagittaDifference)));
			m_sagittaInner = Sagitta(R, m_radiusInner);
			// The outer radius lies between the radius whose sagitta is 3 less than the inner one
			// and the radius whose sagitta is 3. An inner radius of 150 with R 100 has sagitta
			// 38.2, so the outer radius lies between about 159.7 and 1668.2.
			m_radiusOuter = Math.Min(Math.Max(Radius(R, m_sagittaInner - minSagittaDifference), radOuter_init), Radius(R, minSagittaOuter));
			m_sagittaOuter = Sagitta(R, m_radiusOuter);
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
			// The label offset is 0.7 of the larger side of a measured "W".
			shiftLetters = Math.Max(sizeLetter.Height, sizeLetter.Width)*7/10;
		}

		// radius of the arc with the half chord R and the sagitta s; the sagitta of the arc with radius r
		private static double Radius(double R, double s) { return (R*R/s + s)/2.0; }
		/// <summary>
		/// Chord relations: r = (R²/s + s)/2 and s = r − √(r² − R²). R 100 with s 38.2 gives r of
		/// about 150.
		/// </summary>
		private static double Sagitta(double R, double r) { return r - Math.Sqrt((r-R)*(r+R)); }

		private void CalcMainPoints()
		{
			double R = m_diameter / 2.0;
			// The half angle comes from tan(alpha/2) = s/R. An s of 38.2 over an R of 100 gives
			// alpha of about 41.8°, whose sine 0.667 equals R/r.
			m_alphaInner = 2 * Math.Atan(m_sagittaInner/R);
			m_alphaOuter = 2 * Math.Atan(m_sagittaOuter/R);
			// K, the inner vertex, lies half the thickness behind M, and N, the outer vertex, lies
			// half ahead; each centre sits one radius behind its vertex.
			ptK = Auxi_Geometry.PointToPoint(ptM, m_angle+Math.PI, minThickness/2);
			ptN = Auxi_Geometry.PointToPoint(ptM, m_angle, minThickness/2);
			ptC_Inner = Auxi_Geometry.PointToPoint(ptK, m_angle+Math.PI, m_radiusInner);
			ptC_Outer = Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI, m_radiusOuter);
			// Corners sit at plus and minus alpha off the axis around their own centre, with A and
			// D on the plus side.
			ptA = Auxi_Geometry.PointToPoint(ptC_Inner, m_angle + m_alphaInner, m_radiusInner);
			ptB = Auxi_Geometry.PointToPoint(ptC_Inner, m_angle - m_alphaInner, m_radiusInner);
			ptD = Auxi_Geometry.PointToPoint(ptC_Outer, m_angle + m_alphaOuter, m_radiusOuter);
			ptE = Auxi_Geometry.PointToPoint(ptC_Outer, m_angle - m_alphaOuter, m_radiusOuter);
		}

		public PointF Location
		{
			get { return ptM; }
			// Offsets are truncated to whole pixels before the move, so a shift of 2.7 moves by 2.
			set { Move((int)(value.X-ptM.X), (int)(value.Y-ptM.Y)); }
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
		public PointF Point_M
		{
			get { return ptM; }
		}
		public PointF[] Corners
		{
			get { return new PointF[] { ptA, ptD, ptE, ptB }; }
		}
		public RectangleF RectAround
		{
			get
			{
				// The outer arc bulges past its corners, so its own box is joined with the
				// corners' box.
				return RectangleF.Union(Auxi_Geometry.RectangleAroundPoints(Corners),
					Auxi_Geometry.RectangleAroundArc(ptC_Outer, m_radiusOuter, m_angle + m_alphaOuter, -2*m_alphaOuter));
			}
		}

		public PointF Center_InnerCurve
		{
			get { return ptC_Inner; }
		}
		public PointF Center_OuterCurve
		{
			get { return ptC_Outer; }
		}

		// inner curve: from the hemisphere (sagitta = R) to the flattest that is still more curved than the outer one
		public double RadiusInner
		{
			get { return m_radiusInner; }
			set
			{
				double R = m_diameter / 2.0;
				// The upper bound follows the current outer sagitta. With R 100 and an outer
				// sagitta of 10, the inner sagitta cannot drop below 13.
				m_radiusInner = Math.Min(Math.Max(R, value), Radius(R, Math.Max(minSagittaInner, m_sagittaOuter + minSagittaDifference)));
				m_sagittaInner = Sagitta(R, m_radiusInner);
				CalcMainPoints();
				DefineCover();
			}
		}

		// outer curve: flatter than the inner one, but with at least the minimum sagitta
		public double RadiusOuter
		{
			get { return m_radiusOuter; }
			set
			{
				double R = m_diameter / 2.0;
				// The lower bound is the radius whose sagitta is the inner one less 3, and the
				// upper bound is the radius whose sagitta is 3.
				m_radiusOuter = Math.Min(Math.Max(Radius(R, m_sagittaInner - minSagittaDifference), value), Radius(R, minSagittaOuter));
				m_sagittaOuter = Sagitta(R, m_radiusOuter);
				CalcMainPoints();
				DefineCover();
			}
		}

		public double SagittaInner
		{
			get { return m_sagittaInner; }
		}
		public double SagittaOuter
		{
			get { return m_sagittaOuter; }
		}
		public double Thickness		// along the axis: always minimum
		{
			get { return minThickness; }
		}

		// sagittas stay; not less than the inner sagitta allows (it can't exceed the half of diameter)
		public double Diameter
		{
			get { return m_diameter; }
			set
			{
				// The diameter is kept at least 50 and at least twice the inner sagitta. With an
				// inner sagitta of 38.2, a request for 60 becomes 76.4, which makes the inner
				// curve a hemisphere.
				m_diameter = Math.Max(value, Math.Max(minDiameter, 2*m_sagittaInner));
				double R = m_diameter / 2.0;
				// Sagittas are kept, and the radii are recomputed for the new half-diameter.
				m_radiusInner = Radius(R, m_sagittaInner);
				m_radiusOuter = Radius(R, m_sagittaOuter);
				CalcMainPoints();
				DefineCover();
			}
		}

		public static float MinimumDiameter
		{
			get { return minDiameter; }
		}
		public static float MinimumSagittaInner
		{
			get { return minSagittaInner; }
		}
		public static float MinimumSagittaOuter
		{
			get { return minSagittaOuter; }
		}
		public static float MinimumSagittaDifference
		{
			get { return minSagittaDifference; }
		}

		// half angles of the arcs; each arc goes clockwise from A (D) to B (E)
		public double AlphaInner
		{
			get { return m_alphaInner; }
		}
		public double AlphaOuter
		{
			get { return m_alphaOuter; }
		}
		public double AngleInnerCenterToA
		{
			get { return Auxi_Geometry.Angle(ptC_Inner, ptA); }
		}
		public double AngleOuterCenterToD
		{
			get { return Auxi_Geometry.Angle(ptC_Outer, ptD); }
		}

		public double Angle_Degree
		{
			get { return Auxi_Convert.RadianToDegree(m_angle); }
		}

		public bool HorizontalAxis
		{
			// Exact float comparison: true only when the axis is precisely horizontal.
			get { return (ptC_Inner.Y == ptM.Y); }
			set
			{
				if (value)
				{
					// Only true is acted on. Angles from -pi/2 to pi/2 snap to 0, and all others
					// snap to pi.
					m_angle = (-Math.PI/2 <= m_angle && m_angle <= Math.PI/2) ? 0 : Math.PI;
					CalcMainPoints();
					DefineCover();
				}
			}
		}

		public bool VerticalAxis
		{
			get { return (ptC_Inner.X == ptM.X); }
			set
			{
				if (value)
				{
					// Non-negative angles snap to pi/2 and negative ones to -pi/2; setting false
					// does nothing.
					m_angle = (0 <= m_angle) ? Math.PI/2 : -Math.PI/2;
					CalcMainPoints();
					DefineCover();
				}
			}
		}

		public Color Color
		{
			get { return m_brush.Color; }
			set { m_brush.Color = value; }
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

		public bool ShowMarks_All
		{
			set
			{
				bShow_markA = value;
				bShow_markB = value;
				bShow_markD = value;
				bShow_markE = value;
			}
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

		public bool ShowNames_All
		{
			set
			{
				bShow_nameA = value;
				bShow_nameB = value;
				bShow_nameD = value;
				bShow_nameE = value;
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

		// inside the outer circle, outside the inner one, between the flat edges and on the lens side of A-B
		public bool Contains(PointF pt)
		{
			// Strict comparisons leave points lying exactly on either circle outside the lens.
			return (Auxi_Geometry.Distance(ptC_Outer, pt) < m_radiusOuter) &&
				   (Auxi_Geometry.Distance(ptC_Inner, pt) > m_radiusInner) &&
				   Auxi_Geometry.SameSideOfLine(ptA, ptB, pt, ptM) &&
				   Auxi_Geometry.SameSideOfLine(ptA, ptD, pt, ptM) &&
				   Auxi_Geometry.SameSideOfLine(ptB, ptE, pt, ptM);
		}

		public bool Reconfigurable
		{
			get { return bReconfigurable; }
			set
			{
				bReconfigurable = value;
				DefineCover();
			}
		}
		public bool Rotatable
		{
			get { return bRotatable; }
			set { bRotatable = value; }
		}

		public void ParametersDialog(Form formOwner, EventHandler onChanged, Point ptScreen)
		{
			// Only one tuning form at a time: a new one opens only while TuningForm is null.
			if (TuningForm == null)
			{
				Form_Tuning_Lens_ConcaveMeniscus form = new Form_Tuning_Lens_ConcaveMeniscus(ptScreen);
				form.Owner = formOwner;
				form.InitParams(this);
				if (onChanged != null)
					form.Changed += new EventHandler(onChanged);
				form.Show();
			}
		}

		public Form_Tuning_Lens_ConcaveMeniscus TuningForm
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
			// GDI+ takes arc angles in degrees, clockwise on screen, hence the negated start
			// angles. The outer arc sweeps from D to E and the inner arc sweeps back from B to A.
			// GDI+ joins E to B with a line, and CloseFigure joins A to D.
			GraphicsPath graphicspath = new GraphicsPath();
			graphicspath.AddArc(rectOuter,											// D -> E
				-Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle+m_alphaOuter)),
				 Convert.ToSingle(Auxi_Convert.RadianToDegree(2*m_alphaOuter)));
			graphicspath.AddArc(rectInner,											// B -> A
				-Convert.ToSingle(Auxi_Convert.RadianToDegree(m_angle-m_alphaInner)),
				-Convert.ToSingle(Auxi_Convert.RadianToDegree(2*m_alphaInner)));
			graphicspath.CloseFigure();
			grfx.FillPath(m_brush, graphicspath);
			graphicspath.Dispose();

			if (bShowAxis)
				grfx.DrawLine(m_penAxis, m_radiusInner + minThickness > m_radiusOuter ? ptC_Inner : ptC_Outer, ptN);
			if (bShow_markA)
				Auxi_Drawing.FillCircle(grfx, ptA, 2.0f, clrPointMarks);
			if (bShow_markB)
				Auxi_Drawing.FillCircle(grfx, ptB, 2.0f, clrPointMarks);
			if (bShow_markD)
				Auxi_Drawing.FillCircle(grfx, ptD, 2.0f, clrPointMarks);
			if (bShow_markE)
				Auxi_Drawing.FillCircle(grfx, ptE, 2.0f, clrPointMarks);

			// Names sit shiftLetters away, diagonally outward: A and B toward the back corners, D
			// and E toward the front ones.
			if (bShow_nameA)
				Auxi_Drawing.Text(grfx, "A", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptA, m_angle+3*Math.PI/4, shiftLetters), TextBasis.M);
			if (bShow_nameB)
				Auxi_Drawing.Text(grfx, "B", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptB, m_angle-3*Math.PI/4, shiftLetters), TextBasis.M);
			if (bShow_nameD)
				Auxi_Drawing.Text(grfx, "D", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptD, m_angle+Math.PI/4, shiftLetters), TextBasis.M);
			if (bShow_nameE)
				Auxi_Drawing.Text(grfx, "E", fntPointNames, 0, clrPointNames,
					Auxi_Geometry.PointToPoint(ptE, m_angle-Math.PI/4, shiftLetters), TextBasis.M);
		}

		private void AdjustCursorPosition(PointF pt)
		{
			// Tracing is switched off around the cursor jump, so the mover is not driven by the
			// jump itself.
			m_supervisor.MouseTraced = false;
			Cursor.Position = m_form.PointToScreen(Point.Round(pt));
			m_supervisor.MouseTraced = true;
		}

		// 0-3 corners A, B (inner curve), D, E (outer curve); 4, 5 flat edges A-D, B-E (diameter);
		// 6 inside of the inner circle is not the lens; 7 the body: A, the outer arc from D to E, B
		public override void DefineCover()
		{
			// Corner and edge nodes shrink to zero when the lens is not reconfigurable, which
			// leaves only the body to catch.
			float sizeCorner = bReconfigurable ? 4 : 0;
			float sizeEdge = bReconfigurable ? 3 : 0;
			int nArc = 16;
			// A polygon of 19 points: A, then 17 points along the outer arc from D (i = 0, angle
			// plus alpha) to E (i = 16, angle minus alpha), then B. Its closing side is the
			// straight chord B-A.
			PointF[] ptsBody = new PointF[nArc + 3];
			ptsBody[0] = ptA;
			for (int i = 0; i <= nArc; i++)
				ptsBody[i+1] = Auxi_Geometry.PointToPoint(ptC_Outer, m_angle + m_alphaOuter*(1 - 2.0*i/nArc), m_radiusOuter);
			ptsBody[nArc + 2] = ptB;
			// The chord A-B also encloses the hollow under the inner arc. The transparent
			// inner-circle node, listed before the body, lets presses there pass through.
			CoverNode[] nds = {new CoverNode(0, ptA, sizeCorner),
							new CoverNode(1, ptB, sizeCorner),
							new CoverNode(2, ptD, sizeCorner),
							new CoverNode(3, ptE, sizeCorner),
							new CoverNode(4, ptA, ptD, sizeEdge),
							new CoverNode(5, ptB, ptE, sizeEdge),
							new CoverNode(6, ptC_Inner, m_radiusInner, Behaviour.Transparent),
							new CoverNode(7, ptsBody, Cursors.SizeAll)};
			// A fixed lens keeps its body node but shows a no-move cursor.
			if (!Movable)
				nds[7].Cursor = Cursors.NoMove2D;
			cover = new Cover(nds);

			// With an exactly horizontal axis, the circle nodes, which slide along the axis, get a
			// horizontal resize cursor, and the strips, which slide across it, get a vertical one.
			// A vertical axis swaps these, and any other angle keeps the defaults.
			if (ptC_Inner.Y == ptM.Y)
			{
				cover.SetCursor(NodeShape.Circle, Cursors.SizeWE);
				cover.SetCursor(NodeShape.Strip, Cursors.SizeNS);
			}
			else if (ptC_Inner.X == ptM.X)
			{
				cover.SetCursor(NodeShape.Circle, Cursors.SizeNS);
				cover.SetCursor(NodeShape.Strip, Cursors.SizeWE);
			}
			if (TransparentForMover)
				cover.SetBehaviour(Behaviour.Transparent);
		}

		// Corners move along the edges: A, B between the flattest inner curve allowed and the hemisphere,
		// D, E between the minimum outer sagitta and the inner sagitta less the minimum difference;
		// edges move across the axis, the half of diameter not less than the inner sagitta
		public void Press(Point ptMouse, MouseButtons catcher, int iNode)
		{
			// For other buttons and the body, this is the raw press point, which MoveNode uses to
			// send the cursor back.
			ptPressed = ptMouse;
			if (catcher == MouseButtons.Left)
			{
				double R = m_diameter / 2.0;
				if (iNode < 2)
				{
					double side = (iNode == 0) ? Math.PI/2 : -Math.PI/2;
					// ptEdge is where the corner would be with zero sagitta: R sideways from the
					// vertex K. The track runs back from it between the smallest allowed sagitta
					// and R. With R 100 and an outer sagitta of 10, that is from 13 to 100 behind
					// ptEdge.
					PointF ptEdge = Auxi_Geometry.PointToPoint(ptK, m_angle+side, R);
					ptPressed = (iNode == 0) ? ptA : ptB;
					ptEndIn = Auxi_Geometry.PointToPoint(ptEdge, m_angle+Math.PI, Math.Max(minSagittaInner, m_sagittaOuter + minSagittaDifference));
					ptEndOut = Auxi_Geometry.PointToPoint(ptEdge, m_angle+Math.PI, R);
				}
				else if (iNode < 4)
				{
					double side = (iNode == 2) ? Math.PI/2 : -Math.PI/2;
					PointF ptEdge = Auxi_Geometry.PointToPoint(ptN, m_angle+side, R);
					ptPressed = (iNode == 2) ? ptD : ptE;
					// Outer corners run from sagitta 3 to the inner sagitta less 3.
					ptEndIn = Auxi_Geometry.PointToPoint(ptEdge, m_angle+Math.PI, minSagittaOuter);
					ptEndOut = Auxi_Geometry.PointToPoint(ptEdge, m_angle+Math.PI, m_sagittaInner - minSagittaDifference);
				}
				else if (iNode < 6)
				{
					double side = (iNode == 4) ? Math.PI/2 : -Math.PI/2;
					ptPressed = (iNode == 4) ? Auxi_Geometry.NearestPointOnSegment(ptMouse, ptA, ptD)
											 : Auxi_Geometry.NearestPointOnSegment(ptMouse, ptB, ptE);
					// ptMiddle is the point on the axis opposite the pressed edge point. The edge
					// may move out from max(25, inner sagitta) to 4000 from the axis.
					PointF ptMiddle = Auxi_Geometry.PointToPoint(ptPressed, m_angle-side, R);
					ptEndIn = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+side, Math.Max(minDiameter/2, m_sagittaInner));
					ptEndOut = Auxi_Geometry.PointToPoint(ptMiddle, m_angle+side, 4000);
				}
				if (iNode < 6)
					AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right && bRotatable)
			{
				double angle = Auxi_Geometry.Angle(ptM, ptMouse);
				// For example, a press at 1.0 rad around M on a lens at 0.3 stores 0.7, so the
				// cursor at 1.2 later gives an angle of 0.5.
				compensation = Auxi_Common.LimitedRadian(angle - m_angle);
			}
		}

		public override void Move(int dx, int dy)
		{
			// Every derived point shifts by the same whole-pixel offset, so CalcMainPoints is not
			// needed; the cover is not rebuilt here.
			Size sz = new Size(dx, dy);
			ptA += sz;
			ptB += sz;
			ptD += sz;
			ptE += sz;
			ptM += sz;
			ptK += sz;
			ptN += sz;
			ptC_Inner += sz;
			ptC_Outer += sz;
		}

		public override bool MoveNode(int i, int dx, int dy, Point ptMouse, MouseButtons catcher)
		{
			bool bResult = false;
			if (catcher == MouseButtons.Left)
			{
				if (i < 6)
				{
					// The cursor is projected onto the track set by Press, which keeps the new
					// value inside its limits.
					PointF ptEnd = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
					double R = m_diameter / 2.0;
					if (i < 2)
					{
						// The inner sagitta is the distance from the projected point to the line
						// through K across the axis.
						m_sagittaInner = Auxi_Geometry.Distance_PointLine(ptEnd, ptK, Auxi_Geometry.PointToPoint(ptK, m_angle+Math.PI/2, R));
						m_radiusInner = Radius(R, m_sagittaInner);
					}
					else if (i < 4)
					{
						m_sagittaOuter = Auxi_Geometry.Distance_PointLine(ptEnd, ptN, Auxi_Geometry.PointToPoint(ptN, m_angle+Math.PI/2, R));
						m_radiusOuter = Radius(R, m_sagittaOuter);
					}
					else
					{
						// The diameter is twice the projected point's distance from the axis line
						// through the inner centre and M. The sagittas stay, and the radii follow
						// them.
						m_diameter = 2 * Auxi_Geometry.Distance_PointLine(ptEnd, ptC_Inner, ptM);
						R = m_diameter / 2.0;
						m_radiusInner = Radius(R, m_sagittaInner);
						m_radiusOuter = Radius(R, m_sagittaOuter);
					}
					CalcMainPoints();
					// The cursor is held on the track.
					AdjustCursorPosition(ptEnd);
					bResult = true;
				}
				else if (Movable)
				{
					// A body drag moves the whole lens; when the lens is not Movable, the cursor
					// returns to the press point instead.
					Move(dx, dy);
					bResult = true;
				}
				else
					AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right)
			{
				if (bRotatable)
				{
					// The new angle keeps the offset stored at the press.
					m_angle = Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptM, ptMouse) - compensation);
					CalcMainPoints();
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
				// 41 strings: version at 0, M at 1-2, radii at 3-4, diameter at 5, angle in
				// radians at 6, lens ARGB at 7-10, axis flag at 11, axis pen at 12-17, mark flags
				// at 18-21 and their colour at 22-25, name flags at 26-29 and their colour at
				// 30-33, font at 34-36, then reconfigurable, rotatable, movable and transparent at
				// 37-40.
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
								bShow_markD.ToString(),
								bShow_markE.ToString(),
								Convert.ToString(clrPointMarks.A),
								Convert.ToString(clrPointMarks.R),
								Convert.ToString(clrPointMarks.G),
								Convert.ToString(clrPointMarks.B),
								bShow_nameA.ToString(),
								bShow_nameB.ToString(),
								bShow_nameD.ToString(),
								bShow_nameE.ToString(),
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

		public static Lens_ConcaveMeniscus FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
		{
			try {
				string[] sarr = (string[])regkey.GetValue(nameMain+strAdd);
				// Exactly 41 strings and version 801 are required. The stored radians are turned
				// back into degrees for the constructor, which clamps the radii and diameter
				// again.
				if (frm != null && mvr != null && sarr != null && sarr.Length == 41 && Convert.ToInt32(sarr[0]) == 801)
				{
					Lens_ConcaveMeniscus lens = new Lens_ConcaveMeniscus(frm, mvr,
						Auxi_Convert.ToPointF(sarr, 1), Convert.ToDouble(sarr[3]), Convert.ToDouble(sarr[4]),
						Convert.ToDouble(sarr[5]), Auxi_Convert.RadianToDegree(Convert.ToDouble(sarr[6])), Auxi_Convert.ToColor(sarr, 7));
					lens.ShowAxis = Convert.ToBoolean(sarr[11]);
					// The pen is assigned to the field directly.
					lens.m_penAxis = Auxi_Convert.ToPen(sarr, 12);
					lens.ShowMark_A = Convert.ToBoolean(sarr[18]);
					lens.ShowMark_B = Convert.ToBoolean(sarr[19]);
					lens.ShowMark_D = Convert.ToBoolean(sarr[20]);
					lens.ShowMark_E = Convert.ToBoolean(sarr[21]);
					lens.Color_PointMarks = Auxi_Convert.ToColor(sarr, 22);
					lens.ShowName_A = Convert.ToBoolean(sarr[26]);
					lens.ShowName_B = Convert.ToBoolean(sarr[27]);
					lens.ShowName_D = Convert.ToBoolean(sarr[28]);
					lens.ShowName_E = Convert.ToBoolean(sarr[29]);
					lens.Color_PointNames = Auxi_Convert.ToColor(sarr, 30);
					// Set through the property, so the label offset is remeasured.
					lens.Font_PointNames = Auxi_Convert.ToFont(sarr, 34);
					// The Reconfigurable setter rebuilds the cover.
					lens.Reconfigurable = Convert.ToBoolean(sarr[37]);
					lens.Rotatable = Convert.ToBoolean(sarr[38]);
					lens.Movable = Convert.ToBoolean(sarr[39]);
					lens.TransparentForMover = Convert.ToBoolean(sarr[40]);
					return lens;
				}
				else
					return null;
			}
			catch {
				// Any conversion failure yields null.
				return null;
			}
		}
	}
}
