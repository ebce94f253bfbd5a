/*
 * Shows a small modal dialog in which the user edits a point's X and Y within given ranges; the
 * checked result is read back through NewValue once DialogResult becomes OK. The two text boxes,
 * the comments attached to them and the OK button are graphical objects registered in a Mover.
 * Mouse down, move and up events go through the Mover to press, drag or click those objects, and
 * right clicks pick a context menu for fonts, colors, button parameters or the default layout. On
 * load, the layout is read from a current-user registry key, or computed when that fails; on
 * closing, it is written back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;      // RegistryKey
using MoveGraphLibrary;

namespace GeometricOptics
{
	public class Form_Set_Position : Form
	{
		private const string strAddRegKey = "Form_Set_Position" ;    // for RegistryKey
		private const string nameMain     = "Main"              ;
		/// <summary>
		/// Stored as the first item of the registry value; a saved layout is restored only when its
		/// stored number equals this one.
		/// </summary>
		private int m_version      = 802 ;

		#region Variables

		// Components
		private IContainer components ;

		// Context menus
		private ContextMenuStrip menuOnComment ;
		private ToolStripMenuItem miFont_Cmnt ;
		private ToolStripMenuItem miColor_Cmnt ;

		private ContextMenuStrip menuOnControl ;
		private ToolStripMenuItem miFont_Controls ;

		private ContextMenuStrip menuOnButton ;
		private ToolStripMenuItem miModify_Button ;

		private ContextMenuStrip menuOnEmpty ;
		private ToolStripMenuItem miFont ;
		private ToolStripMenuItem miDefaultView ;

		private ToolStripSeparator toolStripSeparator4 ;

		// Controls
		private TextBox textboxY ;
		private TextBox textboxX ;
		/// <summary>
		/// Height of the OK button built in DefaultView; its width is 3.5 times this, so 30 gives
		/// 105.
		/// </summary>
		private int nBtnSize = 30 ;

		// Data
		private PointF ptNew ;
		private string strFormat ;
		private Point ptMouseInit ;

		// Service
		private Mover mover ;
		private Point ptMouse_Down ;
		private Point ptMouse_Up ;
		private Font fntSelected ;

		// Graphical objects
		private Control_FreeComment ccX ;    // for textboxX
		private Control_FreeComment ccY ;    // for textboxY
		private Control_FreeComment ccParent ;
		private Control_FreeComment ccPressed ;
		private Comment_ToRectangle cmntPressed ;
		private Button_Text btnOK ;

		// Parameters
		private float min_X ;
		private float max_X ;
		private float min_Y ;
		private float max_Y ;
		/// <summary>
		/// Stays false until OnLoad has built everything, so RenewMover does not request a repaint
		/// during setup.
		/// </summary>
		private bool bAfterInit ;
		/// <summary>
		/// Set only when every restored object is non-null; otherwise OnLoad falls back to
		/// DefaultView.
		/// </summary>
		private bool bRestored ;
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose() ;
			base.Dispose( disposing ) ;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
		    this.miFont_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
		    this.miColor_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
		    this.menuOnControl = new System.Windows.Forms.ContextMenuStrip(this.components);
		    this.miFont_Controls = new System.Windows.Forms.ToolStripMenuItem();
		    this.menuOnButton = new System.Windows.Forms.ContextMenuStrip(this.components);
		    this.miModify_Button = new System.Windows.Forms.ToolStripMenuItem();
		    this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
		    this.miFont = new System.Windows.Forms.ToolStripMenuItem();
		    this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
		    this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
		    this.textboxY = new System.Windows.Forms.TextBox();
		    this.textboxX = new System.Windows.Forms.TextBox();
		    this.menuOnComment.SuspendLayout();
		    this.menuOnControl.SuspendLayout();
		    this.menuOnButton.SuspendLayout();
		    this.menuOnEmpty.SuspendLayout();
		    this.SuspendLayout();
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
		    // menuOnControl
		    // 
		    this.menuOnControl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		            this.miFont_Controls});
		    this.menuOnControl.Name = "menuOnControl";
		    this.menuOnControl.ShowImageMargin = false;
		    this.menuOnControl.Size = new System.Drawing.Size(212, 26);
		    // 
		    // miFont_Controls
		    // 
		    this.miFont_Controls.Name = "miFont_Controls";
		    this.miFont_Controls.Size = new System.Drawing.Size(211, 22);
		    this.miFont_Controls.Text = "Font (both controls)...";
		    this.miFont_Controls.Click += new System.EventHandler(this.Click_miFont_Control);
		    // 
		    // menuOnButton
		    // 
		    this.menuOnButton.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		            this.miModify_Button});
		    this.menuOnButton.Name = "menuOnButton";
		    this.menuOnButton.ShowImageMargin = false;
		    this.menuOnButton.Size = new System.Drawing.Size(125, 26);
		    // 
		    // miModify_Button
		    // 
		    this.miModify_Button.Name = "miModify_Button";
		    this.miModify_Button.Size = new System.Drawing.Size(124, 22);
		    this.miModify_Button.Text = "Modify...";
		    this.miModify_Button.Click += new System.EventHandler(this.Click_miModify_Button);
		    // 
		    // menuOnEmpty
		    // 
		    this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
		            this.miFont,
		            this.toolStripSeparator4,
		            this.miDefaultView});
		    this.menuOnEmpty.Name = "menuOnEmpty";
		    this.menuOnEmpty.ShowImageMargin = false;
		    this.menuOnEmpty.Size = new System.Drawing.Size(146, 76);
		    // 
		    // miFont
		    // 
		    this.miFont.Name = "miFont";
		    this.miFont.Size = new System.Drawing.Size(145, 22);
		    this.miFont.Text = "Font...";
		    this.miFont.Click += new System.EventHandler(this.Click_miFont);
		    // 
		    // toolStripSeparator4
		    // 
		    this.toolStripSeparator4.Name = "toolStripSeparator4";
		    this.toolStripSeparator4.Size = new System.Drawing.Size(142, 6);
		    // 
		    // miDefaultView
		    // 
		    this.miDefaultView.Name = "miDefaultView";
		    this.miDefaultView.Size = new System.Drawing.Size(145, 22);
		    this.miDefaultView.Text = "Default view";
		    this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
		    // 
		    // textboxY
		    // 
		    this.textboxY.ContextMenuStrip = this.menuOnControl;
		    this.textboxY.Location = new System.Drawing.Point(202, 54);
		    this.textboxY.MaximumSize = new System.Drawing.Size(200, 50);
		    this.textboxY.MinimumSize = new System.Drawing.Size(60, 20);
		    this.textboxY.Name = "textboxY";
		    this.textboxY.Size = new System.Drawing.Size(122, 22);
		    this.textboxY.TabIndex = 20;
		    // 
		    // textboxX
		    // 
		    this.textboxX.ContextMenuStrip = this.menuOnControl;
		    this.textboxX.Location = new System.Drawing.Point(38, 54);
		    this.textboxX.MaximumSize = new System.Drawing.Size(200, 50);
		    this.textboxX.MinimumSize = new System.Drawing.Size(60, 20);
		    this.textboxX.Name = "textboxX";
		    this.textboxX.Size = new System.Drawing.Size(122, 22);
		    this.textboxX.TabIndex = 19;
		    // 
		    // Form_Set_Position
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size(357, 290);
		    this.Controls.Add(this.textboxY);
		    this.Controls.Add(this.textboxX);
		    this.DoubleBuffered = true;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "Form_Set_Position";
		    this.ShowIcon = false;
		    this.Text = "Set position";
		    this.Load += new System.EventHandler(this.OnLoad);
		    this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
		    this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
		    this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
		    this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
		    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
		    this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
		    this.menuOnComment.ResumeLayout(false);
		    this.menuOnControl.ResumeLayout(false);
		    this.menuOnButton.ResumeLayout(false);
		    this.menuOnEmpty.ResumeLayout(false);
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
		#endregion
		// C O N S T R U C T O R ------------------
		public Form_Set_Position( PointF curValue, string strTitle,
		float minX, float maxX, float minY, float maxY,
		string strView, Point ptMouseScreen )
		{
			InitializeComponent() ;
			mover        = new Mover( this ) ;
			ptNew        = new PointF( curValue.X, curValue.Y ) ;
			this.Text    = strTitle ;
			// Each range is ordered here, so bounds passed in either order work: minX 10 and maxX
			// 2 give the range 2 to 10.
			min_X        = Math.Min( minX, maxX ) ;
			max_X        = Math.Max( minX, maxX ) ;
			min_Y        = Math.Min( minY, maxY ) ;
			max_Y        = Math.Max( minY, maxY ) ;
			strFormat    = strView ;
			ptMouseInit  = ptMouseScreen ;
			fntSelected  = this.Font ;
		}

		// Event handlers --------------------------
		private void OnLoad( object sender, System.EventArgs e )
		{
			// Either the restore or DefaultView creates ccX, ccY and btnOK, and this must happen
			// before the lines below use them.
			RestoreFromRegistry() ;        // Form size and font; Graphical objects
			if( !bRestored )
				DefaultView() ;

			// The texts are always rewritten, so whichever path built the objects, the boxes show
			// the current value and the comments show the current ranges.
			ccX.Control.Text = ptNew.X.ToString( strFormat ) ;
			ccY.Control.Text = ptNew.Y.ToString( strFormat ) ;
			ccX.CommentText  = "X  [" + min_X.ToString( strFormat )
			                         + " - " + max_X.ToString( strFormat ) + "]" ;
			ccY.CommentText  = "Y  [" + min_Y.ToString( strFormat )
			                         + " - " + max_Y.ToString( strFormat ) + "]" ;

			RenewMover() ;

			bAfterInit = true ;
			// Placement uses the screen mouse point passed to the constructor together with three
			// quarters of the primary monitor's width and height.
			this.Location = Auxi_Common.FormPosition( this, ptMouseInit, 
				SystemInformation.PrimaryMonitorSize.Width*3/4, SystemInformation.PrimaryMonitorSize.Height*3/4, 0 ) ;
		}

		private void OnFormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e )
		{
			CloseTuningForms() ;
			SaveIntoRegistry() ;
		}

		/// <summary>
		/// Builds all objects from scratch. The X box goes at (20,20) with its comment on top, the
		/// Y box goes to the right of it, the OK button is centred under them, and the client area
		/// is then sized to fit.
		/// </summary>
		private void DefaultView()
		{
			Spaces SP = new Spaces( this, fntSelected ) ;

			string strComment, strPar ;
			strComment = "X  [" + min_X.ToString( strFormat ) + " - " 
			                         + max_X.ToString( strFormat ) + "]" ;
			strPar     = "Y  [" + min_Y.ToString( strFormat ) + " - " 
			                         + max_Y.ToString( strFormat ) + "]" ;

			textboxX.Location = new Point( 20, 20 ) ;
			ccX = new Control_FreeComment(
							this, mover, textboxX,
							Side.Top, SideAlignment.Left, 4,
							strComment, fntSelected, Color.Blue ) ;
			ccX.Control.Text = ptNew.X.ToString( strFormat ) ;

			// The Y box starts two horizontal frame gaps past the right edge of ccX's surrounding
			// rectangle and sits at the same top as the X box.
			textboxY.Location = Point.Round( new PointF(
				ccX.RectAround.Right + 2*SP.Hor_betweenFrames, textboxX.Top ) ) ;
			ccY = new Control_FreeComment(
							this, mover, textboxY,
							Side.Top, SideAlignment.Left, 4,
							strPar, fntSelected, Color.Blue ) ;
			ccY.Control.Text = ptNew.Y.ToString( strFormat ) ;

			float fRight, fWidth ;
			fRight     = ccY.RectAround.Right + SP.FormSideSpace ;
			fWidth     = nBtnSize * 3.5f ;
			// The left edge (fRight - fWidth) / 2 centres the button across the width: with fRight
			// 300 and fWidth 105 it starts at 97.5.
			btnOK      = new Button_Text(
				this, mover, new RectangleF( (fRight - fWidth) / 2, ccX.RectAround.Bottom + SP.Ver_betweenFrames,
				fWidth, nBtnSize ), "OK", fntSelected ) ;
			this.ClientSize  = Size.Round( new SizeF( fRight, btnOK.Bottom + SP.FormBtmSpace ) ) ;   // FIT THE SIZE
		}

		/// <summary>
		/// The Mover keeps references to the objects, so it is cleared and refilled whenever
		/// objects are recreated or resized; clearing first keeps out stale or duplicate entries.
		/// </summary>
		private void RenewMover()
		{
			mover.Clear() ;     // OWN INTERNAL OBJECTS: FIRST ONES CLEAR, THEN ADD
			btnOK.IntoMover( mover, 0 ) ;
			ccX.IntoMover  ( mover, 0 ) ;
			ccY.IntoMover  ( mover, 0 ) ;
			if ( bAfterInit )
				Invalidate() ;
		}

		private void OnPaint( object sender, PaintEventArgs e )
		{
			Graphics gr = e.Graphics ;
			btnOK .Draw( gr ) ;
			ccX   .Draw( gr ) ;
			ccY   .Draw( gr ) ;
		}

		private void OnMouseDown( object sender, MouseEventArgs e )
		{
			// The press point serves two purposes: it is the start of the click-distance test in
			// OnMouseUp and the spot where a context menu opens.
			ptMouse_Down  = e.Location ;
			if ( mover.Catch( e.Location, e.Button ) )   // SENSITIVE
			{
				GraphicalObject goSource = mover.CaughtSource ;
				int nNode = mover.CaughtNode ;
				if ( goSource is Control_FreeComment )
				{
					ccPressed = goSource as Control_FreeComment ;
					ccPressed.Press( e.Location, e.Button, nNode ) ;
				}
				else if ( goSource is Comment_ToRectangle )
				{
					cmntPressed = goSource as Comment_ToRectangle ;
					cmntPressed.Press( e.Location, e.Button, nNode ) ;
				}
				else if ( goSource is Button_GR )
					btnOK.Press( e.Location, mover.CaughtNode ) ;
			}
			// Clearing the menu here means a later assignment in OnMouseUp always changes the
			// property, which raises the event that shows the menu, even when the same menu is
			// chosen twice in a row.
			ContextMenuStrip = null ;
		}      // OnMouseDown

		private void OnMouseUp( object sender, MouseEventArgs e )
		{
			ptMouse_Up  = e.Location ;
			// A release within 3 pixels of the press counts as a click; for example, down at
			// (10,10) and up at (12,12) gives about 2.83, so it is a click.
			double dist = Auxi_Geometry.Distance( ptMouse_Down, ptMouse_Up ) ;

			int nSource, nNode ;
			if ( mover.Release( out nSource, out nNode ) )          // SENSITIVE & CHANGEABLE
			{
				GraphicalObject goSource = mover.ReleasedSource ;
				if ( e.Button == MouseButtons.Left )                   //              L E F T
				{
					if ( goSource is Button_Text && dist <= 3.0  &&  CheckValue() )
					{
						// Setting DialogResult closes the modal form; if CheckValue fails, the
						// form stays open.
						DialogResult = DialogResult.OK ;
						return ;
					}
				}     // If Left -----                                L E F T
				else if ( e.Button == MouseButtons.Right && dist <= 3.0 )  //  R I G H T
				{
					if ( goSource is Comment_ToRectangle )
					{
						// The menu acts on the comment's parent, found by comparing IDs; any ID
						// other than ccX's selects ccY.
						ccParent = ( cmntPressed.ParentID == ccX.ID
						          ?  ccX  :  ccY ) ;
						ContextMenuStrip = menuOnComment ;
						return ;
					}
					else if ( goSource is Button_GR )
					{
						ContextMenuStrip = menuOnButton ;
						return ;
					}
				}     // if Right -------------------- R I G H T
			}      // if mover.Release( out nSource, out nNode ) ==true  -  SENSITIVE
			else if ( e.Button == MouseButtons.Right && dist <= 3.0 )      // Empty area
				ContextMenuStrip = menuOnEmpty ;
		}      // OnMouseUp

		private void OnMouseMove( object sender, MouseEventArgs e )
		{
			if ( mover.Move( e.Location ) )
			{
				// When a control with its comment is dragged, pending painting is flushed at once
				// before the new invalidation.
				if ( mover.CaughtSource is Control_FreeComment )
					this.Update() ;
				Invalidate() ;
			}
		}

		private void OnContextMenuChanged( object sender, EventArgs e )
		{
			if ( ContextMenuStrip != null )
			{
				CloseTuningForms() ;
				// The menu opens at the screen position of the last mouse press, after the
				// button's tuning form is closed.
				ContextMenuStrip.Show( PointToScreen( ptMouse_Down ) ) ;
			}
		}      // OnContextMenuChanged

		// Service -----------------------------------------
		private void CloseTuningForms()
		{
			btnOK.CloseTuningForm() ;
		}

		/// <summary>
		/// X is parsed and range-checked before Y, and the first failure returns false. ptNew.X can
		/// therefore already hold a new value while Y is rejected. For example, with the range 0 to
		/// 10, the text "12" shows the message and returns false.
		/// </summary>
		private bool CheckValue()
		{
			double value ;
			if ( Auxi_Convert.GetDouble( textboxX.Text, "X value", out value, true ) )
				if ( min_X <= value  &&  value <= max_X )
					ptNew.X = (float)value ;
				else
				{
					MessageBox.Show( "X value is outside the allowed range",
						"Wrong X value", MessageBoxButtons.OK, MessageBoxIcon.Hand ) ;
					return false ;
				}
			else
				return false ;

			if ( Auxi_Convert.GetDouble( textboxY.Text, "Y value", out value, true ) )
				if ( min_Y <= value  &&  value <= max_Y )
					ptNew.Y = (float)value ;
				else
				{
					MessageBox.Show( "Y value is outside the allowed range",
						"Wrong Y value", MessageBoxButtons.OK, MessageBoxIcon.Hand  ) ;
					return false ;
				}
			else
				return false ;


			return true ;
		}

		#region Access properties

		// * Access functions to final properties
		public PointF NewValue
		{
			get { return ptNew ; }
		}
		#endregion

		// C O N T E X T    M E N U S    H A N D L E R S ----------------------------
		// C o m m e n t
		private void Click_miFont_Cmnt( object sender, EventArgs e )
		{
			FontDialog dlgFont = new FontDialog() ;
			// The dialog starts from the pressed comment's font. The result goes to the parent
			// control's comment, and RenewMover then re-registers the objects.
			dlgFont.Font = cmntPressed.Font ;
			if ( dlgFont.ShowDialog() == DialogResult.OK )
			{
				ccParent.CommentFont = dlgFont.Font ;       // SET ACCORDINGLY
				RenewMover() ;
			}
		}
		private void Click_miColor_Cmnt( object sender, EventArgs e )
		{
			ColorDialog dlgColor = new ColorDialog() ;
			dlgColor.Color = cmntPressed.Color ;
			if ( dlgColor.ShowDialog() == DialogResult.OK )
			{
				// After a color change, only a repaint follows.
				ccParent.CommentColor = dlgColor.Color ;
				this.Invalidate() ;
			}
		}

		// C o n t r o l s  .  Both controls
		private void Click_miFont_Control( object sender, EventArgs e )
		{
			FontDialog dlgFont = new FontDialog() ;
			// Both boxes get one common font, and the dialog starts from the X box's font.
			dlgFont.Font = ccX.ControlFont ;
			if ( dlgFont.ShowDialog() == DialogResult.OK )
			{
				ccX.ControlFont = dlgFont.Font ;
				ccY.ControlFont = dlgFont.Font ;
				Invalidate() ;
			}
		}

		// B u t t o n  .   
		private void Click_miModify_Button( object sender, EventArgs e )
		{
			// The tuning dialog opens at the screen point 4 px left of and 3 px above the button's
			// bottom-right corner; ParamsChanged repaints the form after each change.
			Point ptLoc = Point.Round( new PointF( 
				btnOK.Right - 4, btnOK.Bottom - 3 ) ) ;
			btnOK.ParametersDialog( this, new EventHandler( ParamsChanged ), 
				this.PointToScreen( ptLoc ) ) ;
		}
		private void ParamsChanged( object sender, EventArgs ea )
		{
			Invalidate() ;
		}


		// E m p t y   a r e a
		private void Click_miFont( object sender, System.EventArgs e )    // "Empty area" menu
		{
			FontDialog dlgFont = new FontDialog() ;
			dlgFont.Font = fntSelected ;
			if ( dlgFont.ShowDialog() == DialogResult.OK )
			{
				// The selected font is also saved to the registry and used by DefaultView.
				fntSelected  = dlgFont.Font ;                  // For new objects
				ccX.Font = fntSelected ;
				ccY.Font = fntSelected ;
				btnOK  .Font = fntSelected ;

				Invalidate() ;
			}
		}

		private void Click_miDefaultView( object sender, System.EventArgs e )    // "Empty area" menu
		{
			// DefaultView replaces the objects, so the new ones must be registered in the Mover.
			DefaultView() ;
			RenewMover() ;
		}
		#region Access to  Registry

		// S a v e   i n t o   R e g i s t r y ------------------------
		private void SaveIntoRegistry()
		{
			// The subkey path is formed by appending the form's name to the path returned by
			// Auxi_DLL_Internal.PathDefinedByExecutable(), and it is opened under
			// HKEY_CURRENT_USER.
			string strRegKeyForFrames = Auxi_DLL_Internal.PathDefinedByExecutable() ;
			strRegKeyForFrames += strAddRegKey ;

			RegistryKey regKey = null ;
			try { 
				regKey = Registry.CurrentUser.CreateSubKey( strRegKeyForFrames ) ;
				if ( regKey != null )
				{
					// Six strings are stored: version, client width, client height, font name,
					// size in points and style as an int. RestoreFromRegistry reads them by
					// position, the size from index 1 and the font from index 3.
					regKey.SetValue( nameMain, new string[] {
						m_version.ToString(), ClientSize.Width.ToString(), ClientSize.Height.ToString(),
						fntSelected.Name.ToString(), fntSelected.SizeInPoints.ToString(), 
						((int)fntSelected.Style).ToString() },
						RegistryValueKind.MultiString) ;
					btnOK .IntoRegistry( regKey, "btnOK" ) ;
					ccX .IntoRegistry( regKey, "ccX"  ) ;
					ccY .IntoRegistry( regKey, "ccY"  ) ;

				}       // if (regKey != null)
			}        // try
			catch {}
			finally { if ( regKey != null )  regKey.Close() ;
			}
		}       // SaveIntoRegistry

		// R e s t o r e   f r o m   R e g i s t r y --------------------------------- 
		private void RestoreFromRegistry()       
		{
			string strRegKeyForFrames = Auxi_DLL_Internal.PathDefinedByExecutable() ;
			strRegKeyForFrames += strAddRegKey ;

			RegistryKey regKey = null ;
			try { 
				regKey = Registry.CurrentUser.OpenSubKey( strRegKeyForFrames ) ;
				if ( regKey != null )   // this application was there
				{
					string[] strArr = (string[])regKey.GetValue( nameMain ) ;
					// Nothing is restored unless there are exactly six items and the version
					// matches; a non-numeric first item throws, and the empty catch then leaves
					// bRestored false.
					if ( strArr != null  &&  strArr.Length == 6  &&  Convert.ToInt32( strArr[0] ) == m_version )
					{
						ClientSize = Auxi_Convert.ToSize( strArr, 1 ) ;
						fntSelected  = Auxi_Convert.ToFont( strArr, 3 ) ;
						btnOK = Button_Text.FromRegistry(this, mover, regKey, "btnOK" ) ;
						ccX = Control_FreeComment.FromRegistry(this, mover, regKey, "ccX", textboxX ) ;
						ccY = Control_FreeComment.FromRegistry(this, mover, regKey, "ccY", textboxY ) ;

						// ClientSize may already have changed at this point, but DefaultView sets
						// it again when OnLoad falls back to it.
						if ( fntSelected == null  ||  btnOK == null  ||  ccX == null  ||  ccY == null )
							return ;
						bRestored = true ;
					}
					regKey.Close() ;
				}        // if (regKey != null) = ThisApplicationWasThere
			}        // try
			catch {}
			finally { if ( regKey != null )  regKey.Close() ; }
		}       // RestoreFromRegistry
		#endregion
	}       // class Form_Set_Position 
}      // namespace GeometricOptics
