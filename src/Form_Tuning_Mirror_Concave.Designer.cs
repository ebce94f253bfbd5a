using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Tuning concave mirror.
    /// </summary>
    public partial class Form_Tuning_Mirror_Concave : Form
    {
        /// <summary>
        /// Releases the resources used by this Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method initialises all variables on form creation.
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
            this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont_CommentedControl = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_Comment = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnGroup.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnCheckBox.SuspendLayout();
            this.menuOnComment.SuspendLayout();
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
            this.menuOnEmpty.Size = new System.Drawing.Size(194, 54);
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
            // menuOnComment
            // 
            this.menuOnComment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont_CommentedControl,
            this.miColor_Comment});
            this.menuOnComment.Name = "menuOnComment";
            this.menuOnComment.ShowImageMargin = false;
            this.menuOnComment.Size = new System.Drawing.Size(128, 70);
            // 
            // miFont_CommentedControl
            // 
            this.miFont_CommentedControl.Name = "miFont_CommentedControl";
            this.miFont_CommentedControl.Size = new System.Drawing.Size(127, 22);
            this.miFont_CommentedControl.Text = "Font...";
            this.miFont_CommentedControl.Click += new System.EventHandler(this.Click_miFont_Cmnt);
            // 
            // miColor_Comment
            // 
            this.miColor_Comment.Name = "miColor_Comment";
            this.miColor_Comment.Size = new System.Drawing.Size(127, 22);
            this.miColor_Comment.Text = "Color...";
            this.miColor_Comment.Click += new System.EventHandler(this.Click_miColor_Cmnt);
            // 
            // Form_Tuning_Mirror_Concave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(687, 508);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Tuning_Mirror_Concave";
            this.ShowIcon = false;
            this.Text = "Tuning concave mirror";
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
            this.menuOnComment.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region Required designer variables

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
        private ToolStripMenuItem miFont_CommentedControl;
        private ToolStripMenuItem miColor_Comment;
        #endregion
    }
}
