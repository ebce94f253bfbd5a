/*
 * Provides a dialog for editing how a double concave lens is displayed: which point names and
 * marks are shown, the colours of names, marks, body and axis, the font of names, symmetry and the
 * axis between centres. The dialog itself is built from four movable groups of graphical controls
 * and a resizable info rectangle, all registered in one Mover so the user can drag and resize
 * them. Clicks on checkboxes, letter cells and colour or font buttons write straight into the lens
 * passed to InitParams and raise Changed so listeners can redraw. OnMouseDown records the pressed
 * object and OnMouseUp decides, from the released node and how far the mouse travelled, whether
 * the press was a click, a drag or a context-menu request. The layout and fonts are saved to the
 * current user's registry on closing and read back on load; if any piece cannot be restored,
 * DefaultView builds the whole layout from scratch. InitParams must be called before the form
 * loads, because OnLoad and every handler read the lens.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Form for tuning Lens_DoubleConcave.
    /// </summary>
    public class Form_Tuning_Lens_DoubleConcave: Form
    {
        #region Components

        /// <summary>
        /// Owns the four context menus created with it, so disposing this container in Dispose
        /// releases them together.
        /// </summary>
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

        /// <summary>
        /// Disposes the component container holding the context menus before the base form does its
        /// own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four context menus that OnMouseUp assigns according to what was
        /// right-clicked, and wires the form's load, paint, mouse, closing and context-menu-changed
        /// events to the handlers below. The form's Name is taken from strAddRegKey, the same
        /// string used in the registry path.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuOnGroup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Group = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_Group = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_Form = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnCheckBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_CheckBox = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnGroup.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnCheckBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnGroup
            // 
            this.menuOnGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Group,
            this.toolStripSeparator1,
            this.miDefaultView_Group});
            this.menuOnGroup.Name = "menuOnGroup";
            this.menuOnGroup.ShowImageMargin = false;
            this.menuOnGroup.Size = new System.Drawing.Size(200, 54);
            // 
            // miModify_Group
            // 
            this.miModify_Group.Name = "miModify_Group";
            this.miModify_Group.Size = new System.Drawing.Size(199, 22);
            this.miModify_Group.Text = "Modify group...";
            this.miModify_Group.Click += new System.EventHandler(this.Click_miModify_Group);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(196, 6);
            // 
            // miDefaultView_Group
            // 
            this.miDefaultView_Group.Name = "miDefaultView_Group";
            this.miDefaultView_Group.Size = new System.Drawing.Size(199, 22);
            this.miDefaultView_Group.Text = "Default view (group)";
            this.miDefaultView_Group.Click += new System.EventHandler(this.Click_miDefaultView_Group);
            // 
            // menuOnInfo
            // 
            this.menuOnInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Info});
            this.menuOnInfo.Name = "menuOnListView";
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
            this.miDefaultView_Form});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(194, 76);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new System.Drawing.Size(193, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new System.EventHandler(this.Click_miFont);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(190, 6);
            // 
            // miDefaultView_Form
            // 
            this.miDefaultView_Form.Name = "miDefaultView_Form";
            this.miDefaultView_Form.Size = new System.Drawing.Size(193, 22);
            this.miDefaultView_Form.Text = "Default view (form)";
            this.miDefaultView_Form.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // menuOnCheckBox
            // 
            this.menuOnCheckBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_CheckBox});
            this.menuOnCheckBox.Name = "menuOnCheckBox";
            this.menuOnCheckBox.ShowImageMargin = false;
            this.menuOnCheckBox.Size = new System.Drawing.Size(125, 26);
            // 
            // miModify_CheckBox
            // 
            this.miModify_CheckBox.Name = "miModify_CheckBox";
            this.miModify_CheckBox.Size = new System.Drawing.Size(124, 22);
            this.miModify_CheckBox.Text = "Modify...";
            this.miModify_CheckBox.Click += new System.EventHandler(this.Click_miModify_CheckBox);
            // 
            // Form_Tuning_Lens_DoubleConcave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 461);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = Form_Tuning_Lens_DoubleConcave.strAddRegKey;
            this.ShowIcon = false;
            this.Text = "Tuning double concave lens";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnGroup.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.menuOnCheckBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Components

        #region Event Changed

        /// <summary>
        /// For event Changed.
        /// </summary>
        public event EventHandler Changed;

        #endregion Event Changed

        #region Parameters

        /// <summary>
        /// Appended to Form_Main.strRegKey to form the sub-key under the current user's registry
        /// hive where this form's layout is saved and restored.
        /// </summary>
        private const string strAddRegKey = "Form_Tuning_Lens_DoubleConcave";
        /// <summary>
        /// Name of the multi-string registry value holding nine strings: version, client width and
        /// height, and name, size and style of two fonts.
        /// </summary>
        private const string nameMain = "Main";

        #endregion Parameters

        #region Fields

        /// <summary>
        /// Handed to Auxi_Common.FormPosition in OnLoad to place the form relative to where the
        /// mouse was when it was opened.
        /// </summary>
        Point ptMouseInit;     // initial screen mouse position

        /// <summary>
        /// The lens whose display flags, colours and font this form edits in place; the form
        /// registers itself as the lens's TuningForm in InitParams and clears that in
        /// OnFormClosing.
        /// </summary>
        private Lens_DoubleConcave lensSrc;   // initial lens
        /// <summary>
        /// Holds every draggable object of the form; it is cleared and refilled by RenewMover
        /// whenever objects are replaced.
        /// </summary>
        Mover mover;           // for node moving
        /// <summary>
        /// Used both to measure the click distance in OnMouseUp and as the screen point where a
        /// context menu is shown.
        /// </summary>
        Point ptMouse_Down;    // mouse position before last MouseDown
        /// <summary>
        /// Used to find which letter cell was clicked and where parameter dialogs of groups,
        /// checkboxes and info are placed.
        /// </summary>
        Point ptMouse_Up;      // mouse position before last MouseUp
        Font fntSelected;      // font for selection
        Font fntTitleDefault;  // font for default view
        /// <summary>
        /// Written as the first registry string; a stored layout is restored only when its number
        /// equals this one, so changing it makes every previously saved layout be ignored.
        /// </summary>
        int m_version = 801;

        // Auxiliary:
        Pen penAuxi = new Pen(Color.DarkGray);
        /// <summary>
        /// Letters drawn in cellsNames; index i labels cell i and matches case i in
        /// ChangeShownNames and the i-th flag tested in DrawCells_groupNames.
        /// </summary>
        string[] strNames = new string[] { "A", "B", "D", "E", "K", "N" };
        /// <summary>
        /// Seven letters for cellsMarks, one more than the names list; the extra letter sits at
        /// index 5, so marks and names share indices 0 to 4 but not beyond.
        /// </summary>
        string[] strMarks = new string[] { "A", "B", "D", "E", "K", "M", "N" };
        /// <summary>
        /// Text shown in the info rectangle that DefaultView creates; a restored info rectangle
        /// brings its own saved text.
        /// </summary>
        string txtInfo = "Rectangle with letters is resizable " + "\n" +
            "by its right and bottom sides" + "\n" + "and by the bottom right corner.\n" +
            "Menu can be called anywhere except\nbuttons and rectangles with letters.";

        // GraphicalObjects of form:
        Button_GR btnPressed;              // button, being pressed
        /// <summary>
        /// Set in OnMouseDown and read later by OnMouseUp or the context menu handlers, so each
        /// holds the last object of its kind that was pressed, not necessarily the one currently
        /// under the mouse.
        /// </summary>
        CheckBox_GR chboxPressed;          // chbox, being pressed 
        Group_ArbitraryElements groupPressed; // group, being pressed
        Rectangle_CellsInView rectcellsPressed; // vertical cells, being pressed
        /// <summary>
        /// The four groups each wrap a fixed set of elements and reach them only through the four
        /// callbacks passed when they are created.
        /// </summary>
        Group_ArbitraryElements groupNames;
        Group_ArbitraryElements groupMarks;
        Group_ArbitraryElements groupBody;
        Group_ArbitraryElements groupAxis;
        /// <summary>
        /// Side in pixels of each square button; the buttons are made non-resizable so they keep
        /// this size.
        /// </summary>
        int nBtnSize = 30;
        /// <summary>
        /// Filled with the form's background colour at construction; cells whose lens flag is off
        /// are painted with it, cells whose flag is on with the light green brush.
        /// </summary>
        SolidBrush brushCell_Unselected;
        SolidBrush brushCell_Selected;
        /// <summary>
        /// Changed only through the form's Font menu and saved to the registry separately from
        /// fntSelected, while the letter colour is set only in the constructor.
        /// </summary>
        Font fntLettersInCells;
        Color clrLettersInCells;
        CheckBox_GR chboxNamesAll;
        Rectangle_CellsInView cellsNames;
        Button_Drawing btnClr_Names;
        Button_Drawing btnFont;
        CheckBox_GR chboxMarksAll;
        Rectangle_CellsInView cellsMarks;
        Button_Drawing btnClr_Marks;
        Button_Drawing btnClr_Body;
        CheckBox_GR chboxSymmetric;
        Button_Drawing btnClr_Axis;
        CheckBox_GR chboxAxisLong;
        Info_Resizable info;
        /// <summary>
        /// Stays false until OnLoad has created and registered every object, so the RenewMover call
        /// made during loading does not request a repaint.
        /// </summary>
        bool bAfterInit; // true, if all GraphicalObjects created
        /// <summary>
        /// Set true only as the very last step of RestoreFromRegistry, after every object was read
        /// back successfully.
        /// </summary>
        bool bRestored;  // true, if funcion of restoration was called

        #endregion Fields

        /// <summary>
        /// Initializes new instance of Form_Tuning_Lens_DoubleConcave.
        /// </summary>
        /// <param name="ptMouseScreen">Position of screen mouse
        /// at opening.</param>
        public Form_Tuning_Lens_DoubleConcave(Point ptMouseScreen)
        {
            // The designer setup must run first because the brushes and fonts below copy the
            // form's Font, BackColor and ForeColor.
            InitializeComponent();

            // Properties initial value:
            ptMouseInit = ptMouseScreen;

            // Created here so that both registry restoration and DefaultView in OnLoad can
            // register their objects with it.
            mover = new Mover(this);

            // Font parameters
            fntSelected = this.Font;
            // Derives the group title font from fntSelected, which must already be set on the line
            // above.
            FontTitleDefault();
            // Captures the background colour at this moment; a later change of BackColor does not
            // affect the cell brush.
            brushCell_Unselected = new SolidBrush(this.BackColor);
            brushCell_Selected = new SolidBrush(Color.LightGreen);
            fntLettersInCells = this.Font;
            clrLettersInCells = this.ForeColor;
        }

        /// <summary>
        /// Initializes parameters.
        /// </summary>
        /// <param name="lens_src">Source.</param>
        public void InitParams(Lens_DoubleConcave lens_src)
        {
            // Must be called before the form loads; without it the first access to the lens in
            // OnLoad throws.
            lensSrc = lens_src;
            // Lets the lens reach its open tuning form; OnFormClosing sets this back to null
            // before the form goes away.
            lensSrc.TuningForm = this;
        }

        /// <summary>
        /// Process load event.
        /// </summary>
        void OnLoad(
            object sender, // event source 
            EventArgs e)   // event parameter
        {
            // If any object is missing from the registry, bRestored stays false and DefaultView
            // replaces every object, though fonts read before the failure are kept because
            // DefaultView only replaces fntSelected when it is null.
            RestoreFromRegistry();
            if (!bRestored)
            {
                DefaultView();
            }
            // Runs after both paths so the checkboxes reflect the lens's current flags rather than
            // states stored with a saved layout.
            UpdateFormView();

            // Graphical objects of form:
            RenewMover();

            // Allowed drawing
            bAfterInit = true;

            // The two size arguments are three quarters of the primary monitor in integer pixels;
            // for example 1920 by 1080 gives 1440 and 810.
            Location = Auxi_Common.FormPosition(this,
                ptMouseInit, SystemInformation.PrimaryMonitorSize.Width * 3 / 4,
                SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
        }

        /// <summary>
        /// Process FormClosing event (save tuned parameters).
        /// </summary>
        void OnFormClosing(
            object sender, FormClosingEventArgs e)
        {
            //Save tuned parameters:
            // Detaching from lensSrc - for correct work of
            // tuning forms of its members.
            lensSrc.TuningForm = null;
            // Closes the parameter dialogs of this form's own objects, then saves the layout;
            // saving runs for every close reason and registry errors are swallowed inside
            // SaveIntoRegistry.
            CloseTuningForms();
            SaveIntoRegistry();
        }

        /// <summary>
        /// Sets default font for titles of groups.
        /// </summary>
        void FontTitleDefault()
        {
            // Titles use the selected font's family at 1.15 times its point size, bold and italic;
            // a 10 point font gives 11.5 point titles, and this constructor measures the size in
            // points.
            fntTitleDefault = new Font(fntSelected.FontFamily,
                fntSelected.SizeInPoints * 1.15f,
                FontStyle.Bold | FontStyle.Italic);
        }

        /// <summary>
        /// Updates elements of all groups by source.
        /// </summary>
        void UpdateFormView()
        {
            // Only the four checkboxes are synchronised here; the letter cells need no update
            // because DrawCells_groupNames and DrawCells_groupMarks read the lens flags each time
            // they paint.
            UpdateBySource_groupNames();
            UpdateBySource_groupMarks();
            UpdateBySource_groupBody();
            UpdateBySource_groupAxis();
        }

        /// <summary>
        /// Makes default content for tuning parameters
        /// (initial fonts and groups location).
        /// </summary>
        void DefaultView()
        {
            // The order of building matters: each later group is placed from the Right or Bottom
            // of earlier ones, and the info rectangle and ClientSize are computed from all of
            // them.
            if (fntSelected == null) fntSelected = this.Font;
            // Supplies the standard margins and gaps for the selected font used in every placement
            // below.
            Spaces space = new Spaces(this, fntSelected);

            // Elems of groupBody
            float fLeft = space.FormSideSpace;
            // The body group is first built at a provisional top of 20 so its TitleProminence can
            // be known, then moved down.
            DefaultView_groupBody(new PointF(fLeft, 20));

            // Remaining groups.
            float fTop = space.VerMin + groupBody.TitleProminence;
            // The title rises above the frame by TitleProminence, so placing the frame that much
            // below the minimum vertical space keeps the title inside the client area.
            groupBody.Location = new PointF(fLeft, fTop);

            // The axis group sits to the right of the body group, its frame top aligned with the
            // body frame.
            DefaultView_groupAxis(new PointF(
                groupBody.Right + space.Hor_betweenFrames,
                groupBody.FrameArea.Top));

            // Names go below whichever of the body and axis groups reaches lower, with the same
            // gap fTop that was used above the body group.
            DefaultView_groupNames(new PointF(fLeft,
                Math.Max(groupBody.Bottom, groupAxis.Bottom) + fTop));

            // Marks sit to the right of the names group, aligned with its frame top; the info
            // rectangle then goes under the lower of the two, and the client size is the furthest
            // right and bottom edges plus the form margins.
            DefaultView_groupMarks(new PointF(
                groupNames.Right + space.Hor_betweenFrames,
                groupNames.FrameArea.Top));

            // Info rectangle
            info = new Info_Resizable(this, mover,
                new PointF(fLeft,
                    Math.Max(groupNames.Bottom, groupMarks.Bottom) +
                    space.Ver_betweenFrames), txtInfo, fntSelected,
                    Color.LightYellow);

            // Form size
            ClientSize = Size.Round(new SizeF(Math.Max(Math.Max(
                groupAxis.Right, groupMarks.Right), info.Right) +
                space.FormSideSpace, info.Bottom + space.FormBtmSpace));
        }

        /// <summary>
        /// Sets default elements group "Names".
        /// </summary>
        /// <param name="ptLT">Left top.</param>
        private void DefaultView_groupNames(PointF ptLT)
        {
            // Rebuilds every element of the names group at ptLT, replacing any previous objects,
            // so callers must refill the mover afterwards.
            Spaces space = new Spaces(this, fntSelected);

            // Upper elem: select all names
            chboxNamesAll = new CheckBox_GR(this, mover,
                new PointF(ptLT.X + 10f, ptLT.Y + 10f), "All", fntSelected);

            // Middle elem: cell
            float fCell = 30f;
            // A 2 by 4 grid offers eight cells of 30 pixels for six letters, leaving two blank.
            int nRows = 2;
            // The rectangle is 4 times 30 plus 2, that is 122 pixels, wide and 2 times 30 plus 2,
            // that is 62, high.
            int nCols = 4;
            RectangleF r = new RectangleF(chboxNamesAll.Left,
                chboxNamesAll.Bottom + space.VerMin,
                nCols * fCell + 2f, nRows * fCell + 2f);
            // The cell count passed is the length of the letter list, and DrawCells_groupNames is
            // the callback that paints the cells.
            cellsNames = new Rectangle_CellsInView(this, mover, r,
                strNames.Length, fCell, fCell, DrawCells_groupNames);

            // Right elem: change color (der. from Button_Drawing)
            btnClr_Names = new Button_Drawing(this, mover,
                new RectangleF(r.Right + 20f, chboxNamesAll.Top,
                nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            // A fixed size keeps the colour button at nBtnSize square; the button is placed 20
            // pixels right of the cell rectangle at the checkbox's top.
            btnClr_Names.Resizing = Resizing.None;

            // Left bottom elem: change font of letters in cells
            btnFont = new Button_Drawing(this, mover,
                new RectangleF(btnClr_Names.Left, btnClr_Names.Bottom +
                space.VerMin, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Letters);
            // The font button sits directly below the colour button and is likewise fixed in size.
            btnFont.Resizing = Resizing.None;

            // Group
            GroupParameters gp = new GroupParameters(this, fntTitleDefault);
            // The group reaches its elements only through these four callbacks for bounding area,
            // drawing, synchronous movement and mover registration, so every element added to the
            // group must be added to all four.
            groupNames = new Group_ArbitraryElements(this, mover,
                ptLT, gp, "Names", ElemsArea_groupNames,
                DrawElems_groupNames, SynchroMove_groupNames,
                IntoMover_groupNames);

            // Elems of group according to parameters of source
            UpdateBySource_groupNames();
        }

        /// <summary>
        /// Updates tunable parameters by elements of groupNames.
        /// </summary>
        private void UpdateBySource_groupNames()
        {
            // The checkbox is set from the lens: it is checked only when all six name flags are
            // on, so a single hidden name leaves it unchecked.
            chboxNamesAll.Checked =  lensSrc.ShowName_A && lensSrc.ShowName_B &&
                lensSrc.ShowName_D && lensSrc.ShowName_E &&
                lensSrc.ShowName_K && lensSrc.ShowName_N;
        }

        /// <summary>
        /// Sets default elements group "Marks".
        /// </summary>
        /// <param name="ptLT">Left top.</param>
        private void DefaultView_groupMarks(PointF ptLT)
        {
            // Builds the marks group the same way as the names group, but with no font button.
            Spaces space = new Spaces(this, fntSelected);

            // Upper elem: select all marks
            chboxMarksAll = new CheckBox_GR(this, mover,
                new PointF(ptLT.X + 10f, ptLT.Y + 10f), "All", fntSelected);

            // Middle elem: cell
            float fCell = 30f;
            // The same 2 by 4 grid holds seven mark letters, leaving one cell blank.
            int nRows = 2;
            int nCols = 4;
            RectangleF r = new RectangleF(chboxMarksAll.Left,
                chboxMarksAll.Bottom + space.VerMin,
                nCols * fCell + 2f, nRows * fCell + 2f);
            // The cell count is seven and DrawCells_groupMarks paints the cells.
            cellsMarks = new Rectangle_CellsInView(this, mover, r,
                strMarks.Length, fCell, fCell, DrawCells_groupMarks);

            // Right elem: change color (der. from Button_Drawing)
            btnClr_Marks = new Button_Drawing(this, mover,
                new RectangleF(r.Right + 20f, chboxMarksAll.Top,
                nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            // A fixed size keeps the colour button at nBtnSize square, 20 pixels to the right of
            // the cells.
            btnClr_Marks.Resizing = Resizing.None;

            // Group
            GroupParameters gp = new GroupParameters(this, fntTitleDefault);
            // The four callbacks cover checkbox, cells and colour button; they must change
            // together if an element is added.
            groupMarks = new Group_ArbitraryElements(this, mover,
                ptLT, gp, "Marks", ElemsArea_groupMarks,
                DrawElems_groupMarks, SynchroMove_groupMarks,
                IntoMover_groupMarks);

            // Elems of group according to parameters of source
            UpdateBySource_groupMarks();
        }

        /// <summary>
        /// Updates tunable parameters by elements of groupMarks.
        /// </summary>
        private void UpdateBySource_groupMarks()
        {
            // Checked only when all seven mark flags are on, including the M mark that has no name
            // counterpart.
            chboxMarksAll.Checked = lensSrc.ShowMark_A && lensSrc.ShowMark_B &&
                lensSrc.ShowMark_D && lensSrc.ShowMark_E && lensSrc.ShowMark_K &&
                lensSrc.ShowMark_M && lensSrc.ShowMark_N;
        }

        /// <summary>
        /// Sets default elements group "Body".
        /// </summary>
        /// <param name="ptLT">Left top.</param>
        private void DefaultView_groupBody(PointF ptLT)
        {
            // Left elem: color button (der. from Button_Drawing)
            btnClr_Body = new Button_Drawing(this, mover,
                new RectangleF(ptLT.X, ptLT.Y, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            // A fixed size keeps the button square; the symmetry checkbox is placed 20 pixels to
            // its right with its square centred vertically on the button's middle.
            btnClr_Body.Resizing = Resizing.None;

            // Right elem: CheckBox_GR for symmetry
            chboxSymmetric = new CheckBox_GR(this, mover, new PointF(
                btnClr_Body.Right + 20f, Auxi_Geometry.Middle(
                btnClr_Body.RectAround).Y - CheckBox_GR.SquareSide / 2),
                "Symmetric", fntSelected);

            // Group
            GroupParameters gp = new GroupParameters(this, fntTitleDefault);
            // The group title is "Body" and its frame encloses the button and checkbox through
            // ElemsArea_groupBody.
            groupBody = new Group_ArbitraryElements(this, mover, ptLT,
                gp, "Body", ElemsArea_groupBody, DrawElems_groupBody,
                SynchroMove_groupBody, IntoMover_groupBody);

            // Elems of group according to parameters of source
            UpdateBySource_groupBody();
        }

        /// <summary>
        /// Updates tunable parameters by elements of groupBody.
        /// </summary>
        private void UpdateBySource_groupBody()
        {
            // Copies the lens's symmetry flag into the checkbox.
            chboxSymmetric.Checked = lensSrc.Symmetric;
        }

        /// <summary>
        /// Sets default elements group "Axis".
        /// </summary>
        /// <param name="ptLT">Left top.</param>
        private void DefaultView_groupAxis(PointF ptLT)
        {
            // Left elem: color button (der. from Button_Drawing)
            btnClr_Axis = new Button_Drawing(this, mover,
                new RectangleF(ptLT.X, ptLT.Y, nBtnSize, nBtnSize),
                Auxi_Drawing.ButtonTop_Rainbow);
            // Same layout as the body group: fixed-size colour button with a checkbox centred
            // beside it.
            btnClr_Axis.Resizing = Resizing.None;

            // Right elem: CheckBox_GR for long axis between centers
            chboxAxisLong = new CheckBox_GR(this, mover, new PointF(
                btnClr_Axis.Right + 20f, Auxi_Geometry.Middle(
                btnClr_Axis.RectAround).Y - CheckBox_GR.SquareSide / 2),
                "Between two centers", fntSelected);

            // Group
            GroupParameters gp = new GroupParameters(this, fntTitleDefault);
            // The group frame encloses the axis button and checkbox through ElemsArea_groupAxis.
            groupAxis = new Group_ArbitraryElements(this, mover, ptLT,
                gp, "Axis", ElemsArea_groupAxis, DrawElems_groupAxis,
                SynchroMove_groupAxis, IntoMover_groupAxis);

            // Elems of group according to parameters of source
            UpdateBySource_groupAxis();
        }

        /// <summary>
        /// Updates tunable parameters by elements of groupAxis.
        /// </summary>
        private void UpdateBySource_groupAxis()
        {
            // Copies the lens's flag for the axis between centres into the checkbox.
            chboxAxisLong.Checked = lensSrc.
                Show_AxisBetweenCenters;
        }

        /// <summary>
        /// Draws cells of cellsNames.
        /// </summary>
        public void DrawCells_groupNames(Graphics grfx)
        {
            // Source for drawing
            PointF ptLeftTop = cellsNames.Location;
            // Cell width and height are read from the object each time, so a resized cells
            // rectangle is drawn correctly.
            float fCellSide = cellsNames.CellWidth;
            float fCellAside = cellsNames.CellHeight;

            // The grid size may differ from the default 2 by 4 after the user resizes the
            // rectangle.
            int nRows = cellsNames.Rows;
            int nCols = cellsNames.Columns;
            // Number of cells labelled below; it must not exceed the six letters of strNames or
            // the text loop reads past the list.
            int nMax = cellsNames.MinCellsInView;

            // Covers the whole visible grid, including the spare cells, which are always painted
            // as unselected.
            RectangleF rectTotal = new RectangleF(ptLeftTop.X,
                ptLeftTop.Y, nCols * fCellSide, nRows * fCellAside);

            // Cells:
            // Filling
            grfx.FillRectangle(brushCell_Unselected, rectTotal);
            // Each name flag maps to a fixed cell index, in the same order as strNames and
            // ChangeShownNames.
            if (lensSrc.ShowName_A)
            {
                // Overpaints the cell so a shown name appears as a light green cell.
                grfx.FillRectangle(brushCell_Selected,
                    cellsNames.CellArea(0));
            }
            if (lensSrc.ShowName_B)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsNames.CellArea(1));
            }
            if (lensSrc.ShowName_D)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsNames.CellArea(2));
            }
            if (lensSrc.ShowName_E)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsNames.CellArea(3));
            }
            if (lensSrc.ShowName_K)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsNames.CellArea(4));
            }
            if (lensSrc.ShowName_N)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsNames.CellArea(5));
            }

            // Lines
            for (int i = 1; i <= nCols; i++)
            {
                // Lines are drawn at the right edge of each column; with four 30 pixel columns
                // starting at X 100 they fall at 130, 160, 190 and 220, and the left edge comes
                // from the border drawn below.
                float x = ptLeftTop.X + i * fCellSide;
                grfx.DrawLine(penAuxi, x, rectTotal.Top, x, rectTotal.Bottom);
            }
            for (int i = 1; i <= nRows; i++)
            {
                float y = ptLeftTop.Y + i * fCellAside;
                // Row lines likewise mark the bottom edge of each row.
                grfx.DrawLine(penAuxi, rectTotal.Left, y, rectTotal.Right, y);
            }

            // Rectangle around cells
            ControlPaint.DrawBorder3D(grfx,
                Rectangle.Round(cellsNames.Area), Border3DStyle.Sunken);

            // Texts
            for (int i = 0; i < nMax; i++)
            {
                // Each letter is centred in its cell using the letter font and colour that the
                // form's Font menu or the registry can change.
                Auxi_Drawing.Text(grfx, strNames[i], fntLettersInCells,
                    0, clrLettersInCells, Auxi_Geometry.
                    Middle(cellsNames.CellArea(i)),
                    TextBasis.M);
            }
        }

        /// <summary>
        /// Draws cells of cellsMarks.
        /// </summary>
        public void DrawCells_groupMarks(Graphics grfx)
        {
            // Source for drawing
            PointF ptLeftTop = cellsMarks.Location;
            // Same drawing scheme as DrawCells_groupNames, applied to the marks grid and the seven
            // mark flags.
            float fCellSide = cellsMarks.CellWidth;
            float fCellAside = cellsMarks.CellHeight;

            int nRows = cellsMarks.Rows;
            int nCols = cellsMarks.Columns;
            // Must not exceed the seven letters of strMarks.
            int nMax = cellsMarks.MinCellsInView;

            // Painting the full grid first resets every cell, including the spare one, before
            // selected cells are overpainted.
            RectangleF rectTotal = new RectangleF(ptLeftTop.X,
                ptLeftTop.Y, nCols * fCellSide, nRows * fCellAside);

            // Cells:
            // Filling
            grfx.FillRectangle(brushCell_Unselected, rectTotal);
            // Cell indices 0 to 6 follow strMarks and ChangeShownMarks, with M at index 5 and N at
            // index 6.
            if (lensSrc.ShowMark_A)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(0));
            }
            if (lensSrc.ShowMark_B)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(1));
            }
            if (lensSrc.ShowMark_D)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(2));
            }
            if (lensSrc.ShowMark_E)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(3));
            }
            if (lensSrc.ShowMark_K)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(4));
            }
            if (lensSrc.ShowMark_M)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(5));
            }
            // The last mark uses index 6, one beyond the last name index.
            if (lensSrc.ShowMark_N)
            {
                grfx.FillRectangle(brushCell_Selected,
                    cellsMarks.CellArea(6));
            }

            // Lines
            for (int i = 1; i <= nCols; i++)
            {
                // Vertical separators at the right edge of each column.
                float x = ptLeftTop.X + i * fCellSide;
                grfx.DrawLine(penAuxi, x, rectTotal.Top, x, rectTotal.Bottom);
            }
            for (int i = 1; i <= nRows; i++)
            {
                // Horizontal separators at the bottom edge of each row.
                float y = ptLeftTop.Y + i * fCellAside;
                grfx.DrawLine(penAuxi, rectTotal.Left, y, rectTotal.Right, y);
            }

            // Rectangle around cells
            ControlPaint.DrawBorder3D(grfx,
                Rectangle.Round(cellsMarks.Area), Border3DStyle.Sunken);

            // Texts
            for (int i = 0; i < nMax; i++)
            {
                // Centres each mark letter in its cell.
                Auxi_Drawing.Text(grfx, strMarks[i], fntLettersInCells,
                    0, clrLettersInCells, Auxi_Geometry.
                    Middle(cellsMarks.CellArea(i)),
                    TextBasis.M);
            }
        }

        /// <summary>
        /// Function of elements source for groupNames.
        /// </summary>
        private RectangleF ElemsArea_groupNames()
        {
            // The group's frame is computed around the union of these four areas, so an element
            // left out would fall outside the frame.
            return RectangleF.Union(RectangleF.Union(
                RectangleF.Union(chboxNamesAll.RectAround,
                cellsNames.RectAround), btnClr_Names.RectAround),
                btnFont.RectAround);
        }

        /// <summary>
        /// Function for synchronous moving of elements of groupNames.
        /// </summary>
        /// <param name="dx">Horizontal movement</param>
        /// <param name="dy">Vertical movement</param>
        private void SynchroMove_groupNames(int dx, int dy)
        {
            // Every element moves by the same offset as the group frame, keeping the layout intact
            // while the group is dragged.
            chboxNamesAll.Move(dx, dy);
            cellsNames.Move(dx, dy);
            btnClr_Names.Move(dx, dy);
            btnFont.Move(dx, dy);
        }

        /// <summary>
        /// Draws elements of groupNames.
        /// </summary>
        /// <param name="grfx">Graphics</param>
        private void DrawElems_groupNames(Graphics grfx)
        {
            // All tuner GraphicalObjects:
            chboxNamesAll.Draw(grfx);
            // Elements are drawn in this order, so later ones paint over earlier ones where they
            // overlap.
            cellsNames.Draw(grfx);
            btnClr_Names.Draw(grfx);
            btnFont.Draw(grfx);
        }

        /// <summary>
        /// Sets elements of groupNames into mover.
        /// </summary>
        /// <param name="mv">Mover.</param>
        /// <param name="iPos">Position in mover.</param>
        private void IntoMover_groupNames(Mover mv, int iPos)
        {
            // Elements
            mv.Insert(iPos, groupNames);
            // The group goes into the mover first and each element is then inserted at the same
            // position ahead of it, so a press on an element reaches the element rather than the
            // group frame.
            chboxNamesAll.IntoMover(mv, iPos);
            cellsNames.IntoMover(mv, iPos);
            btnClr_Names.IntoMover(mv, iPos);
            btnFont.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Function of elements source for groupMarks.
        /// </summary>
        private RectangleF ElemsArea_groupMarks()
        {
            // Union of the three marks elements that defines the marks group's frame.
            return RectangleF.Union(RectangleF.Union(
                chboxMarksAll.RectAround, cellsMarks.RectAround),
                btnClr_Marks.RectAround);
        }

        /// <summary>
        /// Function for synchronous moving of elements of groupMarks.
        /// </summary>
        /// <param name="dx">Horizontal movement</param>
        /// <param name="dy">Vertical movement</param>
        private void SynchroMove_groupMarks(int dx, int dy)
        {
            // Moves each marks element by the group's offset.
            chboxMarksAll.Move(dx, dy);
            cellsMarks.Move(dx, dy);
            btnClr_Marks.Move(dx, dy);
        }

        /// <summary>
        /// Draws elements of groupMarks.
        /// </summary>
        /// <param name="grfx">Graphics</param>
        private void DrawElems_groupMarks(Graphics grfx)
        {
            // All tuner GraphicalObjects:
            chboxMarksAll.Draw(grfx);
            // Draws the marks elements in a fixed order.
            cellsMarks.Draw(grfx);
            btnClr_Marks.Draw(grfx);
        }

        /// <summary>
        /// Sets elements of groupMarks into mover.
        /// </summary>
        /// <param name="mv">Mover.</param>
        /// <param name="iPos">Position in mover.</param>
        private void IntoMover_groupMarks(Mover mv, int iPos)
        {
            // Elements
            mv.Insert(iPos, groupMarks);
            // Elements inserted after the group at the same position take precedence over it in
            // the mover.
            chboxMarksAll.IntoMover(mv, iPos);
            cellsMarks.IntoMover(mv, iPos);
            btnClr_Marks.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Function of elements source for groupBody.
        /// </summary>
        private RectangleF ElemsArea_groupBody()
        {
            // Union of checkbox and button that defines the body group's frame.
            return RectangleF.Union(chboxSymmetric.RectAround,
                btnClr_Body.RectAround);
        }

        /// <summary>
        /// Function for synchronous moving of elements of groupBody.
        /// </summary>
        /// <param name="dx">Horizontal movement</param>
        /// <param name="dy">Vertical movement</param>
        private void SynchroMove_groupBody(int dx, int dy)
        {
            // Keeps both body elements moving with their group.
            chboxSymmetric.Move(dx, dy);
            btnClr_Body.Move(dx, dy);
        }

        /// <summary>
        /// Draws elements of groupBody.
        /// </summary>
        /// <param name="grfx">Graphics</param>
        private void DrawElems_groupBody(Graphics grfx)
        {
            // All tuner GraphicalObjects:
            chboxSymmetric.Draw(grfx);
            // Draws the colour button after the checkbox.
            btnClr_Body.Draw(grfx);
        }

        /// <summary>
        /// Sets elements of groupBody into mover.
        /// </summary>
        /// <param name="mv">Mover.</param>
        /// <param name="iPos">Position in mover.</param>
        private void IntoMover_groupBody(Mover mv, int iPos)
        {
            // Elements
            mv.Insert(iPos, groupBody);
            // The body elements take precedence over their group in the mover.
            chboxSymmetric.IntoMover(mv, iPos);
            btnClr_Body.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Function of elements source for groupAxis.
        /// </summary>
        private RectangleF ElemsArea_groupAxis()
        {
            // Union of checkbox and button that defines the axis group's frame.
            return RectangleF.Union(chboxAxisLong.RectAround,
                btnClr_Axis.RectAround);
        }

        /// <summary>
        /// Function for synchronous moving of elements of groupAxis.
        /// </summary>
        /// <param name="dx">Horizontal movement</param>
        /// <param name="dy">Vertical movement</param>
        private void SynchroMove_groupAxis(int dx, int dy)
        {
            // Keeps both axis elements moving with their group.
            chboxAxisLong.Move(dx, dy);
            btnClr_Axis.Move(dx, dy);
        }

        /// <summary>
        /// Draws elements of groupAxis.
        /// </summary>
        /// <param name="grfx">Graphics</param>
        private void DrawElems_groupAxis(Graphics grfx)
        {
            // All tuner GraphicalObjects:
            chboxAxisLong.Draw(grfx);
            // Draws the colour button after the checkbox.
            btnClr_Axis.Draw(grfx);
        }

        /// <summary>
        /// Sets elements of groupAxis into mover.
        /// </summary>
        /// <param name="mv">Mover.</param>
        /// <param name="iPos">Position in mover.</param>
        private void IntoMover_groupAxis(Mover mv, int iPos)
        {
            // Elements
            mv.Insert(iPos, groupAxis);
            // The axis elements take precedence over their group in the mover.
            chboxAxisLong.IntoMover(mv, iPos);
            btnClr_Axis.IntoMover(mv, iPos);
        }

        /// <summary>
        /// Renews mover.
        /// </summary>
        void RenewMover()
        {
            // Clears the mover and refills it with the current objects, needed whenever objects
            // are replaced, as after restoration, a default view or a font change.
            mover.Clear();
            // Each later insertion goes to position 0, so the info rectangle ends up behind all
            // groups and the axis group, inserted last, is tried first.
            info.IntoMover(mover, 0);
            groupNames.IntoMover(mover, 0);
            groupMarks.IntoMover(mover, 0);
            groupBody.IntoMover(mover, 0);
            groupAxis.IntoMover(mover, 0);
            // Invalidates only after initialisation, because during OnLoad the groups are still
            // being registered.
            if (bAfterInit) Invalidate();
        }

        /// <summary>
        /// Paints the content.
        /// </summary>
        void OnPaint(object obj, PaintEventArgs e)
        {
            // Painting runs in the reverse of the mover order: info first and the axis group last,
            // so the object drawn on top is also the first one the mover catches.
            Graphics grfx = e.Graphics;
            info.Draw(grfx);
            groupNames.Draw(grfx);
            groupMarks.Draw(grfx);
            groupBody.Draw(grfx);
            groupAxis.Draw(grfx);
        }

        /// <summary>
        /// Processes mouse press.
        /// </summary>
        void OnMouseDown(
            object sender, MouseEventArgs e)
        {
            // Stored so OnMouseUp can measure how far the mouse travelled and the context menu can
            // open where the press happened.
            ptMouse_Down = e.Location;

            // Clearing ContextMenuStrip at the end of every press guarantees that assigning a menu
            // in OnMouseUp changes the property and so fires OnContextMenuChanged, which shows it.
            if (mover.Catch(e.Location, e.Button))
            {
                // Node of GraphicalObject is caught:
                GraphicalObject goSource = mover.CaughtSource;
                int nCaught = mover.CaughtNode;

                // The pressed object is remembered in the field for its type so that menu handlers
                // and OnMouseUp can use it later.
                if (goSource is Group_ArbitraryElements)
                {
                    groupPressed = goSource as Group_ArbitraryElements;
                    groupPressed.Press(e.Location, e.Button, nCaught);
                }
                else if (goSource is Rectangle_CellsInView)
                {
                    rectcellsPressed = goSource as Rectangle_CellsInView;
                    rectcellsPressed.Press(e.Location, e.Button, nCaught);
                }
                else if (goSource is CheckBox_GR)
                {
                    chboxPressed = goSource as CheckBox_GR;
                    chboxPressed.Press(e.Location, e.Button, nCaught);
                }
                else if (goSource is Button_GR)
                {
                    btnPressed = goSource as Button_GR;
                    btnPressed.Press(e.Location, e.Button, nCaught);
                    // Only a button press repaints at once, so its pressed look shows while the
                    // mouse is held.
                    Invalidate();
                }
                else if (goSource is Info_Resizable)
                {
                    // There is a single info rectangle, so the field is pressed directly rather
                    // than the caught source.
                    info.Press(e.Location, e.Button, nCaught);
                }
            }

            // Context menu
            ContextMenuStrip = null;
        }

        /// <summary>
        /// Processes mouse release.
        /// </summary>
        void OnMouseUp(
            object sender, MouseEventArgs e)
        {
            // Stored for ChangeShownNames, ChangeShownMarks and the placement of parameter
            // dialogs.
            ptMouse_Up = e.Location;
            // A release within 3 pixels of the press counts as a click: from (10,10) a release at
            // (12,12) is about 2.83 away and clicks, (13,10) is exactly 3 and still clicks,
            // (14,10) is 4 and counts as a drag.
            double distance = Auxi_Geometry.Distance(
                ptMouse_Down, ptMouse_Up);

            int nCaught;
            int nNode;

            // Returns false when the press caught nothing, which sends control to the empty-area
            // branch.
            if (mover.Release(out nCaught, out nNode))
            {
                GraphicalObject goSource = mover.ReleasedSource;

                // Button: color
                // GroupBox for point names: click color button or name of group 
                if (e.Button == MouseButtons.Left)
                {
                    // The released source must be a button and the button remembered at mouse down
                    // must be enabled.
                    if (goSource is Button_GR && btnPressed.Enabled)
                    {
                        // The action runs only for a click on the button's body node; a drag or a
                        // press on another node just releases the button.
                        if (nNode == Button_GR.Node_Body && distance <= 3.0)
                        {
                            // Buttons are told apart by ID, since all five are of the same types.
                            long id = goSource.ID;
                            if (id == btnFont.ID)
                            {
                                ChangeFont_PointNames();
                            }
                            else if (id == btnClr_Names.ID)
                            {
                                ChangeColor_PointNames();
                            }
                            else if (id == btnClr_Marks.ID)
                            {
                                ChangeColor_PointMarks();
                            }
                            else if (id == btnClr_Axis.ID)
                            {
                                ChangeColor_Axis();
                            }
                            else if (id == btnClr_Body.ID)
                            {
                                ChangeColor_Body();
                            }
                        }
                        // The pressed state is reset, Changed is raised and the mover renewed
                        // after any left release of a button, even when no dialog opened or it was
                        // cancelled.
                        btnPressed.Pressed = false;

                        if (Changed != null)
                        {
                            Changed(this, new EventArgs());
                        }

                        RenewMover();
                    }
                    else if (goSource is CheckBox_GR && distance <= 3)
                    {                        
                        // Each toggle flips the checkbox and passes the new state to the lens in
                        // one chained assignment; the IDs are distinct, so at most one branch
                        // applies.
                        long id = goSource.ID;
                        if (id == chboxNamesAll.ID)
                        {
                            // Setting the lens's all-names property carries the whole group's new
                            // state; the individual cells repaint from the lens.
                            lensSrc.ShowNames_All = chboxNamesAll.Checked =
                                !chboxNamesAll.Checked;
                        }
                        if (id == chboxMarksAll.ID)
                        {
                            lensSrc.ShowMarks_All = chboxMarksAll.Checked =
                                !chboxMarksAll.Checked;
                        }
                        if (id == chboxAxisLong.ID)
                        {
                            lensSrc.Show_AxisBetweenCenters =
                                chboxAxisLong.Checked =
                                !chboxAxisLong.Checked;
                        }
                        if (id == chboxSymmetric.ID)
                        {
                            lensSrc.Symmetric =
                                chboxSymmetric.Checked =
                                !chboxSymmetric.Checked;
                        }

                        // Raised for any click on a checkbox, and the repaint shows both the
                        // checkbox and any cells whose flags changed.
                        if (Changed != null)
                        {
                            Changed(this, new EventArgs());
                        }
                        Invalidate();
                    }
                    else if (goSource is Rectangle_CellsInView && distance <= 3)
                    {
                        // Only two cells rectangles exist, so anything other than the names cells
                        // is treated as the marks cells.
                        if (goSource.ID == cellsNames.ID)  // Names
                        {
                            ChangeShownNames();
                        }
                        else                                // Marks
                        {
                            ChangeShownMarks();
                        }
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right click picks the menu for the released object; cells rectangles and
                    // buttons get none, and assigning a menu triggers OnContextMenuChanged to show
                    // it.
                    if (distance <= 3)
                    {
                        if (goSource is Group_ArbitraryElements)
                        {
                            ContextMenuStrip = menuOnGroup;
                        }
                        else if (goSource is CheckBox_GR)
                        {
                            ContextMenuStrip = menuOnCheckBox;
                        }
                        else if (goSource is Info_Resizable)
                        {
                            ContextMenuStrip = menuOnInfo;
                        }
                    }
                }
            }
            else   // Nothing caught - context menu for form
            {
                // A right click with nothing caught opens the form's own menu with the font and
                // default view commands.
                if (e.Button == MouseButtons.Right && distance <= 3)
                {
                    ContextMenuStrip = menuOnEmpty;
                }
            }
        }

        /// <summary>
        /// Processes mouse move.
        /// </summary>
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Returns true while an object is being dragged or resized, and only then is the form
            // repainted.
            if (mover.Move(e.Location))
            {
                // Repaint
                Invalidate();
            }
        }

        /// <summary>
        /// Updates descriptions of all groups.
        /// </summary>
        void GroupsUpdate()
        {
            // Recomputes each group's frame from its elements after their sizes or fonts change.
            groupNames.Update();
            groupMarks.Update();
            groupBody.Update();
            groupAxis.Update();
        }

        /// <summary>
        /// Shows actual context menu.
        /// </summary>
        void OnContextMenuChanged(object obj, EventArgs ea)
        {
            // The event also fires when OnMouseDown sets the property to null, so only a real menu
            // is shown.
            if (ContextMenuStrip != null)
            {
                // Closing tuning forms of graphical objects
                CloseTuningForms();

                // The menu opens at the press point converted to screen coordinates.
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }

        /// <summary>
        /// Closes all tuning forms.
        /// </summary>
        void CloseTuningForms()
        {
            // Closes the parameter dialogs of info, the four checkboxes and the four groups; the
            // buttons and cells rectangles are not included.
            info.CloseTuningForm();
            chboxNamesAll.CloseTuningForm();
            chboxMarksAll.CloseTuningForm();
            chboxSymmetric.CloseTuningForm();
            chboxAxisLong.CloseTuningForm();
            groupNames.CloseTuningForm();
            groupMarks.CloseTuningForm();
            groupBody.CloseTuningForm();
            groupAxis.CloseTuningForm();
        }

        /// <summary>
        /// Processes results of tuning object parameters
        /// (EventHandler for groups).
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="ea">Event parameter.</param>
        private void ParamsChanged(object sender, EventArgs ea)
        {
            // Used as the callback for the parameter dialogs opened from the context menus, so
            // frames and painting follow every edit made there.
            GroupsUpdate();
            Invalidate();
        }

        /// <summary>
        /// Shows/not shows names of lens.
        /// </summary>
        void ChangeShownNames()
        {
            // Finds the cell under the release point; a negative result means the point is outside
            // every cell and nothing changes.
            int iCell = cellsNames.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // Cell indices follow strNames; an index without a case leaves the lens as it is
                // but still raises Changed and repaints.
                switch (iCell)
                {
                    case 0:
                        lensSrc.ShowName_A = !lensSrc.ShowName_A;
                        break;
                    case 1:
                        lensSrc.ShowName_B = !lensSrc.ShowName_B;
                        break;
                    case 2:
                        lensSrc.ShowName_D = !lensSrc.ShowName_D;
                        break;
                    case 3:
                        lensSrc.ShowName_E = !lensSrc.ShowName_E;
                        break;
                    case 4:
                        lensSrc.ShowName_K = !lensSrc.ShowName_K;
                        break;
                    case 5:
                        lensSrc.ShowName_N = !lensSrc.ShowName_N;
                        break;
                }

                // Listeners are told first, then the "All" checkbox is recomputed because toggling
                // one name can make all six shown or not.
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
                UpdateBySource_groupNames();
                Invalidate();
            }
        }

        /// <summary>
        /// Shows/not shows marks of lens.
        /// </summary>
        void ChangeShownMarks()
        {
            // Same scheme as ChangeShownNames for the seven mark cells.
            int iCell = cellsMarks.OccupiedCell(ptMouse_Up);
            if (iCell >= 0)
            {
                // Index 5 toggles M and index 6 toggles N, unlike the names grid.
                switch (iCell)
                {
                    case 0:
                        lensSrc.ShowMark_A = !lensSrc.ShowMark_A;
                        break;
                    case 1:
                        lensSrc.ShowMark_B = !lensSrc.ShowMark_B;
                        break;
                    case 2:
                        lensSrc.ShowMark_D = !lensSrc.ShowMark_D;
                        break;
                    case 3:
                        lensSrc.ShowMark_E = !lensSrc.ShowMark_E;
                        break;
                    case 4:
                        lensSrc.ShowMark_K = !lensSrc.ShowMark_K;
                        break;
                    case 5:
                        lensSrc.ShowMark_M = !lensSrc.ShowMark_M;
                        break;
                    case 6:
                        lensSrc.ShowMark_N = !lensSrc.ShowMark_N;
                        break;
                }

                // After the toggle, the "All" marks checkbox is recomputed from all seven flags.
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
                UpdateBySource_groupMarks();
                Invalidate();
            }
        }

        /// <summary>
        /// Changes color of names.
        /// </summary>
        void ChangeColor_PointNames()
        {
            // The dialog starts at the lens's current colour; on Cancel the lens is left as it is
            // and no event is raised here.
            ColorDialog cd = new ColorDialog();
            cd.Color = lensSrc.Color_PointNames;

            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointNames = cd.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Changes color of marks.
        /// </summary>
        void ChangeColor_PointMarks()
        {
            // Edits the marks colour in the same way as the names colour.
            ColorDialog cd = new ColorDialog();
            cd.Color = lensSrc.Color_PointMarks;

            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_PointMarks = cd.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Changes color of axis.
        /// </summary>
        void ChangeColor_Axis()
        {
            // Edits the axis colour in the same way.
            ColorDialog cd = new ColorDialog();
            cd.Color = lensSrc.Color_Axis;

            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color_Axis = cd.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Changes color of body.
        /// </summary>
        void ChangeColor_Body()
        {
            // The body colour is the lens's own Color property.
            ColorDialog cd = new ColorDialog();
            cd.Color = lensSrc.Color;

            if (cd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Color = cd.Color;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Changes font of names.
        /// </summary>
        void ChangeFont_PointNames()
        {
            // The dialog starts at the names font; only OK assigns the chosen font to the lens and
            // raises Changed.
            FontDialog fd = new FontDialog();
            fd.Font = lensSrc.Font_PointNames;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                lensSrc.Font_PointNames = fd.Font;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        // Context menu: ClickModify
        private void Click_miModify_Group(object sender, EventArgs e)
        {
            // groupPressed is the group caught by the right press that opened this menu, and
            // ParamsChanged is called back as the user edits.
            groupPressed.ParametersDialog(this,
                new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        // Context menu: Click_miDefaultView_Group
        private void Click_miDefaultView_Group(object sender, EventArgs e)
        {
            // Rebuilds only the pressed group at its present location with default elements; any
            // group that is not names, marks or body is taken to be the axis group.
            long id = groupPressed.ID;
            PointF ptLeftTop = groupPressed.Location;
            if (id == groupNames.ID)
            {
                DefaultView_groupNames(ptLeftTop);
            }
            else if (id == groupMarks.ID)
            {
                DefaultView_groupMarks(ptLeftTop);
            }
            else if (id == groupBody.ID)
            {
                DefaultView_groupBody(ptLeftTop);
            }
            else
            {
                DefaultView_groupAxis(ptLeftTop);
            }
            // Needed because the rebuilt elements are new objects that the mover does not yet
            // hold.
            RenewMover();
        }

        // Context menu: Click_miModify_CheckBox
        private void Click_miModify_CheckBox(object sender, EventArgs e)
        {
            // chboxPressed holds the checkbox right-clicked to open this menu.
            chboxPressed.ParametersDialog(this,
                new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        // Context menu: Click_miModify_Info
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            // Opens the info rectangle's own parameter dialog at the release point.
            info.ParametersDialog(this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        // Context menu: Click_miFont
        private void Click_miFont(object sender, EventArgs e)
        {
            // The dialog starts at the form's selected font; on Cancel nothing changes.
            FontDialog fd = new FontDialog();
            fd.Font = fntSelected;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Selected font
                fntSelected = fd.Font;
                // Recomputes the default title font, though the groups below receive fntSelected
                // itself; the default title font is used only when groups are rebuilt by a default
                // view.
                FontTitleDefault();

                // Letters in cells
                fntLettersInCells = fd.Font;

                // Some objects
                chboxNamesAll.Font = fntSelected;

                // Each group's frame is recomputed right after its title font changes, since the
                // title size affects the frame.
                groupNames.TitleFont = fntSelected;
                groupNames.Update();

                chboxMarksAll.Font = fntSelected;

                groupMarks.TitleFont = fntSelected;
                groupMarks.Update();

                chboxSymmetric.Font = fntSelected;

                groupBody.TitleFont = fntSelected;
                groupBody.Update();

                chboxAxisLong.Font = fntSelected;

                groupAxis.TitleFont = fntSelected;
                groupAxis.Update();               

                // The buttons keep their sizes; only text-bearing objects take the new font.
                info.Font = fntSelected;
                
                // Renewing the mover also repaints, since bAfterInit is already true after
                // loading.
                RenewMover();
            }
        }

        // Context menu: Click_miDefaultView_Form
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // Replaces every object with its default layout and resizes the form; the mover still
            // holds the old objects until it is renewed.
            DefaultView();
            RenewMover();
        }

        /// <summary>
        /// Writes version, size and fonts as one multi-string value, then lets each object save
        /// itself under its own value name; any exception is swallowed and the key is closed in
        /// finally.
        /// </summary>
        void SaveIntoRegistry()
        {
            // Same path as RestoreFromRegistry; the two must agree for a saved layout to be found.
            string strKeyPath = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regKey = null;
            try
            {
                // Creates the sub-key if it is absent, otherwise opens it for writing.
                regKey = Registry.CurrentUser.CreateSubKey(strKeyPath);
                if (regKey != null)
                {
                    // The order of these nine strings fixes the indices read back: 0 version, 1
                    // and 2 client size, 3 to 5 selected font, 6 to 8 letters font.
                    string[] forRegistry = new string[] { m_version.ToString(),
                        ClientSize.Width.ToString(),
                        ClientSize.Height.ToString(),
                        fntSelected.Name.ToString(),
                        fntSelected.SizeInPoints.ToString(),
                        ((int)fntSelected.Style).ToString(),
                        fntLettersInCells.Name.ToString(),
                        fntLettersInCells.SizeInPoints.ToString(),
                        ((int)fntLettersInCells.Style).ToString()};

                    // Stored as a multi-string so RestoreFromRegistry can read it back as a string
                    // array.
                    regKey.SetValue(nameMain, forRegistry,
                        RegistryValueKind.MultiString);

                    // Info rectangle
                    info.IntoRegistry(regKey, "Info");

                    // Controls
                    chboxNamesAll.IntoRegistry(regKey, "chboxNamesAll");
                    // These value names must match the names passed to FromRegistry in
                    // RestoreFromRegistry.
                    cellsNames.IntoRegistry(regKey, "cellsNames");
                    btnFont.IntoRegistry(regKey, "btnFont");
                    btnClr_Names.IntoRegistry(regKey, "btnClr_Names");
                    groupNames.IntoRegistry(regKey, "groupNames");

                    chboxMarksAll.IntoRegistry(regKey, "chboxMarksAll");
                    cellsMarks.IntoRegistry(regKey, "cellsMarks");
                    btnClr_Marks.IntoRegistry(regKey, "btnClr_Marks");
                    groupMarks.IntoRegistry(regKey, "groupMarks");

                    btnClr_Body.IntoRegistry(regKey, "btnClr_Body");
                    chboxSymmetric.IntoRegistry(regKey, "chboxSymmetric");
                    groupBody.IntoRegistry(regKey, "groupBody");

                    chboxAxisLong.IntoRegistry(regKey, "chboxAxisLong");
                    btnClr_Axis.IntoRegistry(regKey, "btnClr_Axis");
                    groupAxis.IntoRegistry(regKey, "groupAxis");
                }
            }
            catch
            {
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// Reads everything back into the fields; any missing or unreadable piece stops the method
        /// early with bRestored still false, and OnLoad then builds the default layout.
        /// </summary>
        void RestoreFromRegistry()
        {
            string strKeyPath = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regKey = null;
            try
            {
                // Opened read-only; a missing sub-key leaves bRestored false.
                regKey = Registry.CurrentUser.OpenSubKey(strKeyPath);
                if (regKey != null)
                {
                    // A value of another kind makes the cast throw, which the empty catch absorbs.
                    string[] forRegistry = (string[])regKey.GetValue(nameMain);
                    // Exactly nine strings are required, the count SaveIntoRegistry writes.
                    if (forRegistry != null && forRegistry.Length == 9)
                    {
                        // A non-numeric first string throws here and is absorbed, leaving the
                        // default layout to be built.
                        int ver = Convert.ToInt32(forRegistry[0]);
                        if (ver == m_version)
                        {
                            // Width and height are read from strings 1 and 2.
                            ClientSize = Auxi_Convert.ToSize(forRegistry, 1);
                            // The selected font starts at string 3, the letters font at string 6.
                            fntSelected = Auxi_Convert.ToFont(
                                forRegistry, 3);
                            fntLettersInCells = Auxi_Convert.ToFont(
                                forRegistry, 6);

                            // The info rectangle brings its saved text and position.
                            info = Info_Resizable.FromRegistry(this,
                                mover, regKey, "Info");

                            // Fields already assigned keep their restored values after an early
                            // return; DefaultView later replaces the objects but keeps a restored
                            // selected font.
                            if (fntSelected == null ||
                                fntLettersInCells == null ||
                                info == null)
                            {
                                return;
                            }

                            // The title font is derived again from the restored selected font.
                            FontTitleDefault();

                            // Controls of form

                            chboxNamesAll = CheckBox_GR.FromRegistry(this,
                                mover, regKey, "chboxNamesAll");
                            // The draw callback is passed again on restoration, alongside the
                            // saved layout.
                            cellsNames = Rectangle_CellsInView.FromRegistry(
                                this, mover, regKey, "cellsNames",
                                DrawCells_groupNames);
                            // Each button gets back the same top drawing it had when created by
                            // the default view.
                            btnFont = Button_Drawing.FromRegistry(this, mover,
                                regKey, "btnFont",
                                Auxi_Drawing.ButtonTop_Letters);
                            btnClr_Names = Button_Drawing.FromRegistry(this,
                                mover, regKey, "btnClr_Names",
                                Auxi_Drawing.ButtonTop_Rainbow);

                            // All four names elements must exist before their group is built,
                            // because its callbacks use them.
                            if (chboxNamesAll == null || cellsNames == null ||
                                btnFont == null || btnClr_Names == null)
                            {
                                return;
                            }

                            // The group is restored with the same four callbacks that
                            // DefaultView_groupNames uses.
                            groupNames = Group_ArbitraryElements.FromRegistry(
                                this,
                                mover, regKey, "groupNames",
                                ElemsArea_groupNames, DrawElems_groupNames,
                                SynchroMove_groupNames, IntoMover_groupNames);
                            // A missing names group stops restoration before the marks group is
                            // read.
                            if (groupNames == null)
                            {
                                return;
                            }

                            // The marks elements are read in the same way as the names elements,
                            // without a font button.
                            chboxMarksAll = CheckBox_GR.FromRegistry(this,
                                mover, regKey, "chboxMarksAll");
                            cellsMarks = Rectangle_CellsInView.FromRegistry(
                                this, mover, regKey, "cellsMarks",
                                DrawCells_groupMarks);
                            btnClr_Marks = Button_Drawing.FromRegistry(this,
                                mover, regKey, "btnClr_Marks",
                                Auxi_Drawing.ButtonTop_Rainbow);

                            // All three marks elements must exist before their group is restored.
                            if (chboxMarksAll == null || cellsMarks == null ||
                                btnClr_Marks == null)
                            {
                                return;
                            }

                            // The marks group gets the same callbacks as in
                            // DefaultView_groupMarks.
                            groupMarks = Group_ArbitraryElements.FromRegistry(
                                this,
                                mover, regKey, "groupMarks",
                                ElemsArea_groupMarks, DrawElems_groupMarks,
                                SynchroMove_groupMarks, IntoMover_groupMarks);
                            // A missing marks group stops restoration.
                            if (groupMarks == null)
                            {
                                return;
                            }

                            // The body colour button comes back with the rainbow top.
                            btnClr_Body = Button_Drawing.FromRegistry(this,
                                mover, regKey, "btnClr_Body",
                                Auxi_Drawing.ButtonTop_Rainbow);

                            // The symmetry checkbox keeps its saved position; UpdateFormView later
                            // sets its state from the lens.
                            chboxSymmetric = CheckBox_GR.FromRegistry(
                                this, mover, regKey, "chboxSymmetric");

                            // Both body elements are needed before their group is restored.
                            if (btnClr_Body == null || chboxSymmetric == null)
                            {
                                return;
                            }

                            // The body group gets the same callbacks as in DefaultView_groupBody.
                            groupBody = Group_ArbitraryElements.FromRegistry(
                                this, mover, regKey, "groupBody",
                                ElemsArea_groupBody, DrawElems_groupBody,
                                SynchroMove_groupBody, IntoMover_groupBody);

                            // A missing body group stops restoration.
                            if (groupBody == null)
                            {
                                return;
                            }

                            // The axis checkbox and button are read last.
                            chboxAxisLong = CheckBox_GR.FromRegistry(
                                this, mover, regKey, "chboxAxisLong");
                            btnClr_Axis = Button_Drawing.FromRegistry(this,
                                mover, regKey, "btnClr_Axis",
                                Auxi_Drawing.ButtonTop_Rainbow);
                            // Both axis elements are needed before their group is restored.
                            if (chboxAxisLong == null || btnClr_Axis == null)
                            {
                                return;
                            }

                            // The axis group gets the same callbacks as in DefaultView_groupAxis.
                            groupAxis = Group_ArbitraryElements.FromRegistry(
                                this, mover, regKey, "groupAxis",
                                ElemsArea_groupAxis, DrawElems_groupAxis,
                                SynchroMove_groupAxis, IntoMover_groupAxis);

                            // A missing axis group stops restoration.
                            if (groupAxis == null)
                            {
                                return;
                            }

                            // Reached only when every object was restored, which lets OnLoad skip
                            // the default layout.
                            bRestored = true;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The key is closed on every path, including early returns and swallowed
                // exceptions.
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }
    }
}
