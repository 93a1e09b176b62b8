namespace m10_client
{
    partial class SelectForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectForm));
            this.listForms = new System.Windows.Forms.ListBox();
            this.btnOpenForm = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listForms
            // 
            this.listForms.FormattingEnabled = true;
            this.listForms.ItemHeight = 12;
            this.listForms.Items.AddRange(new object[] {
            "単サーバへの送信",
            "複数サーバへの送信",
            "複数サーバへの選択送信"});
            this.listForms.Location = new System.Drawing.Point(20, 28);
            this.listForms.Name = "listForms";
            this.listForms.Size = new System.Drawing.Size(138, 52);
            this.listForms.TabIndex = 0;
            // 
            // btnOpenForm
            // 
            this.btnOpenForm.Location = new System.Drawing.Point(20, 97);
            this.btnOpenForm.Name = "btnOpenForm";
            this.btnOpenForm.Size = new System.Drawing.Size(138, 47);
            this.btnOpenForm.TabIndex = 1;
            this.btnOpenForm.Text = "開く";
            this.btnOpenForm.UseVisualStyleBackColor = true;
            this.btnOpenForm.Click += new System.EventHandler(this.btnOpenForm_Click);
            // 
            // SelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(180, 156);
            this.Controls.Add(this.btnOpenForm);
            this.Controls.Add(this.listForms);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "フォーム選択";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SelectForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectForm_FormClosing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox listForms;
        private System.Windows.Forms.Button btnOpenForm;
    }
}
