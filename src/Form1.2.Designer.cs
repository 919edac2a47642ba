using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using System.IO;

namespace WindowsFormsApplication10
{
    public partial class Form1:Form{
    /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private OpenTK.GLControl glControl1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage Export;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage Scenes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TabPage Tools;
        private System.Windows.Forms.ToolStripMenuItem pToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem otwórzFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem otwórzPlikToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private FileView fileView1;
        private System.Windows.Forms.TabPage Info;
        private FolderView folderView1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox checkBox6;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
                        glControl1 = new OpenTK.GLControl();
            button1 = new System.Windows.Forms.Button();
            tabControl1 = new System.Windows.Forms.TabControl();
            Info = new System.Windows.Forms.TabPage();
            Export = new System.Windows.Forms.TabPage();
            checkBox6 = new System.Windows.Forms.CheckBox();
            button2 = new System.Windows.Forms.Button();
            Tools = new System.Windows.Forms.TabPage();
            tabControl2 = new System.Windows.Forms.TabControl();
            Scenes = new System.Windows.Forms.TabPage();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            checkBox5 = new System.Windows.Forms.CheckBox();
            checkBox1 = new System.Windows.Forms.CheckBox();
            checkBox4 = new System.Windows.Forms.CheckBox();
            checkBox2 = new System.Windows.Forms.CheckBox();
            checkBox3 = new System.Windows.Forms.CheckBox();
            listBox1 = new System.Windows.Forms.ListBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            fileView1 = new WindowsFormsApplication10.FileView();
            folderView1 = new WindowsFormsApplication10.FolderView();
            pToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            otwórzFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            otwórzPlikToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            tabControl1.SuspendLayout();
            Export.SuspendLayout();
            tabControl2.SuspendLayout();
            Scenes.SuspendLayout();
            groupBox1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // glControl1
            // 
            glControl1.AutoSize = true;
            glControl1.BackColor = System.Drawing.Color.Black;
            glControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            glControl1.Location = new System.Drawing.Point(203, 3);
            glControl1.MaximumSize = new System.Drawing.Size(1000, 1000);
            glControl1.Name = "glControl1";
            tableLayoutPanel1.SetRowSpan(glControl1, 2);
            glControl1.Size = new System.Drawing.Size(610, 428);
            glControl1.TabIndex = 0;
            glControl1.VSync = false;
            glControl1.Load += new System.EventHandler(glControl1_Load);
            glControl1.Paint += new System.Windows.Forms.PaintEventHandler(glControl1_Paint);
            glControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(glControl1_KeyDown);
            glControl1.KeyUp += new System.Windows.Forms.KeyEventHandler(glControl1_KeyUp);
            glControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(glControl1_MouseDown);
            glControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(glControl1_MouseMove);
            glControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(glControl1_MouseUp);
            glControl1.Resize += new System.EventHandler(glControl1_Resize);
            // 
            // button1
            // 
            button1.Dock = System.Windows.Forms.DockStyle.Fill;
            button1.Location = new System.Drawing.Point(0, 0);
            button1.Margin = new System.Windows.Forms.Padding(0);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(200, 25);
            button1.TabIndex = 1;
            button1.Text = "Load";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(Info);
            tabControl1.Controls.Add(Export);
            tabControl1.Controls.Add(Tools);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(816, 0);
            tabControl1.Margin = new System.Windows.Forms.Padding(0);
            tabControl1.Name = "tabControl1";
            tableLayoutPanel1.SetRowSpan(tabControl1, 3);
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(200, 585);
            tabControl1.TabIndex = 2;
            // 
            // Info
            // 
            Info.Location = new System.Drawing.Point(4, 22);
            Info.Name = "Info";
            Info.Padding = new System.Windows.Forms.Padding(3);
            Info.Size = new System.Drawing.Size(192, 559);
            Info.TabIndex = 0;
            Info.Text = "Info";
            Info.UseVisualStyleBackColor = true;
            // 
            // Export
            // 
            Export.Controls.Add(checkBox6);
            Export.Controls.Add(button2);
            Export.Location = new System.Drawing.Point(4, 22);
            Export.Name = "Export";
            Export.Padding = new System.Windows.Forms.Padding(3);
            Export.Size = new System.Drawing.Size(192, 559);
            Export.TabIndex = 1;
            Export.Text = "Export";
            Export.UseVisualStyleBackColor = true;
            // 
            // checkBox6
            // 
            checkBox6.AutoSize = true;
            checkBox6.Location = new System.Drawing.Point(45, 57);
            checkBox6.Name = "checkBox6";
            checkBox6.Size = new System.Drawing.Size(96, 17);
            checkBox6.TabIndex = 1;
            checkBox6.Text = "Export textures";
            checkBox6.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            button2.Location = new System.Drawing.Point(45, 28);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(97, 23);
            button2.TabIndex = 0;
            button2.Text = "Export to OBJ";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(button2_Click);
            // 
            // Tools
            // 
            Tools.Location = new System.Drawing.Point(4, 22);
            Tools.Name = "Tools";
            Tools.Padding = new System.Windows.Forms.Padding(3);
            Tools.Size = new System.Drawing.Size(192, 559);
            Tools.TabIndex = 2;
            Tools.Text = "Tools";
            Tools.UseVisualStyleBackColor = true;
            // 
            // tabControl2
            // 
            tabControl2.Controls.Add(Scenes);
            tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl2.Location = new System.Drawing.Point(200, 434);
            tabControl2.Margin = new System.Windows.Forms.Padding(0);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new System.Drawing.Size(616, 151);
            tabControl2.TabIndex = 5;
            // 
            // Scenes
            // 
            Scenes.Controls.Add(groupBox2);
            Scenes.Controls.Add(groupBox1);
            Scenes.Controls.Add(listBox1);
            Scenes.Location = new System.Drawing.Point(4, 22);
            Scenes.Margin = new System.Windows.Forms.Padding(0);
            Scenes.Name = "Scenes";
            Scenes.Size = new System.Drawing.Size(608, 125);
            Scenes.TabIndex = 0;
            Scenes.Text = "Scenes";
            Scenes.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Location = new System.Drawing.Point(409, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(196, 125);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "Lighting";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(checkBox5);
            groupBox1.Controls.Add(checkBox1);
            groupBox1.Controls.Add(checkBox4);
            groupBox1.Controls.Add(checkBox2);
            groupBox1.Controls.Add(checkBox3);
            groupBox1.Location = new System.Drawing.Point(156, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(142, 125);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Scene Elements";
            // 
            // checkBox5
            // 
            checkBox5.AutoSize = true;
            checkBox5.Location = new System.Drawing.Point(6, 95);
            checkBox5.Name = "checkBox5";
            checkBox5.Size = new System.Drawing.Size(43, 17);
            checkBox5.TabIndex = 5;
            checkBox5.Text = "cos";
            checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new System.Drawing.Point(6, 15);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size(51, 17);
            checkBox1.TabIndex = 1;
            checkBox1.Text = "Lines";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += new System.EventHandler(checkBox1_CheckedChanged);
            // 
            // checkBox4
            // 
            checkBox4.AutoSize = true;
            checkBox4.Location = new System.Drawing.Point(6, 75);
            checkBox4.Name = "checkBox4";
            checkBox4.Size = new System.Drawing.Size(55, 17);
            checkBox4.TabIndex = 4;
            checkBox4.Text = "Z Axis";
            checkBox4.UseVisualStyleBackColor = true;
            checkBox4.CheckedChanged += new System.EventHandler(checkBox4_CheckedChanged);
            // 
            // checkBox2
            // 
            checkBox2.AutoSize = true;
            checkBox2.Location = new System.Drawing.Point(6, 35);
            checkBox2.Name = "checkBox2";
            checkBox2.Size = new System.Drawing.Size(55, 17);
            checkBox2.TabIndex = 2;
            checkBox2.Text = "X Axis";
            checkBox2.UseVisualStyleBackColor = true;
            checkBox2.CheckedChanged += new System.EventHandler(checkBox2_CheckedChanged);
            // 
            // checkBox3
            // 
            checkBox3.AutoSize = true;
            checkBox3.Location = new System.Drawing.Point(6, 55);
            checkBox3.Name = "checkBox3";
            checkBox3.Size = new System.Drawing.Size(54, 17);
            checkBox3.TabIndex = 3;
            checkBox3.Text = "Y axis";
            checkBox3.UseVisualStyleBackColor = true;
            checkBox3.CheckedChanged += new System.EventHandler(checkBox3_CheckedChanged);
            // 
            // listBox1
            // 
            listBox1.DisplayMember = "LongName";
            listBox1.FormattingEnabled = true;
            listBox1.Location = new System.Drawing.Point(3, 3);
            listBox1.Name = "listBox1";
            listBox1.Size = new System.Drawing.Size(147, 121);
            listBox1.TabIndex = 0;
            listBox1.SelectedIndexChanged += new System.EventHandler(listBox1_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tableLayoutPanel1.Controls.Add(tabControl2, 1, 2);
            tableLayoutPanel1.Controls.Add(glControl1, 1, 0);
            tableLayoutPanel1.Controls.Add(tabControl1, 2, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
            tableLayoutPanel1.Controls.Add(folderView1, 0, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 24);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            tableLayoutPanel1.Size = new System.Drawing.Size(1016, 585);
            tableLayoutPanel1.TabIndex = 6;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(fileView1, 0, 1);
            tableLayoutPanel2.Controls.Add(button1, 0, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 217);
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel1.SetRowSpan(tableLayoutPanel2, 2);
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(200, 368);
            tableLayoutPanel2.TabIndex = 6;
            // 
            // fileView1
            // 
            fileView1.Dock = System.Windows.Forms.DockStyle.Fill;
            fileView1.FormattingEnabled = true;
            fileView1.Location = new System.Drawing.Point(3, 28);
            fileView1.Name = "fileView1";
            fileView1.Size = new System.Drawing.Size(194, 337);
            fileView1.TabIndex = 0;
            // 
            // folderView1
            // 
            folderView1.Dock = System.Windows.Forms.DockStyle.Fill;
            folderView1.Location = new System.Drawing.Point(3, 3);
            folderView1.Name = "folderView1";
            folderView1.Size = new System.Drawing.Size(194, 211);
            folderView1.TabIndex = 7;
            folderView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(folderView1_AfterSelect);
            // 
            // pToolStripMenuItem
            // 
            pToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { otwórzFolderToolStripMenuItem, otwórzPlikToolStripMenuItem });
            pToolStripMenuItem.Name = "pToolStripMenuItem";
            pToolStripMenuItem.Size = new System.Drawing.Size(37, 24);
            pToolStripMenuItem.Text = "File";
            // 
            // otwórzFolderToolStripMenuItem
            // 
            otwórzFolderToolStripMenuItem.Name = "otwórzFolderToolStripMenuItem";
            otwórzFolderToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            otwórzFolderToolStripMenuItem.Text = "Open Folder";
            otwórzFolderToolStripMenuItem.Click += new System.EventHandler(otwórzFolderToolStripMenuItem_Click);
            // 
            // otwórzPlikToolStripMenuItem
            // 
            otwórzPlikToolStripMenuItem.Name = "otwórzPlikToolStripMenuItem";
            otwórzPlikToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            otwórzPlikToolStripMenuItem.Text = "Open File";
            // 
            // menuStrip1
            // 
            menuStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            menuStrip1.GripMargin = new System.Windows.Forms.Padding(0);
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { pToolStripMenuItem });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Padding = new System.Windows.Forms.Padding(0);
            menuStrip1.Size = new System.Drawing.Size(1016, 24);
            menuStrip1.TabIndex = 7;
            menuStrip1.Text = "menuStrip1";
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1016, 609);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "Form1";
            Text = "TSF View";
            tabControl1.ResumeLayout(false);
            Export.ResumeLayout(false);
            Export.PerformLayout();
            tabControl2.ResumeLayout(false);
            Scenes.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
