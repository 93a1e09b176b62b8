namespace m10_client
{
    partial class Form3
    {
        private void InitializeComponent()
        {
            this.listServers = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listServers
            // 
            this.listServers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listServers.FormattingEnabled = true;
            this.listServers.ItemHeight = 12;
            this.listServers.Location = new System.Drawing.Point(12, 90);
            this.listServers.Name = "listServers";
            this.listServers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listServers.Size = new System.Drawing.Size(360, 100);
            this.listServers.TabIndex = 4;
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 222);
            this.Controls.Add(this.listServers);
            this.Name = "Form3";
            this.Text = "複数サーバへの選択送信";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox listServers;
    }
}
