namespace SOM2ViewerLib
{
    partial class ObjectPropertyGrid
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.Lbl_ObjectType = new System.Windows.Forms.Label();
            this.Lbl_Object = new System.Windows.Forms.Label();
            this.Cmd_Back = new System.Windows.Forms.Button();
            this.Cmd_Refresh = new System.Windows.Forms.Button();
            this.Cmd_Home = new System.Windows.Forms.Button();
            this.grid = new System.Windows.Forms.DataGridView();
            this.Column1_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel_Buttons = new System.Windows.Forms.Panel();
            this.panel_Labels = new System.Windows.Forms.Panel();
            this.Lbl_ModbusMsgEvent = new System.Windows.Forms.Label();
            this.lst_Enum = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.panel_Buttons.SuspendLayout();
            this.panel_Labels.SuspendLayout();
            this.SuspendLayout();
            // 
            // Lbl_ObjectType
            // 
            this.Lbl_ObjectType.BackColor = System.Drawing.Color.Transparent;
            this.Lbl_ObjectType.Location = new System.Drawing.Point(305, 5);
            this.Lbl_ObjectType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Lbl_ObjectType.Name = "Lbl_ObjectType";
            this.Lbl_ObjectType.Size = new System.Drawing.Size(550, 14);
            this.Lbl_ObjectType.TabIndex = 13;
            this.Lbl_ObjectType.Text = "Type";
            this.Lbl_ObjectType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Lbl_Object
            // 
            this.Lbl_Object.AutoSize = true;
            this.Lbl_Object.Location = new System.Drawing.Point(1, 5);
            this.Lbl_Object.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Lbl_Object.Name = "Lbl_Object";
            this.Lbl_Object.Size = new System.Drawing.Size(38, 13);
            this.Lbl_Object.TabIndex = 12;
            this.Lbl_Object.Text = "Object";
            // 
            // Cmd_Back
            // 
            this.Cmd_Back.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cmd_Back.ForeColor = System.Drawing.Color.Black;
            this.Cmd_Back.Location = new System.Drawing.Point(7, 5);
            this.Cmd_Back.Margin = new System.Windows.Forms.Padding(2);
            this.Cmd_Back.Name = "Cmd_Back";
            this.Cmd_Back.Size = new System.Drawing.Size(59, 44);
            this.Cmd_Back.TabIndex = 11;
            this.Cmd_Back.Text = "<<";
            this.Cmd_Back.UseVisualStyleBackColor = true;
            this.Cmd_Back.Visible = false;
            this.Cmd_Back.Click += new System.EventHandler(this.Cmd_Back_Click);
            // 
            // Cmd_Refresh
            // 
            this.Cmd_Refresh.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Cmd_Refresh.ForeColor = System.Drawing.Color.Black;
            this.Cmd_Refresh.Location = new System.Drawing.Point(7, 103);
            this.Cmd_Refresh.Margin = new System.Windows.Forms.Padding(2);
            this.Cmd_Refresh.Name = "Cmd_Refresh";
            this.Cmd_Refresh.Size = new System.Drawing.Size(59, 44);
            this.Cmd_Refresh.TabIndex = 15;
            this.Cmd_Refresh.Text = "Refresh";
            this.Cmd_Refresh.UseVisualStyleBackColor = false;
            this.Cmd_Refresh.Click += new System.EventHandler(this.Cmd_Refresh_Click);
            // 
            // Cmd_Home
            // 
            this.Cmd_Home.ForeColor = System.Drawing.Color.Black;
            this.Cmd_Home.Location = new System.Drawing.Point(7, 54);
            this.Cmd_Home.Margin = new System.Windows.Forms.Padding(2);
            this.Cmd_Home.Name = "Cmd_Home";
            this.Cmd_Home.Size = new System.Drawing.Size(59, 44);
            this.Cmd_Home.TabIndex = 14;
            this.Cmd_Home.Text = "Home";
            this.Cmd_Home.UseVisualStyleBackColor = true;
            this.Cmd_Home.Click += new System.EventHandler(this.Cmd_Home_Click);
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1_Name,
            this.Column1_Value});
            this.grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grid.GridColor = System.Drawing.SystemColors.Control;
            this.grid.Location = new System.Drawing.Point(4, 33);
            this.grid.Margin = new System.Windows.Forms.Padding(2);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.RowHeadersVisible = false;
            this.grid.RowTemplate.Height = 20;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.Size = new System.Drawing.Size(722, 798);
            this.grid.TabIndex = 47;
            this.grid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellDoubleClick);
            this.grid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellEndEdit);
            // 
            // Column1_Name
            // 
            this.Column1_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Gray;
            this.Column1_Name.DefaultCellStyle = dataGridViewCellStyle1;
            this.Column1_Name.HeaderText = "Name";
            this.Column1_Name.MinimumWidth = 100;
            this.Column1_Name.Name = "Column1_Name";
            // 
            // Column1_Value
            // 
            this.Column1_Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Column1_Value.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column1_Value.HeaderText = "Value";
            this.Column1_Value.Name = "Column1_Value";
            // 
            // panel_Buttons
            // 
            this.panel_Buttons.Controls.Add(this.Cmd_Refresh);
            this.panel_Buttons.Controls.Add(this.Cmd_Home);
            this.panel_Buttons.Controls.Add(this.Cmd_Back);
            this.panel_Buttons.Location = new System.Drawing.Point(731, 28);
            this.panel_Buttons.Name = "panel_Buttons";
            this.panel_Buttons.Size = new System.Drawing.Size(73, 182);
            this.panel_Buttons.TabIndex = 48;
            // 
            // panel_Labels
            // 
            this.panel_Labels.Controls.Add(this.Lbl_ObjectType);
            this.panel_Labels.Controls.Add(this.Lbl_Object);
            this.panel_Labels.Location = new System.Drawing.Point(1, 1);
            this.panel_Labels.Name = "panel_Labels";
            this.panel_Labels.Size = new System.Drawing.Size(857, 27);
            this.panel_Labels.TabIndex = 49;
            // 
            // Lbl_ModbusMsgEvent
            // 
            this.Lbl_ModbusMsgEvent.BackColor = System.Drawing.Color.MistyRose;
            this.Lbl_ModbusMsgEvent.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Lbl_ModbusMsgEvent.ForeColor = System.Drawing.Color.Red;
            this.Lbl_ModbusMsgEvent.Location = new System.Drawing.Point(128, 600);
            this.Lbl_ModbusMsgEvent.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Lbl_ModbusMsgEvent.Name = "Lbl_ModbusMsgEvent";
            this.Lbl_ModbusMsgEvent.Size = new System.Drawing.Size(544, 20);
            this.Lbl_ModbusMsgEvent.TabIndex = 50;
            this.Lbl_ModbusMsgEvent.Text = "label1";
            this.Lbl_ModbusMsgEvent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lst_Enum
            // 
            this.lst_Enum.FormattingEnabled = true;
            this.lst_Enum.Location = new System.Drawing.Point(822, 317);
            this.lst_Enum.Name = "lst_Enum";
            this.lst_Enum.Size = new System.Drawing.Size(204, 225);
            this.lst_Enum.TabIndex = 51;
            this.lst_Enum.Visible = false;
            this.lst_Enum.Click += new System.EventHandler(this.lst_Enum_Click);
            // 
            // ObjectPropertyGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lst_Enum);
            this.Controls.Add(this.Lbl_ModbusMsgEvent);
            this.Controls.Add(this.panel_Labels);
            this.Controls.Add(this.panel_Buttons);
            this.Controls.Add(this.grid);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ObjectPropertyGrid";
            this.Size = new System.Drawing.Size(1069, 843);
            this.Resize += new System.EventHandler(this.Grid_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.panel_Buttons.ResumeLayout(false);
            this.panel_Labels.ResumeLayout(false);
            this.panel_Labels.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label Lbl_ObjectType;
        private System.Windows.Forms.Label Lbl_Object;
        private System.Windows.Forms.Button Cmd_Back;
        private System.Windows.Forms.Button Cmd_Refresh;
        private System.Windows.Forms.Button Cmd_Home;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1_Value;
        private System.Windows.Forms.Panel panel_Buttons;
        private System.Windows.Forms.Panel panel_Labels;
        private System.Windows.Forms.Label Lbl_ModbusMsgEvent;
        private System.Windows.Forms.ListBox lst_Enum;
    }
}
