namespace m10_client
{
    partial class frmMain
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "frmMain";
            this.Text = "複数サーバへの送信";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
