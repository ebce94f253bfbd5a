/*
 * Shows a concave mirror and a flashlight on a form, and traces the flashlight's ray as it
 * reflects inside the mirror arc, with a table of derived values. Every screen object is
 * registered in one Mover. Mouse down, move and up go through it to press, drag and release
 * objects. After a drag, RayRoute rebuilds the ray points and refreshes the table, and OnPaint
 * draws the result. On load, state comes from the registry, or DefaultView builds a fixed layout
 * if that fails; closing writes it back. Any time objects are replaced, RenewMover must run so the
 * new objects can be grabbed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MoveGraphLibrary;
using Microsoft.Win32;

namespace GeometricOptics
{
	/// <summary>
	/// Represents an illustration of a term.
	/// </summary>
	public class Form_Mirror_Concave:Form
	{
		/// <summary>
		/// Holds the designer-created context menus and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Appended to Form_Main.strRegKey to form this window's registry subkey under the current
		/// user.
		/// </summary>
		private const string strAddRegKey = "Form_Mirror_Concave";

		/// <summary>
		/// Name of the multi-string value that holds the window size, the selected font and the ray
		/// pen.
		/// </summary>
		private const string nameMain = "MainParams";

		//Member variables.
		private Mover mover;
		/// <summary>
		/// Gives the screen point where a context menu opens, and is the start of the
		/// click-versus-drag distance in OnMouseUp.
		/// </summary>
		private Point ptMouse_Down;
		/// <summary>
		/// Parameter dialogs open at this point, converted to screen coordinates.
		/// </summary>
		private Point ptMouse_Up;
		/// <summary>
		/// Shared font for mirror point names, the parameter list and the info block; Click_miFont
		/// updates all three together.
		/// </summary>
		private Font fntSelected;
		/// <summary>
		/// Written as the first saved string; restore accepts saved data only when it equals this
		/// number, so changing it discards saved layouts.
		/// </summary>
		private int m_version=801;

		//Object variables.
		private Mirror_Concave mirror;
		/// <summary>
		/// Its RaySource and Angle are the start point and direction of the traced ray.
		/// </summary>
		private Flashlight flash_light;
		/// <summary>
		/// Polyline of the ray: source, first hit on the mirror, each later hit, then a far exit
		/// point. It is empty when the ray does not reach the mirror.
		/// </summary>
		private List<PointF> ptsRay=new List<PointF>();
		/// <summary>
		/// Replaced by DefaultView and by restore, so color and width chosen from the menu last
		/// only until one of those runs.
		/// </summary>
		private Pen penRay=new Pen(Color.Red);
		/// <summary>
		/// Draws the short gray segments from each reflection point toward the mirror center.
		/// </summary>
		private Pen penAuxi=new Pen(Color.DarkGray);
		/// <summary>
		/// Set on mouse down over a comment; the comment menu's font and color handlers act on this
		/// object.
		/// </summary>
		private Comment_ToRectangle cmntPressed;
		/// <summary>
		/// Row indices 0 to 9 match the label order set in List_default_view, and ListParamsUpdate
		/// writes values by those indices.
		/// </summary>
		private ListView_GR listParams;

		//Annotation variables.
		private string txtInfo=
			"Radius of curvature can be changed" +"\n"+
			"by moving the mirror central part." +"\n"+
			"Mirror diameter can be changed by moving any end;" +"\n"+
			"sagitta can be changed by moving" +"\n"+
			"middle point of the reflective side." +"\n"+
			"Menu can be called at any place.";
		/// <summary>
		/// Resizable text block that shows txtInfo.
		/// </summary>
		private Info_Resizable info;

		//Flag variables.
		private bool bAfterInit=false;
		/// <summary>
		/// Set only when every restored object and setting is non-null; otherwise OnLoad builds the
		/// default view.
		/// </summary>
		private bool bRestored=false;

		/// <summary>
		/// The Mover is created here, before OnLoad, because every restored or default object is
		/// constructed with it.
		/// </summary>
		public Form_Mirror_Concave()
		{
			//Required to initialize variables

			InitializeComponent();

			// Initialize other variables

			mover=new Mover(this);
			// Starting font; a successful restore replaces it.
			fntSelected=this.Font;
		}

		/// <summary>
		/// Processes the Load event.
		/// </summary>
		/// <param name="sender">Object that sent the event</param>
		/// <param name="e">Data of the event</param>
		private void OnLoad(object sender,EventArgs e)
		{
			// Restore runs first, and DefaultView fills in only when restore did not fully
			// succeed.
			RestoreFromRegistry();
			if(!bRestored)DefaultView();

			//Additional arrangements.

			RayRoute();

			//Completion of form construction.

			RenewMover();
			// Set after the first RenewMover, so that call does not invalidate while loading;
			// later RenewMover calls repaint.
			bAfterInit=true;
		}

		/// <summary>
		/// Processes the FormClosing event.
		/// </summary>
		/// <param name="sender">Object that sent the event</param>
		/// <param name="e">Data of the event</param>
		private void OnFormClosing(object sender,FormClosingEventArgs e)
		{
			// Tuning forms are closed before the current state is written to the registry.
			CloseTuningForms();
			SaveIntoRegistry();
		}

		/// <summary>
		/// Builds all objects anew at fixed coordinates, replacing any earlier ones. Callers must
		/// then run RayRoute and RenewMover, as Click_miDefaultView does.
		/// </summary>
		private void DefaultView()
		{
			// Supplies the side and top margins used to place the info block.
			Spaces sp=new Spaces(this);
			ClientSize=new Size(900,650);

			info=new Info_Resizable(this,mover,
				new PointF(sp.FormSideSpace,sp.FormTopSpace),txtInfo,fntSelected);
			info.BackColor=Color.LightYellow;

			// Resets the ray to red at the default pen width of 1.
			penRay=new Pen(Color.Red);

			// Places the mirror at a fixed point with fixed construction arguments and a light
			// blue fill.
			mirror=new Mirror_Concave(this,mover,new PointF(750,270),
				500,300,0,Color.LightBlue);
			mirror.Font_PointNames=fntSelected;
			mirror.Show_LinesToEnds=false;
			// Point names and marks are hidden, so the drawing shows the mirror and ray only.
			mirror.ShowName_G=mirror.ShowName_N=mirror.ShowName_E=false;
			mirror.ShowMark_G=mirror.ShowMark_N=mirror.ShowMark_E=false;
			// RayRoute and ForcedRelocation compare Point_A and Point_B coordinates in a way that
			// fits this unrotated orientation.
			mirror.Rotatable=false;

			// The flashlight starts at angle 0, 60 pixels above the mirror center, so its ray runs
			// parallel to the axis.
			flash_light=new Flashlight(this,mover,
				new PointF(180,mirror.Center.Y-60),0);

			// Places the parameter list at its default spot.
			List_default_view(new PointF(110,360));
		}

		/// <summary>
		/// Creates a new parameter list whose top-left corner is at ptLT. The 20 strings form 10
		/// rows of label and blank value, and ListParamsUpdate fills the values later.
		/// </summary>
		private void List_default_view(PointF ptLT)
		{
			string[] arrColumns={"Parameter","Value"};
			string[] arrValues=
			{
				"Radius of curvature (R = CM)",
				"   ",
				"Mirror diameter (AB)",
				"   ",
				"Sagitta (s = HM)",
				"   ",
				"s / R ratio",
				"   ",
				"Ray source angle",
				"   ",
				"Ray distance to principal axis",
				"   ",
				"Reflected ray angle",
				"   ",
				"Focal length (f = R/2)",
				"   ",
				"Deviation from focal point on axis (dX)",
				"   ",
				"Relative deviation (dX / f)",
				"   "
			};

			listParams=new ListView_GR(this,mover,
				new RectangleF(ptLT.X,ptLT.Y,300,200),
				arrColumns,fntSelected,
				arrValues,fntSelected,-1);
			// Lets the list grow to fit all 10 rows, then sizes it to its content.
			listParams.MaximumHeightLimit=ListMaxHeight.None;
			listParams.OptimalHeight();
			listParams.OptimalWidth();
			// Widens the value column by half, then sets the list width to the column sum plus 16
			// pixels.
			listParams.SetColumnWidth(1,listParams.ColumnsWidth[1]*1.5f);
			listParams.Width=listParams.ColumnsSumWidth+16;
			listParams.ShowVerGrid=true;
			// Underlines rows 3 and 6 to separate the row groups visually.
			listParams.UnderlinedItems=new int[]{3,6};
			// Adds a note at the bottom right of the list stating that angles are in degrees.
			listParams.SetComment(Side.Bottom,SideAlignment.Right,4,
				"All angles are in degrees",fntSelected,0,ForeColor);
		}

		/// <summary>
		/// Writes the value column from the mirror and from ptsRay. Rows 0–3 and 7 are always
		/// filled. Rows 4 and 6 need at least three ray points. Rows 5, 8 and 9 also need a
		/// horizontal rightward incoming ray whose reflected segment crosses the segment between
		/// BasicPoints[6] and [8]. For example, R = 300 gives f = 150, and a crossing 15 pixels
		/// from BasicPoints[7] gives dX 15.00 and ratio 0.100.
		/// </summary>
		public void ListParamsUpdate()
		{
			listParams.Subitem(0,1,mirror.RadiusCurvature.ToString("F2"));
			listParams.Subitem(1,1,mirror.Diameter.ToString("F2"));
			listParams.Subitem(2,1,mirror.Sagitta.ToString("F2"));
			// With R at zero, double division gives infinity or NaN rather than throwing.
			listParams.Subitem(3,1,((mirror.Sagitta/mirror.RadiusCurvature)).ToString("F3"));

			double dblf=mirror.RadiusCurvature/2;
			listParams.Subitem(7,1,dblf.ToString("F2"));

			double dblX;
			// Points 0, 1 and 2 are needed: source, first hit, and the next point after
			// reflection.
			if(ptsRay.Count>2)
			{
				// Incoming angle: direction from source to first hit, in degrees and passed
				// through LimitedDegree.
				listParams.Subitem(4,1,
					Auxi_Common.LimitedDegree(
					Auxi_Convert.RadianToDegree(
					Auxi_Geometry.Angle(ptsRay[0],ptsRay[1]))).ToString("F2"));
				// Reflected angle: direction of the segment leaving the first hit point.
				listParams.Subitem(6,1,
					Auxi_Common.LimitedDegree(
					Auxi_Convert.RadianToDegree(
					Auxi_Geometry.Angle(ptsRay[1],ptsRay[2]))).ToString("F2"));

				// Index 7 serves as the reference point on the axis, and indices 6 and 8 bound the
				// segment the reflected ray is tested against.
				PointF[] arrFocusRay=mirror.BasicPoints;
				PointF ptLeftEnd=ptsRay[0];

				// Only a ray parallel to the x axis moving right gets the distance and deviation
				// rows.
				if(ptLeftEnd.Y==ptsRay[1].Y && ptLeftEnd.X<ptsRay[1].X )
				{
					PointF ptCrossing=new PointF();
					if(Auxi_Geometry.Crossing_Segments(
						ptsRay[1],ptsRay[2],arrFocusRay[6],arrFocusRay[8],
						ref ptCrossing))
					{
						// Distance of the horizontal ray from the mirror's point M, measured along
						// y.
						listParams.Subitem(5,1,
							Math.Abs(ptsRay[0].Y-mirror.Point_M.Y).ToString("F2"));

						// dX is the horizontal gap between where the reflected ray crosses the
						// tested segment and BasicPoints[7].
						dblX=Math.Abs(arrFocusRay[7].X-ptCrossing.X);
						listParams.Subitem(8,1,dblX.ToString("F2"));
						listParams.Subitem(9,1,(dblX/dblf).ToString("F3"));
					}
					else
					{
						// Blank values replace stale numbers from an earlier ray.
						listParams.Subitem(5,1,"  ");
						listParams.Subitem(8,1,"  ");
						listParams.Subitem(9,1,"  ");
					}
				}
				else
				{
					// Any tilted or leftward ray leaves these three rows blank.
					listParams.Subitem(5,1,"  ");
					listParams.Subitem(8,1,"  ");
					listParams.Subitem(9,1,"  ");
				}
			}
			else
			{
				// With no reflection, only the geometry rows keep values.
				listParams.Subitem(4,1,"  ");
				listParams.Subitem(5,1,"  ");
				listParams.Subitem(6,1,"  ");
				listParams.Subitem(8,1,"  ");
				listParams.Subitem(9,1,"  ");
			}
		}

		/// <summary>
		/// Fills the space of the relocation mechanism in accordance with the current parameters.
		/// </summary>
		public void RenewMover()
		{
			// Rebuilds the Mover's list from the current object references, so objects replaced by
			// restore or default view become grabbable.
			mover.Clear();

			mirror.IntoMover(mover,0);
			flash_light.IntoMover(mover,0);
			listParams.IntoMover(mover,0);
			info.IntoMover(mover,0);

			// During load this is skipped; afterwards the form repaints.
			if(bAfterInit)Invalidate();
		}

		private void OnPaint(object sender,PaintEventArgs e)
		{
			Graphics gfx=e.Graphics;

			// Later draws paint over earlier ones, so the list and info block cover the mirror and
			// ray.
			mirror.Draw(gfx);

			flash_light.Draw(gfx);
			// With 0 or 1 points the loop body never runs and no ray is drawn.
			for(int i=0;i<ptsRay.Count-1;i++)
			{
				gfx.DrawLine(penRay,ptsRay[i],ptsRay[i+1]);

				// i runs from 1 to Count − 2, so only the reflection points get the 40-pixel gray
				// segment toward the mirror center. The source and the exit point get none.
				if(i>0)
				{
					PointF ptAux=ptsRay[i];
					gfx.DrawLine(penAuxi,ptAux,Auxi_Geometry.PointToPoint(
						ptAux,Auxi_Geometry.Angle(ptAux,mirror.Center),40));
				}
			}

			listParams.Draw(gfx);

			info.Draw(gfx);
		}

		private void OnMouseDown(object sender,MouseEventArgs e)
		{
			//Stores mouse-down position.
			ptMouse_Down=e.Location;

			// Catch succeeds only over a registered object; CaughtSource and CaughtNode say which
			// object and which part.
			if(mover.Catch(e.Location,e.Button))
			{
				GraphicalObject gro=mover.CaughtSource;
				int nNode=mover.CaughtNode;
				if(gro is Mirror_Concave)
				{
					(gro as Mirror_Concave).Press(e.Location,e.Button,nNode);
				}
				else if(gro is Flashlight)
				{
					(gro as Flashlight).Press(e.Location,e.Button,nNode);
				}
				else if(gro is ListView_GR)
				{
					// The list and info handlers use the form's single instances rather than the
					// caught reference.
					listParams.Press(e.Location,e.Button,nNode);
				}
				else if(gro is Comment_ToRectangle)
				{
					// Kept so the comment menu, shown on the following mouse up, acts on this
					// comment.
					cmntPressed=gro as Comment_ToRectangle;
					cmntPressed.Press(e.Location,e.Button,nNode);
				}
				else if(gro is Info_Resizable)
				{
					info.Press(e.Location,e.Button,nNode);
				}
			}

			// Cleared on every press, so setting a menu on mouse up always raises
			// ContextMenuStripChanged, even when the same menu is chosen again.
			this.ContextMenuStrip=null;
		}

		private void OnMouseUp(object sender,MouseEventArgs e)
		{
			//Stores mouse-up position.
			ptMouse_Up=e.Location;

			// A press and release within 3 pixels counts as a click; a longer move counts as a
			// drag.
			Double dblDist=Auxi_Geometry.Distance(ptMouse_Down,ptMouse_Up);

			int nPartID;
			int nNodeID;
			// Release returns true only when an object was caught on mouse down.
			if(mover.Release(out nPartID,out nNodeID))
			{
				GraphicalObject golCurr=mover.ReleasedSource;

				if(e.Button==MouseButtons.Left)
				{
					// If the drop puts the flashlight over or right of the mirror's left end, the
					// object goes back to its saved position and the ray is recomputed.
					if(ForcedRelocation())
					{
						RayRoute();
						Invalidate();
					}
				}
				else if(e.Button==MouseButtons.Right)
				{
					// A right-button drag that had to be undone gets no context menu.
					if(ForcedRelocation())
					{
						RayRoute();
						Invalidate();
						return;
					}

					// A right click on an object picks the menu that matches its type.
					if(dblDist<=3)
					{
						if(golCurr is Mirror_Concave)
							this.ContextMenuStrip=menuOnMirror;
						else if(golCurr is Flashlight)
							this.ContextMenuStrip=menuOnFlashlight;
						else if(golCurr is ListView_GR)
							this.ContextMenuStrip=menuOnListView;
						else if(golCurr is Comment_ToRectangle)
							this.ContextMenuStrip=menuOnComment;
						else if(golCurr is Info_Resizable)
							this.ContextMenuStrip=menuOnInfo;
					}
				}
			}
			else if(e.Button==MouseButtons.Right && dblDist<=3)
			{
				// A right click on empty space opens the general menu.
				this.ContextMenuStrip=menuOnEmpty;
			}
		}

		private void OnMouseMove(object sender,MouseEventArgs e)
		{
			// Move returns true only while an object is caught, so plain hovering does nothing.
			if(mover.Move(e.Location))
			{
				GraphicalObject gro=mover.CaughtSource;
				// Only mirror and flashlight moves change the ray; list and info moves just
				// repaint.
				if(gro is Mirror_Concave || gro is Flashlight)
				{
					PointF pf=flash_light.RaySource;
					// When the source is at or right of Point_A, the ray is cleared without
					// calling ListParamsUpdate, so the list keeps its previous values.
					if(pf.X>=mirror.Point_A.X)
					{
						ptsRay.Clear();
					}
					else
					{
						RayRoute();
					}
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Fires after OnMouseUp sets a menu, and shows that menu at the mouse-down point in screen
		/// coordinates.
		/// </summary>
		private void OnContextMenuChanged(object sender,EventArgs e)
		{
			if(this.ContextMenuStrip!=null)
			{
				CloseTuningForms();
				this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
			}
		}

		/// <summary>
		/// The flashlight has no tuning form to close here.
		/// </summary>
		private void CloseTuningForms()
		{
			listParams.CloseTuningForm();
			info.CloseTuningForm();
			mirror.CloseTuningForm();
		}

		/// <summary>
		/// Admits such a relocation as is possible physically.
		/// </summary>
		/// <returns>True if it is necessary to update the drawings.</returns>
		public bool ForcedRelocation()
		{
			// The test rectangle spans from Point_A.X to the right edge of the client area at full
			// height. If the flashlight's bounds touch it, the released flashlight or mirror moves
			// back. For example, with Point_A.X = 600 and the flashlight's right edge at 620, the
			// drop is undone. The method returns true on any overlap, whatever object was
			// released.
			bool bUpdate=false;
			GraphicalObject gro=mover.ReleasedSource;

			if(RectangleF.Intersect(flash_light.RectAround,RectangleF.FromLTRB(
				mirror.Point_A.X,0,ClientSize.Width,ClientSize.Height))
				!=RectangleF.Empty)
			{
				if(gro is Flashlight)
				{
					flash_light.MoveToSavedPosition();
				}
				else if(gro is Mirror_Concave)
				{
					mirror.MoveToSavedPosition();
				}
				bUpdate=true;
			}
			return bUpdate;
		}

		/// <summary>
		/// Traces the ray and ends with ListParamsUpdate. The 5000-pixel probe from the source
		/// meets the full circle of radius R. The crossing with the larger X counts as a hit only
		/// if its Y lies strictly between Point_A and Point_B, it lies right of Point_A, and it is
		/// ahead of the source. Each later segment then reflects off the tangent at the hit point.
		/// </summary>
		public void RayRoute()
		{
			PointF ptSource=flash_light.RaySource;
			double dblDirection=flash_light.Angle;

			PointF ptLeftEnd=mirror.Point_A;
			PointF ptRightEnd=mirror.Point_B;
			double dblRadius=mirror.RadiusCurvature;
			PointF ptCenter=mirror.Center;

			// Probe length, far longer than the 900 by 650 default client area.
			double dblLength=5000;
			PointF ptDestination=Auxi_Geometry.PointToPoint(ptSource,
				dblDirection,dblLength);

			// Cleared first, so an early miss leaves no points and the list shows blank ray rows.
			ptsRay.Clear();

			PointF pfCross1=new PointF();
			PointF pfCross2=new PointF();
			PointF pfCross=new PointF();
			PointF pfPoint=new PointF();
			if(Auxi_Geometry.Crossing_LineCircle(ptSource,ptDestination,
				ptCenter,dblRadius,ref pfCross1,ref pfCross2))
			{
				// Of the two circle crossings, the one with larger X is taken as the reflecting
				// side.
				pfCross=(pfCross1.X>pfCross2.X)? pfCross1: pfCross2;
				// The cosine test rejects a crossing that lies behind the source.
				if(ptLeftEnd.Y<pfCross.Y && pfCross.Y<ptRightEnd.Y
					&& ptLeftEnd.X<pfCross.X
					&& Math.Cos(Auxi_Geometry.Angle(ptSource,pfCross)-dblDirection)>0)
				{
					ptsRay.Add(ptSource);
					ptsRay.Add(pfCross);

					while(true)
					{
						// Tangent direction at the hit, a right angle from the radius direction.
						double dblAuxi=Auxi_Geometry.Angle(ptCenter,pfCross)-
							Auxi_Convert.RIGHT_ANGLE;
						// Mirror reflection about the tangent. A hit straight right of the center
						// gives a tangent of −90°, so incoming 0° reflects to −180°, straight
						// back.
						double dblNext=2*dblAuxi-dblDirection;

						ptDestination=Auxi_Geometry.PointToPoint(pfCross,
							dblNext,dblLength);
						ptSource=pfCross;
						// Crossing the chord between Point_A and Point_B means the ray has left
						// the mirror; its far end is added and tracing stops.
						if(Auxi_Geometry.Crossing_Segments(pfCross,ptDestination,
							ptLeftEnd,ptRightEnd,ref pfPoint))
						{
							ptsRay.Add(ptDestination);
							break;
						}

						Auxi_Geometry.Crossing_LineCircle(pfCross,ptDestination,
							ptCenter,dblRadius,ref pfCross1,ref pfCross2);
						// The nearer of the two crossings is the current point itself, so the
						// farther one is the next hit.
						if(Auxi_Geometry.Distance(pfCross,pfCross1)>
							Auxi_Geometry.Distance(pfCross,pfCross2))
						{
							pfCross=pfCross1;
						}
						else
						{
							pfCross=pfCross2;
						}
						ptsRay.Add(pfCross);

						dblDirection=dblNext;
					}
				}
			}

			// Runs whether or not the ray reaches the mirror, so the table always matches the
			// current geometry.
			ListParamsUpdate();
		}

		#region Context Menu Handling

		///<summary>Handles the 'Modify...' menu item.</summary>
		private void Click_miModify_Mirror(object sender,EventArgs e)
		{
			// The dialog opens at the mouse-up point; its change callback only repaints.
			mirror.ParametersDialog(this,new EventHandler(ParamsChanged),
				this.PointToScreen(ptMouse_Up));
		}

		#region From 'menuOnFlashlight'

		///<summary>
		///Provides the opening event handling for the menu 'menuOnFlashlight'.
		///</summary>
		private void Opening_menuOnFlashlight(object sender,
			System.ComponentModel.CancelEventArgs e)
		{
			// Check marks show whether the flashlight is horizontal or vertical.
			ToolStripItemCollection coll=menuOnFlashlight.Items;
			PointF[] arrPtFix=mirror.BasicPoints;
			((ToolStripMenuItem)coll["miHor_Flashlight"]).Checked=flash_light.Horizontal;
			((ToolStripMenuItem)coll["miVer_Flashlight"]).Checked=flash_light.Vertical;
			// Ray through focus is enabled only when the flashlight's X is left of
			// BasicPoints[7].X by more than its nose and slope lengths.
			coll["miRayThroughFocus"]
				.Enabled=(flash_light.Location.X<arrPtFix[7].X-
				Flashlight.Length_Nose-Flashlight.Length_Slope);
		}

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miHor_Flashlight'.
		///</summary>
		private void Click_miHor_Flashlight(object sender,EventArgs e)
		{
			// Every flashlight change is followed by a new trace and a repaint.
			flash_light.Horizontal=true;
			RayRoute();
			Invalidate();
		}

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miVer_Flashlight'.
		///</summary>
		private void Click_miVer_Flashlight(object sender,EventArgs e)
		{
			flash_light.Vertical=true;
			RayRoute();
			Invalidate();
		}

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miRayThroughFocus'.
		///</summary>
		private void Click_miRayThroughFocus(object sender,EventArgs e)
		{
			// Aims the flashlight from its Location at BasicPoints[7].
			flash_light.Angle=Auxi_Geometry.Angle(
				flash_light.Location,mirror.BasicPoints[7]);
			RayRoute();
			Invalidate();
		}

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miRayColor_Flashlight'.
		///</summary>
		private void Click_miColor_Ray(object sender,EventArgs e)
		{
			// Canceling the dialog leaves the ray color unchanged.
			ColorDialog cDialog=new ColorDialog();
			cDialog.Color=penRay.Color;
			if(cDialog.ShowDialog()==DialogResult.OK)
			{
				penRay.Color=cDialog.Color;
				Invalidate();
			}
		}

		///<summary>
		///Provides the 'DropDownOpening' event handling for
		///the menu item 'miRayWidth_Flashlight'.
		///</summary>
		private void DropDownOpening_miRayWidth(object sender,EventArgs e)
		{
			// sender is the Ray width item; drop-down items 0 and 1 are widths 1 and 2, checked
			// against the pen width cast to int.
			ToolStripMenuItem menu=(ToolStripMenuItem)sender;
			ToolStripItemCollection coll=menu.DropDownItems;
			((ToolStripMenuItem)coll[0]).Checked=(int)penRay.Width==1;
			((ToolStripMenuItem)coll[1]).Checked=(int)penRay.Width==2;
		}

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miRayWidth_1'.
		///</summary>
		private void Click_miRayWidth_1(object sender,EventArgs e)
		{
			penRay.Width=1;
			Invalidate();
		}

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miRayWidth_2'.
		///</summary>
		private void Click_miRayWidth_2(object sender,EventArgs e)
		{
			penRay.Width=2;
			Invalidate();
		}

		#endregion From 'menuOnFlashlight', 'Opening', 'Click', 'DropDownOpening'

		#region From 'menuOnListView'

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miModify_ListView'.
		///</summary>
		private void Click_miModify_ListView(object sender,EventArgs e)
		{
			// Opens the list's own parameter dialog at the mouse-up point.
			listParams.ParametersDialog(this,new EventHandler(ParamsChanged),
				this.PointToScreen(ptMouse_Up));
		}

		/// <summary>
		/// Shared callback for parameter dialogs; it repaints only and does not retrace the ray.
		/// </summary>
		void ParamsChanged(object sender,EventArgs ea)
		{
			Invalidate();
		}

		///<summary>Handles the 'Click' event for the 'miDefaultView_ListView' item.</summary>
		private void Click_miDefaultView_ListView(object sender,EventArgs e)
		{
			// A new list replaces the old one at the same spot. RayRoute fills its values, and
			// RenewMover registers it.
			List_default_view(listParams.Location);
			RayRoute();
			RenewMover();
		}

		#endregion From 'menuOnListView', 'Click'

		#region From 'menuOnComment'

		/// <summary>
		/// cmntPressed is set on the mouse down that led to this menu.
		/// </summary>
		private void Click_miFont_Cmnt(object sender,EventArgs e)
		{
			FontDialog fDialog=new FontDialog();
			fDialog.Font=cmntPressed.Font;
			if(fDialog.ShowDialog()==DialogResult.OK)
			{
				cmntPressed.Font=fDialog.Font;
				Invalidate();
			}
		}

		private void Click_miColor_Cmnt(object sender,EventArgs e)
		{
			ColorDialog cDialog=new ColorDialog();
			cDialog.Color=cmntPressed.Color;
			if(cDialog.ShowDialog()==DialogResult.OK)
			{
				cmntPressed.Color=cDialog.Color;
				Invalidate();
			}
		}

		#endregion From 'menuOnComment', 'Click'

		#region From 'menuOnInfo'

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miModify_Info'.
		///</summary>
		private void Click_miModify_Info(object sender,EventArgs e)
		{
			info.ParametersDialog(this,new EventHandler(ParamsChanged),
				this.PointToScreen(ptMouse_Up));
		}

		#endregion From 'menuOnInfo', 'Click'

		#region From 'menuOnEmpty'

		///<summary>
		///Provides the 'Click' event handling for
		///the menu item 'miFont'.
		///</summary>
		private void Click_miFont(object sender,EventArgs e)
		{
			// A canceled dialog keeps the current font.
			FontDialog fDialog=new FontDialog();
			fDialog.Font=fntSelected;
			if(fDialog.ShowDialog()==DialogResult.OK)
			{
				// The new font goes to the mirror, list and info block together.
				fntSelected=fDialog.Font;
				mirror.Font_PointNames=fntSelected;
				listParams.Font=fntSelected;
				info.Font=fntSelected;
				Invalidate();
			}
		}

		///<summary>Handles the 'Click' event for the 'miDefaultView' item.</summary>
		private void Click_miDefaultView(object sender,EventArgs e)
		{
			// Rebuilds everything, retraces the ray, and registers the new objects.
			DefaultView();
			RayRoute();
			RenewMover();
		}

		#endregion From 'menuOnEmpty', 'Click'

		#endregion Context Menu Handling

		/// <summary>
		/// Stores into the registry specific data of the window.
		/// </summary>
		private void SaveIntoRegistry()
		{
			// Full name of the primary registry key.
			string strRegPath=Form_Main.strRegKey+strAddRegKey;
			// Any error while saving is swallowed; the key is still closed in finally.
			RegistryKey rkey=null;
			try
			{
				// CreateSubKey opens the key or creates it if absent.
				rkey=Registry.CurrentUser.CreateSubKey(strRegPath);
				if(rkey!=null)
				{
					// Twelve strings in fixed order: version, width, height, font name, size and
					// style, ray ARGB, pen width, dash style. RestoreFromRegistry relies on this
					// length and on indices 1, 3 and 6.
					rkey.SetValue(nameMain,
						new string[]
					{
						m_version.ToString(),
						ClientSize.Width.ToString(),
						ClientSize.Height.ToString(),
						
						fntSelected.Name.ToString(),
						fntSelected.SizeInPoints.ToString(),
						((int)fntSelected.Style).ToString(),
						
						penRay.Color.A.ToString(),
						penRay.Color.R.ToString(),
						penRay.Color.G.ToString(),
						penRay.Color.B.ToString(),
						penRay.Width.ToString(),
						((int)penRay.DashStyle).ToString()
					},
						RegistryValueKind.MultiString);

					// Each object saves under its own name, and restore must use the same names.
					info.IntoRegistry(rkey,"Info");
					mirror.IntoRegistry(rkey,"0");
					flash_light.IntoRegistry(rkey,"1");
					listParams.IntoRegistry(rkey,"listParams");
				}
			}
			catch { }
			finally
			{
				if(rkey!=null)rkey.Close();
			}
		}

		private void RestoreFromRegistry()
		{
			// Full name of the primary registry key.
			string strRegPath=Form_Main.strRegKey+strAddRegKey;
			RegistryKey rkey=null;
			try
			{
				// A missing key yields null, so the default view is used.
				rkey=Registry.CurrentUser.OpenSubKey(strRegPath);
				if(rkey!=null)
				{
					// A value of another kind makes the cast throw; catch swallows it and
					// bRestored stays false.
					string [] arFormParams=(string [])rkey.GetValue(nameMain);
					if(arFormParams!=null
						&& arFormParams.Length==12
						&& Convert.ToInt32(arFormParams[0])==m_version )
					{
						// Size is read from index 1, font from index 3, and pen from index 6.
						ClientSize=Auxi_Convert.ToSize(arFormParams,1);

						fntSelected=Auxi_Convert.ToFont(arFormParams,3);

						penRay=Auxi_Convert.ToPen(arFormParams,6);

						// Fields are replaced here even if a later item fails; OnLoad then
						// rebuilds all of them through DefaultView.
						info=Info_Resizable.FromRegistry(this,mover,rkey,"Info");
						mirror=Mirror_Concave.FromRegistry(this,mover,rkey,"0");
						flash_light=Flashlight.FromRegistry(this,mover,rkey,"1");
						listParams=ListView_GR.FromRegistry(this,mover,rkey,"listParams");

						// Any missing item returns without setting bRestored; finally still closes
						// the key.
						if(fntSelected==null || penRay==null || info==null || mirror==null
							|| flash_light==null || listParams==null)return;

						bRestored=true;
					}
				}
			}
			catch { }
			finally
			{
				if(rkey!=null)rkey.Close();
			}
		}

		/// <summary>
		/// Releases all resources used by the <see cref="Form_Mirror_Concave"/>.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container and the menus in it.
			if(disposing && (components!=null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuOnMirror = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miModify_Mirror = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnFlashlight = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miHor_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
			this.miVer_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayThroughFocus = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.miRayColor_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayWidth_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayWidth_1 = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayWidth_2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miFont_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
			this.miColor_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miFont = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnMirror.SuspendLayout();
			this.menuOnFlashlight.SuspendLayout();
			this.menuOnListView.SuspendLayout();
			this.menuOnComment.SuspendLayout();
			this.menuOnInfo.SuspendLayout();
			this.menuOnEmpty.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuOnMirror
			// 
			this.menuOnMirror.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Mirror});
			this.menuOnMirror.Name = "menuOnListView";
			this.menuOnMirror.ShowImageMargin = false;
			this.menuOnMirror.Size = new System.Drawing.Size(125, 26);
			// 
			// miModify_Mirror
			// 
			this.miModify_Mirror.Name = "miModify_Mirror";
			this.miModify_Mirror.Size = new System.Drawing.Size(124, 22);
			this.miModify_Mirror.Text = "Modify...";
			this.miModify_Mirror.Click += new System.EventHandler(this.Click_miModify_Mirror);
			// 
			// menuOnFlashlight
			// 
			this.menuOnFlashlight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miHor_Flashlight,
            this.miVer_Flashlight,
            this.miRayThroughFocus,
            this.toolStripSeparator4,
            this.miRayWidth_Flashlight,
            this.miRayColor_Flashlight});
			this.menuOnFlashlight.Name = "menuOnFlashlight";
			this.menuOnFlashlight.Size = new System.Drawing.Size(212, 142);
			this.menuOnFlashlight.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnFlashlight);
			// 
			// miHor_Flashlight
			// 
			this.miHor_Flashlight.Name = "miHor_Flashlight";
			this.miHor_Flashlight.Size = new System.Drawing.Size(211, 22);
			this.miHor_Flashlight.Text = "Horizontal";
			this.miHor_Flashlight.Click += new System.EventHandler(this.Click_miHor_Flashlight);
			// 
			// miVer_Flashlight
			// 
			this.miVer_Flashlight.Name = "miVer_Flashlight";
			this.miVer_Flashlight.Size = new System.Drawing.Size(211, 22);
			this.miVer_Flashlight.Text = "Vertical";
			this.miVer_Flashlight.Click += new System.EventHandler(this.Click_miVer_Flashlight);
			// 
			// miRayThroughFocus
			// 
			this.miRayThroughFocus.Name = "miRayThroughFocus";
			this.miRayThroughFocus.Size = new System.Drawing.Size(211, 22);
			this.miRayThroughFocus.Text = "Ray through focus";
			this.miRayThroughFocus.Click += new System.EventHandler(this.Click_miRayThroughFocus);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(208, 6);
			// 
			// miRayColor_Flashlight
			// 
			this.miRayColor_Flashlight.Name = "miRayColor_Flashlight";
			this.miRayColor_Flashlight.Size = new System.Drawing.Size(211, 22);
			this.miRayColor_Flashlight.Text = "Ray color...";
			this.miRayColor_Flashlight.Click += new System.EventHandler(this.Click_miColor_Ray);
			// 
			// miRayWidth_Flashlight
			// 
			this.miRayWidth_Flashlight.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRayWidth_1,
            this.miRayWidth_2});
			this.miRayWidth_Flashlight.Name = "miRayWidth_Flashlight";
			this.miRayWidth_Flashlight.Size = new System.Drawing.Size(211, 22);
			this.miRayWidth_Flashlight.Text = "Ray width";
			this.miRayWidth_Flashlight.DropDownOpening += new System.EventHandler(this.DropDownOpening_miRayWidth);
			// 
			// miRayWidth_1
			// 
			this.miRayWidth_1.Name = "miRayWidth_1";
			this.miRayWidth_1.Size = new System.Drawing.Size(99, 22);
			this.miRayWidth_1.Text = "1";
			this.miRayWidth_1.Click += new System.EventHandler(this.Click_miRayWidth_1);
			// 
			// miRayWidth_2
			// 
			this.miRayWidth_2.Name = "miRayWidth_2";
			this.miRayWidth_2.Size = new System.Drawing.Size(99, 22);
			this.miRayWidth_2.Text = "2";
			this.miRayWidth_2.Click += new System.EventHandler(this.Click_miRayWidth_2);
			// 
			// menuOnListView
			// 
			this.menuOnListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_ListView,
            this.toolStripSeparator1,
            this.miDefaultView_ListView});
			this.menuOnListView.Name = "menuOnListView";
			this.menuOnListView.ShowImageMargin = false;
			this.menuOnListView.Size = new System.Drawing.Size(179, 54);
			// 
			// miModify_ListView
			// 
			this.miModify_ListView.Name = "miModify_ListView";
			this.miModify_ListView.Size = new System.Drawing.Size(178, 22);
			this.miModify_ListView.Text = "Modify...";
			this.miModify_ListView.Click += new System.EventHandler(this.Click_miModify_ListView);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
			// 
			// miDefaultView_ListView
			// 
			this.miDefaultView_ListView.Name = "miDefaultView_ListView";
			this.miDefaultView_ListView.Size = new System.Drawing.Size(178, 22);
			this.miDefaultView_ListView.Text = "Default view (list)";
			this.miDefaultView_ListView.Click += new System.EventHandler(this.Click_miDefaultView_ListView);
			// 
			// menuOnComment
			// 
			this.menuOnComment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont_Cmnt,
            this.miColor_Cmnt});
			this.menuOnComment.Name = "menuOnComment";
			this.menuOnComment.ShowImageMargin = false;
			this.menuOnComment.Size = new System.Drawing.Size(114, 48);
			// 
			// miFont_Cmnt
			// 
			this.miFont_Cmnt.Name = "miFont_Cmnt";
			this.miFont_Cmnt.Size = new System.Drawing.Size(113, 22);
			this.miFont_Cmnt.Text = "Font...";
			this.miFont_Cmnt.Click += new System.EventHandler(this.Click_miFont_Cmnt);
			// 
			// miColor_Cmnt
			// 
			this.miColor_Cmnt.Name = "miColor_Cmnt";
			this.miColor_Cmnt.Size = new System.Drawing.Size(113, 22);
			this.miColor_Cmnt.Text = "Color...";
			this.miColor_Cmnt.Click += new System.EventHandler(this.Click_miColor_Cmnt);
			// 
			// menuOnInfo
			// 
			this.menuOnInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Info});
			this.menuOnInfo.Name = "menuOnInfo";
			this.menuOnInfo.ShowImageMargin = false;
			this.menuOnInfo.Size = new System.Drawing.Size(125, 26);
			// 
			// miModify_Info
			// 
			this.miModify_Info.Name = "miModify_Info";
			this.miModify_Info.Size = new System.Drawing.Size(124, 22);
			this.miModify_Info.Text = "Modify...";
			this.miModify_Info.Click += new System.EventHandler(this.Click_miModify_Info);
			// 
			// menuOnEmpty
			// 
			this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont,
            this.toolStripSeparator2,
            this.miDefaultView});
			this.menuOnEmpty.Name = "menuOnEmpty";
			this.menuOnEmpty.ShowImageMargin = false;
			this.menuOnEmpty.Size = new System.Drawing.Size(146, 54);
			// 
			// miFont
			// 
			this.miFont.Name = "miFont";
			this.miFont.Size = new System.Drawing.Size(145, 22);
			this.miFont.Text = "Font...";
			this.miFont.Click += new System.EventHandler(this.Click_miFont);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(142, 6);
			// 
			// miDefaultView
			// 
			this.miDefaultView.Name = "miDefaultView";
			this.miDefaultView.Size = new System.Drawing.Size(145, 22);
			this.miDefaultView.Text = "Default view";
			this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
			// 
			// Form_Mirror_Concave
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(908, 571);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_Mirror_Concave";
			this.ShowIcon = false;
			this.Text = "Concave mirror";
			this.Load += new System.EventHandler(this.OnLoad);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.menuOnMirror.ResumeLayout(false);
			this.menuOnFlashlight.ResumeLayout(false);
			this.menuOnListView.ResumeLayout(false);
			this.menuOnComment.ResumeLayout(false);
			this.menuOnInfo.ResumeLayout(false);
			this.menuOnEmpty.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Each menu is chosen in OnMouseUp by the type of the released object.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip menuOnMirror;
		private System.Windows.Forms.ToolStripMenuItem miModify_Mirror;
		private System.Windows.Forms.ContextMenuStrip menuOnFlashlight;
		private System.Windows.Forms.ToolStripMenuItem miHor_Flashlight;
		private System.Windows.Forms.ToolStripMenuItem miVer_Flashlight;
		private System.Windows.Forms.ToolStripMenuItem miRayThroughFocus;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem miRayColor_Flashlight;
		private System.Windows.Forms.ToolStripMenuItem miRayWidth_Flashlight;
		private System.Windows.Forms.ToolStripMenuItem miRayWidth_1;
		private System.Windows.Forms.ToolStripMenuItem miRayWidth_2;
		private System.Windows.Forms.ContextMenuStrip menuOnListView;
		private System.Windows.Forms.ToolStripMenuItem miModify_ListView;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem miDefaultView_ListView;
		private System.Windows.Forms.ContextMenuStrip menuOnComment;
		private System.Windows.Forms.ToolStripMenuItem miFont_Cmnt;
		private System.Windows.Forms.ToolStripMenuItem miColor_Cmnt;
		private System.Windows.Forms.ContextMenuStrip menuOnInfo;
		private System.Windows.Forms.ToolStripMenuItem miModify_Info;
		/// <summary>
		/// Shown by a right click on an area with no registered object.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip menuOnEmpty;
		private System.Windows.Forms.ToolStripMenuItem miFont;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem miDefaultView;
	}
}
