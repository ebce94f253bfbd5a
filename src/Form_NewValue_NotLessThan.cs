/*
 * Shows a small dialog that asks for a number no smaller than a given minimum. The constructor
 * keeps the incoming value, title, minimum, display format and screen point. On load, the layout
 * of the text box with its comment and an information panel is read from the registry or built by
 * DefaultView, then registered with the Mover so the user can drag and resize it. Right clicks
 * pick a context menu, and Enter accepts a valid value through NewValue. Closing writes size, font
 * and element layouts back to the registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using System.Collections.Generic;
using System.ComponentModel;

namespace GeometricOptics
{
	public class Form_NewValue_NotLessThan : Form
	{
		const string strAddRegKey = "Form_NewValue_NotLessThan";
		const string nameMain = "Main";
		/// <summary>
		/// Saved as the first registry string; restore accepts saved data only when it matches, so
		/// changing it discards older saved layouts.
		/// </summary>
		int m_version = 801;
		// designer
		IContainer components;
		ContextMenuStrip menuOnComment;
		ToolStripMenuItem miFont_CommentedControl;
		ToolStripMenuItem miColor_Comment;
		ContextMenuStrip menuOnControl;
		ToolStripMenuItem miFont_Control;
		ContextMenuStrip menuOnInfo;
		ToolStripMenuItem miModify_Info;
		ContextMenuStrip menuOnEmpty;
		ToolStripMenuItem miFont;
		ToolStripSeparator toolStripSeparator4;
		ToolStripMenuItem miDefaultView;
		TextBox textboxNewValue;
		// incoming value
		double defaultValue;
		double minValue;
		// resulting value
		double typedValue;
		/// <summary>
		/// Numeric format used both for the initial value in the text box and for the minimum shown
		/// in the comment.
		/// </summary>
		string strFormat;
		Point ptMouseInit;
		Mover mover;
		/// <summary>
		/// The distance between these two points tells a click from a drag; the press point places
		/// context menus and the release point places the info parameters dialog.
		/// </summary>
		Point ptMouse_Down, ptMouse_Up;
		Font fntSelected;
		Control_FreeComment ccNewValue;
		Comment_ToRectangle cmntPressed;
		Info_Resizable info;
		/// <summary>
		/// bAfterInit keeps RenewMover from repainting before loading ends; bRestored is set only
		/// when every saved part was read, otherwise OnLoad builds the default view.
		/// </summary>
		bool bAfterInit, bRestored;
		string txtInfo = "Any value greater than\nthe mentioned one is allowed.\nType new value and press Enter.\nMenu can be called at any place.";

		#region designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		void InitializeComponent()
		{
			this.components = new Container();
			this.menuOnComment = new ContextMenuStrip(this.components);
			this.miFont_CommentedControl = new ToolStripMenuItem();
			this.miColor_Comment = new ToolStripMenuItem();
			this.menuOnControl = new ContextMenuStrip(this.components);
			this.miFont_Control = new ToolStripMenuItem();
			this.menuOnInfo = new ContextMenuStrip(this.components);
			this.miModify_Info = new ToolStripMenuItem();
			this.menuOnEmpty = new ContextMenuStrip(this.components);
			this.miFont = new ToolStripMenuItem();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.miDefaultView = new ToolStripMenuItem();
			this.textboxNewValue = new TextBox();
			this.menuOnComment.SuspendLayout();
			this.menuOnControl.SuspendLayout();
			this.menuOnInfo.SuspendLayout();
			this.menuOnEmpty.SuspendLayout();
			this.SuspendLayout();
			// menuOnComment
			this.menuOnComment.Items.AddRange(new ToolStripItem[] {
				this.miFont_CommentedControl,
				this.miColor_Comment});
			this.menuOnComment.Name = "menuOnComment";
			this.menuOnComment.ShowImageMargin = false;
			this.menuOnComment.Size = new Size(114, 48);
			// miFont_CommentedControl
			this.miFont_CommentedControl.Name = "miFont_CommentedControl";
			this.miFont_CommentedControl.Size = new Size(113, 22);
			this.miFont_CommentedControl.Text = "Font...";
			this.miFont_CommentedControl.Click += new EventHandler(this.Click_miFont_Cmnt);
			// miColor_Comment
			this.miColor_Comment.Name = "miColor_Comment";
			this.miColor_Comment.Size = new Size(113, 22);
			this.miColor_Comment.Text = "Color...";
			this.miColor_Comment.Click += new EventHandler(this.Click_miColor_Cmnt);
			// menuOnControl
			this.menuOnControl.Items.AddRange(new ToolStripItem[] {
				this.miFont_Control});
			this.menuOnControl.Name = "menuOnControl";
			this.menuOnControl.ShowImageMargin = false;
			this.menuOnControl.Size = new Size(111, 26);
			this.menuOnControl.Opening += new CancelEventHandler(this.Opening_menuOnControl);
			// miFont_Control
			this.miFont_Control.Name = "miFont_Control";
			this.miFont_Control.Size = new Size(110, 22);
			this.miFont_Control.Text = "Font...";
			this.miFont_Control.Click += new EventHandler(this.Click_miFont_Control);
			// menuOnInfo
			this.menuOnInfo.Items.AddRange(new ToolStripItem[] {
				this.miModify_Info});
			this.menuOnInfo.Name = "menuOnInfo";
			this.menuOnInfo.ShowImageMargin = false;
			this.menuOnInfo.Size = new Size(125, 26);
			// miModify_Info
			this.miModify_Info.Name = "miModify_Info";
			this.miModify_Info.Size = new Size(124, 22);
			this.miModify_Info.Text = "Modify...";
			this.miModify_Info.Click += new EventHandler(this.Click_miModify_Info);
			// menuOnEmpty
			this.menuOnEmpty.Items.AddRange(new ToolStripItem[] {
				this.miFont,
				this.toolStripSeparator4,
				this.miDefaultView});
			this.menuOnEmpty.Name = "menuOnEmpty";
			this.menuOnEmpty.ShowImageMargin = false;
			this.menuOnEmpty.Size = new Size(146, 76);
			// miFont
			this.miFont.Name = "miFont";
			this.miFont.Size = new Size(145, 22);
			this.miFont.Text = "Font...";
			this.miFont.Click += new EventHandler(this.Click_miFont);
			// toolStripSeparator4
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size(142, 6);
			// miDefaultView
			this.miDefaultView.Name = "miDefaultView";
			this.miDefaultView.Size = new Size(145, 22);
			this.miDefaultView.Text = "Default view";
			this.miDefaultView.Click += new EventHandler(this.Click_miDefaultView);
			// textboxNewValue
			this.textboxNewValue.ContextMenuStrip = this.menuOnControl;
			this.textboxNewValue.Location = new Point(27, 28);
			this.textboxNewValue.MaximumSize = new Size(200, 50);
			this.textboxNewValue.MinimumSize = new Size(60, 20);
			this.textboxNewValue.Name = "textboxNewValue";
			this.textboxNewValue.Size = new Size(122, 22);
			this.textboxNewValue.TabIndex = 11;
			this.textboxNewValue.KeyPress += new KeyPressEventHandler(this.KeyPress_textboxNewValue);
			// form
			this.AutoScaleDimensions = new SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(362, 384);
			this.Controls.Add(this.textboxNewValue);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_SetNewValue_NotLessThan";
			this.ShowIcon = false;
			this.Text = "Set new value";
			this.Load += new EventHandler(this.OnLoad);
			this.MouseUp += new MouseEventHandler(this.OnMouseUp);
			this.Paint += new PaintEventHandler(this.OnPaint);
			this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
			this.MouseDown += new MouseEventHandler(this.OnMouseDown);
			this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
			this.MouseMove += new MouseEventHandler(this.OnMouseMove);
			this.menuOnComment.ResumeLayout(false);
			this.menuOnControl.ResumeLayout(false);
			this.menuOnInfo.ResumeLayout(false);
			this.menuOnEmpty.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region initialization
		public Form_NewValue_NotLessThan(double curValue,string strTitle, double minAllowed, string strView, Point ptMouseScreen)
		{
			InitializeComponent();
			// incoming arguments
			defaultValue = curValue;
			Text = strTitle;
			minValue = minAllowed;
			strFormat = strView;
			ptMouseInit = ptMouseScreen;
			mover = new Mover(this);
			fntSelected = this.Font;
		}
		/// <summary>
		/// Restore runs first so DefaultView is used only as a fallback; RenewMover must follow
		/// both because ccNewValue and info are created there.
		/// </summary>
		void OnLoad(object sender, EventArgs e)
		{
			RestoreFromRegistry();
			if(!bRestored) {
				DefaultView();
			}
			RenewMover();
			bAfterInit = true;
			// position
			Location = Auxi_Common.FormPosition(this, ptMouseInit, SystemInformation.PrimaryMonitorSize.Width*3/4, SystemInformation.PrimaryMonitorSize.Height*3/4, 0); 
		}
		void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// The info tuning form is closed before its element's state is written out.
			CloseTuningForms();
			SaveIntoRegistry();
		}
		#endregion
		#region drawing
		/// <summary>
		/// Creates new ccNewValue and info objects, so RenewMover must be called afterwards. The
		/// text box sits at the side space, 20 pixels down, with its comment to the right; info
		/// goes below it after a vertical gap.
		/// </summary>
		void DefaultView()
		{
			Spaces sp = new Spaces(this, fntSelected);
			// string
			string strInCmnt = "Not less than  "+minValue.ToString(strFormat);
			// rect control
			textboxNewValue.Location = new Point(sp.FormSideSpace, 20);
			ccNewValue = new Control_FreeComment(this, mover, textboxNewValue,
				Side.Right, SideAlignment.Left, 4,
				strInCmnt, fntSelected, Color.Blue);
			ccNewValue.Control.Text = defaultValue.ToString(strFormat);
			ccNewValue.Comment.Rotatable = false;
			// resulting clientSise
			info = new Info_Resizable(this, mover,
				new PointF(sp.FormSideSpace, ccNewValue.RectAround.Bottom+sp.Ver_betweenFrames), txtInfo, fntSelected, Color.Blue, Color.LightYellow);
			// Width fits whichever element reaches further right: with RectAround.Right 180,
			// info.Right 200 and side space 10, the width is 210.
			ClientSize = Size.Round(new SizeF(Math.Max(ccNewValue.RectAround.Right, info.Right)+sp.FormSideSpace, info.Bottom+sp.FormBtmSpace));
		}
		
		/// <summary>
		/// Info is drawn first so the commented control paints over it where they overlap.
		/// </summary>
		void OnPaint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// common
			info.Draw(g);
			// front
			ccNewValue.Draw(g);
		}
		/// <summary>
		/// The ccNewValue elements are inserted at index 0 after info, so they come ahead of info
		/// in the mover's list.
		/// </summary>
		public void RenewMover()
		{
			mover.Clear();
			mover.Insert(0, info);
			ccNewValue.IntoMover(mover, 0);
			if(bAfterInit) {
				Invalidate();
			}
		}
		#endregion
		#region events handling	
		void OnMouseDown(object sender, MouseEventArgs e)
		{
			// At the end of every press ContextMenuStrip is reset to null, so the assignment in
			// OnMouseUp always raises ContextMenuStripChanged, even when the same menu is chosen
			// twice.
			ptMouse_Down = e.Location;
			// start atcion
			if (mover.Catch(e.Location, e.Button)) {
				GraphicalObject go = mover.CaughtSource;
				int nod = mover.CaughtNode;
				if(go is Control_FreeComment) {
					// A press on the control moves the control and its comment together; a press
					// on the comment alone is kept in cmntPressed.
					ccNewValue.Press(e.Location, e.Button, nod);
				} else if(go is Comment_ToRectangle) {
					cmntPressed = go as Comment_ToRectangle;
					cmntPressed.Press(e.Location, e.Button, nod);
				} else if(go is Info_Resizable) {
					info.Press(e.Location, e.Button, nod);
				}
			}
			// cancelled because of update of mouse menu
			ContextMenuStrip = null; 
		}
		void OnMouseUp(object sender, MouseEventArgs e)
		{
			ptMouse_Up = e.Location;
			double d = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
			int iObject, iNode;
			if (mover.Release(out iObject, out iNode)) {
				GraphicalObject go = mover.ReleasedSource;
				// A left release only ends a move, so nothing else is needed.
				if(e.Button == MouseButtons.Left) {
					return;
				} else if(e.Button == MouseButtons.Right && d<=3) { // right button
					if(go is Comment_ToRectangle) {
						ContextMenuStrip = menuOnComment; 
						return;
					} else if(go is Info_Resizable) {
						ContextMenuStrip = menuOnInfo; 
						return;
					}
				}
			} else if(e.Button == MouseButtons.Right && d<=3) { // freedom 
					// A right click where nothing was caught opens the general menu.
					ContextMenuStrip = menuOnEmpty; 
			}
		}
		void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (mover.Move(e.Location)) {
				if (mover.CaughtSource is Control_FreeComment) {
					Update(); // synchronous repaint needed for the internal edit box
				}
				Invalidate();
			}
		}
		void OnContextMenuChanged(object sender, EventArgs e)
		{
			// Runs when OnMouseUp assigns a menu; the press point is converted to screen
			// coordinates for display.
			if(ContextMenuStrip!=null) {
				CloseTuningForms();
				
				// context menu is shown where the mouse was pressed
				ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
			}
		}

		void CloseTuningForms()
		{
			info.CloseTuningForm();
		}
		void KeyPress_textboxNewValue(object sender, KeyPressEventArgs e)
		{
			TextBox tb = sender as TextBox;
			// Only Enter is handled; other keys reach the text box as usual. The minimum itself is
			// accepted: with minimum 2.5, typing 2.5 sets OK, which closes the modal form.
			if(e.KeyChar=='\r') {
				double d;
				if(Auxi_Convert.GetDouble(tb.Text, "New value", out d, true)) {
					if(minValue<=d) {
						typedValue = d;
						DialogResult = DialogResult.OK;
					} else {
						MessageBox.Show("Value must be not less than the mentioned one", "Wrong value", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		public double NewValue
		{
			// Stays 0 unless Enter accepted a value, so callers should read it only after an OK
			// result.
			get { return typedValue; }
		}
		
		#endregion
		#region menus
		void Click_miFont_Cmnt(object sender, System.EventArgs e) // update of font
		{
			FontDialog fd = new FontDialog(); 
			fd.Font = ccNewValue.CommentFont;
			if(fd.ShowDialog()==DialogResult.OK) {
				// After the font change, the elements are registered with the mover again, which
				// also repaints the form.
				ccNewValue.CommentFont = fd.Font;
				RenewMover();
			}
		}
		void Click_miColor_Cmnt(object sender, System.EventArgs e) // update of color
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = ccNewValue.CommentColor;
			if (cd.ShowDialog() == DialogResult.OK) {
				ccNewValue.CommentColor = cd.Color;
				Invalidate();
			}
		}
		void Opening_menuOnControl(object sender, CancelEventArgs e)
		{
			// The text box carries its own menu, so OnContextMenuChanged does not run for it, and
			// the tuning form is closed here instead.
			CloseTuningForms();
		}
		void Click_miFont_Control(object sender, System.EventArgs e) // update of control's font
		{
			FontDialog fd = new FontDialog(); 
			fd.Font = ccNewValue.ControlFont;
			if(fd.ShowDialog()==DialogResult.OK) {
				ccNewValue.ControlFont = fd.Font;
				Invalidate();
			}
		}
		// modify the info parameters
		void Click_miModify_Info(object sender, EventArgs ea)
		{
			// ParamsChanged repaints the form each time the dialog reports a change.
			info.ParametersDialog(this, new EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
		}
		void ParamsChanged(object sender, EventArgs ea)
		{
			Invalidate();
		}

		void Click_miFont(object sender, System.EventArgs e) // update of font
		{
			FontDialog fd = new FontDialog(); 
			fd.Font = fntSelected;
			if(fd.ShowDialog()==DialogResult.OK) {
				// The chosen font is kept in fntSelected as well, so it is written to the registry
				// on closing.
				fntSelected = fd.Font;
				// forecoming new drawing
				ccNewValue.Font = fntSelected;
				info.Font = fntSelected;
				Invalidate();
			}
		}
		void Click_miDefaultView(object sender, System.EventArgs e)
		{
			// forecoming new drawing
			DefaultView();
			RenewMover();
		}

		#endregion
		#region registry
		void SaveIntoRegistry()
		{
			// Stores six strings: version, width, height, font name, size in points and style.
			// Restore reads the size from index 1 and the font from index 3. Any exception is
			// swallowed, and the key is closed in finally.
			string strKey = Form_Main.strRegKey+strAddRegKey;
			Microsoft.Win32.RegistryKey rk = null;
			try {
				rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey);
				if(rk != null) {
					rk.SetValue(nameMain, new string[]{
					            m_version.ToString(),
					            this.ClientSize.Width.ToString(),
					            this.ClientSize.Height.ToString(),
					            fntSelected.Name.ToString(),
					            fntSelected.SizeInPoints.ToString(),
					            ((int)fntSelected.Style).ToString()
					            }, Microsoft.Win32.RegistryValueKind.MultiString);
					info.IntoRegistry(rk, "Info");
					ccNewValue.IntoRegistry(rk, "ccNewValue");
				}
			} catch {
			} finally {
				if(rk!=null) rk.Close();
			}
		}

		void RestoreFromRegistry()
		{
			string s = Auxi_DLL_Internal.PathDefinedByExecutable();
			s += strAddRegKey;
			Microsoft.Win32.RegistryKey rk = null;
			try {
				rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(s);
				if(rk != null) {
					string[] main = (string[])rk.GetValue(nameMain);
					// Saved data is used only when there are exactly six strings and the version
					// matches.
					if((main != null) && (main.Length==6) && (Convert.ToInt32(main[0])==m_version)) {
						ClientSize = Auxi_Convert.ToSize(main, 1);
						fntSelected = Auxi_Convert.ToFont(main, 3);
						info = Info_Resizable.FromRegistry(this, mover, rk, "Info");
						ccNewValue = Control_FreeComment.FromRegistry(this, mover, rk, "ccNewValue", textboxNewValue);
						// If either element fails to load, bRestored stays false and OnLoad builds
						// the default view, which also recomputes ClientSize.
						if(info==null || ccNewValue==null) return;
						// The texts are not taken from the registry because the value and minimum
						// come from each caller.
						ccNewValue.Control.Text = defaultValue.ToString(strFormat);
						ccNewValue.CommentText = "Not less than  "+minValue.ToString(strFormat);
						bRestored = true;
					}
					rk.Close();
				}
			} catch {
			} finally {
				if(rk!=null) rk.Close();
			}
		}
		#endregion
	}
}
