/*
 * An option with an image whose OnClick passes its sender and arguments on to the Click
 * subscribers.
 */
using System;
using System.Drawing;

namespace TouchRC.BarManagers
{
    public class BarOption
    {
        public event EventHandler<EventArgs> Click;

        public void OnClick(object sender, EventArgs e)
        {
            Click(sender,e);
        }

        public Image Image { get; set; }
    }
}
