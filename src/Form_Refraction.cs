/*
 * Runs an interactive refraction demo: a draggable flashlight sends a ray at a horizontal border
 * between two media, and the form draws the ray, the normal at the hit point and a parameter list
 * with the angles. Mover handles dragging of the flashlight, list and info block, and each
 * successful move runs RayRoute, then FillList, then Invalidate. Releasing the right button picks
 * a context menu by the released object, and ContextMenuStripChanged shows it. Settings are saved
 * to the registry on closing and read back on loading; if that fails, DefaultView builds the
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MoveGraphLibrary;

using Microsoft.Win32;

namespace GeometricOptics
{
public class Form_Refraction : Form
   {
	/// <summary>
	/// Saved as the first string of the main value; RestoreFromRegistry accepts only data whose
	/// version is 801 or higher.
	/// </summary>
	const int m_version= 802;
	const string
	      strAddRegKey= "Form_Refraction",   nameMain= "MainParams";

	Pen
	      penRay= new Pen( Color.Red),
	       penAuxi= new Pen( Color.DarkGray);

	/// <summary>
	/// Holds two points when the ray misses the border (the source and a far end), or three when it
	/// touches (source, touch point, outgoing end); drawing and FillList treat a count above 2 as
	/// meaning the ray touched the border.
	/// </summary>
	List<PointF>	ptsRay= new List<PointF>();
		// Points of the ray route, both in first and second media
		// ptsRay[0]: ray source

	double
	      indexRefraction_Air= 1.0003,
	      indexRefraction_Water= 1.33;

	private System.Windows.Forms.ContextMenuStrip menuOnListView;
	private System.Windows.Forms.ToolStripMenuItem miModify_ListView;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem miDefaultView_ListView;
	private System.Windows.Forms.ContextMenuStrip menuOnComment;
	private System.Windows.Forms.ToolStripMenuItem miFont_Cmnt;
	private System.Windows.Forms.ToolStripMenuItem miColor_Cmnt;
	private System.Windows.Forms.ContextMenuStrip menuOnInfo;
	private System.Windows.Forms.ToolStripMenuItem miModify_Info;
	private System.Windows.Forms.ContextMenuStrip menuOnEmpty;
	private System.Windows.Forms.ToolStripMenuItem miFont;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
	private System.Windows.Forms.ToolStripMenuItem miDefaultView;
	private System.Windows.Forms.ContextMenuStrip menuOnFlashlight;
	private System.Windows.Forms.ToolStripMenuItem miRayWidth_Flashlight;
	private System.Windows.Forms.ToolStripMenuItem miRayWidth_1;
	private System.Windows.Forms.ToolStripMenuItem miRayWidth_2;
	private System.Windows.Forms.ToolStripMenuItem miSetAngle_Degree;
	private System.ComponentModel.IContainer components;

	Mover mover;
	/// <summary>
	/// ptMouse_Down gives the screen point for context menus and the start of the click-distance
	/// test; ptMouse_Up places dialogs opened from menus.
	/// </summary>
	Point ptMouse_Down, ptMouse_Up;
	Font fntSelected;
	OpticalBorder m_border;
	Flashlight flash_light;
	Pen penRaySpecial;
	/// <summary>
	/// Ends of the normal drawn at the touch point; RayRoute updates them only when the ray touches
	/// the border, and OnPaint draws them only then.
	/// </summary>
	PointF ptAuxi_0, ptAuxi_1;
	/// <summary>
	/// Set when a comment is pressed, so the comment menu handlers know which comment to change.
	/// </summary>
	Comment_ToRectangle cmntPressed;
	ListView_GR listParams;
	Info_Resizable info;
	/// <summary>
	/// Stays false until OnLoad finishes, so size changes made while restoring or setting defaults
	/// don't touch m_border before it exists, and RenewMover doesn't repaint too early.
	/// </summary>
	bool bAfterInit= false;
	/// <summary>
	/// Set only when every restored object is non-null; otherwise OnLoad falls back to DefaultView.
	/// </summary>
	bool bRestored= false;

	//...................................................................

	public Form_Refraction()
	{
		InitializeComponent();

		mover= new Mover( this);

		fntSelected= Font;

		// Dotted copy of the ray pen, used for the extension drawn during total internal
		// reflection.
		penRaySpecial= new Pen( penRay.Color);
		penRaySpecial.DashStyle= System.Drawing.Drawing2D.DashStyle.Dot;
	}
	//...................................................................
	protected override void Dispose( bool disposing)
	{
		if ( disposing && (components != null))
			components.Dispose();
		base.Dispose( disposing);
	}
	//...................................................................
	private void InitializeComponent()
	{
		this.components= new System.ComponentModel.Container();
		this.menuOnListView= new System.Windows.Forms.ContextMenuStrip( this.components);
		this.miModify_ListView= new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1= new System.Windows.Forms.ToolStripSeparator();
		this.miDefaultView_ListView= new System.Windows.Forms.ToolStripMenuItem();
		this.menuOnComment= new System.Windows.Forms.ContextMenuStrip( this.components);
		this.miFont_Cmnt= new System.Windows.Forms.ToolStripMenuItem();
		this.miColor_Cmnt= new System.Windows.Forms.ToolStripMenuItem();
		this.menuOnInfo= new System.Windows.Forms.ContextMenuStrip( this.components);
		this.miModify_Info= new System.Windows.Forms.ToolStripMenuItem();
		this.menuOnEmpty= new System.Windows.Forms.ContextMenuStrip( this.components);
		this.miFont= new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator4= new System.Windows.Forms.ToolStripSeparator();
		this.miDefaultView= new System.Windows.Forms.ToolStripMenuItem();
		this.menuOnFlashlight= new System.Windows.Forms.ContextMenuStrip( this.components);
		this.miRayWidth_Flashlight= new System.Windows.Forms.ToolStripMenuItem();
		this.miRayWidth_1= new System.Windows.Forms.ToolStripMenuItem();
		this.miRayWidth_2= new System.Windows.Forms.ToolStripMenuItem();
		this.miSetAngle_Degree= new System.Windows.Forms.ToolStripMenuItem();
		this.menuOnListView.SuspendLayout();
		this.menuOnComment.SuspendLayout();
		this.menuOnInfo.SuspendLayout();
		this.menuOnEmpty.SuspendLayout();
		this.menuOnFlashlight.SuspendLayout();
		this.SuspendLayout();
		//
		// menuOnListView
		//
		this.menuOnListView.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.miModify_ListView,
			this.toolStripSeparator1,
			this.miDefaultView_ListView});
		this.menuOnListView.Name= "menuOnListView";
		this.menuOnListView.ShowImageMargin= false;
		this.menuOnListView.Size= new System.Drawing.Size( 179, 54);
		//
		// miModify_ListView
		//
		this.miModify_ListView.Name= "miModify_ListView";
		this.miModify_ListView.Size= new System.Drawing.Size( 178, 22);
		this.miModify_ListView.Text= "Modify...";
		this.miModify_ListView.Click+= new System.EventHandler( this.Click_miModify_ListView);
		//
		// toolStripSeparator1
		//
		this.toolStripSeparator1.Name= "toolStripSeparator1";
		this.toolStripSeparator1.Size= new System.Drawing.Size( 175, 6);
		//
		// miDefaultView_ListView
		//
		this.miDefaultView_ListView.Name= "miDefaultView_ListView";
		this.miDefaultView_ListView.Size= new System.Drawing.Size( 178, 22);
		this.miDefaultView_ListView.Text= "Default view (list)";
		this.miDefaultView_ListView.Click+= new System.EventHandler( this.Click_miDefaultView_ListView);
		//
		// menuOnComment
		//
		this.menuOnComment.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.miFont_Cmnt,
			this.miColor_Cmnt});
		this.menuOnComment.Name= "menuOnComment";
		this.menuOnComment.ShowImageMargin= false;
		this.menuOnComment.Size= new System.Drawing.Size( 114, 48);
		//
		// miFont_Cmnt
		//
		this.miFont_Cmnt.Name= "miFont_Cmnt";
		this.miFont_Cmnt.Size= new System.Drawing.Size( 113, 22);
		this.miFont_Cmnt.Text= "Font...";
		this.miFont_Cmnt.Click+= new System.EventHandler( this.Click_miFont_Cmnt);
		//
		// miColor_Cmnt
		//
		this.miColor_Cmnt.Name= "miColor_Cmnt";
		this.miColor_Cmnt.Size= new System.Drawing.Size( 113, 22);
		this.miColor_Cmnt.Text= "Color...";
		this.miColor_Cmnt.Click+= new System.EventHandler( this.Click_miColor_Cmnt);
		//
		// menuOnInfo
		//
		this.menuOnInfo.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.miModify_Info});
		this.menuOnInfo.Name= "menuOnInfo";
		this.menuOnInfo.ShowImageMargin= false;
		this.menuOnInfo.Size= new System.Drawing.Size( 125, 26);
		//
		// miModify_Info
		//
		this.miModify_Info.Name= "miModify_Info";
		this.miModify_Info.Size= new System.Drawing.Size( 124, 22);
		this.miModify_Info.Text= "Modify...";
		this.miModify_Info.Click+= new System.EventHandler( this.Click_miModify_Info);
		//
		// menuOnEmpty
		//
		this.menuOnEmpty.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.miFont,
			this.toolStripSeparator4,
			this.miDefaultView});
		this.menuOnEmpty.Name= "menuOnEmpty";
		this.menuOnEmpty.ShowImageMargin= false;
		this.menuOnEmpty.Size= new System.Drawing.Size( 146, 54);
		//
		// miFont
		//
		this.miFont.Name= "miFont";
		this.miFont.Size= new System.Drawing.Size( 145, 22);
		this.miFont.Text= "Font...";
		this.miFont.Click+= new System.EventHandler( this.Click_miFont);
		//
		// toolStripSeparator4
		//
		this.toolStripSeparator4.Name= "toolStripSeparator4";
		this.toolStripSeparator4.Size= new System.Drawing.Size( 142, 6);
		//
		// miDefaultView
		//
		this.miDefaultView.Name= "miDefaultView";
		this.miDefaultView.Size= new System.Drawing.Size( 145, 22);
		this.miDefaultView.Text= "Default view";
		this.miDefaultView.Click+= new System.EventHandler( this.Click_miDefaultView);
		//
		// menuOnFlashlight
		//
		this.menuOnFlashlight.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.miSetAngle_Degree,
			this.miRayWidth_Flashlight});
		this.menuOnFlashlight.Name= "menuOnFlashlight";
		this.menuOnFlashlight.ShowImageMargin= false;
		this.menuOnFlashlight.Size= new System.Drawing.Size( 211, 70);
		//
		// miRayWidth_Flashlight
		//
		this.miRayWidth_Flashlight.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.miRayWidth_1,
			this.miRayWidth_2});
		this.miRayWidth_Flashlight.Name= "miRayWidth_Flashlight";
		this.miRayWidth_Flashlight.Size= new System.Drawing.Size( 210, 22);
		this.miRayWidth_Flashlight.Text= "Ray width";
		this.miRayWidth_Flashlight.DropDownOpening+= new System.EventHandler( this.DropDownOpening_miRayWidth);
		//
		// miRayWidth_1
		//
		this.miRayWidth_1.Name= "miRayWidth_1";
		this.miRayWidth_1.Size= new System.Drawing.Size( 152, 22);
		this.miRayWidth_1.Text= "1";
		this.miRayWidth_1.Click+= new System.EventHandler( this.Click_miRayWidth_1);
		//
		// miRayWidth_2
		//
		this.miRayWidth_2.Name= "miRayWidth_2";
		this.miRayWidth_2.Size= new System.Drawing.Size( 152, 22);
		this.miRayWidth_2.Text= "2";
		this.miRayWidth_2.Click+= new System.EventHandler( this.Click_miRayWidth_2);
		//
		// miSetAngle_Degree
		//
		this.miSetAngle_Degree.Name= "miSetAngle_Degree";
		this.miSetAngle_Degree.Size= new System.Drawing.Size( 210, 22);
		this.miSetAngle_Degree.Text= "Set angle (degrees)...";
		this.miSetAngle_Degree.Click+= new System.EventHandler( this.Click_miSetAngle_Degree);
		//
		// Form_Refraction
		//
		this.AutoScaleDimensions= new System.Drawing.SizeF( 8F, 16F);
		this.AutoScaleMode= System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize= new System.Drawing.Size( 801, 566);
		this.DoubleBuffered= true;
		this.MaximizeBox= false;
		this.MinimizeBox= false;
		this.Name= "Form_Refraction";
		this.ShowIcon= false;
		this.Text= "Refraction and total internal reflection";
		this.Load+= new System.EventHandler( this.OnLoad);
		this.MouseUp+= new System.Windows.Forms.MouseEventHandler( this.OnMouseUp);
		this.ClientSizeChanged+= new System.EventHandler( this.OnClientSizeChanged);
		this.Paint+= new System.Windows.Forms.PaintEventHandler( this.OnPaint);
		this.ContextMenuStripChanged+= new System.EventHandler( this.OnContextMenuChanged);
		this.MouseDown+= new System.Windows.Forms.MouseEventHandler( this.OnMouseDown);
		this.FormClosing+= new System.Windows.Forms.FormClosingEventHandler( this.OnFormClosing);
		this.MouseMove+= new System.Windows.Forms.MouseEventHandler( this.OnMouseMove);
		this.menuOnListView.ResumeLayout( false);
		this.menuOnComment.ResumeLayout( false);
		this.menuOnInfo.ResumeLayout( false);
		this.menuOnEmpty.ResumeLayout( false);
		this.menuOnFlashlight.ResumeLayout( false);
		this.ResumeLayout( false);
	}
	//...................................................................
	void OnLoad( object sender, EventArgs e)
	{
		// Restoring runs first because it can replace ClientSize, the font, the pen width and all
		// movable objects before the border is placed.
		RestoreFromRegistry();
		if ( !bRestored)
			DefaultView();

		// Keeps the dotted pen in the ray's current colour after either the restore path or the
		// default path.
		penRaySpecial.Color= penRay.Color;

		// Create m_border and ray instances
		float
		      y= ClientSize.Height / 2;
		// The restore path doesn't create the border, so it is built here at half the final client
		// height; for a height of 650 the border runs along y = 325.
		m_border= new OpticalBorder(
		     "Air - Water",
		     new PointF( 0, y),
		     new PointF( ClientSize.Width, y),
		     indexRefraction_Air, indexRefraction_Water);

		RayRoute();
		FillList();

		// Registers the objects that now exist; bAfterInit is still false, so no repaint is
		// requested here.
		RenewMover();

		bAfterInit= true;
	}
	//...................................................................
	void OnFormClosing( object sender, FormClosingEventArgs e)
	{
		// Tuning forms are closed before the state of the objects they edit is written.
		CloseTuningForms();
		SaveIntoRegistry();
	}
	//...................................................................
	void DefaultView()
	{
		// Default colors and width
		penRay= new Pen( Color.Red);
		penAuxi= new Pen( Color.DarkGray);
		// The dotted pen is rebuilt from the fresh red pen so the two colours match.
		penRaySpecial= new Pen( penRay.Color);
		penRaySpecial.DashStyle= System.Drawing.Drawing2D.DashStyle.Dot;

		// Get spaces
		Spaces
		      spaces= new Spaces( this, fntSelected);


		// Set ClientSize
		ClientSize= new Size( 900, 650);

		// Info
		info= new Info_Resizable( this, mover,
				new PointF( spaces.FormSideSpace, spaces.FormTopSpace),
				txtInfo,
				fntSelected);
		// Default background colour of the info block.
		info.BackColor= Color.Yellow;

		// Create m_border and ray instances
		float
		      y= ClientSize.Height / 2;
		// The client size was just changed to 900 by 650, so the border goes at y = 325.
		m_border= new OpticalBorder(
		     "Air - Water",
		     new PointF( 0, y),
		     new PointF( ClientSize.Width, y),
		     indexRefraction_Air, indexRefraction_Water);

		// Create flashlight instance
		flash_light= new Flashlight(
		     this, mover,
		     new PointF( 160, 190),
		     -25);

		// Fill list of parameters list
		List_default_view( new PointF( 500, 400));
	}
	//...................................................................
	void List_default_view( PointF
		ptLT)
	// Fill list of parameters list
	{
		// headers
		string[]	strHeader= {
			"Parameter", "Value"};

		// Items
		double angleCritical= Auxi_Convert.RadianToDegree(
		     Math.Asin( indexRefraction_Air / indexRefraction_Water));

		// Pairs of name and value give rows 0 to 4; FillList writes column 1 of rows 3 and 4, and
		// row 2 holds asin(1.0003 / 1.33), about 48.77 degrees.
		string[]	strItems= {
			"Index of refraction (air)",	"1.0003",
			"Index of refraction (water)",	"1.33",
			"Critical angle",		angleCritical.ToString( "F2"),
			"Angle of incidence",		" ",
			"Angle of refraction",	" "
		};

		listParams= new ListView_GR( this, mover,
		     new RectangleF( ptLT.X, ptLT.Y, 300, 200),
		     strHeader, fntSelected,
		     strItems, fntSelected);
		// The height limit is removed so OptimalHeight can fit all five rows.
		listParams.MaximumHeightLimit= ListMaxHeight.None;
		listParams.OptimalHeight();
		listParams.OptimalWidth();

		listParams.ShowVerGrid= true;
		// Underlines row 2, the critical angle.
		listParams.UnderlinedItems= new int[] { 2};

		listParams.SetComment(
				Side.Bottom,
		     SideAlignment.Center,
		     3,
		     "Angles are in degrees",
		     fntSelected, 0.0D, this.ForeColor);
		((Comment_Adh)listParams.Comment).Rotatable= false;
	}

	//...................................................................
	public void FillList()
	{
		// A third point means the ray touched the border, so the incidence angle comes from the
		// absolute value of Alpha in radians, shown in degrees with two decimals.
		if ( 2 < ptsRay.Count) {
			listParams.Subitem( 3, 1,
			     Auxi_Convert.RadianToDegree( Math.Abs( m_border.Alpha)).ToString( "F2"));
			// Source and outgoing end on the same side of the border means reflection, so there is
			// no refraction angle; otherwise Beta is shown.
			if ( Auxi_Geometry.SameSideOfLine( m_border.Point_A, m_border.Point_B,
			     ptsRay[0], ptsRay[2]))
				listParams.Subitem( 4, 1, "   ");
			else
				listParams.Subitem( 4, 1,
		     Auxi_Convert.RadianToDegree( Math.Abs( m_border.Beta)).ToString( "F2"));
		} else {
			// With no contact both angle cells are blanked.
			listParams.Subitem( 3, 1, "   ");
			listParams.Subitem( 4, 1, "   ");
		}
	}
	//...................................................................
	public void RenewMover()
	{
		// Cleared first because DefaultView and the restore path create new object instances, and
		// old entries would otherwise still be caught.
		mover.Clear();

		// The flashlight, list and info block are registered in this order.
		flash_light.IntoMover( mover, 0);
		listParams.IntoMover( mover, 0);
		info.IntoMover( mover, 0);

		if ( bAfterInit) Invalidate();
	}
	//...................................................................
	void OnPaint( object sender, PaintEventArgs e)
	{
		// Fills from the top down to the border with white, then from the border down with light
		// blue; the second rectangle's height reaches past the client area.
		Graphics g= e.Graphics;

		// Fill inside and outside the bordering line
		g.FillRectangle( Brushes.White,
			0,	0,		m_border.Point_B.X,	m_border.Point_B.Y);	// White
		g.FillRectangle( Brushes.LightBlue,
			0,	m_border.Point_A.Y,	m_border.Point_B.X,	ClientSize.Height);	// Blue

		// Drawn before the ray so the ray lies on top; then, if the ray touched the border, the
		// normal is drawn and, when the end returns to the source side and the source side has the
		// larger index, a dotted 300-pixel line from the touch point.
		flash_light.Draw( g);

		// Draw ray
		for ( int i= 0;  i < ptsRay.Count - 1;  i++)
			g.DrawLine( penRay, ptsRay[i], ptsRay[i + 1]);

		// Draw auxiliary line
		if ( 2 < ptsRay.Count)
			g.DrawLine ( penAuxi, ptAuxi_0, ptAuxi_1);

		// Draw auxiliary ray for total reflection
		if ( (2 < ptsRay.Count) &&
			!Auxi_Geometry.SameSideOfLine( m_border.Point_A, m_border.Point_B, ptsRay[0], ptsRay[2]) &&
			(m_border.Index_OnSourceSide > m_border.Index_OnOppositeSide)
			)
			g.DrawLine( penRaySpecial,
				ptsRay[1],
				Auxi_Geometry.PointToPoint( ptsRay[1], -Auxi_Geometry.Angle( ptsRay[0], ptsRay[1]), 300));

		// List and info are drawn last so they cover the ray and the media.
		listParams.Draw( g);

		info.Draw( g);
	}
	//...................................................................
	void OnClientSizeChanged( object sender, EventArgs e)
	{
		// Ignored until OnLoad has created m_border.
		if ( bAfterInit) {
			float
			      y= ClientSize.Height / 2;
			// Moves the border to the new mid-height, after which the ray and angles are
			// recomputed.
			m_border.Border= (new PointF[]{
			     new PointF( 0, y),
			     new PointF( ClientSize.Width, y)} );
			RayRoute();
			FillList();
			Invalidate();
		}
	}
	//...................................................................
	void OnMouseDown( object sender, MouseEventArgs e)
	{
		ptMouse_Down= e.Location;

		// Catch finds the object and node under the cursor; each object then gets its own Press
		// call with that node.
		if ( mover.Catch( e.Location, e.Button)) { // Click on some graphical object
			GraphicalObject
			     go= mover.CaughtSource;
			int
			      node= mover.CaughtNode;

			if ( go is Flashlight)
				flash_light.Press( e.Location, e.Button, node);
			else if ( go is ListView_GR)
				listParams.Press( e.Location, e.Button, node);
			else if ( go is Comment_ToRectangle) {
				cmntPressed= go as Comment_ToRectangle;
				cmntPressed.Press( e.Location, e.Button, node);
			} else if ( go is Info_Resizable) {
				info.Press( e.Location, e.Button, node);
			}
		}
		// Reset on every press so a later assignment in OnMouseUp raises ContextMenuStripChanged
		// even when the same menu is chosen again.
		ContextMenuStrip= null;
	}
	//...................................................................
	void OnMouseUp( object sender, MouseEventArgs e)
	{
		ptMouse_Up= e.Location;
		double
		      dist= Auxi_Geometry.Distance( ptMouse_Down, ptMouse_Up);

		int
		      iObject, iNode;
		// A right-button release within 3 pixels of the press counts as a click and opens the
		// object's menu; a longer move is a drag and opens nothing.
		if ( mover.Release( out iObject, out iNode)) {	// GraphicalObject
			GraphicalObject
			     go= mover.ReleasedSource;

			if ( e.Button == MouseButtons.Left) {		// Left button up - nothing
			} else if ( (e.Button == MouseButtons.Right) && (dist <= 3) ) {	// Right button up
				if ( go is Flashlight)
					ContextMenuStrip= menuOnFlashlight;
				else if ( go is ListView_GR)
					ContextMenuStrip= menuOnListView;
				else if ( go is Comment_ToRectangle)
					ContextMenuStrip= menuOnComment;
				else if ( go is Info_Resizable)
					ContextMenuStrip= menuOnInfo;

			}
		} else {
			// A right click on empty space opens the general menu.
			if ( (e.Button == MouseButtons.Right) && (dist <= 3) )
				ContextMenuStrip= menuOnEmpty;
		}
	}
	//...................................................................
	void OnMouseMove( object sender, MouseEventArgs e)
	{
		// Move returns true only when a caught object moved, which is the only case needing a new
		// ray and repaint.
		if ( mover.Move( e.Location)) {
			RayRoute();
			FillList();
			Invalidate();
		}
	}
	//...................................................................
	public void RayRoute()
	{
		// Ray route
		int
		      rad_Vert= 50;			// radius of the vertical auxiliary line

		// The route is rebuilt from scratch on every call.
		ptsRay.Clear();

		ptsRay.Add( flash_light.RaySource);   // Ray source

		double
		      rayLength= 5000;	// Especially long to pass the visible area
		// The ray length of 5000 reaches far past the visible area, so a miss means the border
		// isn't on the ray's path.
		RayBorderInteraction
		      rbie= m_border.Interaction( flash_light.RaySource,
		      flash_light.Angle, rayLength);

		// Without contact the ray is a single straight segment.
		if ( rbie.InteractionType == InteractionType.NoContact) {
			ptsRay.Add( Auxi_Geometry.PointToPoint(
			     flash_light.RaySource, flash_light.Angle, rayLength) );
		} else {
			PointF
			      ptTouch= rbie.TouchPoint;
			ptsRay.Add( ptTouch);

			// For refraction the outgoing angle comes from the interaction result, and the normal
			// extends 50 pixels on both sides of the touch point.
			if ( InteractionType.Refraction == rbie.InteractionType) {
				ptsRay.Add( Auxi_Geometry.PointToPoint(
				     ptTouch, rbie.AngleOut, rayLength) );

				ptAuxi_0= Auxi_Geometry.PointToPoint(
				     ptTouch, m_border.Angle_Border + Math.PI / 2, rad_Vert);
				ptAuxi_1= Auxi_Geometry.PointToPoint(
				     ptTouch, m_border.Angle_Border - Math.PI / 2, rad_Vert);

			} else if ( InteractionType.Reflection == rbie.InteractionType) {
				// For reflection the outgoing angle comes from the border, and only one 50-pixel
				// half of the normal is drawn, starting at the touch point.
				ptsRay.Add( Auxi_Geometry.PointToPoint(
				     ptTouch, m_border.Angle_Reflection( flash_light.Angle), rayLength) );

				ptAuxi_0= ptTouch;
				ptAuxi_1= Auxi_Geometry.PointToPoint(
				     ptTouch, m_border.Angle_Border - Math.PI / 2, rad_Vert);
			}
		}
	}
	//...................................................................
	void OnContextMenuChanged( object sender, EventArgs e)
	{
		// Open tuning forms are closed, and the menu opens at the press point in screen
		// coordinates.
		if ( ContextMenuStrip != null) {
			CloseTuningForms();
			ContextMenuStrip.Show( PointToScreen( ptMouse_Down));
		}
	}
	//...................................................................
	void CloseTuningForms()
	{
		listParams.CloseTuningForm();
		info.CloseTuningForm();
	}
	//...................................................................
	void Click_miSetAngle_Degree( object sender, EventArgs e)
	{
		// Accepts angles from -180 to 180 degrees with three decimals; the dialog opens at the
		// release point.
		Form_Set_Value
		     f= new Form_Set_Value( "Set angle (degrees)",
		     flash_light.Angle_Degree, -180, 180, "F3",
		     "From [-180, 180] range",
		     PointToScreen( ptMouse_Up));

		if ( DialogResult.OK == f.ShowDialog()) {
			flash_light.Angle_Degree= f.NewValue;
			RayRoute();
			FillList();
			Invalidate();
		}
	}
	//...................................................................
	void DropDownOpening_miRayWidth( object sender, EventArgs e)
	{
		// Ticks the sub-item matching the pen width; the width is cast to int, so 1.5 ticks
		// neither.
		ToolStripMenuItem
		     tmiRayWidth= (ToolStripMenuItem)sender;

		ToolStripItemCollection
		     subitems= tmiRayWidth.DropDownItems;

		((ToolStripMenuItem)subitems[0]).Checked= ( (int)penRay.Width == 1);
		((ToolStripMenuItem)subitems[1]).Checked= ( (int)penRay.Width == 2);
	}
	//...................................................................
	void Click_miRayWidth_1( object sender, EventArgs e)
	{
		// Only the pen width changes, and the route stays the same.
		penRay.Width= 1;
		Invalidate();
	}
	//...................................................................
	void Click_miRayWidth_2( object sender, EventArgs e)
	{
		penRay.Width= 2;
		Invalidate();
	}
	//...................................................................
	void Click_miModify_ListView( object sender, EventArgs e)
	{
		// ParamsChanged only repaints once the dialog applies changes.
		listParams.ParametersDialog( this,
		     new EventHandler( ParamsChanged), PointToScreen( ptMouse_Up));
	}
	void ParamsChanged( object sender, EventArgs ea)
	{
		Invalidate();
	}
	//...................................................................
	void Click_miDefaultView_ListView( object sender, EventArgs e)
	{
		// Rebuilds the list at its current place; RenewMover is needed because listParams is a new
		// instance.
		List_default_view( listParams.Location);

		RayRoute();
		FillList();
		RenewMover();
	}
	//...................................................................
	void Click_miFont_Cmnt( object sender, EventArgs e)
	{
		FontDialog
		     fd= new FontDialog();

		// Edits the comment stored by the last press that caught a comment.
		fd.Font= cmntPressed.Font;
		if ( DialogResult.OK == fd.ShowDialog()) {
			cmntPressed.Font= fd.Font;
			Invalidate();
		}
	}
	//...................................................................
	void Click_miColor_Cmnt( object sender, EventArgs e)
	{
		ColorDialog
		     cd= new ColorDialog();

		cd.Color= cmntPressed.Color;
		if ( DialogResult.OK == cd.ShowDialog()) {
			cmntPressed.Color= cd.Color;
			Invalidate();
		}
	}
	//...................................................................
	void Click_miModify_Info( object sender, EventArgs e)
	{
		info.ParametersDialog( this, new EventHandler( ParamsChanged),
		     PointToScreen( ptMouse_Up));
	}
	//...................................................................
	void Click_miFont( object sender, EventArgs e)
	{
		FontDialog
		     fd= new FontDialog();

		fd.Font= fntSelected;
		if ( DialogResult.OK == fd.ShowDialog()) {
			// The new font goes to the list and the info block.
			fntSelected= fd.Font;
			listParams.Font= fntSelected;
			info.Font= fntSelected;
			Invalidate();
		}
	}
	//...................................................................
	void Click_miDefaultView( object sender, EventArgs e)
	{
		// All objects are recreated, so the route, list values and mover registration are rebuilt
		// in that order.
		DefaultView();

		RayRoute();
		FillList();
		RenewMover();
	}

	//...................................................................
	void SaveIntoRegistry()
	{
		// The subkey name is the main form's key with this form's suffix appended.
		string
		      subRegKey= Form_Main.strRegKey + strAddRegKey;

		RegistryKey
		      rkey= null;
		try {
			rkey= Registry.CurrentUser.CreateSubKey( subRegKey);
			if ( rkey != null) {
				// Seven strings: version at 0, client width and height at 1 and 2, font name, size
				// and style at 3 to 5, ray width at 6; restoring requires exactly this count.
				rkey.SetValue( nameMain,
				     new string[] {
					m_version.ToString(),			// +0
					ClientSize.Width.ToString(),
					ClientSize.Height.ToString(),
					fntSelected.Name.ToString(),
					fntSelected.SizeInPoints.ToString(),
					((int)fntSelected.Style).ToString(),
					penRay.Width.ToString()			// +6
				}
			, RegistryValueKind.MultiString);	// array of strings


				// Each object writes its own values under its own name within this key.
				info.IntoRegistry( rkey, "Info");
				flash_light.IntoRegistry( rkey, "1");
				listParams.IntoRegistry( rkey, "listParams");
			}
		} catch {
		} finally {
			// The key is closed whether or not writing threw, and any exception is swallowed.
			if ( rkey != null) rkey.Close();
		}
	}
	//...................................................................
	void RestoreFromRegistry()
	{
		string
		      subRegKey= Form_Main.strRegKey + strAddRegKey;

		RegistryKey
		      rkey= null;
		try {
			rkey= Registry.CurrentUser.OpenSubKey( subRegKey);
			if ( rkey != null) {

				// Restore my params
				string[]
				      ss= (string[])rkey.GetValue( nameMain);
				// A missing value, a wrong count or an older version leaves bRestored false.
				if ( ss != null && ss.Length == 7 &&
				     801 <= Convert.ToInt32( ss[0])) {

					// Setting ClientSize here fires OnClientSizeChanged, which does nothing while
					// bAfterInit is false.
					ClientSize= Auxi_Convert.ToSize( ss, 1);
					fntSelected= Auxi_Convert.ToFont( ss, 3);
					// The width is clamped to 1 to 2, so a stored 3.5 becomes 2 and 0 becomes 1,
					// matching the two menu choices.
					penRay.Width= Math.Min( Math.Max( 1.0F, Convert.ToSingle( ss[6])), 2.0F);

					// Info restore
					info= Info_Resizable.FromRegistry( this, mover, rkey, "Info");
					flash_light= Flashlight.FromRegistry( this, mover, rkey, "1");
					listParams= ListView_GR.FromRegistry( this, mover, rkey, "listParams");

					// Returning here leaves bRestored false so OnLoad calls DefaultView; the
					// finally block still closes the key.
					if ( fntSelected == null || info == null ||
					     flash_light == null || listParams == null) return;

					bRestored= true;
				}
			}
		} catch {
		} finally {
			// Any read or conversion exception is swallowed, and the form falls back to defaults.
			if ( rkey != null) rkey.Close();
		}

	}
	//...................................................................
	string
	      txtInfo=
			"Ray source can be used on both sides of the boundary.\n" +
			"Refraction can be seen on both sides while\n" +
			"the total internal reflection happens only on one side.\n" +
			"Menu can be called at any place."
		;
   }
}
