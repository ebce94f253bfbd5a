/*
 * Builds and runs the tuning dialog for a Lens_DoubleConvex object: four movable groups (point
 * names, point marks, lens body, axis) and a resizable info box, all registered with a
 * MoveGraphLibrary Mover so the user can drag and resize them. InitParams must supply the lens
 * before the form loads, because every group reads and writes lensSrc directly. On load, the
 * layout is restored from the registry or built by DefaultView. Mouse down catches an object
 * through the mover, and mouse up treats a release within 3 pixels of the press as a click: it
 * toggles a lens flag, opens a color or font dialog, or shows a context menu, then raises Changed.
 * Closing clears the lens's back-reference, closes open parameter dialogs and writes the layout
 * back to the registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
namespace GeometricOptics
{
    public class Form_Tuning_Lens_DoubleConvex : Form
    {
        /// <summary>
        /// Name of this form's registry subkey, appended to Form_Main.strRegKey in both
        /// SaveIntoRegistry and RestoreFromRegistry so the two methods address the same key.
        /// </summary>
        private const string strAddRegKey = "Form_Tuning_Lens_DoubleConvex";
        /// <summary>
        /// Name of the MultiString registry value that holds the version, the client size and the
        /// two fonts.
        /// </summary>
        private const string nameMain = "Main";
        // Для сохранения/восстановления вида.
        private int m_version = 801;
        // Другое...
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip menuOnGroup;
        private ToolStripMenuItem miModify_Group;
        private ToolStripMenuItem miDefaultView_Group;
        private ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;
        private ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miFont;
        private ToolStripMenuItem miDefaultView_Form;
        private ContextMenuStrip menuOnCheckBox;
        private ToolStripMenuItem miModify_CheckBox;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Set by InitParams; every UpdateBySource_* method, both cell painters and every toggle
        /// read it, so it has to be assigned before OnLoad runs.
        /// </summary>
        private Lens_DoubleConvex lensSrc = null;
        /// <summary>
        /// Holds every movable object on the form; RenewMover rebuilds its list whenever objects
        /// are recreated, since it keeps references to the old instances otherwise.
        /// </summary>
        private Mover mover;
        #region Мышь
        /// <summary>
        /// Screen point passed to the constructor; OnLoad uses it only to place the form.
        /// </summary>
        private Point ptMouseInit;
        /// <summary>
        /// Client point of the last press; the context menu appears here and the click-versus-drag
        /// distance is measured from it.
        /// </summary>
        private Point ptMouse_Down;
        /// <summary>
        /// Client point of the last release; ChangeShownNames and ChangeShownMarks pick the clicked
        /// cell from it, and the parameter dialogs open at it.
        /// </summary>
        private Point ptMouse_Up;
        /// <summary>
        /// Remembered by OnMouseDown so that OnMouseUp can check Enabled and reset Pressed on the
        /// same button.
        /// </summary>
        private Button_GR btnPressed = null;
        /// <summary>
        /// Remembered at press time so that the check box menu item knows which check box to tune.
        /// </summary>
        private CheckBox_GR chboxPressed = null;
        /// <summary>
        /// Remembered at press time; both group menu items act on this group.
        /// </summary>
        private Group_ArbitraryElements groupPressed = null;
        private Rectangle_CellsInView rectcellsPressed = null;
        #endregion
        #region Вид
        /// <summary>
        /// Draws the inner grid lines between letter cells.
        /// </summary>
        Pen penAuxi = new Pen(System.Drawing.Color.DarkGray);
        /// <summary>
        /// Form-wide font for check boxes, the info text and, after a font change, the group
        /// titles; it starts as the form's Font.
        /// </summary>
        Font fntSelected;
        /// <summary>
        /// Derived from fntSelected by FontTitleDefault and used as the title font only when groups
        /// are built by the DefaultView_* methods.
        /// </summary>
        Font fntTitleDefault;
        /// <summary>
        /// Background of cells whose flag is off; it captures BackColor at construction, so later
        /// back color changes are not picked up.
        /// </summary>
        SolidBrush brushCell_Unselected;
        SolidBrush brushCell_Selected;
        /// <summary>
        /// Font and color of the letters inside both cell strips; Click_miFont replaces the font,
        /// and the color stays the form's ForeColor.
        /// </summary>
        Font fntLettersInCells;
        Color clrLettersInCells;
        /// <summary>
        /// Letters drawn in the names cells; index i labels cell i, and the order A, B, K, M, N has
        /// to match the switch in ChangeShownNames and the flag order in DrawCells_groupNames.
        /// </summary>
        string[] strNames = new string[] { "A", "B", "K", "M", "N" };
        Group_ArbitraryElements groupNames = null;
        CheckBox_GR chboxNamesAll = null;
        Rectangle_CellsInView cellsNames = null;
        Button_Drawing btnFont = null;
        Button_Drawing btnClr_Names = null;
        Group_ArbitraryElements groupMarks = null;
        CheckBox_GR chboxMarksAll = null;
        Rectangle_CellsInView cellsMarks = null;
        Button_Drawing btnClr_Marks = null;
        Group_ArbitraryElements groupBody = null;
        Button_Drawing btnClr_Body = null;
        CheckBox_GR chboxSymmetric = null;
        /// <summary>
        /// Same role and order as strNames, for the marks cells and ChangeShownMarks.
        /// </summary>
        string[] strMarks = new string[] { "A", "B", "K", "M", "N" };
        Group_ArbitraryElements groupAxis = null;
        Button_Drawing btnClr_Axis = null;
        CheckBox_GR chboxAxisLong = null;
        CheckBox_GR chboxAxisInside = null;
        /// <summary>
        /// Text shown in the resizable info box built by DefaultView.
        /// </summary>
        string txtInfo = "Rectangle with letters is resizable \nby its right and bottom sides\nand by the bottom right corner.\nMenu can be called anywhere except\nbuttons and rectangles with letters.";
        Info_Resizable info = null;
        /// <summary>
        /// Side, in pixels, of every square color and font button.
        /// </summary>
        int nBtnSize = 30;
        #endregion
        /// <summary>
        /// Stays false until OnLoad finishes, so the RenewMover call during loading skips
        /// Invalidate.
        /// </summary>
        private bool bAfterInit = false;
        /// <summary>
        /// Set only at the very end of RestoreFromRegistry, after every object has been read back;
        /// OnLoad falls back to DefaultView when it is false.
        /// </summary>
        private bool bRestored = false;
        /// <summary>
        /// Raised after any lens property is changed from this form, including button releases that
        /// only dragged the button.
        /// </summary>
        public event EventHandler Changed; // событие - изменение свойств
        // Конструктор
        public Form_Tuning_Lens_DoubleConvex(Point ptMouseScreen)
        {
            // InitializeComponent runs first so that Font, BackColor and ForeColor, read just
            // below, already hold the form's values.
            InitializeComponent();
            ptMouseInit = ptMouseScreen;
            // The mover is bound to this form; objects are added to it later by RenewMover, once
            // they exist.
            mover = new Mover(this);
            // Предпочтительные для отображения шрифты
            fntSelected = Font;
            // Must follow the assignment of fntSelected, because the title font is derived from
            // it.
            FontTitleDefault();
            // Cell colors: unselected cells blend with the form background and selected cells are
            // light green.
            brushCell_Unselected = new SolidBrush(BackColor);
            brushCell_Selected = new SolidBrush(System.Drawing.Color.LightGreen);
            fntLettersInCells = Font;
            clrLettersInCells = ForeColor;
            // Вид и расположение частей
            // формируются по завершении конструирования формы (иначе 0 размер формы)
        }
        /// <summary>
        /// Disposes the container that owns the four context menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the four context menus and hooks up their click handlers and the form's events.
        /// Which menu applies is chosen in OnMouseUp by assigning ContextMenuStrip; that assignment
        /// fires OnContextMenuChanged, which shows the menu.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            menuOnGroup = new ContextMenuStrip(components);
            miModify_Group = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            miDefaultView_Group = new ToolStripMenuItem();
            menuOnInfo = new ContextMenuStrip(components);
            miModify_Info = new ToolStripMenuItem();
            menuOnEmpty = new ContextMenuStrip(components);
            miFont = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            miDefaultView_Form = new ToolStripMenuItem();
            menuOnCheckBox = new ContextMenuStrip(components);
            miModify_CheckBox = new ToolStripMenuItem();
            menuOnGroup.SuspendLayout();
            menuOnInfo.SuspendLayout();
            menuOnEmpty.SuspendLayout();
            menuOnCheckBox.SuspendLayout();
            SuspendLayout();
            // menuOnGroup
            menuOnGroup.Items.AddRange(new ToolStripItem[] { miModify_Group, toolStripSeparator1, miDefaultView_Group });
            menuOnGroup.Name = "menuOnGroup";
            menuOnGroup.ShowImageMargin = false;
            menuOnGroup.Size = new Size(200, 54);
            // miModify_Group
            miModify_Group.Name = "miModify_Group";
            miModify_Group.Size = new Size(199, 22);
            miModify_Group.Text = "Modify group...";
            miModify_Group.Click += new EventHandler(Click_miModify_Group);
            // toolStripSeparator1
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(196, 6);
            // miDefaultView_Group
            miDefaultView_Group.Name = "miDefaultView_Group";
            miDefaultView_Group.Size = new Size(199, 22);
            miDefaultView_Group.Text = "Default view (group)";
            miDefaultView_Group.Click += new EventHandler(Click_miDefaultView_Group);
            // menuOnInfo
            menuOnInfo.Items.AddRange(new ToolStripItem[] { miModify_Info });
            menuOnInfo.Name = "menuOnListView";
            menuOnInfo.ShowImageMargin = false;
            menuOnInfo.Size = new Size(125, 26);
            // miModify_Info
            miModify_Info.Name = "miModify_Info";
            miModify_Info.Size = new Size(124, 22);
            miModify_Info.Text = "Modify...";
            miModify_Info.Click += new EventHandler(Click_miModify_Info);
            // menuOnEmpty
            menuOnEmpty.Items.AddRange(new ToolStripItem[] { miFont, toolStripSeparator2, miDefaultView_Form });
            menuOnEmpty.Name = "menuOnEmpty";
            menuOnEmpty.ShowImageMargin = false;
            menuOnEmpty.Size = new Size(194, 76);
            // miFont
            miFont.Name = "miFont";
            miFont.Size = new Size(193, 22);
            miFont.Text = "Font...";
            miFont.Click += new EventHandler(Click_miFont);
            // toolStripSeparator2
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(190, 6);
            // miDefaultView_Form
            miDefaultView_Form.Name = "miDefaultView_Form";
            miDefaultView_Form.Size = new Size(193, 22);
            miDefaultView_Form.Text = "Default view (form)";
            miDefaultView_Form.Click += new EventHandler(Click_miDefaultView);
            // menuOnCheckBox
            menuOnCheckBox.Items.AddRange(new ToolStripItem[] { miModify_CheckBox });
            menuOnCheckBox.Name = "menuOnCheckBox";
            menuOnCheckBox.ShowImageMargin = false;
            menuOnCheckBox.Size = new Size(125, 26);
            // miModify_CheckBox
            miModify_CheckBox.Name = "miModify_CheckBox";
            miModify_CheckBox.Size = new Size(124, 22);
            miModify_CheckBox.Text = "Modify...";
            miModify_CheckBox.Click += new EventHandler(Click_miModify_CheckBox);
            // Form_Tuning_Lens_DoubleConvex
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(584, 392);
            DoubleBuffered = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form_Tuning_Lens_DoubleConvex";
            ShowIcon = false;
            Text = "Tuning double convex lens";
            Load += new EventHandler(OnLoad);
            MouseUp += new MouseEventHandler(OnMouseUp);
            Paint += new PaintEventHandler(OnPaint);
            ContextMenuStripChanged += new EventHandler(OnContextMenuChanged);
            MouseDown += new MouseEventHandler(OnMouseDown);
            FormClosing += new FormClosingEventHandler(OnFormClosing);
            MouseMove += new MouseEventHandler(OnMouseMove);
            menuOnGroup.ResumeLayout(false);
            menuOnInfo.ResumeLayout(false);
            menuOnEmpty.ResumeLayout(false);
            menuOnCheckBox.ResumeLayout(false);
            ResumeLayout(false);
        }
        /// <summary>
        /// Binds the dialog to a lens and gives the lens a reference back to this form;
        /// OnFormClosing sets that reference to null again.
        /// </summary>
        public void InitParams(Lens_DoubleConvex lens_src)
        {
            lensSrc = lens_src;
            lensSrc.TuningForm = this;
        }
        #region События формы
        // При загрузке формы
        private void OnLoad(object sender, System.EventArgs e)
        {
            // Restoring may stop part-way, leaving some fields set from the registry and bRestored
            // false; DefaultView then rebuilds every object, so no half-restored layout is used.
            RestoreFromRegistry();
            if (!bRestored)
            {
                DefaultView();
            }
            // Restored check boxes carry their saved checked state, so they are synced here with
            // the lens's current flags.
            UpdateFormView();
            // Registers all objects for dragging; bAfterInit is still false here, so no repaint is
            // requested during loading.
            RenewMover(); // Для работы с мышью
            bAfterInit = true;
            // Passes three quarters of the primary monitor's size along with the initial mouse
            // point, for example 1440 by 810 on a 1920 by 1080 screen.
            Location = MoveGraphLibrary.Auxi_Common.FormPosition(this, ptMouseInit,
                SystemInformation.PrimaryMonitorSize.Width * 3 / 4, SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
        }
        // При закрытии формы
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // У актёра ссылку на диалог обнулить.
            lensSrc.TuningForm = null;
            // Parameter dialogs are closed before saving, so the layout written to the registry
            // reflects any edits they already applied.
            CloseTuningForms();
            SaveIntoRegistry();
        }
        #endregion
        #region Группа Изменить шрифт
        /// <summary>
        /// Title font is 1.15 times the size of fntSelected, bold and italic; for a 10 pt font that
        /// gives 11.5 pt. It must be recomputed whenever fntSelected changes.
        /// </summary>
        private void FontTitleDefault()
        {
            fntTitleDefault = new Font(fntSelected.FontFamily, fntSelected.SizeInPoints * 1.15f, FontStyle.Bold | FontStyle.Italic);
        }
        #endregion
        #region Вид групп
        // Синхронизация с актёром. При загрузке формы, при изменении параметров.
        private void UpdateFormView()
        {
            // По обозначениям точек
            UpdateBySource_groupNames();
            // По именам точек
            UpdateBySource_groupMarks();
            // По телу линзы
            UpdateBySource_groupBody();
            // По оси
            UpdateBySource_groupAxis();
        }
        /// <summary>
        /// Default layout: Body at top left, Axis below it, Names to the right of the wider of the
        /// two, Marks below Names, and Info below the lowest of Axis and Marks; the client size is
        /// then fitted around all of them.
        /// </summary>
        private void DefaultView()
        {
            if (fntSelected == null) fntSelected = Font;
            Spaces sp = new Spaces(this, fntSelected);
            float x = sp.FormSideSpace;
            // Body is first built at a provisional y of 20 so that its TitleProminence is known;
            // it is then placed at yInit, which leaves room for the title above the frame.
            DefaultView_groupBody(new PointF(x, 20));
            float yInit = sp.VerMin + groupBody.TitleProminence;
            groupBody.Location = new PointF(x, yInit);
            // yInit doubles as the vertical gap between stacked groups, for Axis below Body here
            // and Marks below Names two lines down.
            DefaultView_groupAxis(new PointF(x, groupBody.Bottom + yInit));
            // The Names group starts at the top of the Body frame, not at its location, so the two
            // frames line up even though the location includes the title.
            DefaultView_groupNames(new PointF(Math.Max(groupBody.Right, groupAxis.Right) + sp.Hor_betweenFrames, groupBody.FrameArea.Top));
            DefaultView_groupMarks(new PointF(groupNames.Left, groupNames.Bottom + yInit));
            info = new Info_Resizable(this, mover, new PointF(x, Math.Max(groupAxis.Bottom, groupMarks.Bottom) + sp.Ver_betweenFrames), txtInfo, fntSelected, Color.LightYellow);
            // Подгонка размера формы
            ClientSize = System.Drawing.Size.Round(new SizeF(
                Math.Max(Math.Max(groupNames.Right, groupMarks.Right), info.Right) + sp.FormSideSpace,
                info.Bottom + sp.FormBtmSpace));
        }
        /// <summary>
        /// Builds the elements first and the group last, since the group's area and move callbacks
        /// reference the elements. The "All" box sits 10 pixels in from the group corner; below it
        /// is one row of five 30-pixel cells, sized 5*30+2 = 152 by 32 pixels; the color button is
        /// 20 pixels right of the cells, and the font button is under it.
        /// </summary>
        private void DefaultView_groupNames(PointF ptLT)
        {
            Spaces sp = new Spaces(this, fntSelected);
            chboxNamesAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10, ptLT.Y + 10), "All", fntSelected);
            float m_fCellSide = 30;
            int rows = 1;
            int columns = strNames.Length;
            RectangleF rectCells = new RectangleF(chboxNamesAll.Left, chboxNamesAll.Bottom + sp.VerMin, columns * m_fCellSide + 2, rows * m_fCellSide + 2);
            cellsNames = new Rectangle_CellsInView(this, mover, rectCells, strNames.Length, m_fCellSide, m_fCellSide, DrawCells_groupNames);
            btnClr_Names = new Button_Drawing(this, mover, new RectangleF(rectCells.Right + 20, chboxNamesAll.Top, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Names.Resizing = Resizing.None;
            btnFont = new Button_Drawing(this, mover, new RectangleF(btnClr_Names.Left, btnClr_Names.Bottom + sp.VerMin, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Letters);
            btnFont.Resizing = Resizing.None;
            groupNames = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Names",
                ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);
            // По параметрам актёра вычислить синхронные изменения в диалоге
            UpdateBySource_groupNames();
        }
        /// <summary>
        /// "All" is checked only when all five names are shown; with any one hidden, for example
        /// only B off, it is unchecked.
        /// </summary>
        private void UpdateBySource_groupNames()
        {
            chboxNamesAll.Checked = (lensSrc.ShowName_A && lensSrc.ShowName_B && lensSrc.ShowName_M && lensSrc.ShowName_K && lensSrc.ShowName_N);
        }
        /// <summary>
        /// Same layout as the Names group, without the font button.
        /// </summary>
        private void DefaultView_groupMarks(PointF ptLT)
        {
            Spaces sp = new Spaces(this, fntSelected);
            chboxMarksAll = new CheckBox_GR(this, mover, new PointF(ptLT.X + 10, ptLT.Y + 10), "All", fntSelected);
            float m_fCellSide = 30;
            int rows = 1;
            int columns = strMarks.Length;
            RectangleF rectCells = new RectangleF(chboxMarksAll.Left, chboxMarksAll.Bottom + sp.VerMin, columns * m_fCellSide + 2, rows * m_fCellSide + 2);
            cellsMarks = new Rectangle_CellsInView(this, mover, rectCells, strMarks.Length, m_fCellSide, m_fCellSide, DrawCells_groupMarks);
            btnClr_Marks = new Button_Drawing(this, mover, new RectangleF(rectCells.Right + 20, chboxMarksAll.Top, nBtnSize, nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Marks.Resizing = Resizing.None;
            groupMarks = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Marks",
                ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);
            // По параметрам актёра вычислить синхронные изменения в диалоге
            UpdateBySource_groupMarks();
        }
        private void UpdateBySource_groupMarks()
        {
            chboxMarksAll.Checked = (lensSrc.ShowMark_A && lensSrc.ShowMark_B && lensSrc.ShowMark_M && lensSrc.ShowMark_K && lensSrc.ShowMark_N);
        }
        /// <summary>
        /// The Symmetric check box is placed 20 pixels right of the color button and centered on it
        /// vertically: the button's middle y minus half the check box square.
        /// </summary>
        private void DefaultView_groupBody(PointF ptLT)
        {
            btnClr_Body = new Button_Drawing(this, mover, new RectangleF(ptLT, new SizeF(nBtnSize, nBtnSize)), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Body.Resizing = Resizing.None;
            chboxSymmetric = new CheckBox_GR(this, mover, new PointF(btnClr_Body.Right + 20,
                Auxi_Geometry.Middle(btnClr_Body.RectAround).Y - CheckBox_GR.SquareSide / 2), "Symmetric", fntSelected);
            groupBody = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Body",
                ElemsArea_groupBody, DrawElems_groupBody, SynchroMove_groupBody, IntoMover_groupBody);
            // По параметрам актёра вычислить синхронные изменения в диалоге
            UpdateBySource_groupBody();
        }
        private void UpdateBySource_groupBody()
        {
            chboxSymmetric.Checked = lensSrc.Symmetric;
        }
        /// <summary>
        /// Long sits beside the color button, aligned with its top, and Inside lens sits under
        /// Long, separated by Ver_betweenFrames.
        /// </summary>
        private void DefaultView_groupAxis(PointF ptLT)
        {
            Spaces sp = new Spaces(this, fntSelected);
            btnClr_Axis = new Button_Drawing(this, mover, new RectangleF(ptLT, new SizeF(nBtnSize, nBtnSize)), Auxi_Drawing.ButtonTop_Rainbow);
            btnClr_Axis.Resizing = Resizing.None;
            chboxAxisLong = new CheckBox_GR(this, mover, new PointF(btnClr_Axis.Right + 20, btnClr_Axis.Top), "Long", fntSelected);
            chboxAxisInside = new CheckBox_GR(this, mover, new PointF(chboxAxisLong.Left, chboxAxisLong.RectAround.Bottom + sp.Ver_betweenFrames), "Inside lens", fntSelected);
            groupAxis = new Group_ArbitraryElements(this, mover, ptLT, new GroupParameters(this, fntTitleDefault), "Axis",
                ElemsArea_groupAxis, DrawElems_groupAxis, SynchroMove_groupAxis, IntoMover_groupAxis);
            // По параметрам актёра вычислить синхронные изменения в диалоге
            UpdateBySource_groupAxis();
        }
        private void UpdateBySource_groupAxis()
        {
            chboxAxisLong.Checked = lensSrc.Show_AxisBetweenCenters;
            chboxAxisInside.Checked = lensSrc.Show_AxisInside;
        }
        // обозначения точек.
        public void DrawCells_groupNames(Graphics grfx)
        {
            // Подложка с рамкой
            PointF ptCellsLT = cellsNames.Location;
            // Paints the names strip: fills all cells with the unselected brush, overlays the
            // selected brush on each cell whose lens flag is on, draws the grid and a sunken
            // border, and then puts a letter in each visible cell.
            float m_fCellWidth = cellsNames.CellWidth;
            float m_fCellHeight = cellsNames.CellHeight;
            int m_nRows = cellsNames.Rows;
            int m_nColumns = cellsNames.Columns;
            int m_nMinCellsInView = cellsNames.MinCellsInView;
            RectangleF rectAround = new RectangleF(ptCellsLT.X, ptCellsLT.Y,
                m_nColumns * m_fCellWidth, m_nRows * m_fCellHeight);
            grfx.FillRectangle(brushCell_Unselected, rectAround);
            // Cell index to point: 0 A, 1 B, 2 K, 3 M, 4 N, the same mapping that ChangeShownNames
            // uses when toggling.
            if (lensSrc.ShowName_A) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(0));
            if (lensSrc.ShowName_B) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(1));
            if (lensSrc.ShowName_K) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(2));
            if (lensSrc.ShowName_M) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(3));
            if (lensSrc.ShowName_N) grfx.FillRectangle(brushCell_Selected, cellsNames.CellArea(4));
            float xx, yy;
            // Lines start at i = 1, so they fall on the right edge of each cell, for example at
            // x0+30 through x0+150 for five 30-pixel columns; the left and top edges are covered
            // by the 3D border.
            for (int i = 1; i <= m_nColumns; i++)
            {
                xx = ptCellsLT.X + i * m_fCellWidth;
                grfx.DrawLine(penAuxi, xx, rectAround.Top, xx, rectAround.Bottom);
            }
            for (int i = 1; i <= m_nRows; i++)
            {
                yy = ptCellsLT.Y + i * m_fCellHeight;
                grfx.DrawLine(penAuxi, rectAround.Left, yy, rectAround.Right, yy);
            }
            // The border follows the object's Area rather than rectAround, so it frames the whole
            // resizable rectangle.
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsNames.Area), Border3DStyle.Sunken);
            // Letters are drawn only for the first MinCellsInView cells, indexing strNames, which
            // has five entries.
            for (int i = 0; i < m_nMinCellsInView; i++)
                MoveGraphLibrary.Auxi_Drawing.Text(grfx, strNames[i], fntLettersInCells, 0, clrLettersInCells, Auxi_Geometry.Middle(cellsNames.CellArea(i)),
                TextBasis.M);
        }
        // отметок точек.
        public void DrawCells_groupMarks(Graphics grfx)
        {
            // Подложка с рамкой
            PointF ptCellsLT = cellsMarks.Location;
            // Same painting steps as DrawCells_groupNames, driven by the ShowMark flags and
            // labeled from strMarks.
            float m_fCellWidth = cellsMarks.CellWidth;
            float m_fCellHeight = cellsMarks.CellHeight;
            int m_nRows = cellsMarks.Rows;
            int m_nColumns = cellsMarks.Columns;
            int m_nMinCellsInView = cellsMarks.MinCellsInView;
            RectangleF rectAround = new RectangleF(ptCellsLT.X, ptCellsLT.Y,
                m_nColumns * m_fCellWidth, m_nRows * m_fCellHeight);
            grfx.FillRectangle(brushCell_Unselected, rectAround);
            if (lensSrc.ShowMark_A) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(0));
            if (lensSrc.ShowMark_B) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(1));
            if (lensSrc.ShowMark_K) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(2));
            if (lensSrc.ShowMark_M) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(3));
            if (lensSrc.ShowMark_N) grfx.FillRectangle(brushCell_Selected, cellsMarks.CellArea(4));
            float xx, yy;
            for (int i = 1; i <= m_nColumns; i++)
            {
                xx = ptCellsLT.X + i * m_fCellWidth;
                grfx.DrawLine(penAuxi, xx, rectAround.Top, xx, rectAround.Bottom);
            }
            for (int i = 1; i <= m_nRows; i++)
            {
                yy = ptCellsLT.Y + i * m_fCellHeight;
                grfx.DrawLine(penAuxi, rectAround.Left, yy, rectAround.Right, yy);
            }
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(cellsMarks.Area), Border3DStyle.Sunken);
            for (int i = 0; i < m_nMinCellsInView; i++)
                MoveGraphLibrary.Auxi_Drawing.Text(grfx, strMarks[i], fntLettersInCells, 0, clrLettersInCells, Auxi_Geometry.Middle(cellsMarks.CellArea(i)),
                TextBasis.M);
        }
        /// <summary>
        /// The union of all four elements' rectangles; the group draws its frame around this area,
        /// so it must list the same elements as SynchroMove_groupNames.
        /// </summary>
        private RectangleF ElemsArea_groupNames()
        {
            return RectangleF.Union(RectangleF.Union(RectangleF.Union(chboxNamesAll.RectAround, cellsNames.RectAround), btnClr_Names.RectAround), btnFont.RectAround);
        }
        /// <summary>
        /// Called when the group is dragged, so every element moves by the same offset and stays
        /// inside the frame.
        /// </summary>
        private void SynchroMove_groupNames(int dx, int dy)
        {
            chboxNamesAll.Move(dx, dy);
            cellsNames.Move(dx, dy);
            btnClr_Names.Move(dx, dy);
            btnFont.Move(dx, dy);
        }
        private void DrawElems_groupNames(Graphics grfx)
        {
            chboxNamesAll.Draw(grfx);
            cellsNames.Draw(grfx);
            btnClr_Names.Draw(grfx);
            btnFont.Draw(grfx);
        }
        /// <summary>
        /// Puts the group and then each of its elements at the same position, so each later insert
        /// lands ahead of the earlier ones in the mover's list.
        /// </summary>
        private void IntoMover_groupNames(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupNames);
            chboxNamesAll.IntoMover(mv, iPos);
            cellsNames.IntoMover(mv, iPos);
            btnClr_Names.IntoMover(mv, iPos);
            btnFont.IntoMover(mv, iPos);
        }
        /// <summary>
        /// Three elements, matching the Marks group's lack of a font button.
        /// </summary>
        private RectangleF ElemsArea_groupMarks()
        {
            return RectangleF.Union(RectangleF.Union(chboxMarksAll.RectAround, cellsMarks.RectAround), btnClr_Marks.RectAround);
        }
        private void SynchroMove_groupMarks(int dx, int dy)
        {
            chboxMarksAll.Move(dx, dy);
            cellsMarks.Move(dx, dy);
            btnClr_Marks.Move(dx, dy);
        }
        private void DrawElems_groupMarks(Graphics grfx)
        {
            chboxMarksAll.Draw(grfx);
            cellsMarks.Draw(grfx);
            btnClr_Marks.Draw(grfx);
        }
        private void IntoMover_groupMarks(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupMarks);
            chboxMarksAll.IntoMover(mv, iPos);
            cellsMarks.IntoMover(mv, iPos);
            btnClr_Marks.IntoMover(mv, iPos);
        }
        /// <summary>
        /// Body group area: the color button and the Symmetric check box.
        /// </summary>
        private RectangleF ElemsArea_groupBody()
        {
            return RectangleF.Union(chboxSymmetric.RectAround, btnClr_Body.RectAround);
        }
        /// <summary>
        /// Keeps the body elements moving with their frame.
        /// </summary>
        private void SynchroMove_groupBody(int dx, int dy)
        {
            chboxSymmetric.Move(dx, dy);
            btnClr_Body.Move(dx, dy);
        }
        private void DrawElems_groupBody(Graphics grfx)
        {
            chboxSymmetric.Draw(grfx);
            btnClr_Body.Draw(grfx);
        }
        /// <summary>
        /// Registers the body frame and then its two elements at the given position.
        /// </summary>
        private void IntoMover_groupBody(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupBody);
            chboxSymmetric.IntoMover(mv, iPos);
            btnClr_Body.IntoMover(mv, iPos);
        }
        /// <summary>
        /// Axis group area spans both check boxes and the color button.
        /// </summary>
        private RectangleF ElemsArea_groupAxis()
        {
            return RectangleF.Union(RectangleF.Union(chboxAxisLong.RectAround, chboxAxisInside.RectAround), btnClr_Axis.RectAround);
        }
        /// <summary>
        /// Keeps the axis elements moving with their frame.
        /// </summary>
        private void SynchroMove_groupAxis(int dx, int dy)
        {
            chboxAxisLong.Move(dx, dy);
            chboxAxisInside.Move(dx, dy);
            btnClr_Axis.Move(dx, dy);
        }
        private void DrawElems_groupAxis(Graphics grfx)
        {
            chboxAxisLong.Draw(grfx);
            chboxAxisInside.Draw(grfx);
            btnClr_Axis.Draw(grfx);
        }
        /// <summary>
        /// Registers the axis frame and then its three elements at the given position.
        /// </summary>
        private void IntoMover_groupAxis(Mover mv, int iPos)
        {
            mv.Insert(iPos, groupAxis);
            chboxAxisLong.IntoMover(mv, iPos);
            chboxAxisInside.IntoMover(mv, iPos);
            btnClr_Axis.IntoMover(mv, iPos);
        }
        #endregion
        #region Мышь
        // Для работы с мышью
        private void RenewMover()
        {
            // Rebuilds the mover's list from scratch; it must be called after any object is
            // recreated (default view, group reset, font change), or the mover would keep dragging
            // the old instances. Each item is inserted at position 0, so groupAxis ends up at the
            // head of the list and info at the tail.
            mover.Clear();
            info.IntoMover(mover, 0);
            groupNames.IntoMover(mover, 0);
            groupMarks.IntoMover(mover, 0);
            groupBody.IntoMover(mover, 0);
            groupAxis.IntoMover(mover, 0);
            if (bAfterInit) Invalidate();
        }
        // Отрисовка формы
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // Info is painted first, so any group overlapping it is drawn on top.
            Graphics grfx = e.Graphics;
            info.Draw(grfx);
            groupNames.Draw(grfx);
            groupMarks.Draw(grfx);
            groupBody.Draw(grfx);
            groupAxis.Draw(grfx);
        }
        // Кнопка мыши
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Recorded before Catch, so both the click-distance test and the menu position use the
            // press point even when nothing is caught.
            ptMouse_Down = e.Location;
            // Схватить!
            if (mover.Catch(e.Location, e.Button))
            {
                // CaughtNode tells which part of the object was grabbed and is passed on to that
                // object's Press.
                GraphicalObject source = mover.CaughtSource;
                int iNode = mover.CaughtNode;
                // Если очерченная рамочка
                if (source is Group_ArbitraryElements)
                {
                    groupPressed = source as Group_ArbitraryElements;
                    groupPressed.Press(e.Location, e.Button, iNode);
                }
                // Если прямоугольник с клетками
                else if (source is Rectangle_CellsInView)
                {
                    rectcellsPressed = source as Rectangle_CellsInView;
                    rectcellsPressed.Press(e.Location, e.Button, iNode);
                }
                // Если(чек-бокс)
                else if (source is CheckBox_GR)
                {
                    chboxPressed = source as CheckBox_GR;
                    chboxPressed.Press(e.Location, e.Button, iNode);
                }
                // Если(кнопка)
                else if (source is Button_GR)
                {
                    btnPressed = source as Button_GR;
                    btnPressed.Press(e.Location, e.Button, iNode);
                    // Only a button press repaints at once, so its pressed look shows while the
                    // mouse is still down.
                    Invalidate();
                }
                else if (source is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, iNode);
                }
            }
            // Clearing the menu on every press means that assigning a menu on release always
            // changes the property, so OnContextMenuChanged fires even when the same menu is
            // chosen twice in a row.
            ContextMenuStrip = null;
        }
        // Кнопка мыши отпущена
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // A release within 3 pixels of the press counts as a click: a press at (100,100) and
            // release at (102,102) gives about 2.83 and is a click, while (103,102) gives about
            // 3.61 and is a drag.
            double dbDelta = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
            int iObject = 0, iRelNode = 0;
            // Release returns false when nothing was caught on the press, which leads to the
            // empty-area menu branch below.
            if (mover.Release(out iObject, out iRelNode))
            {
                GraphicalObject source = mover.ReleasedSource;
                long id = source.ID;
                if (e.Button == MouseButtons.Left)
                {
                    // Any release on an enabled button, click or drag, clears Pressed, raises
                    // Changed and rebuilds the mover; only a click on the button body runs its
                    // command.
                    if (source is Button_GR && btnPressed.Enabled)
                    {
                        if (iRelNode == Button_GR.Node_Body && dbDelta <= 3)
                        {
                            // The button is matched by ID against each command button, so a button
                            // not listed here only ends its pressed state.
                            if (id == btnFont.ID) ChangeFont_PointNames();
                            else if (id == btnClr_Names.ID) ChangeColor_PointNames();
                            else if (id == btnClr_Marks.ID) ChangeColor_PointMarks();
                            else if (id == btnClr_Axis.ID) ChangeColor_Axis();
                            else if (id == btnClr_Body.ID) ChangeColor_Body();
                        }
                        btnPressed.Pressed = false;
                        if (Changed != null) Changed(this, new EventArgs());
                        RenewMover();
                        return;
                    }
                    else if (source is CheckBox_GR && dbDelta <= 3)
                    {
                        // Each branch flips the box and copies the new state to the matching lens
                        // property in one chained assignment, so the box and the lens always agree
                        // afterwards.
                        if (id == chboxNamesAll.ID)
                        {
                            // ShowNames_All sets all five name flags on the lens; the cells pick
                            // them up on the next paint.
                            lensSrc.ShowNames_All = chboxNamesAll.Checked = !chboxNamesAll.Checked;
                        }
                        else if (id == chboxMarksAll.ID)
                        {
                            lensSrc.ShowMarks_All = chboxMarksAll.Checked = !chboxMarksAll.Checked;
                        }
                        else if (id == chboxAxisLong.ID)
                        {
                            lensSrc.Show_AxisBetweenCenters = chboxAxisLong.Checked = !chboxAxisLong.Checked;
                        }
                        else if (id == chboxAxisInside.ID)
                        {
                            lensSrc.Show_AxisInside = chboxAxisInside.Checked = !chboxAxisInside.Checked;
                        }
                        else if (id == chboxSymmetric.ID)
                        {
                            lensSrc.Symmetric = chboxSymmetric.Checked = !chboxSymmetric.Checked;
                        }
                        // Changed is raised even when the ID matched none of the boxes.
                        if (Changed != null) Changed(this, new EventArgs());
                        Invalidate();
                        return;
                    }
                    else if (source is Rectangle_CellsInView && dbDelta <= 3)
                    {
                        // Any cell rectangle other than the names strip is treated as the marks
                        // strip, as these are the only two.
                        if (id == cellsNames.ID) ChangeShownNames();
                        else ChangeShownMarks();
                        return;
                    }
                }
                else if (e.Button == MouseButtons.Right && dbDelta <= 3)
                {
                    // A right click on a group, check box or info box selects its menu; buttons
                    // and cell strips get no menu, and the method returns without showing one.
                    if (source is Group_ArbitraryElements) { ContextMenuStrip = menuOnGroup; return; }
                    else if (source is CheckBox_GR) { ContextMenuStrip = menuOnCheckBox; return; }
                    else if (source is Info_Resizable) { ContextMenuStrip = menuOnInfo; return; }
                }
            }
            else if (e.Button == MouseButtons.Right && dbDelta <= 3)
            {
                // A right click where no object was caught offers the form-level menu with font
                // and default view.
                ContextMenuStrip = menuOnEmpty; return;
            }
        }
        // При движении мыши
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Move reports whether a caught object actually moved or resized, so repainting
            // happens only during drags.
            if (mover.Move(e.Location))
                Invalidate();
        }
        /// <summary>
        /// Recomputes each group frame after its elements' parameters have changed.
        /// </summary>
        private void GroupsUpdate()
        {
            groupNames.Update();
            groupMarks.Update();
            groupBody.Update();
            groupAxis.Update();
        }
        // При вызове контекстного меню
        private void OnContextMenuChanged(object sender, System.EventArgs e)
        {
            // Fires both when a menu is assigned and when it is cleared; only a non-null menu is
            // shown, at the press point converted to screen coordinates, after any open parameter
            // dialogs are closed.
            if (ContextMenuStrip != null)
            {
                CloseTuningForms();
                ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
            }
        }
        /// <summary>
        /// Closes the parameter dialog of every element that can open one: the info box, the five
        /// check boxes and the four groups.
        /// </summary>
        private void CloseTuningForms()
        {
            info.CloseTuningForm();
            chboxNamesAll.CloseTuningForm();
            chboxMarksAll.CloseTuningForm();
            chboxSymmetric.CloseTuningForm();
            chboxAxisLong.CloseTuningForm();
            chboxAxisInside.CloseTuningForm();
            groupNames.CloseTuningForm();
            groupMarks.CloseTuningForm();
            groupBody.CloseTuningForm();
            groupAxis.CloseTuningForm();
        }
        // Параметры изменены
        private void ParamsChanged(object sender, System.EventArgs ea)
        {
            GroupsUpdate();
            Invalidate();
        }
        #endregion
        #region Команды от мыши
        // Сменить Показывать_название
        private void ChangeShownNames()
        {
            // OccupiedCell gives a negative value when the release point is outside every cell,
            // and then nothing is toggled.
            int iCell = cellsNames.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // Cell index to flag follows strNames: 0 A, 1 B, 2 K, 3 M, 4 N; indexes above 4
                // fall through the switch but still raise Changed.
                switch (iCell)
                {
                    case 0: lensSrc.ShowName_A = !lensSrc.ShowName_A; break;
                    case 1: lensSrc.ShowName_B = !lensSrc.ShowName_B; break;
                    case 2: lensSrc.ShowName_K = !lensSrc.ShowName_K; break;
                    case 3: lensSrc.ShowName_M = !lensSrc.ShowName_M; break;
                    case 4: lensSrc.ShowName_N = !lensSrc.ShowName_N; break;
                }
                if (Changed != null) Changed(this, new EventArgs());
                // Re-evaluates "All", for example checking it when this toggle turned on the last
                // hidden name.
                UpdateBySource_groupNames();
                Invalidate();
            }
        }
        // Сменить Показывать_обозначение
        private void ChangeShownMarks()
        {
            int iCell = cellsMarks.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                switch (iCell)
                {
                    case 0: lensSrc.ShowMark_A = !lensSrc.ShowMark_A; break;
                    case 1: lensSrc.ShowMark_B = !lensSrc.ShowMark_B; break;
                    case 2: lensSrc.ShowMark_K = !lensSrc.ShowMark_K; break;
                    case 3: lensSrc.ShowMark_M = !lensSrc.ShowMark_M; break;
                    case 4: lensSrc.ShowMark_N = !lensSrc.ShowMark_N; break;
                }
                if (Changed != null) Changed(this, new EventArgs());
                UpdateBySource_groupMarks();
                Invalidate();
            }
        }
        // Изменить цвет обозначений точек
        private void ChangeColor_PointNames()
        {
            // The dialog starts at the current lens color, and the lens and Changed are touched
            // only when the user confirms with OK.
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            cd.Color = lensSrc.Color_PointNames;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointNames = cd.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }
        // Изменить цвет отметок точек
        private void ChangeColor_PointMarks()
        {
            // Same pattern as the names color, applied to Color_PointMarks.
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            cd.Color = lensSrc.Color_PointMarks;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointMarks = cd.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }
        // Изменить цвет оси
        private void ChangeColor_Axis()
        {
            // Same pattern, applied to the axis color.
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            cd.Color = lensSrc.Color_Axis;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_Axis = cd.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }
        // Изменить цвет линзы
        private void ChangeColor_Body()
        {
            // Same pattern, applied to the lens body's own Color.
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            cd.Color = lensSrc.Color;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color = cd.Color;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }
        //Изменить шрифт (Сменить шрифт)
        private void ChangeFont_PointNames()
        {
            // The font chosen here applies to the lens's point names, not to this dialog; see
            // Click_miFont for the dialog's own font.
            System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog();
            fd.Font = lensSrc.Font_PointNames;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Font_PointNames = fd.Font;
                if (Changed != null) Changed(this, new EventArgs());
            }
        }
        #endregion //#region Команды...
        #region События меню
        // Меню Группа
        // Показать настроечный диалог
        private void Click_miModify_Group(object sender, EventArgs e)
        {
            // Запустить групповую настройку точек
            groupPressed.ParametersDialog(this, new System.EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
        }
        // По умолчанию (группа)
        private void Click_miDefaultView_Group(object sender, System.EventArgs e)
        {
            // Rebuilds the right-clicked group with default contents at its current location. Any
            // ID not matching Names, Marks or Body is taken to be Axis, so the four groups cover
            // every case.
            long id = groupPressed.ID;
            System.Drawing.PointF ptLT = groupPressed.Location;
            if (id == groupNames.ID)
            {
                DefaultView_groupNames(ptLT);
            }
            else if (id == groupMarks.ID)
            {
                DefaultView_groupMarks(ptLT);
            }
            else if (id == groupBody.ID)
            {
                DefaultView_groupBody(ptLT);
            }
            else
            {
                DefaultView_groupAxis(ptLT);
            }
            // The group and its elements are new objects, so the mover's list has to be rebuilt.
            RenewMover();
        }
        // Меню Вкл/выкл
        // Показать настроечный диалог
        private void Click_miModify_CheckBox(object sender, EventArgs e)
        {
            // Tunes the check box caught by the last press; ParamsChanged refits frames and
            // repaints after each change.
            chboxPressed.ParametersDialog(this, new System.EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
        }
        // Меню Информация
        //Показать_настроечный_диалог
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            // Tunes the info box; changes come back through ParamsChanged.
            info.ParametersDialog(this, new System.EventHandler(ParamsChanged), PointToScreen(ptMouse_Up));
        }
        #region Меню Форма
        // Форма шрифт
        private void Click_miFont(object sender, EventArgs e)
        {
            // One font choice is applied to the check boxes, group titles, info box and cell
            // letters; the title font is recomputed from it, but the group titles are given
            // fntSelected itself.
            System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog();
            fd.Font = fntSelected;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                fntSelected = fd.Font;
                FontTitleDefault();
                fntLettersInCells = fd.Font;
                chboxNamesAll.Font = fntSelected;
                groupNames.TitleFont = fntSelected;
                groupNames.Update();
                chboxMarksAll.Font = fntSelected;
                groupMarks.TitleFont = fntSelected;
                groupMarks.Update();
                chboxSymmetric.Font = fntSelected;
                groupBody.TitleFont = fntSelected;
                groupBody.Update();
                chboxAxisLong.Font = fntSelected;
                chboxAxisInside.Font = fntSelected;
                groupAxis.TitleFont = fntSelected;
                groupAxis.Update();
                info.Font = fntSelected;
                // Text sizes may have changed, so the mover is rebuilt, which also repaints once
                // loading is done.
                RenewMover();
            }
        }
        // Форма по умолчанию
        private void Click_miDefaultView(object sender, System.EventArgs e)
        {
            // Throws away the current layout and builds every object anew, so the mover must be
            // refilled right after.
            DefaultView();
            RenewMover();
        }
        #endregion
        #endregion
        #region Сохранение/Восстановление
        /// <summary>
        /// Writes the form's size, its fonts and every object's state under the current-user key;
        /// any exception is swallowed, and the key is closed in finally.
        /// </summary>
        private void SaveIntoRegistry()
        {
            // Сохранение в реестр
            string strNameKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regkey = null;
            try
            {
                // CreateSubKey opens the key for writing, creating it if needed.
                regkey = Registry.CurrentUser.CreateSubKey(strNameKey);
                if (regkey != null)
                {
                    // Версия + размер формы + шрифты.
                    string[] s0 = new string[]
                    {
                        m_version.ToString(),
                        ClientSize.Width.ToString(),
                        ClientSize.Height.ToString(),
                        fntSelected.Name.ToString(),
                        fntSelected.SizeInPoints.ToString(),
                        ((Int32)fntSelected.Style).ToString(),
                        fntLettersInCells.Name.ToString(),
                        fntLettersInCells.SizeInPoints.ToString(),
                        ((Int32)fntLettersInCells.Style).ToString()
                    };
                    // Nine strings in a fixed order (version, width, height, then name, size in
                    // points and style number for each of the two fonts); RestoreFromRegistry
                    // requires exactly nine and reads the size at index 1 and the fonts at 3 and
                    // 6.
                    regkey.SetValue(nameMain, s0, RegistryValueKind.MultiString);
                    // Информация.
                    info.IntoRegistry(regkey, "Info");
                    btnClr_Body.IntoRegistry(regkey, "btnClr_Body");
                    chboxSymmetric.IntoRegistry(regkey, "chboxSymmetric");
                    // Подгруппа - ОбознТочек.
                    chboxNamesAll.IntoRegistry(regkey, "chboxNamesAll");
                    cellsNames.IntoRegistry(regkey, "cellsNames");
                    btnFont.IntoRegistry(regkey, "btnFont");
                    btnClr_Names.IntoRegistry(regkey, "btnClr_Names");
                    // Each group is saved after its elements, and the value names used here are
                    // the ones RestoreFromRegistry reads back.
                    groupNames.IntoRegistry(regkey, "groupNames");
                    // Подгруппа - ОтметкиТочек.
                    chboxMarksAll.IntoRegistry(regkey, "chboxMarksAll");
                    cellsMarks.IntoRegistry(regkey, "cellsMarks");
                    btnClr_Marks.IntoRegistry(regkey, "btnClr_Marks");
                    groupMarks.IntoRegistry(regkey, "groupMarks");
                    // Подгруппа - титДеталЛинза.
                    btnClr_Body.IntoRegistry(regkey, "btnClr_Body");
                    chboxSymmetric.IntoRegistry(regkey, "chboxSymmetric");
                    groupBody.IntoRegistry(regkey, "groupBody");
                    // Подгруппа - Оси.
                    chboxAxisLong.IntoRegistry(regkey, "chboxAxisLong");
                    chboxAxisInside.IntoRegistry(regkey, "chboxAxisInside");
                    btnClr_Axis.IntoRegistry(regkey, "btnClr_Axis");
                    groupAxis.IntoRegistry(regkey, "groupAxis");
                }
            }
            catch
            {
            }
            finally
            {
                // Closed in finally so the key is released whether saving succeeded or threw.
                if (regkey != null) regkey.Close();
            }
        }
        /// <summary>
        /// Reads everything saved by SaveIntoRegistry in a fixed order and returns at the first
        /// missing or unreadable piece; bRestored stays false unless the last group loads, and
        /// OnLoad then builds the default layout instead. Exceptions, such as a non-numeric version
        /// entry, are swallowed and have the same effect.
        /// </summary>
        private void RestoreFromRegistry()
        {
            // Место для записи в реестр
            string strNameKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regkey = null;
            try
            {
                // OpenSubKey opens read-only and returns null when the key does not exist, which
                // leaves the defaults in place.
                regkey = Registry.CurrentUser.OpenSubKey(strNameKey);
                if (regkey != null)
                {
                    // Версия + размер формы
                    string[] s0 = (string[])regkey.GetValue(nameMain);
                    // The value must hold nine entries and carry the current version, so data in
                    // another layout format is ignored.
                    if (s0 != null && s0.Length == 9 &&
                        Convert.ToInt32(s0[0]) == m_version) // Версия
                    {
                        // Width and height are read from entries 1 and 2.
                        ClientSize = Auxi_Convert.ToSize(s0, 1);
                        // Предпочтительные для отображения шрифты
                        fntSelected = Auxi_Convert.ToFont(s0, 3);
                        fntLettersInCells = Auxi_Convert.ToFont(s0, 6);
                        // Информация.
                        info = Info_Resizable.FromRegistry(this, mover, regkey, "Info");
                        // Общие
                        if (fntSelected == null || fntLettersInCells == null || info == null) return;
                        // The title font is refreshed from the restored form font, so a later
                        // group reset builds titles in matching style.
                        FontTitleDefault();
                        // Подгруппа - ОбознТочек
                        chboxNamesAll = CheckBox_GR.FromRegistry(this, mover, regkey, "chboxNamesAll");
                        // The painting callback is not stored in the registry, so it is supplied
                        // again here, as is each button's top drawing.
                        cellsNames = Rectangle_CellsInView.FromRegistry(this, mover, regkey, "cellsNames", DrawCells_groupNames);
                        btnFont = Button_Drawing.FromRegistry(this, mover, regkey, "btnFont", Auxi_Drawing.ButtonTop_Letters);
                        btnClr_Names = Button_Drawing.FromRegistry(this, mover, regkey, "btnClr_Names", Auxi_Drawing.ButtonTop_Rainbow);
                        if (chboxNamesAll == null || cellsNames == null || btnFont == null || btnClr_Names == null) return;
                        // Groups get the same four callbacks as in the DefaultView_* methods, and
                        // are read only after all their elements exist.
                        groupNames = Group_ArbitraryElements.FromRegistry(this, mover, regkey, "groupNames",
                            ElemsArea_groupNames, DrawElems_groupNames, SynchroMove_groupNames, IntoMover_groupNames);
                        if (groupNames == null) return;
                        // Подгруппа - ОтметкиТочек
                        chboxMarksAll = CheckBox_GR.FromRegistry(this, mover, regkey, "chboxMarksAll");
                        cellsMarks = Rectangle_CellsInView.FromRegistry(this, mover, regkey, "cellsMarks", DrawCells_groupMarks);
                        btnClr_Marks = Button_Drawing.FromRegistry(this, mover, regkey, "btnClr_Marks", Auxi_Drawing.ButtonTop_Rainbow);
                        if (chboxMarksAll == null || cellsMarks == null || btnClr_Marks == null) return;
                        groupMarks = Group_ArbitraryElements.FromRegistry(this, mover, regkey, "groupMarks",
                            ElemsArea_groupMarks, DrawElems_groupMarks, SynchroMove_groupMarks, IntoMover_groupMarks);
                        if (groupMarks == null) return;
                        // Подгруппа - титДеталЛинза
                        btnClr_Body = Button_Drawing.FromRegistry(this, mover, regkey, "btnClr_Body", Auxi_Drawing.ButtonTop_Rainbow);
                        chboxSymmetric = CheckBox_GR.FromRegistry(this, mover, regkey, "chboxSymmetric");
                        if (btnClr_Body == null || chboxSymmetric == null) return;
                        groupBody = Group_ArbitraryElements.FromRegistry(this, mover, regkey, "groupBody",
                            ElemsArea_groupBody, DrawElems_groupBody, SynchroMove_groupBody, IntoMover_groupBody);
                        if (groupBody == null) return;
                        // Подгруппа - Оси
                        chboxAxisLong = CheckBox_GR.FromRegistry(this, mover, regkey, "chboxAxisLong");
                        chboxAxisInside = CheckBox_GR.FromRegistry(this, mover, regkey, "chboxAxisInside");
                        btnClr_Axis = Button_Drawing.FromRegistry(this, mover, regkey, "btnClr_Axis", Auxi_Drawing.ButtonTop_Rainbow);
                        if (chboxAxisLong == null || chboxAxisInside == null || btnClr_Axis == null) return;
                        groupAxis = Group_ArbitraryElements.FromRegistry(this, mover, regkey, "groupAxis",
                            ElemsArea_groupAxis, DrawElems_groupAxis, SynchroMove_groupAxis, IntoMover_groupAxis);
                        if (groupAxis == null) return;
                        // Reached only when every object has been restored; only then does OnLoad
                        // skip DefaultView.
                        bRestored = true;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Closed in finally so the key is released even after an early return or an
                // exception.
                if (regkey != null) regkey.Close();
            }
        }
        #endregion
    }
}
