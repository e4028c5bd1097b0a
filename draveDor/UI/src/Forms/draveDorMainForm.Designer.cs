namespace draveDor.UI.Forms
{
    partial class draveDorMainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Forms Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // draveDorMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.BackColor = System.Drawing.Color.FromArgb(255,255,255);
            this.ClientSize = new System.Drawing.Size(480, 640);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "draveDorMainForm";
            this.Text = "draveDor v0.3";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Menu.Dispose();
            this.ResumeLayout(false);

        }

        #endregion

        
    }
}
