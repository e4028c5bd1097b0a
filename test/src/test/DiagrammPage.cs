/*
 * Draws a run's chart as a cached bitmap, offset 32 scaled units from the top. RefreshDiagramm
 * builds a new Diagramm from calc at the panel's current size, and every size change calls it;
 * until calc is set the panel paints plain white.
 */
using System.Windows.Forms;
using Fluid.Controls;
using System.Drawing;

namespace test
{
	class DiagrammPage : FluidPanel
	{
        public DiagrammPage()
        {
        }

        private Bitmap bitmap = null;
        public QuarterMile.Calc calc; 

		protected override void InitControl()
		{
			base.InitControl();
            base.EnableDoubleBuffer = true;

		}

        public override void OnPaint(FluidPaintEventArgs e)
        {
            base.OnPaint(e);
            if (bitmap == null)
                e.Graphics.Clear(Color.White);
            else
                e.Graphics.DrawImage(bitmap, 0, base.ScaleY(32));

        }

        /// <summary>
        /// Builds a new bitmap at the current size. Does nothing until calc is set, and every size
        /// change rebuilds it.
        /// </summary>
        public void RefreshDiagramm()
        {
            if (calc != null)
            {
                Diagramm diag = new Diagramm(calc, this.Bounds.Width, this.Bounds.Height);
                // The previous bitmap is disposed before its reference is replaced, so each
                // rebuild releases the one it supersedes.
                if (bitmap != null) bitmap.Dispose();
                bitmap = diag.bitmap;
                this.Invalidate();
            }
        }


        protected override void OnSizeChanged(System.Drawing.Size oldSize, System.Drawing.Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            RefreshDiagramm();
        }

    }
}
