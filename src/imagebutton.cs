/*
 * A control that paints Image_Up, or Image_Down while the pointer is held down, at its top left
 * corner without scaling; each press and release invalidates it to force a repaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SmartDeviceProject1
{
    /******************************************
    * Button drawn with an image, another while pressed
    ******************************************/
    public class imagebutton : Control
    {
        public Image Image_Up;
        public Image Image_Down;
        private bool pressed = false;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Left empty so no background is erased before the image is drawn; parts the image does
        /// not cover are not repainted.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = pressed ? Image_Down : Image_Up;
            if (image != null)
            {
                e.Graphics.DrawImage(image, 0, 0);
            }
            base.OnPaint(e);
        }
    }
}
