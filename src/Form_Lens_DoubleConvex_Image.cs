/*
 * Shows a double convex lens and an upright object arrow, and traces up to four rays from the
 * arrow tip through both lens surfaces. It compares where pairs of refracted rays cross with the
 * image position the lens equations give. Moving the lens or arrow, the parameter dialogs and
 * Default view call AllRays, which rebuilds the ray point lists with RayRoute and then fills the
 * rays table through ListRaysUpdate and UpdateListRow. OnPaint only draws what those shared fields
 * hold, including the ideal image fields that ListRaysUpdate writes. On load the layout is
 * restored from the registry or built by DefaultView before AllRays and RenewMover run, and on
 * closing it is saved back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics {
	public partial class Form_Lens_DoubleConvex_Image : Form {
		//  ++++++++++++++++++
		//  +++  Variables   +++
		//  ++++++++++++++++++

		private const string strAddRegKey = "Form_Lens_DoubleConvex_Image"; // additional key in registry
		private const string nameMain = "MainParams"; // value name in registry

		/// <summary>
		/// Written as the first string of the saved parameters; RestoreFromRegistry accepts saved
		/// data only when that string equals this value, so changing it discards every earlier
		/// saved layout.
		/// </summary>
		private int m_version = 801; // version for parameters in registry
		/// <summary>
		/// Holds the objects that the mouse can catch and drag; RenewMover rebuilds its contents
		/// whenever objects are replaced.
		/// </summary>
		private Mover mover;
		/// <summary>
		/// The distance between these two points tells a right click (at most 3 pixels) from a
		/// drag; the points also position context menus and dialogs.
		/// </summary>
		private Point ptMouse_Down, ptMouse_Up;
		/// <summary>
		/// Shared by the lens point names, both lists and the info area, and saved to the registry.
		/// </summary>
		private Font fntSelected;
		private Pen penAuxi = new Pen( Color.DarkGray );
		/// <summary>
		/// Its color is mirrored in brushArrows so the arrowheads drawn on rays match the ray
		/// lines.
		/// </summary>
		private Pen penRay = new Pen( Color.Red ); 

		private Lens_DoubleConvex lens;
		private ArrowVertical arrow;
		/// <summary>
		/// Recreated on every paint from the ideal image values; it is never registered in the
		/// mover.
		/// </summary>
		private ArrowVertical arrowImage;
		/// <summary>
		/// Half way between the arrow color and white; recomputed whenever the arrow color changes
		/// or is restored.
		/// </summary>
		private Color clrArrowImage;
		private Color clrFocus;

		/// <summary>
		/// Side length, in pixels, of the direction arrowheads drawn on rays.
		/// </summary>
		private double sideArrow = 12.0;
		private bool bShowArrowsOnRays = true;

		private Pen penRayImaginable = new Pen( Color.Blue ); // for imaginable continuation

		private ListView_GR listLens;
		private ListView_GR listRays;
		/// <summary>
		/// The list caught by the last mouse press; the list menu commands act on it.
		/// </summary>
		private ListView_GR listPressed;
		private SolidBrush brushArrows;

		/// <summary>
		/// Each ray segment is cast this far; RayRoute stops when no lens surface is closer than
		/// this.
		/// </summary>
		double lenLong = 5000.0; // length of long ray (imitates infinity)

		#region For ListRays
		/// <summary>
		/// Row of listRays whose crossing X is closest to the ideal image X; -1 when there is none.
		/// </summary>
		int iRow_NearestImage = -1;
		/// <summary>
		/// Running minimum of that X difference, reset to 4000 before each table update.
		/// </summary>
		float dxMin = 4000;
		/// <summary>
		/// True only when the lens equations gave an image; OnPaint draws the ideal image only
		/// then.
		/// </summary>
		bool bImageTheory;
		float distArrow, hArrow;
		/// <summary>
		/// Signed distance for the table: positive when the arrow is closer to the lens than the
		/// focal length, negative otherwise; UpdateListRow copies this sign to the constructed
		/// distances.
		/// </summary>
		float dist_ImageTheory, h_ImageTheory, distTheoryForList;
		/// <summary>
		/// Screen X of the ideal image, on the side of the lens opposite the arrow.
		/// </summary>
		float cxImage;

		/// <summary>
		/// Both indices feed Focus, ImageByEquations and every OpticalBorder built in RayRoute.
		/// </summary>
		double indexRefraction_Air = 1.0003;
		double indexRefraction_Glass = 1.5;

		/// <summary>
		/// Each ray list starts with the arrow tip, gains one point per surface crossing and ends
		/// with the far end point, so a ray that passes both surfaces once has exactly 4 points.
		/// </summary>
		List<PointF> ptsRay_1_Horizontal = new List<PointF>();
		List<PointF> ptsRay_2_ToLensCenter = new List<PointF>();
		List<PointF> ptsRay_3_ToNearFocus = new List<PointF>();
		List<PointF> ptsRay_4_ToFarFocus = new List<PointF>();
		/// <summary>
		/// Crossings of the outgoing parts of each ray pair; (-1,-1) when either ray lacks 4
		/// points.
		/// </summary>
		PointF ptCross_12, ptCross_13, ptCross_14, ptCross_23, ptCross_24, ptCross_34;
		PointF ptImageNearestToTheory;
		#endregion

		Info_Resizable info;
		private string txtInfo = "Lens can be changed by moving the ends\nand the central points of the arcs.\nMenu can be called at any place.";

		/// <summary>
		/// bAfterInit lets RenewMover invalidate only once loading has finished; bRestored tells
		/// OnLoad whether the registry supplied every object.
		/// </summary>
		bool bAfterInit, bRestored;

		//  +++++++++++++++++++++++++
		//  +++ Initialization   +++
		//  +++++++++++++++++++++++++

		public Form_Lens_DoubleConvex_Image() {
			// Must come first, because it creates the context menus and wires the event handlers.
			InitializeComponent();

			this.mover = new Mover( this );

			this.fntSelected = this.Font;

			// Starts with the ray pen color so arrowheads and lines match.
			this.brushArrows = new SolidBrush( penRay.Color );

			penRayImaginable.DashStyle = DashStyle.Dash;

			clrFocus = Color.Blue;

		}

		//  +++++++++++++++
		//  +++ Events   +++
		//  +++++++++++++++

		private void OnLoad( object sender, EventArgs e ) {
			// If the restore fails at any point, bRestored stays false and DefaultView builds
			// every object instead.
			RestoreFromRegistry();
			if( !bRestored ) {
				DefaultView();
			}

			// Needs the lens, the arrow and listRays to exist, so it runs only after restore or
			// default view.
			AllRays();

			RenewMover();

			// Set last, so the RenewMover call just above does not invalidate during loading.
			this.bAfterInit = true;
		}

		private void OnFormClosing( object sender, FormClosingEventArgs e ) {
			// Tuning forms are closed before the saved values are read.
			CloseTuningForms();
			SaveIntoRegistry();
		}

		private void DefaultView() {
			Spaces spaces = new Spaces( this, fntSelected );

			// Resizes the form; the positions below are fixed pixel values for this size.
			this.ClientSize = new Size( 1200, 650 );

			this.info = new Info_Resizable( this, this.mover, new PointF( ( float )spaces.FormSideSpace, spaces.FormTopSpace ), this.txtInfo, fntSelected );
			this.info.BackColor = Color.LightYellow;

			this.lens = new Lens_DoubleConvex( this, this.mover, new PointF( 700.0F, 320.0F ), 255.0, 240.0, 0.0, Color.LightBlue );
			this.lens.Rotatable = false;
			this.lens.Show_AxisBetweenCenters = false;
			this.lens.ShowNames_All = false;
			this.lens.ShowMark_M = false;

			double focus = lens.Focus( this.indexRefraction_Air, this.indexRefraction_Glass );
			// Puts the arrow half way between the form's left edge and the left 2F point, but
			// never left of 40. Example: lens X 700 and focus 200 put 2F at 300, so the arrow X is
			// 150; with focus 350 the result 0 is clamped to 40.
			float arrowX = Math.Max( 40.0F, ( lens.Location.X - ( float )focus * 2.0F ) / 2.0F );
			float arrowY = lens.Location.Y;

			Color clrArrow = Color.Blue;
			this.clrArrowImage = Auxi_Colours.IntermediateClr( 0.5, clrArrow, Color.White );

			// The arrow top is 60 pixels above the lens axis, so the arrow points up from the
			// axis.
			this.arrow = new ArrowVertical( this, this.mover, new PointF( arrowX, arrowY - 60.0F ), arrowY, clrArrow, 100.0F );

			ListLens_default_view( new PointF( info.Right + 100.0F, 20.0F ) );
			ListRays_default_view( new PointF( ( float )210.0, ( float )450.0 ) );
		}

		private void ListLens_default_view( PointF ptLT ) {
			string[] strArrHead = {
				"Lens", "   "
			};
			string[] strArrBody = {
				"Radius (left curvature)", "  ","Radius (right curvature)", "  ", "Diameter", "  ","Symmetric", "  "
				, "Focal length (ideal)", "  ", "Thickness (along axis)", "  "
				, "Index of refraction (air)", "  ", "Index of refraction (glass)", "  "
				};

			Font fnt = Auxi_Common.FontZoomed( this.fntSelected, 1.15 );

			listLens = new ListView_GR( this, this.mover,
				new RectangleF( ptLT.X, ptLT.Y, 300, 200 ), strArrHead, fnt, strArrBody, fntSelected, -1 );

			// Values are filled before sizing so that OptimalWidth measures the real text.
			ListLens_InfoUpdate();

			listLens.MaximumHeightLimit = ListMaxHeight.None;
			listLens.OptimalHeight();
			listLens.OptimalWidth();
			// The list is made as wide as its columns plus 20 pixels.
			listLens.Width = listLens.ColumnsSumWidth + 20;
			listLens.ShowVerGrid = true;
			listLens.UnderlinedItems = new int[ 1 ] { 5 };
		}

		private void ListLens_InfoUpdate() {
			// Rows follow the order of the labels in ListLens_default_view; column 1 holds each
			// value as text.
			listLens.Subitem( 0, 1, lens.Radius_lens_L.ToString( "F2" ) );
			listLens.Subitem( 1, 1, lens.Radius_lens_R.ToString( "F2" ) );
			listLens.Subitem( 2, 1, lens.Diameter.ToString( "F2" ) );
			listLens.Subitem( 3, 1, lens.Lens_Right.SymmetricWithPairedLens.ToString() );
			listLens.Subitem( 4, 1, lens.Focus( this.indexRefraction_Air, this.indexRefraction_Glass ).ToString( "F2" ) );
			listLens.Subitem( 5, 1, lens.Thickness.ToString( "F2" ) );
			listLens.Subitem( 6, 1, this.indexRefraction_Air.ToString("F4") );
			listLens.Subitem( 7, 1, this.indexRefraction_Glass.ToString("F2") );
		}

		private void ListRays_default_view( PointF ptLT ) {
			string[] strArrHead = {
				"Arrow and image", "Distance from\nlens center", "Height"
				, "Nearest\nto ideal"
				};
			string[] strArrBody = {
				"Arrow", "   ", "   ", "   "
				, "Image (ideal)", "   ", "   ", "   "
				, "Image (by rays 1 - 2)", "   ", "   ", "   "
				, "Image (by rays 1 - 3)", "   ", "   ", "   "
				, "Image (by rays 1 - 4)", "   ", "   ", "   "
				, "Image (by rays 2 - 3)", "   ", "   ", "   "
				, "Image (by rays 2 - 4)", "   ", "   ", "   "
				, "Image (by rays 3 - 4)", "   ", "   ", "   "
				};

			Font fnt = Auxi_Common.FontZoomed( this.fntSelected, 1.20 );

			listRays = new ListView_GR( this, this.mover,
				new RectangleF( ptLT.X, ptLT.Y, 300, 200 ), strArrHead, fnt, strArrBody, fntSelected, -1 );
			listRays.MaximumHeightLimit = ListMaxHeight.None;
			listRays.OptimalHeight();
			listRays.OptimalWidth();
			listRays.Width = listRays.ColumnsSumWidth + 16;
			listRays.ShowVerGrid = true;
			listRays.UnderlinedItems = new int[ 1 ] { 1 };
		}

		public void RenewMover() {
			// Clears and re-registers all five objects, so it must run after any of them is
			// replaced.
			this.mover.Clear();
			this.lens.IntoMover( this.mover, 0 );
			this.arrow.IntoMover( this.mover, 0 );
			this.listLens.IntoMover( this.mover, 0 );
			this.listRays.IntoMover( this.mover, 0 );
			this.info.IntoMover( this.mover, 0 );

			if( bAfterInit ) {
				Invalidate();
			}
		}

		private void OnPaint( object sender, PaintEventArgs e ) {
			Graphics grfx = e.Graphics;

			// Drawing order sets the stacking: lens, axis and focal marks, rays, image, arrow,
			// then lists and info on top.
			this.lens.Draw( grfx );

			float yAxis = this.lens.Location.Y;
			// The optical axis is a horizontal line through the lens center across the whole form.
			grfx.DrawLine( this.penAuxi, 0, yAxis, ClientSize.Width, yAxis );

			float focus = ( float )lens.Focus( this.indexRefraction_Air, this.indexRefraction_Glass );
			// Marks the focal points and double focal points on both sides of the lens center.
			SpecPointOnAxis( grfx, new PointF( lens.Location.X - focus, yAxis ), "F" );
			SpecPointOnAxis( grfx, new PointF( lens.Location.X - focus * 2, yAxis ), "2F" );
			SpecPointOnAxis( grfx, new PointF( lens.Location.X + focus, yAxis ), "F" );
			SpecPointOnAxis( grfx, new PointF( lens.Location.X + focus * 2, yAxis ), "2F" );

			DrawRay( grfx, ptsRay_1_Horizontal, "1" );
			DrawRay( grfx, ptsRay_2_ToLensCenter, "2" );
			DrawRay( grfx, ptsRay_3_ToNearFocus, "3" );
			DrawRay( grfx, ptsRay_4_ToFarFocus, "4" );

			if( bImageTheory ) {
				float cyImage;
				// The image top is placed h_ImageTheory away from the axis, upward when the
				// arrow's location is above the axis and downward otherwise.
				if( arrow.Location.Y < lens.Location.Y ) {
					cyImage = lens.Location.Y - h_ImageTheory;
				}
				else {
					cyImage = lens.Location.Y + h_ImageTheory;
				}

				PointF ptImageTheory = new PointF( cxImage, cyImage );

				arrowImage = new ArrowVertical( this, this.mover,
					ptImageTheory, yAxis, clrArrowImage, 2000.0F );

				// Scales the arrowhead by the height ratio; example: an arrow 60 high and an image
				// 120 high double the head height.
				double coefY = this.arrowImage.Height / this.arrow.Height;
				arrowImage.ArrowHeadHeight = ( float )( arrowImage.ArrowHeadHeight * coefY );
				arrowImage.Draw( grfx );
			}

			this.arrow.Draw( grfx );

			this.listLens.Draw( grfx );
			this.listRays.Draw( grfx );
			this.info.Draw( grfx );
		}

		private void SpecPointOnAxis( Graphics grfx, PointF pt, string str ) {
			// A 3-pixel dot with its label 4 pixels below, anchored at the label's top.
			Auxi_Drawing.FillCircle( grfx, pt, 3, clrFocus );
			Auxi_Drawing.Text( grfx, str, this.fntSelected, 0.0, clrFocus, new PointF( pt.X, pt.Y + 4.0F ), TextBasis.N );
		}

		private void DrawRay( Graphics grfx, List<PointF> pts, string strName ) {
			int count = pts.Count;
			double ang;
			double xStepMin = 30.0;

			// Lists of two points never crossed a lens surface and are not drawn at all.
			if( count > 2 ) { // if 3 and more points

				// Draw lines
				for( int i = 0; i < count - 1; i++ ) {
					grfx.DrawLine( penRay, pts[ i ], pts[ i + 1 ] );
				}

				// Draw ray name
				if( Math.Abs( pts[ 0 ].X - pts[ 1 ].X ) >= xStepMin * 2.0 ) {
					// The ray name goes 30 pixels back from the first surface point toward the
					// arrow, only when that first segment spans at least 60 pixels horizontally.
					PointF ptName = Auxi_Geometry.PointToPoint( pts[ 1 ], Auxi_Geometry.Angle( pts[ 1 ], pts[ 0 ] ), xStepMin );
					Auxi_Drawing.Text( grfx, strName, fntSelected, 0.0, penRay.Color, ptName, TextBasis.S );
				}

				// Draw arrow as direction indicator
				if( bShowArrowsOnRays &&
					Auxi_Geometry.Distance( pts[ 0 ], pts[ 1 ] ) > xStepMin * 2.0 ) {
					// One arrowhead at the middle of the first segment, only when the segment is
					// longer than 60 pixels.
					this.ArrowOnRay( grfx, pts[ 0 ], pts[ 1 ], 0.5 );
				}

				// Draw continuations for imagenable rays
				if( Math.Abs( pts[ 0 ].X - lens.Location.X ) < ( float )lens.Focus( this.indexRefraction_Air, this.indexRefraction_Glass ) ) {

					// Angle from the last point to the one before it, which is the backward
					// direction of the outgoing ray.
					ang = Auxi_Geometry.Angle( pts[ count - 1 ], pts[ count - 2 ] );
					grfx.DrawLine( penRayImaginable
						, pts[ count - 2 ], Auxi_Geometry.PointToPoint( pts[ count - 2 ], ang, 2000.0 ) );
				}
			}
		}

		private void ArrowOnRay( Graphics grfx, PointF ptFrom, PointF ptTo, double coefAlong ) {
			double distXY = Auxi_Geometry.Distance( ptFrom, ptTo );

			double angle = Auxi_Geometry.Angle( ptFrom, ptTo );

			PointF ptCenter = Auxi_Geometry.PointOnLine( ptFrom, ptTo, coefAlong );

			// A triangle with its tip on the ray and two sides turned 160 degrees either way from
			// the ray direction, so it points along the ray.
			PointF[] ptArrowL = {
					ptCenter,
					Auxi_Geometry.PointToPoint( ptCenter, angle + ( Math.PI / 180.0 ) * 160.0, this.sideArrow ),
					Auxi_Geometry.PointToPoint( ptCenter, angle - ( Math.PI / 180.0 ) * 160.0, this.sideArrow )
				};

			grfx.FillPolygon( this.brushArrows, ptArrowL );
		}

		private void OnMouseDown( object sender, MouseEventArgs e ) {
			// Saved for the click-or-drag test in OnMouseUp and for placing the context menu.
			this.ptMouse_Down = e.Location;
			if( mover.Catch( e.Location, e.Button ) ) {
				var caughtSource = mover.CaughtSource;
				var caughtNode = mover.CaughtNode;

				if( caughtSource is Lens_PlanoConvex ) {
					( caughtSource as Lens_PlanoConvex ).Press( e.Location, e.Button, caughtNode );
				}
				else if( caughtSource is ArrowVertical ) {
					( caughtSource as ArrowVertical ).Press( e.Location, e.Button, caughtNode );
				}
				else if( caughtSource is ListView_GR ) {
					// Remembered so the list menu commands act on the list that was right-clicked.
					listPressed = caughtSource as ListView_GR;
					listPressed.Press( e.Location, e.Button, caughtNode );
				}
				else if( caughtSource is Info_Resizable ) {
					info.Press( e.Location, e.Button, caughtNode );
				}
			}

			// Assigning the same menu again would not raise ContextMenuStripChanged, and
			// OnContextMenuChanged is what shows the menu, so it is reset on every press.
			this.ContextMenuStrip = null;  // must, else old is called
		}

		private void OnMouseUp( object sender, MouseEventArgs e ) {
			this.ptMouse_Up = e.Location;
			double dist = Auxi_Geometry.Distance( ptMouse_Down, ptMouse_Up );

			int caughtOrder, caughtNodeNum;
			// Release reports whether an object was caught; only then does ReleasedSource name it.
			if( mover.Release( out caughtOrder, out caughtNodeNum ) ) {
				var releasedSource = mover.ReleasedSource;
				if( e.Button == MouseButtons.Left ) {
					// A left release with the arrow inside the lens bounds moves the released
					// object back, so the rays are rebuilt for the restored positions.
					if( ForbiddenPlacement() ) {
						AllRays();
						Invalidate();
					}
				}
				else if( e.Button == MouseButtons.Right && dist <= 3.0 ) {
					if( releasedSource is Lens_PlanoConvex ) {
						this.ContextMenuStrip = menuOnLens;
						return;
					}
					else if( releasedSource is ListView_GR ) {
						this.ContextMenuStrip = menuOnListView;
						return;
					}
					else if( releasedSource is ArrowVertical ) {
						this.ContextMenuStrip = menuOnArrow;
						return;
					}
					else if( releasedSource is Info_Resizable ) {
						this.ContextMenuStrip = menuOnInfo;
						return;
					}
				}
			}
			else if( e.Button == MouseButtons.Right && dist <= 3.0 ) {
				// empty place
				this.ContextMenuStrip = this.menuOnEmpty;
			}
		}

		private void OnMouseMove( object sender, MouseEventArgs e ) {
			if( mover.Move( e.Location ) ) {
				// Read after the move, so it reflects the lens's new bounds.
				RectangleF rect = lens.RectAround;

				float arrowX = arrow.Location.X;

				GraphicalObject source = mover.CaughtSource;

				if( source is Lens_PlanoConvex ) {
					ListLens_InfoUpdate();

					// Keeps the arrow's vertical span between Points[0] and Points[3], now
					// measured from the moved lens axis, with its X unchanged.
					PointF ptArrowT = arrow.Points[ 0 ];
					PointF ptArrowB = arrow.Points[ 3 ];
					float arrowLen = ptArrowT.Y - ptArrowB.Y;
					arrow.Location = new PointF( ptArrowT.X, lens.Location.Y + arrowLen );
					AllRays();
				}
				else if( source is ArrowVertical ) {
					AllRays();
				}

				// With the arrow inside the lens bounds the ideal image is hidden; the release
				// will move the object back.
				if( rect.Left <= arrowX && arrowX <= rect.Right ) {
					this.bImageTheory = false;
				}
				Invalidate();
			}
		}

		// Called before ContextMenuStrip open
		private void OnContextMenuChanged( object sender, EventArgs e ) {
			// Null comes from OnMouseDown resetting the menu, and nothing is shown then.
			if( this.ContextMenuStrip != null ) {
				CloseTuningForms();
				// The menu opens at the mouse-down point converted to screen coordinates.
				this.ContextMenuStrip.Show( this.PointToScreen( ptMouse_Down ) );
			}
		}

		private void CloseTuningForms() {
			this.lens.CloseTuningForm();
			this.listLens.CloseTuningForm();
			this.listRays.CloseTuningForm();
			this.info.CloseTuningForm();
		}

		//  ++++++++++++++++++++++++++++++++++
		//  +++  Restriction on placement   +++
		//  ++++++++++++++++++++++++++++++++++

		public bool ForbiddenPlacement() { // restricts all objects movings
			// Returns true only when the arrow's X lies within the lens bounds; the released
			// object, arrow or lens, goes back to its saved position.
			bool bForbiddenPlacement = false;

			RectangleF rect = lens.RectAround;
			float arrowX = this.arrow.Location.X;

			var releasedSource = mover.ReleasedSource;
			if( rect.Left <= arrowX && arrowX <= rect.Right ) {
				if( releasedSource is ArrowVertical ) {
					arrow.MoveToSavedPosition();
				}
				else if( releasedSource is Lens_PlanoConvex ) {
					lens.MoveToSavedPosition();
				}
				bForbiddenPlacement = true;
			}
			return bForbiddenPlacement;
		}

		//  ++++++++++++++++++++++
		//  +++  Rays routes   +++
		//  ++++++++++++++++++++++

		private void AllRays() {
			// Every ray starts at the arrow's location, its tip.
			float arrowX = this.arrow.Location.X;
			float arrowY = this.arrow.Location.Y;
			PointF ptArrowtop = this.arrow.Location;
			RectangleF lensRect = lens.RectAround;

			float focus = ( float )lens.Focus( this.indexRefraction_Air, this.indexRefraction_Glass );
			PointF ptlensC = lens.Location;
			PointF ptFocusFirst = new PointF( ptlensC.X - focus, ptlensC.Y );
			PointF ptFocusSecond = new PointF( ptlensC.X + focus, ptlensC.Y );

			// Clear ray variables
			ptsRay_1_Horizontal.Clear();
			ptsRay_2_ToLensCenter.Clear();
			ptsRay_3_ToNearFocus.Clear();
			ptsRay_4_ToFarFocus.Clear();

			// Clear all list columns except the first
			for( int i = 0; i < listRays.ItemsNumber; i++ ) {
				for( int j = 1; j < listRays.ColumnsNumber; j++ ) {
					listRays.Subitem( i, j, "  " );
				}
			}

			if( lensRect.Contains( arrow.Location ) ) {
				return;
			}

			if( arrowX < lensRect.Left ) {
				// The horizontal ray exists only when the tip is within the lens's vertical span;
				// otherwise it would miss the lens.
				if( lensRect.Top < arrowY && arrowY < lensRect.Bottom ) {
					ptsRay_1_Horizontal = RayRoute( ptArrowtop, 0 ); // horizontal ( → )
				}

				// Ray 2 is aimed at the lens center.
				ptsRay_2_ToLensCenter = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptArrowtop, ptlensC ) );

				PointF ptLensInner;
				// Ray 3 runs along the line through the tip and the near focal point, only when
				// that line crosses the segment from Point_A to Point_B between their Y values.
				if( Auxi_Geometry.Line_Crossing( ptArrowtop, ptFocusFirst, lens.Point_A, lens.Point_B,
					out ptLensInner ) ) {
					if( lens.Point_A.Y < ptLensInner.Y ) {
						if( ptLensInner.Y < lens.Point_B.Y ) {
							// Beyond the focal point the ray aims at it; between the focal point
							// and the lens it aims away from it, along the line from the focus
							// through the tip, so it still heads toward the lens.
							if( arrowX < ptFocusFirst.X ) {
								ptsRay_3_ToNearFocus = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptArrowtop, ptFocusFirst ) );
							}
							else {
								ptsRay_3_ToNearFocus = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptFocusFirst, ptArrowtop ) );
							}
						}
					}
				}

				// Ray 4 is aimed at the focal point on the far side of the lens.
				ptsRay_4_ToFarFocus = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptArrowtop, ptFocusSecond ) );
			} // if( arrowX < rect.Left )
			else {
				// Mirrored case for an arrow right of the lens: the horizontal ray points left
				// (angle π) and the two focal points swap roles.
				if( lensRect.Top < arrowY && arrowY < lensRect.Bottom ) {

					ptsRay_1_Horizontal = RayRoute( ptArrowtop, Math.PI );

				}

				ptsRay_2_ToLensCenter = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptArrowtop, ptlensC ) );

				PointF ptLensInner;
				if( Auxi_Geometry.Line_Crossing( ptArrowtop, ptFocusSecond, lens.Point_A, lens.Point_B,
					out ptLensInner ) ) {
					if( lens.Point_A.Y < ptLensInner.Y ) {
						if( ptLensInner.Y < lens.Point_B.Y ) {
							if( arrowX > ptFocusSecond.X ) {
								ptsRay_3_ToNearFocus = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptArrowtop, ptFocusSecond ) );
							}
							else {
								ptsRay_3_ToNearFocus = RayRoute( ptArrowtop,
									Auxi_Geometry.Angle( ptFocusSecond, ptArrowtop ) );
							}
						}
					}
				}
				ptsRay_4_ToFarFocus = RayRoute( ptArrowtop, Auxi_Geometry.Angle( ptArrowtop, ptFocusFirst ) );
			}

			ListRaysUpdate();
		}

		public double[] DistancesToCrossings( PointF ptSource, PointF ptEnd,
			out PointF ptOnCurve_L, out PointF ptOnCurve_R ) {

			// A distance of lenLong + 1 means no crossing, so RayRoute's test against lenLong
			// rejects it.
			double lenLong1 = this.lenLong + 1.0;
			PointF ptCross_L = new PointF(), ptCross_R = new PointF();
			int numCross;

			double[] dists = new double[ 2 ];
			for( int i = 0; i < dists.Length; i++ ) {
				dists[ i ] = lenLong1;
			}
			ptOnCurve_L = new PointF( 0.0F, 0.0F );
			ptOnCurve_R = new PointF( 0.0F, 0.0F );

			// left arc
			Auxi_Geometry.RayArc_CrossingsInOrder( ptSource, ptEnd, this.lens.Center_lens_L, this.lens.Radius_lens_L, Auxi_Convert.RadianToDegree( this.lens.Lens_Left.AngleCenterToA ), Auxi_Convert.RadianToDegree( -1.0 * 2.0 * this.lens.Lens_Left.AlphaAngle ),
				out numCross, out ptCross_L, out ptCross_R );
			if( numCross > 0 ) {
				dists[ 0 ] = Auxi_Geometry.Distance( ptSource, ptCross_L );
				ptOnCurve_L = ptCross_L;
			}

			// right arc
			Auxi_Geometry.RayArc_CrossingsInOrder( ptSource, ptEnd, this.lens.Center_lens_R, this.lens.Radius_lens_R, Auxi_Convert.RadianToDegree( this.lens.Lens_Right.AngleCenterToA ), Auxi_Convert.RadianToDegree( -1.0 * 2.0 * this.lens.Lens_Right.AlphaAngle ),
			   out numCross, out ptCross_L, out ptCross_R );
			if( numCross > 0 ) {
				dists[ 1 ] = Auxi_Geometry.Distance( ptSource, ptCross_L );
				ptOnCurve_R = ptCross_L;
			}

			// Index 0 holds the left surface distance and index 1 the right; each out point stays
			// (0,0) when its surface is not crossed.
			return dists;
		}

		public List<PointF> RayRoute( PointF ptSource, double angleRay ) {
			double lenLong1 = lenLong + 1.0;
			PointF ptEnd, ptOnCurve_L, ptOnCurve_R;

			double[] dists;
			double angleArcTangent;
			int fromWhichArc;
			// For a ray that passes through the lens once, the result is the source, the two
			// surface points and the far end.
			List<PointF> pts = new List<PointF>(); // route of ray
			OpticalBorder border;
			RayBorderInteraction interact;
			PointF ptOnCurve;

			// first (or single) point
			pts.Add( ptSource );

			do {
				// find border (external optical)
				ptEnd = Auxi_Geometry.PointToPoint( ptSource, angleRay, lenLong1 );
				dists = DistancesToCrossings( ptSource, ptEnd, out ptOnCurve_L, out ptOnCurve_R );
				// fromWhichArc gets the index of the nearer surface; if neither is closer than
				// lenLong the ray leaves the lens and the loop ends.
				if( Auxi_Common.MinValue( dists, false, out fromWhichArc ) >= lenLong ) {
					break;
				}

				// border
				if( fromWhichArc == 0 ) { // left arc
					// The surface tangent at the crossing is perpendicular to the radius, hence
					// the radius angle minus π/2.
					angleArcTangent = Auxi_Common.LimitedRadian( Auxi_Geometry.Angle( lens.Center_lens_L, ptOnCurve_L ) - ( Math.PI / 2.0 ) );
					border = new OpticalBorder( "OptBorder", ptOnCurve_L, angleArcTangent, 70.0
						, this.indexRefraction_Air, this.indexRefraction_Glass );
				}
				else { // right arc
					angleArcTangent = Auxi_Common.LimitedRadian( Auxi_Geometry.Angle( lens.Center_lens_R, ptOnCurve_R ) - ( Math.PI / 2.0 ) );
					border = new OpticalBorder( "OptBorder", ptOnCurve_R, angleArcTangent, 70.0
						, this.indexRefraction_Air, this.indexRefraction_Glass );
				}

				// interaction
				interact = border.Interaction( ptSource, angleRay, lenLong1 );
				ptOnCurve = interact.TouchPoint;
				pts.Add( ptOnCurve );
				angleRay = interact.AngleOut;
				ptSource = ptOnCurve;
			}
			while( true );

			// The last segment cast ends lenLong + 1 from the final point, standing in for
			// infinity.
			pts.Add( ptEnd );

			return pts;
		}

		public void ListRaysUpdate() {
			// Distance and height of the arrow fill row 0 of the table.
			distArrow = Math.Abs( this.lens.Location.X - this.arrow.Location.X );
			hArrow = this.arrow.Height;

			listRays.Subitem( 0, 1, distArrow.ToString( "F2" ) );
			listRays.Subitem( 0, 2, hArrow.ToString( "F2" ) );

			// image by equations (ideal)
			bImageTheory = lens.ImageByEquations( this.indexRefraction_Air, this.indexRefraction_Glass, distArrow, hArrow, out dist_ImageTheory, out h_ImageTheory );
			if( bImageTheory ) {
				if( this.arrow.Location.X < this.lens.Location.X ) {
					// The ideal image lies on the opposite side of the lens from the arrow.
					cxImage = this.lens.Location.X + this.dist_ImageTheory;
				}
				else {
					cxImage = this.lens.Location.X - this.dist_ImageTheory;
				}
				// Example: with focal length 200, an arrow at distance 100 gives a positive listed
				// distance and one at 300 a negative one.
				distTheoryForList = ( distArrow < lens.Focus( this.indexRefraction_Air, this.indexRefraction_Glass ) ) ? Math.Abs( dist_ImageTheory ) : -Math.Abs( dist_ImageTheory );
				listRays.Subitem( 1, 1, distTheoryForList.ToString( "F2" ) );
				listRays.Subitem( 1, 2, h_ImageTheory.ToString( "F2" ) );
			}
			else {
				listRays.Subitem( 1, 1, "  " );
				listRays.Subitem( 1, 2, "  " );
			}

			// image by construction
			iRow_NearestImage = -1;
			dxMin = 4000.0F;
			UpdateListRow( 2, ptsRay_1_Horizontal, ptsRay_2_ToLensCenter, out ptCross_12 );
			UpdateListRow( 3, ptsRay_1_Horizontal, ptsRay_3_ToNearFocus, out ptCross_13 );
			UpdateListRow( 4, ptsRay_1_Horizontal, ptsRay_4_ToFarFocus, out ptCross_14 );
			UpdateListRow( 5, ptsRay_2_ToLensCenter, ptsRay_3_ToNearFocus, out ptCross_23 );
			UpdateListRow( 6, ptsRay_2_ToLensCenter, ptsRay_4_ToFarFocus, out ptCross_24 );
			UpdateListRow( 7, ptsRay_3_ToNearFocus, ptsRay_4_ToFarFocus, out ptCross_34 );
			// The marker is written after all six rows, because each UpdateListRow call clears
			// column 3 of its own row.
			if( iRow_NearestImage >= 0 ) {
				listRays.Subitem( iRow_NearestImage, 3, "  * " );
			}
		}

		public void UpdateListRow( int iRow, List<PointF> ptsA, List<PointF> ptsB, out PointF ptCross ) {
			float cxLens = this.lens.Location.X;
			float cyLens = this.lens.Location.Y;

			// Only rays with exactly 4 points count: source, two surface points and far end.
			if( ptsA.Count == 4 && ptsB.Count == 4 ) {
				// Crosses the lines of the outgoing segments, points 2 to 3, of both rays.
				if( Auxi_Geometry.Line_Crossing( ptsA[ 2 ], ptsA[ 3 ], ptsB[ 2 ], ptsB[ 3 ],
					out ptCross ) ) {
					float distanceToImage = Math.Abs( cxLens - ptCross.X );
					// The constructed distance takes the same sign as the ideal one, so both rows
					// read alike.
					if( distTheoryForList < 0.0f ) {
						distanceToImage *= -1.0f;
					}
					listRays.Subitem( iRow, 1, distanceToImage.ToString( "F2" ) );
					// Height is measured upward from the axis, since screen Y grows downward.
					listRays.Subitem( iRow, 2, ( cyLens - ptCross.Y ).ToString( "F2" ) );

					if( bImageTheory ) {
						// Nearness is judged by X only, and only when an ideal image exists.
						float dxNew = Math.Abs( this.cxImage - ptCross.X );
						if( dxMin > dxNew ) {
							dxMin = dxNew;
							ptImageNearestToTheory = new PointF( ptCross.X, ptCross.Y );
							iRow_NearestImage = iRow;
						}
					}
				}
				else {
					listRays.Subitem( iRow, 1, "  " );
					listRays.Subitem( iRow, 2, "  " );
				}
			}
			else {
				listRays.Subitem( iRow, 1, "  " );
				listRays.Subitem( iRow, 2, "  " );
				// Marks the crossing as absent for the pair.
				ptCross = new PointF( -1.0F, -1.0F );
			}

			// reset column for sign 'nearest' ('*')
			listRays.Subitem( iRow, 3, "  " );
		}

		//  +++++++++++++++++++
		//  +++  Menu items   +++
		//  +++++++++++++++++++

		// Menu lens

		private void Click_miModify_Lens( object sender, EventArgs e ) {
			// The dialog opens at the mouse-up point, and ParamsChanged refreshes everything when
			// the values change.
			lens.ParametersDialog( this, new EventHandler( ParamsChanged ), this.PointToScreen( this.ptMouse_Up ) );
		}

		// for lens
		private void ParamsChanged( object sender, EventArgs ea ) {
			// Shared by the lens, list and info dialogs: it refreshes the lens table, rebuilds the
			// rays and re-registers the objects.
			ListLens_InfoUpdate();
			AllRays();
			RenewMover();
		}

		// Menu arrow

		private void Opening_menuOnArrow( object sender, CancelEventArgs e ) {
			ToolStripItemCollection items = menuOnArrow.Items;
			// Enabled only when the smallest allowed distance, half the lens thickness plus 1, is
			// below the largest, the room on the arrow's side minus 10. Example: lens X 700 with
			// the arrow on the left gives 690, and thickness 40 gives 21, so the item is enabled.
			double heightHaif = lens.Thickness / 2.0 + 1.0;
			double distMax;
			if( arrow.Location.X < lens.Location.X ) {
				distMax = lens.Location.X - 10.0F;
			}
			else {
				distMax = ClientSize.Width - lens.Location.X - 10.0F;
			}
			items[ "miPrecisePositioning_Arrow" ].Enabled = heightHaif < distMax;
		}

		private void Click_miArrow_Color( object sender, EventArgs e ) {
			ColorDialog cd = new ColorDialog();
			cd.Color = arrow.Color;
			if( cd.ShowDialog() == DialogResult.OK ) {
				arrow.Color = cd.Color;
				// The image color follows the new arrow color.
				this.clrArrowImage = Auxi_Colours.IntermediateClr( 0.5, arrow.Color, Color.White );
				Invalidate();
			}
		}

		private void Click_miArrow_PrecisePositioning( object sender, EventArgs e ) {
			if( this.arrow.Location.X < lens.Location.X ) {
				// The dialog's range matches the bounds checked in Opening_menuOnArrow; the value
				// is a distance from the lens center, not an X coordinate.
				Form_NewValue_FromRange fnvf
					= new Form_NewValue_FromRange( lens.Location.X - arrow.Location.X, "Set distance from lens center",
					lens.Thickness / 2.0 + 1.0, lens.Location.X - 10.0F, "F2", this.PointToScreen( ptMouse_Up ) );
				if( fnvf.ShowDialog() == DialogResult.OK ) {
					float newX = ( float )fnvf.NewValue;
					PointF[] arrowPts = arrow.Points;
					// Keeps the arrow's span between Points[0] and Points[3] while placing it
					// relative to the lens axis.
					float arrowHeight = arrowPts[ 0 ].Y - arrowPts[ 3 ].Y;
					arrow.Location = new PointF( lens.Location.X - newX, lens.Location.Y + arrowHeight );
					// Rays and mover are refreshed after the arrow has moved.
					AllRays();
					RenewMover();
				}
			}
			else {
				Form_NewValue_FromRange fnvf
					= new Form_NewValue_FromRange( arrow.Location.X - lens.Location.X, "Set distance from lens center",
					lens.Thickness / 2.0 + 1.0, ClientSize.Width - lens.Location.X - 10.0F, "F2", this.PointToScreen( ptMouse_Up ) );
				if( fnvf.ShowDialog() == DialogResult.OK ) {
					float newX = ( float )fnvf.NewValue;
					PointF[] arrowPts = arrow.Points;
					float arrowHeight = arrowPts[ 0 ].Y - arrowPts[ 3 ].Y;
					arrow.Location = new PointF( lens.Location.X + newX, lens.Location.Y + arrowHeight );
					AllRays();
					RenewMover();
				}
			} // if( arrow.Location.X < lens.Location.X )
		} // Click_miArrow_PrecisePositioning

		// Menu list

		private void Click_miModify_ListView( object sender, EventArgs e ) {
			// Acts on the list caught by the last mouse press.
			listPressed.ParametersDialog( this, new EventHandler( ParamsChanged ), this.PointToScreen( this.ptMouse_Up ) );
		}

		private void Click_miDefaultView_ListView( object sender, EventArgs e ) {
			// IDs tell which list was pressed; the rays list is rebuilt empty and refilled by
			// ListRaysUpdate, while the lens list fills itself.
			if( this.listPressed.ID == this.listRays.ID ) {
				ListRays_default_view( this.listRays.Location );
				ListRaysUpdate();
			}
			else {
				ListLens_default_view( this.listLens.Location );
			}

			// The rebuilt list is a new object, so the mover must be renewed.
			RenewMover();
		}

		// Menu info

		private void Click_miModify_Info( object sender, EventArgs e ) {
			info.ParametersDialog( this, new EventHandler( ParamsChanged ), this.PointToScreen( this.ptMouse_Up ) );
		}

		private void Opening_menuOnEmpty( object sender, CancelEventArgs e ) {
			ToolStripItemCollection items = menuOnEmpty.Items;
			( items[ "miArrowsOnRays" ] as ToolStripMenuItem ).Checked = this.bShowArrowsOnRays;
		}

		private void Click_miFont( object sender, EventArgs e ) {
			FontDialog fd = new FontDialog();
			fd.Font = fntSelected;
			if( fd.ShowDialog() == DialogResult.OK ) {
				// Stored here too, so it is saved and used for the focal labels and ray names.
				fntSelected = fd.Font;
				this.lens.Font_PointNames = fntSelected;
				this.listLens.Font = fntSelected;
				this.listRays.Font = fntSelected;
				this.info.Font = fntSelected;
				Invalidate();
			}
		}

		private void Click_miColor_Ray( object sender, EventArgs e ) {

			ColorDialog cd = new ColorDialog();
			cd.Color = this.penRay.Color;
			if( cd.ShowDialog() == DialogResult.OK ) {
				// The chained assignment keeps the arrowhead brush the same color as the ray pen.
				brushArrows.Color = this.penRay.Color = cd.Color;
				Invalidate();
			}
		}

		private void DropDownOpening_miRayWidth( object sender, EventArgs e ) {
			ToolStripMenuItem miRayWidth = ( ToolStripMenuItem )sender;
			ToolStripItemCollection items = miRayWidth.DropDownItems;
			( items[ 0 ] as ToolStripMenuItem ).Checked = ( ( int )penRay.Width == 1 );
			( items[ 1 ] as ToolStripMenuItem ).Checked = ( ( int )penRay.Width == 2 );
		}

		private void Click_miRayWidth_1( object sender, EventArgs e ) {
			this.penRay.Width = 1;
			Invalidate();
		}

		private void Click_miRayWidth_2( object sender, EventArgs e ) {
			this.penRay.Width = 2;
			Invalidate();
		}

		private void Click_miArrowsOnRays( object sender, EventArgs e ) {
			this.bShowArrowsOnRays = !this.bShowArrowsOnRays;
			Invalidate();
		}

		private void Click_miColor_RayImaginable( object sender, EventArgs e ) {
			ColorDialog cd = new ColorDialog();
			cd.Color = penRayImaginable.Color;
			if( cd.ShowDialog() == DialogResult.OK ) {
				penRayImaginable.Color = cd.Color;
				Invalidate();
			}
		}

		private void Click_miDefaultView( object sender, EventArgs e ) {
			// Objects are rebuilt first, since AllRays reads the new lens and arrow and RenewMover
			// registers them.
			this.DefaultView();
			AllRays();
			RenewMover();
		}

		//  +++++++++++++++++++++
		//  +++ With registry   +++
		//  +++++++++++++++++++++

		private void SaveIntoRegistry() {
			// The key is the main form's key plus this form's name.
			string subKey = Form_Main.strRegKey + strAddRegKey;

			RegistryKey rk = null;
			try {
				rk = Registry.CurrentUser.CreateSubKey( subKey );
				if( rk != null ) {
					// Nineteen strings: version, client size (2), font (3), ray pen (6: ARGB,
					// width, dash style), arrows flag, and imaginable-ray pen (6);
					// RestoreFromRegistry reads them back at the same offsets.
					rk.SetValue( nameMain, new string[] {
						this.m_version.ToString()
						, ClientSize.Width.ToString()
						, ClientSize.Height.ToString()
						, fntSelected.Name.ToString()
						, fntSelected.SizeInPoints.ToString()
						, ( ( int ) fntSelected.Style).ToString()
						, penRay.Color.A.ToString()
						, penRay.Color.R.ToString()
						, penRay.Color.G.ToString()
						, penRay.Color.B.ToString()
						, penRay.Width.ToString()
						, ( ( int ) penRay.DashStyle).ToString()
						, this.bShowArrowsOnRays.ToString()
						, penRayImaginable.Color.A.ToString()
						, penRayImaginable.Color.R.ToString()
						, penRayImaginable.Color.G.ToString()
						, penRayImaginable.Color.B.ToString()
						, penRayImaginable.Width.ToString()
						, ( ( int ) penRayImaginable.DashStyle).ToString() }
					, RegistryValueKind.MultiString );

					// Each object is saved under its own name, and RestoreFromRegistry reads it
					// back with the same name.
					this.info.IntoRegistry( rk, "Info" );

					this.lens.IntoRegistry( rk, "0" );
					this.arrow.IntoRegistry( rk, "1" );
					this.listLens.IntoRegistry( rk, "listLens" );
					this.listRays.IntoRegistry( rk, "listRays" );
				}
			}
			catch { }
			finally {
				if( rk != null ) {
					rk.Close();
				}
			}
		}

		private void RestoreFromRegistry() {
			string subKey = Form_Main.strRegKey + strAddRegKey;

			RegistryKey rk = null;
			try {
				rk = Registry.CurrentUser.OpenSubKey( subKey );

				if( rk != null ) {
					string[] strs = ( string[] )rk.GetValue( nameMain );
					// Accepts only a value with exactly 19 strings whose version matches;
					// otherwise nothing is restored.
					if( strs != null && strs.Length == 19 && Convert.ToInt32( strs[ 0 ] ) == m_version ) {
						ClientSize = Auxi_Convert.ToSize( strs, 1 );
						fntSelected = Auxi_Convert.ToFont( strs, 3 );
						penRay = Auxi_Convert.ToPen( strs, 6 );
						// Keeps the arrowhead brush in step with the restored ray pen.
						brushArrows.Color = penRay.Color;
						this.bShowArrowsOnRays = Convert.ToBoolean( strs[ 12 ] );
						penRayImaginable = Auxi_Convert.ToPen( strs, 13 );

						info = Info_Resizable.FromRegistry( this, this.mover, rk, "Info" );

						lens = Lens_DoubleConvex.FromRegistry( this, this.mover, rk, "0" );
						arrow = ArrowVertical.FromRegistry( this, this.mover, rk, "1" );
						listLens = ListView_GR.FromRegistry( this, this.mover, rk, "listLens" );
						listRays = ListView_GR.FromRegistry( this, this.mover, rk, "listRays" );

						// If any object fails to load, bRestored stays false and OnLoad falls back
						// to DefaultView, which rebuilds every object; the size, font and pens
						// read above stay as read.
						if( fntSelected == null || info == null || lens == null || arrow == null || listLens == null || listRays == null ) {
							return;
						}

						this.clrArrowImage = Auxi_Colours.IntermediateClr( 0.5, arrow.Color, Color.White );
						// Set last, only after every object was read successfully.
						this.bRestored = true;
					}
				}
			}
			catch { }
			finally {
				if( rk != null ) {
					rk.Close();
				}
			}
		}
	}
}
