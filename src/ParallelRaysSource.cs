using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
	/// <summary>
	/// The source of parallel rays: a base segment from end1 (top) to end2 emitting evenly spaced rays,
	/// the first from end1, the last from end2, all perpendicular to the base (to the right of end1->end2).
	/// The ends are moved along the base line, but the base can't be shorter than its rays need;
	/// the base itself moves the whole source; the right button rotates it about the base middle.
	/// </summary>
	public class ParallelRaysSource : GraphicalObject
	{
		const string nameMain = "ParallelRaysSource_";
		const int m_version = 801;

		/// <summary>
		/// The least and the greatest number of rays; the least distance between neighbouring rays
		/// </summary>
		static int minRays = 2, maxRays = 8;
		/// <summary>
		/// The base must be at least (rays-1)*20 long; for example, 8 rays need 140.
		/// </summary>
		static float minDistance = 20;

		/// <summary>
		/// The form to which belongs
		/// </summary>
		protected System.Windows.Forms.Form m_form;
		/// <summary>
		/// Mover which supervise dragging
		/// </summary>
		protected MoveGraphLibrary.Mover m_supervisor;
		/// <summary>
		/// Ends of the base: ptEnd1 (top) and ptEnd2
		/// </summary>
		protected PointF ptEnd1, ptEnd2;
		/// <summary>
		/// The number of rays
		/// </summary>
		protected int nRays;
		/// <summary>
		/// Whether this source is rotatable
		/// </summary>
		protected bool bRotatable;
		/// <summary>
		/// The angle between the direction to the clicked point and the direction to end1 (both from the base middle)
		/// </summary>
		protected double compensation;
		/// <summary>
		/// The point by which this object is pressed; a pressed end can move between ptEndIn and ptEndOut
		/// </summary>
		protected PointF ptPressed, ptEndIn, ptEndOut;
		/// <summary>
		/// The saved ends
		/// </summary>
		protected PointF ptEnd1_saved, ptEnd2_saved;
		/// <summary>
		/// Half width of the base strip, radius of the end nodes
		/// </summary>
		protected float halfWidth = 4, radiusEnd = 6;
		/// <summary>
		/// The border of the base
		/// </summary>
		protected System.Drawing.Pen m_pen;

		/// <summary>
		/// Constructor, the ends of the base and the number of rays are specified.
		/// </summary>
		public ParallelRaysSource(Form frm, MoveGraphLibrary.Mover mvr, PointF end1, PointF end2, int nRaysNumber)
		{
			m_form = frm;
			m_supervisor = mvr;
			ptEnd1 = end1;
			ptEnd2 = end2;
			// Going through the property clamps the count to 2..8 and lengthens the base if
			// needed. The ends must be set first because the setter reads BaseLength.
			RaysNumber = nRaysNumber;
			m_pen = new Pen(Color.Black, 1);
			bRotatable = true;
		}

		/// <summary>
		/// The least number of rays
		/// </summary>
		public static int MinimumRays
		{
			get { return minRays; }
		}

		/// <summary>
		/// The greatest number of rays
		/// </summary>
		public static int MaximumRays
		{
			get { return maxRays; }
		}

		/// <summary>
		/// The shortest base for this number of rays
		/// </summary>
		public static double MinimumLengthByRays(int nRaysNumber)
		{
			return (nRaysNumber - 1) * minDistance;
		}

		/// <summary>
		/// The source rotatable?
		/// </summary>
		public bool Rotatable
		{
			get { return bRotatable; }
			set { bRotatable = value; }
		}

		/// <summary>
		/// Get/Set the number of rays; the base is lengthened (at end2) if too short for them
		/// </summary>
		public int RaysNumber
		{
			get { return nRays; }
			set
			{
				nRays = Math.Min(Math.Max(minRays, value), maxRays);
				if (BaseLength < MinimumLengthByRays(nRays))
				{
					// end2 moves out from end1 in the same direction; for example, 5 rays on a
					// base 50 long give a base of 80.
					ptEnd2 = Auxi_Geometry.PointToPoint(ptEnd1, Auxi_Geometry.Angle(ptEnd1, ptEnd2), MinimumLengthByRays(nRays));
				}
			}
		}

		/// <summary>
		/// The length of the base
		/// </summary>
		public double BaseLength
		{
			get { return Auxi_Geometry.Distance(ptEnd1, ptEnd2); }
		}

		/// <summary>
		/// The direction of the rays (radian): perpendicular to the base, 0 for a vertical base with end1 on top
		/// </summary>
		public double Angle_Light
		{
			get { return Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptEnd1, ptEnd2) + Math.PI / 2); }
		}

		/// <summary>
		/// The points from which the rays come out, evenly spaced from end1 to end2
		/// </summary>
		public PointF[] SourcePoints()
		{
			PointF[] pts = new PointF[nRays];
			for (int i = 0; i < nRays; i++)
			{
				// nRays is at least 2, so the divisor is never zero. For example, 3 rays give
				// fractions 0, 0.5 and 1.
				pts[i] = Auxi_Geometry.PointOnLine(ptEnd1, ptEnd2, (double)i / (nRays - 1));
			}
			return pts;
		}

		/// <summary>
		/// Set/Get end1; set moves the whole source
		/// </summary>
		public System.Drawing.PointF Location
		{
			get { return ptEnd1; }
			set
			{
				// end2 is shifted using the old end1 before end1 is replaced, so these two lines
				// must stay in this order.
				ptEnd2 = new PointF(ptEnd2.X + value.X - ptEnd1.X, ptEnd2.Y + value.Y - ptEnd1.Y);
				ptEnd1 = value;
				DefineCover();
			}
		}

		/// <summary>
		/// 4 corners of the base strip
		/// </summary>
		private PointF[] Corners
		{
			get
			{
				double angle = Auxi_Geometry.Angle(ptEnd1, ptEnd2) + Math.PI / 2;
				PointF[] pts = {
								   Auxi_Geometry.PointToPoint(ptEnd1, angle, halfWidth),
								   Auxi_Geometry.PointToPoint(ptEnd2, angle, halfWidth),
								   Auxi_Geometry.PointToPoint(ptEnd2, angle + Math.PI, halfWidth),
								   Auxi_Geometry.PointToPoint(ptEnd1, angle + Math.PI, halfWidth)
							   };
				return pts;
			}
		}

		/// <summary>
		/// The rectangle surrounding the base (its middle is the middle of the base)
		/// </summary>
		public RectangleF RectAround
		{
			get { return Auxi_Geometry.RectangleAroundPoints(Corners); }
		}

		/// <summary>
		/// Move to saved position
		/// </summary>
		public void MoveToSavedPosition()
		{
			ptEnd1 = ptEnd1_saved;
			ptEnd2 = ptEnd2_saved;
			DefineCover();
		}

		/// <summary>
		/// Draw the base and the points of the rays
		/// </summary>
		public void Draw(Graphics grfx)
		{
			PointF[] pts = Corners;
			grfx.FillPolygon(Brushes.DarkGray, pts);
			grfx.DrawPolygon(m_pen, pts);
			foreach (PointF pt in SourcePoints())
			{
				Auxi_Drawing.FillCircle(grfx, pt, 2.5, Color.Yellow);
			}
		}

		/// <summary>
		/// Move the cursor to a certain position
		/// </summary>
		/// <param name="pt">The point to which is moved</param>
		private void AdjustCursorPosition(PointF pt)
		{
			m_supervisor.MouseTraced = false;
			System.Windows.Forms.Cursor.Position = m_form.PointToScreen(System.Drawing.Point.Round(pt));
			m_supervisor.MouseTraced = true;
		}

		/// <summary>
		/// Nodes: 0 - end1, 1 - end2, 2 - the base
		/// </summary>
		public override void DefineCover()
		{
			cover = new Cover(new CoverNode[] {
				new CoverNode(0, ptEnd1, radiusEnd),
				new CoverNode(1, ptEnd2, radiusEnd),
				new CoverNode(2, ptEnd1, ptEnd2, halfWidth, Cursors.SizeAll)});

			if (!this.Movable) cover.SetNodeCursor(2, System.Windows.Forms.Cursors.NoMove2D);
			if (this.TransparentForMover) cover.SetBehaviour(Behaviour.Transparent);
		}

		/// <summary>
		/// Press down at the point: the position is saved
		/// </summary>
		public void Press(Point ptMouse, MouseButtons catcher, int iNode)
		{
			// save the previous position
			ptEnd1_saved = ptEnd1;
			ptEnd2_saved = ptEnd2;
			ptPressed = ptMouse;

			// Pressing the base (node 2) leaves ptPressed at the mouse point, which MoveNode uses
			// to hold a locked source.
			if (catcher == MouseButtons.Left && iNode != 2)
			{
				// the pressed end moves along the base line, not nearer to the other end than the rays need
				PointF ptOther = (iNode == 0) ? ptEnd2 : ptEnd1;
				// ptPressed becomes the pressed end itself, and the cursor jumps onto it.
				ptPressed = (iNode == 0) ? ptEnd1 : ptEnd2;
				double angle = Auxi_Geometry.Angle(ptOther, ptPressed);
				// The pressed end may slide from MinimumLengthByRays up to 3000 from the other
				// end, always on the present base line.
				ptEndIn = Auxi_Geometry.PointToPoint(ptOther, angle, MinimumLengthByRays(nRays));
				ptEndOut = Auxi_Geometry.PointToPoint(ptOther, angle, 3000);
				AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right && bRotatable)
			{
				PointF ptC = Auxi_Geometry.Middle(ptEnd1, ptEnd2);
				// Offset between the mouse direction and the end1 direction, so the rotation
				// starts without a jump.
				compensation = Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptC, ptMouse) - Auxi_Geometry.Angle(ptC, ptEnd1));
			}
		}

		/// <summary>
		/// Move its location
		/// </summary>
		/// <param name="dx">The amount of horizontal displacement</param>
		/// <param name="dy">The amount of vertical displacement</param>
		public override void Move(int dx, int dy)
		{
			Size size = new Size(dx, dy);
			ptEnd1 += size;
			ptEnd2 += size;
		}

		/// <summary>
		/// Move an end, move or rotate the source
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
				if (iNode != 2)
				{
					// Projecting onto the allowed segment keeps the base direction and a length
					// long enough for the rays.
					ptPressed = Auxi_Geometry.NearestPointOnSegment(ptMouse, ptEndIn, ptEndOut);
					if (iNode == 0) ptEnd1 = ptPressed;
					else ptEnd2 = ptPressed;
					AdjustCursorPosition(ptPressed);
					bMoved = true;
				}
				else if (Movable)
				{
					Move(dx, dy);
					bMoved = true;
				}
				else AdjustCursorPosition(ptPressed);
			}
			else if (catcher == MouseButtons.Right)
			{
				// If the source is not rotatable, the cursor is held at ptPressed.
				if (bRotatable)
				{
					// The middle is recomputed each step, but the ends stay symmetric about it, so
					// it moves only by rounding.
					PointF ptC = Auxi_Geometry.Middle(ptEnd1, ptEnd2);
					double angle = Auxi_Geometry.Angle(ptC, ptMouse) - compensation;
					double half = BaseLength / 2;
					ptEnd1 = Auxi_Geometry.PointToPoint(ptC, angle, half);
					// end2 is placed opposite end1, so the base length is unchanged.
					ptEnd2 = Auxi_Geometry.PointToPoint(ptC, angle + Math.PI, half);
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
				// There are 9 strings, matching the length check in FromRegistry. Failures are
				// swallowed.
				regkey.SetValue(nameMain + strAdd,
					new string[] {m_version.ToString(),
									 ptEnd1.X.ToString(),
									 ptEnd1.Y.ToString(),
									 ptEnd2.X.ToString(),
									 ptEnd2.Y.ToString(),
									 nRays.ToString(),
									 Rotatable.ToString(),
									 Movable.ToString(),
									 TransparentForMover.ToString()},
					RegistryValueKind.MultiString);
			}
			catch {}
		}

		/// <summary>
		/// Create a source from RegistryKey
		/// </summary>
		/// <param name="regkey">The RegistryKey</param>
		/// <param name="strAdd">The string following main string</param>
		/// <returns></returns>
		static public ParallelRaysSource FromRegistry(Form frm, Mover mvr, Microsoft.Win32.RegistryKey regkey, String strAdd)
		{
			try
			{
				string[] strs = (string[])regkey.GetValue(nameMain + strAdd);
				// Only exactly version 801 with 9 entries is accepted. Anything else, or a parse
				// error, gives null.
				if (frm != null && mvr != null && strs != null && strs.Length == 9 && Convert.ToInt32(strs[0]) == m_version)
				{
					// The constructor clamps the ray number again and lengthens the base if
					// needed.
					ParallelRaysSource src = new ParallelRaysSource(frm, mvr, Auxi_Convert.ToPointF(strs, 1),
						Auxi_Convert.ToPointF(strs, 3), Convert.ToInt32(strs[5]));
					src.Rotatable = Convert.ToBoolean(strs[6]);
					src.Movable = Convert.ToBoolean(strs[7]);
					src.TransparentForMover = Convert.ToBoolean(strs[8]);
					return src;
				}
				else return null;
			}
			catch { return null; }
		}
	}
}
