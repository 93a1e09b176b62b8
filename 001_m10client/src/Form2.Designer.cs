namespace m10_client
{
    partial class Form2
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Form2";
            this.Text = "単サーバへの送信";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
