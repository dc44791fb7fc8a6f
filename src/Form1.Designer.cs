namespace LibraryCompiler
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.lblJavaBin = new System.Windows.Forms.Label();
            this.txtJavaBin = new System.Windows.Forms.TextBox();
            this.lblPlatform = new System.Windows.Forms.Label();
            this.txtPlatform = new System.Windows.Forms.TextBox();
            this.lblLibraries = new System.Windows.Forms.Label();
            this.txtLibraries = new System.Windows.Forms.TextBox();
            this.lblAdditionalLibs = new System.Windows.Forms.Label();
            this.txtAdditionalLibs = new System.Windows.Forms.TextBox();
            this.lblProject = new System.Windows.Forms.Label();
            this.txtProject = new System.Windows.Forms.TextBox();
            this.lblLibraryName = new System.Windows.Forms.Label();
            this.txtLibraryName = new System.Windows.Forms.TextBox();
            this.lblIgnore = new System.Windows.Forms.Label();
            this.txtIgnore = new System.Windows.Forms.TextBox();
            this.chkB4J = new System.Windows.Forms.CheckBox();
            this.btnCompile = new System.Windows.Forms.Button();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblJavaBin
            // 
            this.lblJavaBin.AutoSize = true;
            this.lblJavaBin.Location = new System.Drawing.Point(12, 15);
            this.lblJavaBin.Name = "lblJavaBin";
            this.lblJavaBin.Text = "Java bin folder";
            // 
            // txtJavaBin
            // 
            this.txtJavaBin.Location = new System.Drawing.Point(180, 12);
            this.txtJavaBin.Name = "txtJavaBin";
            this.txtJavaBin.Size = new System.Drawing.Size(400, 20);
            this.txtJavaBin.TabIndex = 0;
            // 
            // lblPlatform
            // 
            this.lblPlatform.AutoSize = true;
            this.lblPlatform.Location = new System.Drawing.Point(12, 43);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Text = "Android platform folder";
            // 
            // txtPlatform
            // 
            this.txtPlatform.Location = new System.Drawing.Point(180, 40);
            this.txtPlatform.Name = "txtPlatform";
            this.txtPlatform.Size = new System.Drawing.Size(400, 20);
            this.txtPlatform.TabIndex = 1;
            // 
            // lblLibraries
            // 
            this.lblLibraries.AutoSize = true;
            this.lblLibraries.Location = new System.Drawing.Point(12, 71);
            this.lblLibraries.Name = "lblLibraries";
            this.lblLibraries.Text = "Libraries folder";
            // 
            // txtLibraries
            // 
            this.txtLibraries.Location = new System.Drawing.Point(180, 68);
            this.txtLibraries.Name = "txtLibraries";
            this.txtLibraries.Size = new System.Drawing.Size(400, 20);
            this.txtLibraries.TabIndex = 2;
            // 
            // lblAdditionalLibs
            // 
            this.lblAdditionalLibs.AutoSize = true;
            this.lblAdditionalLibs.Location = new System.Drawing.Point(12, 99);
            this.lblAdditionalLibs.Name = "lblAdditionalLibs";
            this.lblAdditionalLibs.Text = "Additional libraries folder";
            // 
            // txtAdditionalLibs
            // 
            this.txtAdditionalLibs.Location = new System.Drawing.Point(180, 96);
            this.txtAdditionalLibs.Name = "txtAdditionalLibs";
            this.txtAdditionalLibs.Size = new System.Drawing.Size(400, 20);
            this.txtAdditionalLibs.TabIndex = 3;
            // 
            // lblProject
            // 
            this.lblProject.AutoSize = true;
            this.lblProject.Location = new System.Drawing.Point(12, 127);
            this.lblProject.Name = "lblProject";
            this.lblProject.Text = "Project folder";
            // 
            // txtProject
            // 
            this.txtProject.Location = new System.Drawing.Point(180, 124);
            this.txtProject.Name = "txtProject";
            this.txtProject.Size = new System.Drawing.Size(400, 20);
            this.txtProject.TabIndex = 4;
            // 
            // lblLibraryName
            // 
            this.lblLibraryName.AutoSize = true;
            this.lblLibraryName.Location = new System.Drawing.Point(12, 155);
            this.lblLibraryName.Name = "lblLibraryName";
            this.lblLibraryName.Text = "Library name";
            // 
            // txtLibraryName
            // 
            this.txtLibraryName.Location = new System.Drawing.Point(180, 152);
            this.txtLibraryName.Name = "txtLibraryName";
            this.txtLibraryName.Size = new System.Drawing.Size(400, 20);
            this.txtLibraryName.TabIndex = 5;
            // 
            // lblIgnore
            // 
            this.lblIgnore.AutoSize = true;
            this.lblIgnore.Location = new System.Drawing.Point(12, 183);
            this.lblIgnore.Name = "lblIgnore";
            this.lblIgnore.Text = "Ignore";
            // 
            // txtIgnore
            // 
            this.txtIgnore.Location = new System.Drawing.Point(180, 180);
            this.txtIgnore.Name = "txtIgnore";
            this.txtIgnore.Size = new System.Drawing.Size(400, 20);
            this.txtIgnore.TabIndex = 6;
            // 
            // chkB4J
            // 
            this.chkB4J.AutoSize = true;
            this.chkB4J.Location = new System.Drawing.Point(180, 208);
            this.chkB4J.Name = "chkB4J";
            this.chkB4J.TabIndex = 7;
            this.chkB4J.Text = "b4j";
            // 
            // btnCompile
            // 
            this.btnCompile.Location = new System.Drawing.Point(505, 208);
            this.btnCompile.Name = "btnCompile";
            this.btnCompile.Size = new System.Drawing.Size(75, 23);
            this.btnCompile.TabIndex = 8;
            this.btnCompile.Text = "Compile";
            this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(12, 240);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(568, 200);
            this.txtLog.TabIndex = 9;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(592, 452);
            this.Controls.Add(this.lblJavaBin);
            this.Controls.Add(this.txtJavaBin);
            this.Controls.Add(this.lblPlatform);
            this.Controls.Add(this.txtPlatform);
            this.Controls.Add(this.lblLibraries);
            this.Controls.Add(this.txtLibraries);
            this.Controls.Add(this.lblAdditionalLibs);
            this.Controls.Add(this.txtAdditionalLibs);
            this.Controls.Add(this.lblProject);
            this.Controls.Add(this.txtProject);
            this.Controls.Add(this.lblLibraryName);
            this.Controls.Add(this.txtLibraryName);
            this.Controls.Add(this.lblIgnore);
            this.Controls.Add(this.txtIgnore);
            this.Controls.Add(this.chkB4J);
            this.Controls.Add(this.btnCompile);
            this.Controls.Add(this.txtLog);
            this.Name = "Form1";
            this.Text = "Library Compiler";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblJavaBin;
        private System.Windows.Forms.TextBox txtJavaBin;
        private System.Windows.Forms.Label lblPlatform;
        private System.Windows.Forms.TextBox txtPlatform;
        private System.Windows.Forms.Label lblLibraries;
        private System.Windows.Forms.TextBox txtLibraries;
        private System.Windows.Forms.Label lblAdditionalLibs;
        private System.Windows.Forms.TextBox txtAdditionalLibs;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.TextBox txtProject;
        private System.Windows.Forms.Label lblLibraryName;
        private System.Windows.Forms.TextBox txtLibraryName;
        private System.Windows.Forms.Label lblIgnore;
        private System.Windows.Forms.TextBox txtIgnore;
        private System.Windows.Forms.CheckBox chkB4J;
        private System.Windows.Forms.Button btnCompile;
        private System.Windows.Forms.TextBox txtLog;
    }
}
