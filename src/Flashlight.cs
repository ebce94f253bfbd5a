using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
	/// <summary>
	/// The flashlight which emmits a ray in a specified direction.
	/// In order to turn on/off the flashlight, you must hide/show the object.
	/// nose part: isosceles triangle of which the length of shortest side is 2/3 of length of longest side
	/// nose part - slope: slanted quadrilateral of which 
	///			1. the width of shorter side is 1/2 of that of longer side
	///			2. the height is 1/3 of the distance between horizontal parallel sides
	/// nose part - handle: rectangle of which 
	///			1. the width is 2/3 of the height
	///			2. the height is 1/6 of the distance between horizontal parallel sides
	/// </summary>
	public class Flashlight : GraphicalObject
	{
		/// <summary>
		/// Prefix of the registry value name; the caller's suffix tells instances apart.
		/// </summary>
		const string nameMain = "Flashlight_";
		/// <summary>
		/// In FromRegistry, saved values below this version get their source shifted, and values
		/// below 708 are rejected.
		/// </summary>
		const int m_version = 802;

		/// <summary>
		/// The form to which belongs (not the main form but the form having a tab page)
		/// </summary>
		protected System.Windows.Forms.Form m_form;
		/// <summary>
		/// The tab page to which belongs
		/// </summary>
		protected System.Windows.Forms.TabPage m_tabpage;
		/// <summary>
		/// Mover which supervise dragging
		/// </summary>
		protected MoveGraphLibrary.Mover m_supervisor;
		/// <summary>
		/// the array of points of 8 vertices of flashlight
		/// </summary>
		protected System.Drawing.PointF[] m_points = new PointF[8];
		/// <summary>
		/// The source from which the ray comes out
		/// </summary>
		protected System.Drawing.PointF ptSource;
		/// <summary>
		/// The point by which this object is pressed
		/// </summary>
		protected System.Drawing.PointF ptPressed;
		/// <summary>
		/// The angle of flashlight (radian)
		///		When m_angle == 0, the direction of ray from the source point is East
		/// </summary>
		protected double m_angle;
		/// <summary>
		/// The length of handle
		/// </summary>
		protected static float lenHandle;
		/// <summary>
		/// The length of slope
		/// </summary>
		protected static float lenSlope;
		/// <summary>
		/// The length of nose
		/// </summary>
		protected static float lenNose;
		/// <summary>
		/// The width of handle
		/// </summary>
		protected static float dHandle;
		/// <summary>
		/// The width of slope's short boundary
		/// </summary>
		protected static float dNose;
		/// <summary>
		/// Whether this flashlight is rotatable
		/// </summary>
		protected bool bRotatable;
		/// <summary>
		/// The angle between the moused-clicked point from center of the source and the direction of the flashlight
		/// </summary>
		protected double compensation;
		/// <summary>
		/// The border of flashlight
		/// </summary>
		protected System.Drawing.Pen m_pen;
		/// <summary>
		/// The saved source
		/// </summary>
		protected PointF ptSource_saved;
		/// <summary>
		/// The saved angle
		/// </summary>
		protected double angle_saved;

		/// <summary>
		/// Constructor, point and angle are specified.
		/// </summary>
		/// <param name="frm">The form</param>
		/// <param name="mvr">The mover which mover the mouse</param>
		/// <param name="ptS">The source</param>
		/// <param name="angleRay_Degree">The direction of the ray</param>
		public Flashlight(Form frm, MoveGraphLibrary.Mover mvr, PointF ptS, double angleRay_Degree)
		{
			m_form = frm;
			m_supervisor = mvr;

			// The sizes are static and are set on every construction, so they read as zero until
			// the first instance exists. Handle 56 long and about 9.33 wide; slope about 18.67
			// long; nose about 9.33 long and 18.67 wide; total length 84.
			lenHandle = 56;
			lenSlope = lenHandle / 3;
			lenNose = lenSlope / 2;
			dHandle = lenHandle / 6;
			dNose = dHandle * 2;
			// the source point
			ptSource = ptS;
			// collimated (angle)
			m_angle = Auxi_Convert.DegreeToRadian(angleRay_Degree);
			// points
			CalcMainPoints();
			// pen to draw the border line
			m_pen = new Pen(Color.Black, 2);
			// rotatable
            bRotatable = true;
		}
        public System.Windows.Forms.TabPage TabPage
        {
            get { return m_tabpage; }
            set { m_tabpage = value; }
        }

		/// <summary>
		/// Calculate the main 8 points of the flashlight
		/// </summary>
		private void CalcMainPoints()
		{
			// start at bottom left point of the handle and go around clockwise!
			PointF[] pts = {
							   Auxi_Geometry.PointToPoint(ptSource, m_angle + Math.PI, lenNose+lenSlope+lenHandle),
							   Auxi_Geometry.PointToPoint(ptSource, m_angle + Math.PI, lenNose+lenSlope),
							   Auxi_Geometry.PointToPoint(ptSource, m_angle + Math.PI, lenNose),
							   ptSource 
						   };
			// eight points
			m_points[0] = Auxi_Geometry.PointToPoint(pts[0], m_angle + Math.PI / 2, dHandle / 2.0);
			// The axis points lie behind the source (angle + π) at 84, 28 and about 9.33 pixels.
			// Each is offset sideways by half the local width: one side for points 0–3, the other
			// for 4–7. Points 2–5 share the nose width, so the nose is a rectangle and the slope
			// is the trapezoid 1-2-5-6.
			m_points[1] = Auxi_Geometry.PointToPoint(pts[1], m_angle + Math.PI / 2, dHandle / 2.0);
			m_points[2] = Auxi_Geometry.PointToPoint(pts[2], m_angle + Math.PI / 2, dNose / 2.0);
			m_points[3] = Auxi_Geometry.PointToPoint(pts[3], m_angle + Math.PI / 2, dNose / 2.0);
			m_points[4] = Auxi_Geometry.PointToPoint(pts[3], m_angle - Math.PI / 2, dNose / 2.0);
			m_points[5] = Auxi_Geometry.PointToPoint(pts[2], m_angle - Math.PI / 2, dNose / 2.0);
			m_points[6] = Auxi_Geometry.PointToPoint(pts[1], m_angle - Math.PI / 2, dHandle / 2.0);
			m_points[7] = Auxi_Geometry.PointToPoint(pts[0], m_angle - Math.PI / 2, dHandle / 2.0);
		}

		/// <summary>
		/// The flashlight rotatable?
		/// </summary>
		public bool Rotatable
		{
			get { return bRotatable;}
			set { bRotatable = value;}
		}

		/// <summary>
		/// Set/Get the ray source point
		/// </summary>
		public System.Drawing.PointF RaySource
		{
			set
			{
				// The shift is rounded to whole pixels, so the source lands within half a pixel of
				// the value on each axis. Move does not redefine the cover.
				Move(Convert.ToInt32(value.X - ptSource.X), Convert.ToInt32(value.Y - ptSource.Y));
			}
			get
			{
				return ptSource;
			}
		}

		/// <summary>
		/// The length of handle
		/// </summary>
		public static float Length_Handle
		{
			get { return lenHandle; }
		}

		/// <summary>
		/// The length of slope
		/// </summary>
		public static float Length_Slope
		{
			get { return lenSlope; }
		}

		/// <summary>
		/// The length of nose
		/// </summary>
		public static float Length_Nose
		{
			get { return lenNose; }
		}

		/// <summary>
		/// The rectangle surrounding this flashlight
		/// </summary>
		public RectangleF RectAround
		{
			get
			{
				return Auxi_Geometry.RectangleAroundPoints(m_points);
			}
		}


		/// <summary>
		/// Save position
		/// </summary>
		public void SavePosition()
		{
			ptSource_saved = this.ptSource;
			angle_saved = m_angle;
		}

		/// <summary>
		/// Move to saved position
		/// </summary>
		public void MoveToSavedPosition()
		{
			// The source is restored before the angle. The Angle setter then rebuilds the points
			// around the restored source and redefines the cover last.
			RaySource = ptSource_saved;
			Angle = angle_saved;
		}

		/// <summary>
		/// Set/Get the point at the center of the source
		/// </summary>
		public System.Drawing.PointF Location
		{
			set {RaySource = value;}
			get { return ptSource;}
		}

		/// <summary>
		/// 1 closed curve for the border of flashlight (i.e. [8] == [0]; 0 1 2 3 4 5 6 7 0)
		/// </summary>
		public PointF[] BorderLoop
		{
			get
			{
				// Nine points, the last repeating the first. The form's crossing code counts on
				// eight sides.
				PointF[] pts = new PointF[m_points.Length + 1];
				// 8 points
				for(int i = 0; i < m_points.Length; i++) pts[i] = m_points[i];
				// and the same start point
				pts[pts.Length - 1] = pts[0];
				return pts;
			}
		}

		/// <summary>
		/// The border of handle consists of 4 points
		/// </summary>
		private PointF[] Border_Handle
		{
			get
			{
				// A convex rectangle; Contains and the cover use convex pieces.
				PointF[] pts = {m_points[0], m_points[1], m_points[6], m_points[7]};
				return pts;
			}
		}

		/// <summary>
		/// The border of the part of nose consists of 6 points
		/// </summary>
		private PointF[] Border_WidePart
		{
			get
			{
				// Slope and nose together form a convex hexagon, because the width only grows
				// toward the source.
				PointF[] pts = {
								   // long base
								   m_points[1], m_points[2], m_points[3],
								   m_points[4], m_points[5], m_points[6]
							   };
				return pts;
			}
		}

		/// <summary>
		/// The polygon around the flashlight
		/// </summary>
		public PointF[] PolygonAround
		{
			get
			{
				// Skips points 1 and 6, the inner corners where the handle meets the slope.
				PointF[] pts = { m_points[0], m_points[2], m_points[3], m_points[4], m_points[5], m_points[7] };
				return pts;
			}
		}

		/// <summary>
		/// Check whether the point is inside the flashlight
		/// </summary>
		public bool Contains(PointF pt)
		{
			bool bContained = false;
			if(Auxi_Geometry.PointInsideConvexPolygon(pt, Border_Handle) ||
				Auxi_Geometry.PointInsideConvexPolygon(pt, Border_WidePart))
			{
				bContained = true;
			}
			return bContained;
		}
		
		/// <summary>
		/// Get/Set the direction of optical axis (radian)
		/// </summary>
		public double Angle
		{
			get { return m_angle;}
			set
			{
				// The angle is normalized before the points are rebuilt, so the getter returns the
				// normalized value.
				m_angle = Auxi_Common.LimitedRadian(value);
				CalcMainPoints();
				DefineCover();
			}
		}

		/// <summary>
		/// Get/Set the direction of optical axis (degree)
		/// </summary>
		public double Angle_Degree
		{
			get { return Auxi_Convert.RadianToDegree(Angle);}
			set { Angle = Auxi_Convert.DegreeToRadian(Auxi_Common.LimitedDegree(value));}
		}

		/// <summary>
		/// Make its direction horizontal (left & right)
		/// </summary>
		public bool Horizontal
		{
			// Points 0 and 1 lie on one side line of the handle, so equal Y means the axis is
			// horizontal. The float comparison is exact.
			get { return(m_points[0].Y == m_points[1].Y);}
			set
			{
				// Setting false does nothing. Angles within [-π/2, π/2] become 0, the rest π, so
				// exactly ±π/2 ends at 0.
				if(value == true)
				{
					m_angle = Auxi_Common.LimitedRadian(m_angle);
					if(-Math.PI/2 <= m_angle && m_angle <= Math.PI/2)
					{
						Angle = 0;
					}
					else Angle = Math.PI;
				}
			}
		}

		/// <summary>
		/// Make its direction vertical (up & down)
		/// </summary>
		public bool Vertical
		{
			// Points 3 and 4 form the front edge, square to the axis, so equal Y means the axis is
			// vertical.
			get { return(m_points[3].Y == m_points[4].Y);}
			set
			{
				// Setting false does nothing. Non-negative angles become π/2, negative ones -π/2.
				if(value == true)
				{
					m_angle = Auxi_Common.LimitedRadian(m_angle);
					if(0 <= m_angle) Angle = Math.PI/2;
					else Angle = -Math.PI/2;
				}
			}
		}

		/// <summary>
		/// Draw the flashlight
		/// </summary>
		public void Draw(Graphics grfx)
		{
			// handle
			grfx.FillPolygon(Brushes.DarkGray,
				new PointF[] {m_points[0], m_points[1], m_points[6], m_points[7]});
			// right part of slant
			grfx.FillPolygon(Brushes.LightGray,
				new PointF[] {m_points[1], m_points[2], m_points[5], m_points[6]});
			// left part of slant
			grfx.FillPolygon(Brushes.DarkGray,
				new PointF[] {m_points[2], m_points[3], m_points[4], m_points[5]});
			// now draw its borderline
			// handle
			grfx.DrawPolygon(m_pen,
				new PointF[] {m_points[0], m_points[1], m_points[6], m_points[7]});
			// part of right slant
			grfx.DrawPolygon(m_pen,
				new PointF[] {m_points[1], m_points[2], m_points[5], m_points[6]});
			// part of left slant
			grfx.DrawPolygon(m_pen,
				new PointF[] {m_points[2], m_points[3], m_points[4], m_points[5]});
		}

		/// <summary>
		/// Move the cursor to a certain position
		/// </summary>
		/// <param name="pt">The point to which is moved</param>
		private void AdjustCursorPosition(PointF pt)
		{
			// Mover tracing is off only while the cursor is placed, in tab page coordinates when
			// one is set, otherwise form coordinates.
			m_supervisor.MouseTraced = false;
            if (m_tabpage != null) System.Windows.Forms.Cursor.Position = m_tabpage.PointToScreen(System.Drawing.Point.Round(pt));
			else System.Windows.Forms.Cursor.Position = m_form.PointToScreen(System.Drawing.Point.Round(pt));
			m_supervisor.MouseTraced = true;
		}

		public override void DefineCover()
		{
			cover = new Cover(new CoverNode[] {
				new CoverNode(0, Border_Handle),
				new CoverNode(1, Border_WidePart)});

			// A fixed flashlight keeps its cover but shows the no-move cursor.
			if (!this.Movable) cover.SetCursor(System.Windows.Forms.Cursors.NoMove2D);
			if (this.TransparentForMover) cover.SetBehaviour(Behaviour.Transparent);
		}
        
        /// <summary>
		/// Press down at the point (i.e. the source is pressed)
		/// </summary>
		public void Press(Point ptMouse, MouseButtons catcher, int iNode)
		{
			// save the previous position
			SavePosition();
			// location
			ptPressed = ptMouse;

			// The position is saved for every button, so any drag or rotation can be undone. With
			// the left button the cursor snaps to the pressed point. Compensation is updated only
			// when rotation is allowed.
			if (catcher == MouseButtons.Left)
			{
				AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right)
			{
				// rotatable?
				if (bRotatable)
				{
					// center---clicked point
					double angle_sc = Auxi_Geometry.Angle(ptSource, ptMouse);
					// center---clicked point and center---direction of optical axis
					compensation = Auxi_Common.LimitedRadian(angle_sc - Angle);
				}
			}
		}

		/// <summary>
		/// Move its location
		/// </summary>
		/// <param name="dx">The amount of horizontal displacement</param>
		/// <param name="dy">The amount of vertical displacement</param>
		public override void Move(int dx, int dy)
		{
			// Integer shift of the source and all eight points; the cover is not redefined here.
			Size size = new Size(dx, dy);
			ptSource += size;
			for(int i = 0; i < m_points.Length; i++) m_points[i] += size;
		}

		/// <summary>
		/// Rotate this flashlight
		/// </summary>
		/// <param name="iNode">series number indicating which node</param>
		/// <param name="dx">The amount of horizontal displacement</param>
		/// <param name="dy">The amount of vertical displacement</param>
		/// <param name="ptMouse">The current position of mouse</param>
		/// <param name="catcher">The button having been just pressed</param>
		public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
		{
			bool bMoved = false;

			if (catcher == MouseButtons.Left)
			{
				if (Movable)
				{
					// A left drag moves the whole body. A fixed flashlight pulls the cursor back
					// to the pressed point and reports no move.
					Move(dx, dy);
					bMoved = true;
				}
				else AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right)
			{
				// The compensation from Press keeps the grabbed point at the same angle from the
				// axis. Example: axis at 30° and press at 50° from the source give 20°; with the
				// mouse at 80°, the axis becomes 60°.
				if (Rotatable)
				{
					// center---clicked point
					double angle_sc = Auxi_Geometry.Angle(ptSource, ptMouse);
					// (current angle) = (center---clicked point) - (center---clicked point and center---direction of optical axis)
					Angle = angle_sc - compensation;
					bMoved = true;
				}
				else AdjustCursorPosition(ptPressed);
			}

			return bMoved;
		}

		/// <summary>
		/// Record critical data in RegistryKey
		/// </summary>
		/// <param name="regkey">The RegistryKey</param>
		/// <param name="strAdd">The string following main string</param>
		public void IntoRegistry(Microsoft.Win32.RegistryKey regkey, String strAdd)
		{
			try
			{
				// Seven strings in this order, angle in radians; FromRegistry checks the count and
				// reads them by index. Write failures are swallowed.
				regkey.SetValue(nameMain + strAdd,
					new string[] {m_version.ToString(), 
									 ptSource.X.ToString(),
									 ptSource.Y.ToString(),
									 Angle.ToString(),
									 Rotatable.ToString(),
									 Movable.ToString(),
									 TransparentForMover.ToString()},
					RegistryValueKind.MultiString);
			}
			catch {}
		}

		/// <summary>
		/// Create an object of flashlight from RegistryKey
		/// </summary>
		/// <param name="regkey">The RegistryKey</param>
		/// <param name="strAdd">The string following main string</param>
		/// <returns></returns>
		static public Flashlight FromRegistry(Form frm, Mover mvr, Microsoft.Win32.RegistryKey regkey, String strAdd)
		{
			try
			{
				string[] strs = (string[])regkey.GetValue(nameMain + strAdd);
				// Needs exactly seven entries and a version of at least 708; any parse failure
				// returns null.
				if(frm != null && mvr != null && strs != null && strs.Length == 7 && Convert.ToInt32(strs[0]) >= 708)
				{
					int iVersion = Convert.ToInt32(strs[0]);
					PointF ptPos = Auxi_Convert.ToPointF(strs,1);
					Double dAngle = Convert.ToDouble(strs[3]);
					if(iVersion < 802)
					{
						// For versions below 802, the stored point is moved forward along the ray
						// by lenSlope+lenNose (28 pixels with the constructor's sizes) before use.
						ptPos = Auxi_Geometry.PointToPoint(ptPos, dAngle, lenSlope+lenNose);
					}
					// The constructor takes degrees, while the stored angle is in radians.
					Flashlight l = new Flashlight(frm, mvr, ptPos, Auxi_Convert.RadianToDegree(dAngle));
					if(l != null)
					{
						l.Rotatable = Convert.ToBoolean(strs[4]);
						l.Movable = Convert.ToBoolean(strs[5]);
						l.TransparentForMover = Convert.ToBoolean(strs[6]);
					}
					return l;
				}
				else return null;
			}
			catch {return null;}
		}
	}
}
