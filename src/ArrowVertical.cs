using System;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Microsoft.Win32;

namespace GeometricOptics
{
	/// <summary>
    /// Arrow vertical
	/// </summary>
	public class ArrowVertical : GraphicalObject
	{
		/// <summary>
		/// Prefix of the registry value name; the caller's suffix tells instances apart.
		/// </summary>
		const string nameMain = "ArrowVer_";
		/// <summary>
		/// FromRegistry accepts only this exact version, so changing it makes earlier saved values
		/// unreadable.
		/// </summary>
		const int m_version = 801;
		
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
		/// Properties of arrow
		/// </summary>
		protected SolidBrush m_brush;
		/// <summary>
		/// Previous values
		/// </summary>
		PointF ptArrow_previous;
		/// <summary>
		/// Only the base Y is saved; the base X always follows the tip X in CalcMainPoints.
		/// </summary>
		float cyBase_previous;
		/// <summary>
		/// The pressing point can move in this vertical range
		/// </summary>
		PointF ptEndIn, ptEndOut;
		/// <summary>
		/// the most pressed point
		/// </summary>
		PointF ptPressed;
		/// <summary>
		/// The maximum height
		/// </summary>
		float maxHeight;
		/// <summary>
		/// the array of points indicating its shape
		///		[0]:	the tip
		///		[1]:	right end of arrowhead
		///		[2]:	right end of leg at the arrowhead
		///		[3]:	right end of leg at the base
		///		[4]:	left end of leg at the base
		///		[5]:	left end of leg at the arrowhead
		///		[6]:	left end of arrowhead
		/// </summary>
		private PointF[] m_pts = new PointF[7];
		/// <summary>
		/// minimum Height
		/// </summary>
		float minHeight = 10;
		/// <summary>
		/// minimum height of arrowhead
		/// </summary>
		float minArrowHeadHeight = 8;
		/// <summary>
		/// //The height of arrowhead (arrow is in the upper position)
		/// </summary>
		float hArrowHead = 12;
		/// <summary>
		/// half width of arrowhead 
		/// </summary>
		float wArrowHead_half = 6;		
		/// <summary>
		/// half width of leg
		/// </summary>
		float wLeg_half = 3;	

		/// <summary>
		/// The base is pushed away from the tip so the leg is at least minHeight long, on the side
		/// where the base already lies. Example: tip Y 100 and base Y 95 give base Y 90. When base
		/// Y equals tip Y, the base goes below the tip. Head height 12 gives half widths 6 and 3.
		/// maxHeight is never below the starting height.
		/// </summary>
		public ArrowVertical(Form frm, MoveGraphLibrary.Mover mvr, PointF ptArrow, float cyBase, Color clr, float maxH)
		{
            m_form = frm;
            m_supervisor = mvr;
			
			// Depending on the position of ptArrow, cyBase is moved.
			if(cyBase < ptArrow.Y) cyBase = Math.Min(cyBase, ptArrow.Y - minHeight);
			else cyBase = Math.Max(cyBase, ptArrow.Y + minHeight);

			// height of the arrowhead
			hArrowHead = 12;
			// half width of arrowold
			wArrowHead_half = hArrowHead/2;
			// half width of leg
			wLeg_half = wArrowHead_half/2;

			// Calculate points
			CalcMainPoints(ptArrow, cyBase);

			// At most
			maxHeight = Math.Max(Height, maxH);

			// create pen and brush
			m_brush = new SolidBrush(clr);
		}

		/// <summary>
		/// Screen Y grows downward, so ptArrow.Y &lt; cyBase means an upward arrow. The downward
		/// shape is the upward one turned 180° about the tip: every X and Y offset changes sign.
		/// Example, upward with the tip at (100,50): [1] is (106,62), [2] (103,62), [5] (97,62),
		/// [6] (94,62).
		/// </summary>
		private void CalcMainPoints(PointF ptArrow, float cyBase)
		{
			// [0]:	the tip
			m_pts[0] = ptArrow;

			// [1],[2],[5],[6]
			// depending on its direction
			if(ptArrow.Y < cyBase)
			{
				m_pts[1].X = ptArrow.X + wArrowHead_half;
				m_pts[2].X = m_pts[3].X = ptArrow.X + wLeg_half;
				m_pts[4].X = m_pts[5].X = ptArrow.X - wLeg_half;
				m_pts[6].X = ptArrow.X - wArrowHead_half;

				m_pts[1].Y = m_pts[2].Y = m_pts[5].Y = m_pts[6].Y = ptArrow.Y + hArrowHead;
			}
			else
			{
				m_pts[1].X = ptArrow.X - wArrowHead_half;
				m_pts[2].X = m_pts[3].X = ptArrow.X - wLeg_half;
				m_pts[4].X = m_pts[5].X = ptArrow.X + wLeg_half;
				m_pts[6].X = ptArrow.X + wArrowHead_half;

				m_pts[1].Y = m_pts[2].Y = m_pts[5].Y = m_pts[6].Y = ptArrow.Y - hArrowHead;
			}

			// [3],[4]:	the base of the arrow
			m_pts[3].Y = m_pts[4].Y = cyBase;
		}

        public System.Windows.Forms.TabPage TabPage
        {
            get { return m_tabpage; }
            set { m_tabpage = value; }
        }

		/// <summary>
		/// Set/Get the position of the tip
		/// </summary>
		public PointF Location
		{
			// The signed tip-to-base offset is kept, so the arrow moves without changing its
			// height or direction.
			set
			{
				// height
				float dy = m_pts[3].Y - m_pts[0].Y;
				// move its position
				CalcMainPoints(value, value.Y + dy);

                DefineCover();
			}
			get
			{
				return m_pts[0];
			}
		}

		/// <summary>
		/// The rectangle surrounding this arrow
		/// </summary>
		public RectangleF RectAround
		{
			get
			{
				return RectangleF.Union(Auxi_Geometry.RectangleAroundPoints(Points_ArrowHead),
					Auxi_Geometry.RectangleAroundPoints(Points_Leg));
			}
		}

		/// <summary>
		/// The height of arrowhead of arrow
		/// </summary>
		public float ArrowHeadHeight
		{
			get { return hArrowHead; }
			// Only the head height changes. The half widths keep their constructor values, and the
			// tip and base stay put.
			set
			{
				// Minimum height
				hArrowHead = Math.Max(minArrowHeadHeight, value);
				// recalculate points
				CalcMainPoints(m_pts[0], m_pts[3].Y);

                DefineCover();
            }
		}

		/// <summary>
		/// Get the array of the points
		/// </summary>
		public PointF[] Points
		{
			// Returns the internal array itself, so writes to its elements reshape the arrow
			// without redefining the cover.
			get { return m_pts;}
		}

		/// <summary>
		/// Get the array of the points of arrowhead (3 points)
		/// </summary>
		public PointF[] Points_ArrowHead
		{
			get
			{
				PointF[] pts =
					{
						m_pts[0],
						m_pts[1],
						m_pts[6]
					};
				return pts;
			}
		}

		/// <summary>
		/// Get the array of the points of leg of arrow
		/// </summary>
		public PointF[] Points_Leg
		{
			get
			{
				PointF[] pts =
					{
						m_pts[2],
						m_pts[3],
						m_pts[4],
						m_pts[5]
					};
				return pts;
			}
		}

		/// <summary>
		/// The color of the arrow
		/// </summary>
		public Color Color
		{
			get { return m_brush.Color; }
			set { m_brush.Color = value; }
		}

		/// <summary>
		/// The height of the arrow
		/// </summary>
		public float Height
		{
			get { return Math.Abs(m_pts[0].Y - m_pts[3].Y); }
			set
			{
				// Values outside [minHeight, maxHeight] are ignored without notice. The base stays
				// fixed; only the tip and the arrowhead row move. The cover is redefined in either
				// case.
				if(minHeight <= value && value <= maxHeight)
				{
					// Depending on its orientation
					if(m_pts[0].Y < m_pts[3].Y) // upward
					{
						m_pts[0].Y = m_pts[3].Y - value;
						m_pts[1].Y = m_pts[2].Y = m_pts[5].Y = m_pts[6].Y = m_pts[0].Y + hArrowHead;
					}
					else // downward
					{
						m_pts[0].Y = m_pts[3].Y + value;
						m_pts[1].Y = m_pts[2].Y = m_pts[5].Y = m_pts[6].Y = m_pts[0].Y - hArrowHead;
					}
				}
				DefineCover();
			}
		}

		/// <summary>
		/// Get its minimum height
		/// </summary>
		public float Height_Minimum
		{
			get { return minHeight; }
		}

		/// <summary>
		/// Get/Set its maximum height
		/// </summary>
		public float Height_Maximum
		{
			get { return maxHeight; }
			set
			{
                // Accepted only when larger than the current height, so maxHeight never drops
                // below it.
                if (value > Height) maxHeight = value;
			}
		}

		/// <summary>
		/// Save position
		/// </summary>
		public void SavePosition()
		{
			ptArrow_previous = Location;
			cyBase_previous = m_pts[3].Y;
		}
		/// <summary>
		/// Move to saved position
		/// </summary>
		public void MoveToSavedPosition()
		{
			CalcMainPoints(ptArrow_previous, cyBase_previous);

            DefineCover();
		}
		

        /// <summary>
        /// Draw the arrow
        /// </summary>
        public void Draw(Graphics grfx)
        {
            // draw arrowhead
            grfx.FillPolygon(m_brush, Points_ArrowHead);
            // draw leg
            grfx.FillPolygon(m_brush, Points_Leg);
        }

        /// <summary>
        /// Move the cursor to a certain position
        /// </summary>
        /// <param name="pt">The point to which is moved</param>
        private void AdjustCursorPosition(PointF pt)
        {
            // Mover tracing is off only while the cursor is placed. The point is in client
            // coordinates of the tab page when one is set, otherwise of the form.
            m_supervisor.MouseTraced = false;
            if (m_tabpage != null) Cursor.Position = m_tabpage.PointToScreen(Point.Round(pt));
            else Cursor.Position = m_form.PointToScreen(Point.Round(pt));
            m_supervisor.MouseTraced = true;
        }

		public override void DefineCover()
		{
			// Node 0 is a circle of radius 4 around the tip, for vertical resizing. Nodes 1 and 2
			// cover the arrowhead and the leg and carry the sideways drag. Press and MoveNode rely
			// on these node numbers.
			cover = new Cover(new CoverNode[] {
				new CoverNode(0, Location, 4f, Cursors.SizeNS),
				new CoverNode(1, Points_ArrowHead, Cursors.SizeWE),
				new CoverNode(2, Points_Leg, Cursors.SizeWE) });

			if (TransparentForMover) cover.SetBehaviour(Behaviour.Transparent);
		}
		
		/// <summary>
		/// Press down at the point
		/// </summary>
		public void Press(Point ptMouse, MouseButtons catcher, int iNode)
		{
			// Only the left button starts anything. The position is saved first so
			// MoveToSavedPosition can return to it.
			if(catcher == MouseButtons.Left)
			{
				SavePosition();
			
				if(iNode == 0)
				{
					// Pressed point
					ptPressed = Location;
					// clicked verically
					if(m_pts[0].Y < m_pts[3].Y)
					{
						// The tip may travel between minHeight and maxHeight from the base, on its
						// current side. Example: upward arrow, base Y 300, maxHeight 200: tip Y
						// stays within [100, 290].
						ptEndIn = new PointF(m_pts[0].X, m_pts[3].Y - minHeight);
						ptEndOut = new PointF(m_pts[0].X, m_pts[3].Y - maxHeight);
					}
					else
					{
						ptEndIn = new PointF(m_pts[0].X, m_pts[3].Y + minHeight);
						ptEndOut = new PointF(m_pts[0].X, m_pts[3].Y + maxHeight);
					}
				}
				else
				{
					// Pressed point
					ptPressed = new PointF(m_pts[0].X, ptMouse.Y);
					// For a body drag, the pressed point sits at the tip's X and the mouse Y. It
					// slides up to 3000 pixels either way on that line, so the arrow moves only
					// horizontally.
					ptEndIn = new PointF(ptPressed.X - 3000, ptPressed.Y);
					ptEndOut = new PointF(ptPressed.X + 3000, ptPressed.Y);
				}
				// The cursor jumps to the pressed point so the drag continues from there.
				AdjustCursorPosition(ptPressed);
			}
		}

		/// <summary>
		/// Move its location
		/// </summary>
		/// <param name="dx">The amount of horizontal displacement</param>
		/// <param name="dy">The amount of vertical displacement</param>
		public override void Move(int dx, int dy)
		{
			// Shifts all seven points; the cover is not redefined here.
			for(int i = 0; i < m_pts.Length; i++)
			{
				m_pts[i].X += dx;
				m_pts[i].Y += dy;
			}
		}

		/// <summary>
		/// Move one of its nodes
		/// </summary>
		/// <param name="iNode">series number indicating which node</param>
		/// <param name="dx">The amount of horizontal displacement</param>
		/// <param name="dy">The amount of vertical displacement</param>
		/// <param name="ptMouse">The current position of mouse</param>
		/// <param name="catcher">The button having been just pressed</param>
		public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
		{
			// to update graphic the status of moved

			bool bMoved = false;

			if(catcher == MouseButtons.Left)
			{
				if(iNode == 0) // tip
				{
					// Move its tip
					ptPressed = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
					m_pts[0] = ptPressed;

					// Depending on its orientation
					if(m_pts[0].Y < m_pts[3].Y) // upward
					{
						m_pts[1].Y = m_pts[2].Y = m_pts[5].Y = m_pts[6].Y = m_pts[0].Y + hArrowHead;
					}
					else // downward
					{
						m_pts[1].Y = m_pts[2].Y = m_pts[5].Y = m_pts[6].Y = m_pts[0].Y - hArrowHead;
					}
					
                    AdjustCursorPosition(ptPressed);
					bMoved = true;
				}
				// Move its body
				else if(Movable)
				{
					// Move
					ptPressed = Auxi_Geometry.NearestPointOnSegment((PointF)ptMouse, ptEndIn, ptEndOut);
					// Only X changes; every Y was fixed at the press.
					m_pts[0].X = ptPressed.X;
					// depending on its orientation
					if(m_pts[0].Y < m_pts[3].Y) // upward
					{
						m_pts[1].X = ptPressed.X + wArrowHead_half;
						m_pts[2].X = m_pts[3].X = ptPressed.X + wLeg_half;
						m_pts[4].X = m_pts[5].X = ptPressed.X - wLeg_half;
						m_pts[6].X = ptPressed.X - wArrowHead_half;
					}
					else // downward
					{
						m_pts[1].X = ptPressed.X - wArrowHead_half;
						m_pts[2].X = m_pts[3].X = ptPressed.X - wLeg_half;
						m_pts[4].X = m_pts[5].X = ptPressed.X + wLeg_half;
						m_pts[6].X = ptPressed.X + wArrowHead_half;
					}

					AdjustCursorPosition(ptPressed);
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
				// Eleven strings in this order; FromRegistry checks the count and reads them by
				// index. Numbers use the current culture's format, as the reading side does. Write
				// failures are swallowed.
				regkey.SetValue(nameMain + strAdd,
					new string[] {m_version.ToString(), 
									 m_pts[0].X.ToString(),
									 m_pts[0].Y.ToString(),
									 m_pts[3].Y.ToString(),
									 Color.A.ToString(),
									 Color.R.ToString(),
									 Color.G.ToString(),
									 Color.B.ToString(),
									 maxHeight.ToString(),
									 Movable.ToString(),
									 TransparentForMover.ToString()},
					Microsoft.Win32.RegistryValueKind.MultiString);
			}
			catch {}
		}

		/// <summary>
		/// Create an object of arrow from RegistryKey
		/// </summary>
		/// <param name="regkey">The RegistryKey</param>
		/// <param name="strAdd">The string following main string</param>
		/// <returns></returns>
		static public ArrowVertical FromRegistry(Form frm, MoveGraphLibrary.Mover mvr, Microsoft.Win32.RegistryKey regkey, String strAdd)
		{
			try
			{
				string[] strs = (string[])regkey.GetValue(nameMain + strAdd);
				// Needs exactly eleven entries and version 801; any parse failure returns null.
				// The constructor reapplies minHeight and keeps maxHeight at or above the restored
				// height.
				if(frm != null && mvr != null && strs != null && strs.Length == 11 && Convert.ToInt32(strs[0]) == m_version)
				{
					ArrowVertical av = new ArrowVertical(frm, mvr, Auxi_Convert.ToPointF(strs,1), Convert.ToSingle(strs[3]),
						Auxi_Convert.ToColor(strs,4), Convert.ToSingle(strs[8]));
					if(av != null)
					{
						av.Movable = Convert.ToBoolean(strs[9]);
						av.TransparentForMover = Convert.ToBoolean(strs[10]);
                    }
					return av;
				}
				else return null;
            }
			catch {return null;}
		}

    }
}
