/*
 * Provides a tuning window for a flat mirror. Its buttons, checkbox, cell block and info area are
 * movable graphics registered in a Mover, and clicks on them edit the colors, fonts and name
 * visibility held by the mirror passed to InitParams. On load the layout is read back from the
 * current user's registry, or built by DefaultView when that fails, and on closing it is written
 * back. Mouse down catches an element through the mover; mouse up picks a command or a context
 * menu from the element type, the button and how far the mouse moved. Each edit of the mirror
 * raises Changed, and InitParams must run before loading because OnLoad reads mirrorSrc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common = MoveGraphLibrary.Auxi_Common;
using Convert = MoveGraphLibrary.Auxi_Convert;
using Drawing = MoveGraphLibrary.Auxi_Drawing;
using Geometry = MoveGraphLibrary.Auxi_Geometry;
using Button_GR = MoveGraphLibrary.Button_GR;
using Button_Drawing = MoveGraphLibrary.Button_Drawing;
using CheckBox_GR = MoveGraphLibrary.CheckBox_GR;
using Comment_Adh = MoveGraphLibrary.Comment_Adh;
using Comment_ToRectangle = MoveGraphLibrary.Comment_ToRectangle;
using Delegate_Bounds = MoveGraphLibrary.Delegate_Bounds;
using Delegate_Draw = MoveGraphLibrary.Delegate_Draw;
using Delegate_DrawInRect = MoveGraphLibrary.Delegate_DrawInRect;
using Delegate_IntoMover = MoveGraphLibrary.Delegate_IntoMover;
using Delegate_Move = MoveGraphLibrary.Delegate_Move;
using Group_ArbitraryElements = MoveGraphLibrary.Group_ArbitraryElements;
using GroupParameters = MoveGraphLibrary.GroupParameters;
using GraphicalObject = MoveGraphLibrary.GraphicalObject;
using Info_Resizable = MoveGraphLibrary.Info_Resizable;
using Mover = MoveGraphLibrary.Mover;
using Rectangle_CellsInView = MoveGraphLibrary.Rectangle_CellsInView;
using Resizing = MoveGraphLibrary.Resizing;
using Spaces = MoveGraphLibrary.Spaces;
using TextBasis = MoveGraphLibrary.TextBasis;

namespace GeometricOptics {
  /// <summary>
  /// While open, the form is linked to its mirror through TuningForm; OnFormClosing clears that
  /// link.
  /// </summary>
  public class Form_Tuning_Mirror_Flat : Form {
    /// <summary>
    /// Appended to the main form's registry key to give this form its own subkey; renaming it means
    /// earlier saved layouts are no longer found.
    /// </summary>
    private const string strAddRegKey = "Form_Tuning_Mirror_Flat";
    private const string nameMain = "Main";
    /// <summary>
    /// Written as the first saved value; RestoreFromRegistry accepts stored data only when it
    /// carries this same number, so changing it sends older saved layouts to the default view.
    /// </summary>
    private int m_version = 801;
    /// <summary>
    /// Screen point given to the constructor; OnLoad passes it to FormPosition to place the window.
    /// </summary>
    private Point ptMouseInit;  // Is needed in OnLoad()
    /// <summary>
    /// Raised after each edit of the mirror's data, with this form as sender and empty arguments.
    /// </summary>
    public event EventHandler Changed;
    private Mirror_Flat mirrorSrc;
    private Mover mover;
    /// <summary>
    /// Press and release points in client coordinates. Their distance tells a click (3 pixels or
    /// less) from a drag; ptMouse_Down places context menus, and ptMouse_Up places dialogs and
    /// picks the clicked cell.
    /// </summary>
    private Point ptMouse_Down;
    private Point ptMouse_Up;
    private Font fntSelected;
    private Font fntTitleDefault;
    /// <summary>
    /// Last pressed button, group and comment, remembered by OnMouseDown so that OnMouseUp and the
    /// menu commands act on the same object.
    /// </summary>
    private Button_GR btnPressed;
    private Group_ArbitraryElements groupPressed;
    private Comment_ToRectangle cmntPressed;
    private Pen penAuxi = new Pen(Color.DarkGray);
    private Group_ArbitraryElements groupMirrorName;
    private Group_ArbitraryElements groupPointNames;
    private SolidBrush brushCell_Unselected;
    private SolidBrush brushCell_Selected;
    private Font fntLettersInCells;
    private Color clrLettersInCells;
    private Button_Drawing btnClr_Body;
    private Button_Drawing btnClr_ReflectiveSide;
    /// <summary>
    /// Letters shown in the two cells; index 0 goes with ShowName_A and index 1 with ShowName_B in
    /// DrawCells_groupPointNames and ChangeShownNames.
    /// </summary>
    private String[] strNames = { "A", "B" };
    private CheckBox_GR chbox_MirrorName;
    private Button_Drawing btnClr_MirrorName;
    private Button_Drawing btnFont_MirrorName;
    private Rectangle_CellsInView cellsPointNames;
    private Button_Drawing btnClr_PointNames;
    private Button_Drawing btnFont_PointNames;
    private Info_Resizable info;
    string txtInfo = "Rectangle with letters is resizable\nby its right and bottom sides\nand by the bottom right corner.\nMenu can be called anywhere except\nbuttons and rectangle with letters.";

    /// <summary>
    /// Side in pixels of every square drawing button.
    /// </summary>
    int nBtnSize = 30;
    /// <summary>
    /// Set at the end of OnLoad; until then RenewMover requests no repaint.
    /// </summary>
    bool bAfterInit = false;
    /// <summary>
    /// Set only when RestoreFromRegistry has rebuilt every element; otherwise OnLoad builds the
    /// default view.
    /// </summary>
    bool bRestored = false;

    private System.ComponentModel.IContainer components;
    private ContextMenuStrip menuOnGroup;
    private ToolStripMenuItem miModify_Group;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem miDefaultView_Group;
    private ContextMenuStrip menuOnInfo;
    private ToolStripMenuItem miModify_Info;
    private ContextMenuStrip menuOnEmpty;
    private ToolStripMenuItem miFont;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem miDefaultView_Form;
    private ContextMenuStrip menuOnCheckBox;
    private ToolStripMenuItem miModify_CheckBox;
    private ContextMenuStrip menuOnComment;
    private ToolStripMenuItem miFont_Cmnt;
    private ToolStripMenuItem miColor_Cmnt;

    /// <summary>
    /// Only fonts and brushes are prepared here; the graphical elements are created later in
    /// OnLoad, from the registry or by DefaultView.
    /// </summary>
    public Form_Tuning_Mirror_Flat(Point ptMouseScreen) {
      InitializeComponent();
      this.ptMouseInit = ptMouseScreen;
      this.mover = new Mover(this);
      this.fntSelected = this.Font;
      // The title font is derived from fntSelected, so fntSelected must be assigned first.
      this.FontTitleDefault();
      // Behaviour
      this.brushCell_Unselected = new SolidBrush(this.BackColor);
      this.brushCell_Selected = new SolidBrush(Color.LightGreen);
      this.fntLettersInCells = this.Font;
      this.clrLettersInCells = this.ForeColor;
    }

    /// <summary>
    /// Links mirror and form both ways; every handler reads or writes mirrorSrc, and OnFormClosing
    /// sets TuningForm back to null.
    /// </summary>
    public void InitParams(Mirror_Flat mirror_src) {
      this.mirrorSrc = mirror_src;
      this.mirrorSrc.TuningForm = this;
    }

    #region Event handlers
    /// <summary>
    /// Restoring can stop with some elements unbuilt, so DefaultView rebuilds all of them whenever
    /// bRestored is false. The checkbox is then synced from the mirror, because stored data may not
    /// match it, and only after that are the elements registered in the mover.
    /// </summary>
    private void OnLoad(object sender, EventArgs e) {
      this.RestoreFromRegistry();
      if (!this.bRestored) {
        this.DefaultView();
      }
      this.UpdateBySource_groupMirrorName();
      RenewMover();

      this.bAfterInit = true;
      // The limits passed are three quarters of the primary monitor size; for example, a 1920 x
      // 1080 screen gives 1440 and 810.
      this.Location = Common.FormPosition(this, this.ptMouseInit, SystemInformation.PrimaryMonitorSize.Width*3/4, SystemInformation.PrimaryMonitorSize.Height*3/4);

    }

    /// <summary>
    /// Drops the mirror's link to this form before saving the layout.
    /// </summary>
    private void OnFormClosing(object sender, FormClosingEventArgs e) {
      this.mirrorSrc.TuningForm = null;
      this.SaveIntoRegistry();
    }

    /// <summary>
    /// Bold italic and 15% larger than fntSelected; for example, a 10 pt selected font gives 11.5
    /// pt.
    /// </summary>
    private void FontTitleDefault() {
      this.fntTitleDefault = new Font(this.fntSelected.FontFamily, this.fntSelected.SizeInPoints*1.15f, FontStyle.Bold|FontStyle.Italic);
    }

    /// <summary>
    /// Builds every element from scratch: two color buttons at the left, the mirror-name group to
    /// their right, the point-names group under it and the info area below everything. It then
    /// sizes the client area to enclose them all.
    /// </summary>
    private void DefaultView() {
      if (this.fntSelected == null) {
        this.fntSelected = this.Font;
      }
      Spaces prp = new Spaces(this, this.fntSelected);
      float xLoc = prp.FormSideSpace;

      // The first button's top is one button size (30) from the client top.
      this.btnClr_Body = new Button_Drawing(this, this.mover, new RectangleF(xLoc, this.nBtnSize, this.nBtnSize, this.nBtnSize), Drawing.ButtonTop_Rainbow, "Body", this.fntSelected);
      this.btnClr_Body.Resizing = Resizing.None;

      this.btnClr_ReflectiveSide = new Button_Drawing(this, this.mover, new RectangleF(xLoc, this.btnClr_Body.Bottom+prp.Ver_betweenFrames, this.nBtnSize, this.nBtnSize), Drawing.ButtonTop_Rainbow, "Reflective side", this.fntSelected);
      this.btnClr_ReflectiveSide.Resizing = Resizing.None;

      // Both groups share this left edge, 20 pixels right of the second button's RectAround.
      float xLoc_groupMirrorName = this.btnClr_ReflectiveSide.RectAround.Right+20;
      DefaultView_groupMirrorName(new PointF(xLoc_groupMirrorName, 30));
      // The group is built at y 30, then its Location is reset so that it sits VerMin plus the
      // title's prominence below the client top.
      this.groupMirrorName.Location = new PointF(xLoc_groupMirrorName, prp.VerMin + this.groupMirrorName.TitleProminence);

      // Same vertical gap plus title allowance below the mirror-name group.
      DefaultView_groupPointNames(new PointF(xLoc_groupMirrorName, this.groupMirrorName.Bottom + prp.VerMin + this.groupMirrorName.TitleProminence));

      this.info = new Info_Resizable(this, this.mover, new PointF(prp.FormSideSpace, this.groupPointNames.Bottom + prp.Ver_betweenFrames), this.txtInfo, this.fntSelected, Color.LightYellow);

      // Width is the rightmost of the two groups and info plus side space; height is info's bottom
      // plus the bottom space.
      this.ClientSize = Size.Round(new SizeF(Math.Max(Math.Max(this.groupMirrorName.Right, this.groupPointNames.Right),
        this.info.Right) + prp.FormSideSpace, this.info.Bottom + prp.FormBtmSpace));
    }

    /// <summary>
    /// Builds the checkbox with its color and font buttons in a row from ptLT, then the group
    /// framing them. The group receives four delegates through which it gets its elements' area and
    /// draws, moves and registers them.
    /// </summary>
    private void DefaultView_groupMirrorName(PointF ptLT) {
      Spaces prp = new Spaces(this, this.fntSelected);

      this.chbox_MirrorName = new CheckBox_GR(this, this.mover, ptLT, "Show", this.fntSelected);
      RectangleF rect = this.chbox_MirrorName.RectAround;
      // Centered vertically on the checkbox: the top is the checkbox middle minus half the button
      // size, so a middle at 45 gives a top at 30.
      this.btnClr_MirrorName = new Button_Drawing(this, this.mover, new RectangleF(rect.Right + 20, Geometry.Middle(rect).Y - this.nBtnSize/2, this.nBtnSize, this.nBtnSize), Drawing.ButtonTop_Rainbow);
      this.btnClr_MirrorName.Resizing = Resizing.None;
      this.btnFont_MirrorName = new Button_Drawing(this, this.mover, new RectangleF(this.btnClr_MirrorName.Right+prp.Hor_betweenFrames, this.btnClr_MirrorName.Top, this.nBtnSize, this.nBtnSize), Drawing.ButtonTop_Letters);
      this.btnFont_MirrorName.Resizing = Resizing.None;

      this.groupMirrorName = new Group_ArbitraryElements(this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault), "Name", this.ElemsArea_groupMirrorName, this.DrawElems_groupMirrorName, this.SynchroMove_groupMirrorName, this.IntoMover_groupMirrorName);

      // Also needed here because Click_miDefaultView_Group rebuilds this group alone, and the new
      // checkbox must show the mirror's current state.
      this.UpdateBySource_groupMirrorName();
    }

    private void UpdateBySource_groupMirrorName() {
      // One mirror flag sets both the checkbox tick and whether both name buttons are enabled;
      // OnMouseUp runs no command for a disabled button.
      this.chbox_MirrorName.Checked = this.btnClr_MirrorName.Enabled = this.btnFont_MirrorName.Enabled = this.mirrorSrc.Show_MirrorName;
    }

    /// <summary>
    /// Lays out one row of two 30-pixel cells.
    /// </summary>
    private void DefaultView_groupPointNames(PointF ptLT) {
      Spaces prp = new Spaces(this, this.fntSelected);
      float side = 30;
      int rows = 1, columns = 2;

      // The area is 2 pixels larger than the cells in each direction: 62 x 32 here.
      RectangleF area = new RectangleF(ptLT.X, ptLT.Y, columns * side + 2, rows * side + 2);
      // The cell count comes from strNames (two), and DrawCells_groupPointNames is handed over as
      // the painting routine.
      this.cellsPointNames = new Rectangle_CellsInView(this, this.mover, area, this.strNames.Length, side, side, DrawCells_groupPointNames);

      this.btnClr_PointNames = new Button_Drawing(this, this.mover, new RectangleF(this.cellsPointNames.RectAround.Right + 20, this.cellsPointNames.RectAround.Top, this.nBtnSize, this.nBtnSize), Drawing.ButtonTop_Rainbow);
      this.btnClr_PointNames.Resizing = Resizing.None;

      this.btnFont_PointNames = new Button_Drawing(this, this.mover, new RectangleF(this.btnClr_PointNames.Right+prp.Hor_betweenFrames, this.btnClr_PointNames.Top, this.nBtnSize, this.nBtnSize), Drawing.ButtonTop_Letters);
      this.btnFont_PointNames.Resizing = Resizing.None;

      this.groupPointNames = new Group_ArbitraryElements(this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault), "Point names", this.ElemsArea_groupPointNames, this.DrawElems_groupPointNames, this.SynchroMove_groupPointNames, this.IntoMover_groupPointNames);
    }

    /// <summary>
    /// Paints the whole block, then green over each cell whose name the mirror shows, then grid
    /// lines, a sunken 3D border and the letters centered in their cells. All geometry is read back
    /// from cellsPointNames, so painting follows the block after it is moved or resized.
    /// </summary>
    public void DrawCells_groupPointNames(Graphics grfx) {
      PointF ptLT = this.cellsPointNames.Location;
      float cellSize = this.cellsPointNames.CellWidth;
      float side = this.cellsPointNames.CellHeight;
      int rows = this.cellsPointNames.Rows;
      int columns = this.cellsPointNames.Columns;
      // Used as the number of letters drawn; it indexes strNames, so it must not exceed the two
      // names.
      int iMaxIndex = this.cellsPointNames.MinCellsInView;

      RectangleF rctAll = new RectangleF(ptLT.X, ptLT.Y, columns * cellSize, rows * side);
      // Cells filling
      grfx.FillRectangle(this.brushCell_Unselected, rctAll);
      if (this.mirrorSrc.ShowName_A) {
        grfx.FillRectangle(this.brushCell_Selected, this.cellsPointNames.CellArea(0));
      }
      if (this.mirrorSrc.ShowName_B) {
        grfx.FillRectangle(this.brushCell_Selected, this.cellsPointNames.CellArea(1));
      }
      // Cells grid drawing
      for (int i = 1; i <= columns; i++) {
        float x = ptLT.X + i * cellSize;
        grfx.DrawLine(this.penAuxi, x, rctAll.Top, x, rctAll.Bottom);
      }
      for (int i = 1; i <= rows; i++) {
        float y = ptLT.Y + i * side;
        grfx.DrawLine(this.penAuxi, rctAll.Left, y, rctAll.Right, y);
      }

      // Border drawing
      ControlPaint.DrawBorder3D(grfx, Rectangle.Round(this.cellsPointNames.Area), Border3DStyle.Sunken);

      // Actual cells content drawing
      for (int i = 0; i < iMaxIndex; i++) {
        // Each letter is centered on the middle point of its cell.
        Drawing.Text(grfx, this.strNames[i], this.fntLettersInCells, 0, this.clrLettersInCells, Geometry.Middle(this.cellsPointNames.CellArea(i)), TextBasis.M);
      }
    }

    private RectangleF ElemsArea_groupMirrorName() {
      // Union of the three elements' surrounding rectangles, returned to the group as its
      // elements' area.
      return RectangleF.Union(RectangleF.Union(this.chbox_MirrorName.RectAround, this.btnClr_MirrorName.RectAround), this.btnFont_MirrorName.RectAround);
    }

    private void SynchroMove_groupMirrorName(int dx, int dy) {
      // Every element gets the same offset, so the row keeps its shape inside the frame.
      this.chbox_MirrorName.Move(dx, dy);
      this.btnClr_MirrorName.Move(dx, dy);
      this.btnFont_MirrorName.Move(dx, dy);
    }

    private void DrawElems_groupMirrorName(Graphics grfx) {
      this.chbox_MirrorName.Draw(grfx);
      this.btnClr_MirrorName.Draw(grfx);
      this.btnFont_MirrorName.Draw(grfx);
    }

    private void IntoMover_groupMirrorName(Mover mv, int iPos) {
      // Registers the group and its three elements, all at the same position iPos.
      mv.Insert(iPos, this.groupMirrorName);
      this.chbox_MirrorName.IntoMover(mv, iPos);
      this.btnClr_MirrorName.IntoMover(mv, iPos);
      this.btnFont_MirrorName.IntoMover(mv, iPos);
    }

    private RectangleF ElemsArea_groupPointNames() {
      // Same union rule as the mirror-name group, over the cells and the two buttons.
      return RectangleF.Union(RectangleF.Union(this.cellsPointNames.RectAround, this.btnClr_PointNames.RectAround), this.btnFont_PointNames.RectAround);
    }

    private void SynchroMove_groupPointNames(int dx, int dy) {
      this.cellsPointNames.Move(dx, dy);
      this.btnClr_PointNames.Move(dx, dy);
      this.btnFont_PointNames.Move(dx, dy);
    }

    private void DrawElems_groupPointNames(Graphics grfx) {
      this.cellsPointNames.Draw(grfx);
      this.btnClr_PointNames.Draw(grfx);
      this.btnFont_PointNames.Draw(grfx);
    }

    private void IntoMover_groupPointNames(Mover mv, int iPos) {
      mv.Insert(iPos, this.groupPointNames);
      this.cellsPointNames.IntoMover(mv, iPos);
      this.btnClr_PointNames.IntoMover(mv, iPos);
      this.btnFont_PointNames.IntoMover(mv, iPos);
    }

    /// <summary>
    /// To be called after resizing the clientsize of the Form
    /// </summary>
    private void RenewMover() {
      // Elements replaced by DefaultView, a group reset or a font change are new objects, so the
      // mover's list is rebuilt from scratch. Every object is inserted at position 0, so the order
      // of these calls decides their order in the mover.
      this.mover.Clear();
      this.info.IntoMover(this.mover, 0);
      this.groupPointNames.IntoMover(this.mover, 0);
      this.groupMirrorName.IntoMover(this.mover, 0);
      this.btnClr_Body.IntoMover(this.mover, 0);
      this.btnClr_ReflectiveSide.IntoMover(this.mover, 0);
      // The Load event comes before the form is first shown, so no repaint is requested then.
      if (this.bAfterInit) {
        this.Invalidate();
      }
    }

    private void OnPaint(object sender, PaintEventArgs e) {
      Graphics grfx = e.Graphics;
      // Later calls paint over earlier ones, so the two body buttons end up on top.
      this.info.Draw(grfx);
      this.groupPointNames.Draw(grfx);
      this.groupMirrorName.Draw(grfx);
      this.btnClr_Body.Draw(grfx);
      this.btnClr_ReflectiveSide.Draw(grfx);
    }

    /// <summary>
    /// Asks the mover which element and node lie under the pointer and passes the press to that
    /// element; groups, buttons and comments are remembered for OnMouseUp and the menu commands.
    /// </summary>
    private void OnMouseDown(object sender, MouseEventArgs e) {
      this.ptMouse_Down = e.Location;
      if (this.mover.Catch(e.Location, e.Button)) {
        GraphicalObject grphObj = this.mover.CaughtSource;
        int iNode = this.mover.CaughtNode;
        if (grphObj is Group_ArbitraryElements) {
          this.groupPressed = grphObj as Group_ArbitraryElements;
          this.groupPressed.Press(e.Location, e.Button, iNode);
        }
        else if (grphObj is Rectangle_CellsInView) {
          this.cellsPointNames.Press(e.Location, e.Button, iNode);
        }
        else if (grphObj is CheckBox_GR) {
          this.chbox_MirrorName.Press(e.Location, e.Button, iNode);
        }
        else if (grphObj is Button_GR) {
          this.btnPressed = grphObj as Button_GR;
          this.btnPressed.Press(e.Location, e.Button, iNode);
          // Repaints so the pressed look shows at once.
          this.Invalidate();
        }
        else if (grphObj is Comment_ToRectangle) {
          this.cmntPressed = grphObj as Comment_ToRectangle;
          this.cmntPressed.Press(e.Location, e.Button, iNode);
        }
        else if (grphObj is Info_Resizable) {
          this.info.Press(e.Location, e.Button, iNode);
        }
      }
      // Cleared on every press, so a menu assigned in OnMouseUp is a real change and raises
      // ContextMenuStripChanged.
      this.ContextMenuStrip = null;
    }

    private void OnMouseUp(object sender, MouseEventArgs e) {
      this.ptMouse_Up = e.Location;
      // More than 3 pixels between press and release counts as a drag, which runs no command.
      double dblDist = Geometry.Distance(this.ptMouse_Down, this.ptMouse_Up);
      int iObject, iNode;
      if (this.mover.Release(out iObject, out iNode)) {
        GraphicalObject grphObj = this.mover.ReleasedSource;
        long id = grphObj.ID;
        if (e.Button == MouseButtons.Left) {
          // Only enabled buttons react. A command needs a release on the body node within 3
          // pixels, and the button's ID chooses which one.
          if ((grphObj is Button_GR) && this.btnPressed.Enabled) {
            if (iNode == Button_GR.Node_Body && dblDist <= 3) {
              if (id == this.btnFont_PointNames.ID) {
                this.ChangeFont_PointNames();
              }
              else if (id == this.btnClr_PointNames.ID) {
                this.ChangeColor_PointNames();
              }
              else if (id == this.btnClr_Body.ID) {
                this.ChangeColor_Body();
              }
              else if (id == this.btnClr_ReflectiveSide.ID) {
                this.ChangeColor_ReflectiveSide();
              }
              else if (id == this.btnClr_MirrorName.ID) {
                this.ChangeColor_MirrorName();
              }
              else if (id == this.btnFont_MirrorName.ID) {
                this.ChangeFont_MirrorName();
              }
            }
            // Reached after any release of an enabled button, drag or click: the pressed look is
            // cleared, Changed is raised and the mover is refilled.
            this.btnPressed.Pressed = false;
            this.Changed?.Invoke(this, new EventArgs());
            this.RenewMover();
            return;
          }
          else if ((grphObj is CheckBox_GR) && (dblDist <= 3)) {
            // Toggles the mirror flag and the tick together, then enables or disables both name
            // buttons to match, as UpdateBySource_groupMirrorName does.
            this.mirrorSrc.Show_MirrorName = this.chbox_MirrorName.Checked = !this.chbox_MirrorName.Checked;
            this.btnClr_MirrorName.Enabled = this.btnFont_MirrorName.Enabled = this.mirrorSrc.Show_MirrorName;
            this.Changed?.Invoke(this, new EventArgs());
            this.Invalidate();
            return;
          }
          else if ((grphObj is Rectangle_CellsInView) && dblDist <= 3) {
            // The clicked cell is worked out from ptMouse_Up inside ChangeShownNames.
            this.ChangeShownNames();
            return;
          }
        }
        else if (e.Button == MouseButtons.Right && dblDist <= 3) {
          if (grphObj is Group_ArbitraryElements) {
            this.ContextMenuStrip = this.menuOnGroup;
            return;
          }
          else if (grphObj is CheckBox_GR) {
            this.ContextMenuStrip = this.menuOnCheckBox;
            return;
          }
          else if (grphObj is Comment_ToRectangle) {
            this.ContextMenuStrip = this.menuOnComment;
            return;
          }
          else if (grphObj is Info_Resizable) {
            this.ContextMenuStrip = this.menuOnInfo;
            return;
          }
        }
      }
      else {
        // A right click on no element picks the form-wide menu.
        if (e.Button == MouseButtons.Right && dblDist <= 3) {
          this.ContextMenuStrip = this.menuOnEmpty;
        }
      }
    }

    private void OnMouseMove(object sender, MouseEventArgs e) {
      // Repaints only when mover.Move reports that something moved.
      if (this.mover.Move(e.Location)) {
        this.Invalidate();
      }
    }

    /// <summary>
    /// Runs whenever a menu is assigned in OnMouseUp and also when it is cleared in OnMouseDown;
    /// the null check ignores the clearing. The elements' own tuning forms are closed first, then
    /// the menu opens at the press point in screen coordinates.
    /// </summary>
    private void OnContextMenuChanged(object sender, EventArgs e) {
      if (this.ContextMenuStrip != null) {
        this.info.CloseTuningForm();
        this.chbox_MirrorName.CloseTuningForm();
        this.groupPointNames.CloseTuningForm();
        this.groupMirrorName.CloseTuningForm();
        this.ContextMenuStrip.Show(this.PointToScreen(this.ptMouse_Down));
      }
    }

    /// <summary>
    /// Callback for parameter dialogs: the groups recompute their frames around the changed
    /// elements before the repaint.
    /// </summary>
    private void ParamsChanged(object sender, EventArgs ea) {
      this.GroupsUpdate();
      this.Invalidate();
    }
    #endregion

    private void GroupsUpdate() {
      this.groupPointNames.Update();
      this.groupMirrorName.Update();
    }

    private void ChangeShownNames() {
      // A negative result means the release was outside the cells; cell 0 toggles name A and cell
      // 1 toggles name B.
      int col = this.cellsPointNames.OccupiedCell(this.ptMouse_Up);
      if (col >= 0) {
        switch (col) {
          case 0:
            this.mirrorSrc.ShowName_A = !this.mirrorSrc.ShowName_A;
            break;
          case 1:
            this.mirrorSrc.ShowName_B = !this.mirrorSrc.ShowName_B;
            break;
          default:
            break;
        }
        // Raised for any non-negative cell, including one that matched no case.
        this.Changed?.Invoke(this, new EventArgs());
        this.Invalidate();
      }
    }

    /// <summary>
    /// Each color or font changer opens its dialog preset to the mirror's current value, and writes
    /// back and raises Changed only on OK; Cancel changes nothing.
    /// </summary>
    private void ChangeColor_PointNames() {
      ColorDialog cd = new ColorDialog();
      cd.Color = this.mirrorSrc.Color_PointNames;
      if (cd.ShowDialog() == DialogResult.OK) {
        this.mirrorSrc.Color_PointNames = cd.Color;
        this.Changed?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Same pattern for the mirror body's color.
    /// </summary>
    private void ChangeColor_Body() {
      ColorDialog cd = new ColorDialog();
      cd.Color = this.mirrorSrc.Color_Body;
      if (cd.ShowDialog() == DialogResult.OK) {
        this.mirrorSrc.Color_Body = cd.Color;
        this.Changed?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Same pattern for the reflective side's color.
    /// </summary>
    private void ChangeColor_ReflectiveSide() {
      ColorDialog cd = new ColorDialog();
      cd.Color = this.mirrorSrc.Color_ReflectiveSide;
      if (cd.ShowDialog() == DialogResult.OK) {
        this.mirrorSrc.Color_ReflectiveSide = cd.Color;
        this.Changed?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Font version of the same pattern, for the point names.
    /// </summary>
    private void ChangeFont_PointNames() {
      FontDialog fd = new FontDialog();
      fd.Font = this.mirrorSrc.Font_PointNames;
      if (fd.ShowDialog() == DialogResult.OK) {
        this.mirrorSrc.Font_PointNames = fd.Font;
        this.Changed?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Same pattern for the mirror name's color.
    /// </summary>
    private void ChangeColor_MirrorName() {
      ColorDialog cd = new ColorDialog();
      cd.Color = this.mirrorSrc.Color_MirrorName;
      if (cd.ShowDialog() == DialogResult.OK) {
        this.mirrorSrc.Color_MirrorName = cd.Color;
        this.Changed?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// Same pattern for the mirror name's font.
    /// </summary>
    private void ChangeFont_MirrorName() {
      FontDialog fd = new FontDialog();
      fd.Font = this.mirrorSrc.Font_MirrorName;
      if (fd.ShowDialog() == DialogResult.OK) {
        this.mirrorSrc.Font_MirrorName = fd.Font;
        this.Changed?.Invoke(this, new EventArgs());
      }
    }

    #region Context menu commands
    private void Click_miModify_Group(object sender, EventArgs e) {
      // Opens the pressed group's parameter dialog at the release point, with ParamsChanged as its
      // change callback.
      this.groupPressed.ParametersDialog(this, new EventHandler(this.ParamsChanged), this.PointToScreen(this.ptMouse_Up));
    }

    /// <summary>
    /// Rebuilds only the pressed group, at its current top-left; any group other than
    /// groupPointNames is treated as the mirror-name group. The mover is refilled because the
    /// group's elements are new objects.
    /// </summary>
    private void Click_miDefaultView_Group(object sender, EventArgs e) {
      long id = this.groupPressed.ID;
      PointF ptLT = this.groupPressed.Location;
      if (id == this.groupPointNames.ID) {
        this.DefaultView_groupPointNames(ptLT);
      }
      else {
        this.DefaultView_groupMirrorName(ptLT);
      }
      this.RenewMover();
    }

    private void Click_miModify_CheckBox(object sender, EventArgs e) {
      this.chbox_MirrorName.ParametersDialog(this, new EventHandler(this.CheckBoxChanged), this.PointToScreen(this.ptMouse_Up));
    }

    /// <summary>
    /// The checkbox's size can change, so its enclosing group is updated before the repaint.
    /// </summary>
    private void CheckBoxChanged(object sender, EventArgs ea) {
      this.groupMirrorName.Update();
      this.Invalidate();
    }

    /// <summary>
    /// Edits the remembered comment itself; Changed is not raised because only this form's look
    /// changes.
    /// </summary>
    private void Click_miFont_Cmnt(object sender, EventArgs e) {
      FontDialog fd = new FontDialog();
      fd.Font = this.cmntPressed.Font;
      if (fd.ShowDialog() == DialogResult.OK) {
        this.cmntPressed.Font = fd.Font;
        this.Invalidate();
      }
    }

    private void Click_miColor_Cmnt(object sender, EventArgs e) {
      ColorDialog cd = new ColorDialog();
      cd.Color = this.cmntPressed.Color;
      if (cd.ShowDialog() == DialogResult.OK) {
        this.cmntPressed.Color = cd.Color;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Same dialog route as for groups, with ParamsChanged as the callback.
    /// </summary>
    private void Click_miModify_Info(object sender, EventArgs e) {
      this.info.ParametersDialog(this, new EventHandler(this.ParamsChanged), this.PointToScreen(this.ptMouse_Up));
    }

    /// <summary>
    /// Applies the chosen font to the form-level text: button labels, group titles, the checkbox,
    /// the info area and the cell letters. The title default is recomputed from it, and the mover
    /// is refilled at the end.
    /// </summary>
    private void Click_miFont(object sender, EventArgs e) {
      FontDialog fd = new FontDialog();
      fd.Font = this.fntSelected;
      if (fd.ShowDialog() == DialogResult.OK) {
        this.fntSelected = fd.Font;
        this.FontTitleDefault();
        this.fntLettersInCells = fd.Font;
        this.btnClr_Body.Comment.Font = this.fntSelected;
        this.btnClr_ReflectiveSide.Comment.Font = this.fntSelected;
        this.groupPointNames.TitleFont = this.fntSelected;
        this.groupPointNames.Update();
        this.groupPointNames.Update();
        this.chbox_MirrorName.Font = this.fntSelected;
        this.groupMirrorName.TitleFont = this.fntSelected;
        this.groupMirrorName.Update();
        this.info.Font = this.fntSelected;
        this.RenewMover();
      }
    }

    /// <summary>
    /// Discards the current layout, including a restored one, and builds the default one.
    /// </summary>
    private void Click_miDefaultView(object sender, EventArgs e) {
      this.DefaultView();
      this.RenewMover();
    }

    #endregion
    #region Persistence
    /// <summary>
    /// Stores a nine-string header under "Main", then each element under its own name. Any
    /// exception is swallowed, so a storage error does not reach the closing form, and the key is
    /// closed in finally.
    /// </summary>
    private void SaveIntoRegistry() {
      string regKey = Form_Main.strRegKey + strAddRegKey;
      Microsoft.Win32.RegistryKey rk = null;
      try {
        rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regKey);
        if (rk != null) {
          // Header order: version, client width and height, then the name, size and integer style
          // of fntSelected and of fntLettersInCells. RestoreFromRegistry reads these back from
          // indices 1, 3 and 6.
          string[] m = {this.m_version.ToString(), this.ClientSize.Width.ToString(), this.ClientSize.Height.ToString(),
                            this.fntSelected.Name.ToString(), this.fntSelected.SizeInPoints.ToString(), ((int)this.fntSelected.Style).ToString(),
                            this.fntLettersInCells.Name.ToString(), this.fntLettersInCells.SizeInPoints.ToString(), ((int)this.fntLettersInCells.Style).ToString(),
          };
          rk.SetValue(nameMain, m, Microsoft.Win32.RegistryValueKind.MultiString);

          this.info.IntoRegistry(rk, "Info");

          this.btnClr_Body.IntoRegistry(rk, "btnClr_Body");
          this.btnClr_ReflectiveSide.IntoRegistry(rk, "btnClr_ReflectiveSide");

          this.cellsPointNames.IntoRegistry(rk, "cellsPointNames");
          this.btnFont_PointNames.IntoRegistry(rk, "btnFont_PointNames");
          this.btnClr_PointNames.IntoRegistry(rk, "btnClr_PointNames");
          this.groupPointNames.IntoRegistry(rk, "groupPointNames");

          this.chbox_MirrorName.IntoRegistry(rk, "chbox_MirrorName");
          this.btnClr_MirrorName.IntoRegistry(rk, "btnClr_MirrorName");
          this.btnFont_MirrorName.IntoRegistry(rk, "btnFont_MirrorName");
          this.groupMirrorName.IntoRegistry(rk, "groupMirrorName");
        }

      }
      catch {
      }
      finally {
        if (rk != null) { rk.Close(); }
      }
    }

    /// <summary>
    /// Accepts stored data only when the header has exactly nine strings and its version equals
    /// m_version. Elements are read stand-alone first, then each group's members before the group,
    /// returning as soon as any comes back null. bRestored is set only at the very end, so an early
    /// return or an exception leaves it false and OnLoad builds the default view.
    /// </summary>
    private void RestoreFromRegistry() {
      string regKey = Form_Main.strRegKey + strAddRegKey;
      Microsoft.Win32.RegistryKey rk = null;
      try {
        rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regKey);
        if (rk != null) {
          string[] m = (string[])rk.GetValue(nameMain);
          if (m != null && m.Length == 9 && System.Convert.ToInt32(m[0]) == this.m_version) {
            this.ClientSize = Convert.ToSize(m, 1);
            this.fntSelected = Convert.ToFont(m, 3);
            this.fntLettersInCells = Convert.ToFont(m, 6);

            this.info = Info_Resizable.FromRegistry(this, this.mover, rk, "Info");

            this.btnClr_Body = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_Body", Drawing.ButtonTop_Rainbow);
            this.btnClr_ReflectiveSide = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_ReflectiveSide", Drawing.ButtonTop_Rainbow);

            if (this.fntSelected == null || this.fntLettersInCells == null || this.info == null || this.btnClr_Body == null || this.btnClr_ReflectiveSide == null) {
              return;
            }

            // The title font must follow the restored fntSelected.
            this.FontTitleDefault();

            this.cellsPointNames = Rectangle_CellsInView.FromRegistry(this, this.mover, rk, "cellsPointNames", this.DrawCells_groupPointNames);
            this.btnFont_PointNames = Button_Drawing.FromRegistry(this, this.mover, rk, "btnFont_PointNames", Drawing.ButtonTop_Letters);
            this.btnClr_PointNames = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_PointNames", Drawing.ButtonTop_Rainbow);
            if (this.cellsPointNames == null || this.btnFont_PointNames == null || this.btnClr_PointNames == null) {
              return;
            }
            // The group's delegates use the member fields, so those are filled first.
            this.groupPointNames = Group_ArbitraryElements.FromRegistry(this, this.mover, rk, "groupPointNames", this.ElemsArea_groupPointNames, this.DrawElems_groupPointNames, this.SynchroMove_groupPointNames, this.IntoMover_groupPointNames);
            if (this.groupPointNames == null) {
              return;
            }

            this.chbox_MirrorName = CheckBox_GR.FromRegistry(this, this.mover, rk, "chbox_MirrorName");
            this.btnClr_MirrorName = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_MirrorName", Drawing.ButtonTop_Rainbow);
            this.btnFont_MirrorName = Button_Drawing.FromRegistry(this, this.mover, rk, "btnFont_MirrorName", Drawing.ButtonTop_Letters);
            if (this.chbox_MirrorName == null || this.btnClr_MirrorName == null || this.btnFont_MirrorName == null) {
              return;
            }
            this.groupMirrorName = Group_ArbitraryElements.FromRegistry(this, this.mover, rk, "groupMirrorName", this.ElemsArea_groupMirrorName, this.DrawElems_groupMirrorName, this.SynchroMove_groupMirrorName, this.IntoMover_groupMirrorName);
            if (this.groupMirrorName == null) {
              return;
            }

            this.bRestored = true;
          }
        }
      }
      catch {
      }
      finally {
        if (rk != null) { rk.Close(); }
      }
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// The designer components own the context menus, so disposing them releases the menus.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the five context menus and their items and wires every form event to the handlers
    /// above; DoubleBuffered is on so that dragging elements repaints without flicker.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.menuOnGroup = new ContextMenuStrip(this.components);
      this.miModify_Group = new ToolStripMenuItem();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.miDefaultView_Group = new ToolStripMenuItem();
      this.menuOnInfo = new ContextMenuStrip(this.components);
      this.miModify_Info = new ToolStripMenuItem();
      this.menuOnEmpty = new ContextMenuStrip(this.components);
      this.miFont = new ToolStripMenuItem();
      this.toolStripSeparator2 = new ToolStripSeparator();
      this.miDefaultView_Form = new ToolStripMenuItem();
      this.menuOnCheckBox = new ContextMenuStrip(this.components);
      this.miModify_CheckBox = new ToolStripMenuItem();
      this.menuOnComment = new ContextMenuStrip(this.components);
      this.miFont_Cmnt = new ToolStripMenuItem();
      this.miColor_Cmnt = new ToolStripMenuItem();
      this.menuOnGroup.SuspendLayout();
      this.menuOnInfo.SuspendLayout();
      this.menuOnEmpty.SuspendLayout();
      this.menuOnCheckBox.SuspendLayout();
      this.menuOnComment.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuOnGroup
      // 
      this.menuOnGroup.Items.AddRange(new ToolStripItem[] {
        this.miModify_Group,
        this.toolStripSeparator1,
        this.miDefaultView_Group});
      this.menuOnGroup.Name = "menuOnGroup";
      this.menuOnGroup.ShowImageMargin = false;
      this.menuOnGroup.Size = new Size(200, 54);
      // 
      // miModify_Group
      // 
      this.miModify_Group.Name = "miModify_Group";
      this.miModify_Group.Size = new Size(199, 22);
      this.miModify_Group.Text = "Modify group...";
      this.miModify_Group.Click += new EventHandler(this.Click_miModify_Group);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size(196, 6);
      // 
      // miDefaultView_Group
      // 
      this.miDefaultView_Group.Name = "miDefaultView_Group";
      this.miDefaultView_Group.Size = new Size(199, 22);
      this.miDefaultView_Group.Text = "Default view (group)";
      this.miDefaultView_Group.Click += new EventHandler(this.Click_miDefaultView_Group);
      // 
      // menuOnInfo
      // 
      this.menuOnInfo.Items.AddRange(new ToolStripItem[] {
        this.miModify_Info});
      this.menuOnInfo.Name = "menuOnInfo";
      this.menuOnInfo.ShowImageMargin = false;
      this.menuOnInfo.Size = new Size(125, 26);
      // 
      // miModify_Info
      // 
      this.miModify_Info.Name = "miModify_Info";
      this.miModify_Info.Size = new Size(124, 22);
      this.miModify_Info.Text = "Modify...";
      this.miModify_Info.Click += new EventHandler(this.Click_miModify_Info);
      // 
      // menuOnEmpty
      // 
      this.menuOnEmpty.Items.AddRange(new ToolStripItem[] {
        this.miFont,
        this.toolStripSeparator2,
        this.miDefaultView_Form});
      this.menuOnEmpty.Name = "menuOnEmpty";
      this.menuOnEmpty.ShowImageMargin = false;
      this.menuOnEmpty.Size = new Size(194, 76);
      // 
      // miFont
      // 
      this.miFont.Name = "miFont";
      this.miFont.Size = new Size(193, 22);
      this.miFont.Text = "Font...";
      this.miFont.Click += new EventHandler(this.Click_miFont);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new Size(190, 6);
      // 
      // miDefaultView_Form
      // 
      this.miDefaultView_Form.Name = "miDefaultView_Form";
      this.miDefaultView_Form.Size = new Size(193, 22);
      this.miDefaultView_Form.Text = "Default view (form)";
      this.miDefaultView_Form.Click += new EventHandler(this.Click_miDefaultView);
      // 
      // menuOnCheckBox
      // 
      this.menuOnCheckBox.Items.AddRange(new ToolStripItem[] {
        this.miModify_CheckBox});
      this.menuOnCheckBox.Name = "menuOnCheckBox";
      this.menuOnCheckBox.ShowImageMargin = false;
      this.menuOnCheckBox.Size = new Size(125, 26);
      // 
      // miModify_CheckBox
      // 
      this.miModify_CheckBox.Name = "miModify_CheckBox";
      this.miModify_CheckBox.Size = new Size(124, 22);
      this.miModify_CheckBox.Text = "Modify...";
      this.miModify_CheckBox.Click += new EventHandler(this.Click_miModify_CheckBox);
      // 
      // menuOnComment
      // 
      this.menuOnComment.Items.AddRange(new ToolStripItem[] {
        this.miFont_Cmnt,
        this.miColor_Cmnt});
      this.menuOnComment.Name = "menuOnComment";
      this.menuOnComment.ShowImageMargin = false;
      this.menuOnComment.Size = new Size(114, 48);
      // 
      // miFont_Cmnt
      // 
      this.miFont_Cmnt.Name = "miFont_Cmnt";
      this.miFont_Cmnt.Size = new Size(113, 22);
      this.miFont_Cmnt.Text = "Font...";
      this.miFont_Cmnt.Click += new EventHandler(this.Click_miFont_Cmnt);
      // 
      // miColor_Cmnt
      // 
      this.miColor_Cmnt.Name = "miColor_Cmnt";
      this.miColor_Cmnt.Size = new Size(113, 22);
      this.miColor_Cmnt.Text = "Color...";
      this.miColor_Cmnt.Click += new EventHandler(this.Click_miColor_Cmnt);
      // 
      // Form_Tuning_Mirror_Flat
      // 
      this.AutoScaleDimensions = new SizeF(8F, 16F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(707, 514);
      this.DoubleBuffered = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form_Tuning_Mirror_Flat";
      this.Text = "Tuning flat mirror";
      this.Load += new EventHandler(this.OnLoad);
      this.MouseUp += new MouseEventHandler(this.OnMouseUp);
      this.Paint += new PaintEventHandler(this.OnPaint);
      this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
      this.MouseDown += new MouseEventHandler(this.OnMouseDown);
      this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
      this.MouseMove += new MouseEventHandler(this.OnMouseMove);
      this.menuOnGroup.ResumeLayout(false);
      this.menuOnInfo.ResumeLayout(false);
      this.menuOnEmpty.ResumeLayout(false);
      this.menuOnCheckBox.ResumeLayout(false);
      this.menuOnComment.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
