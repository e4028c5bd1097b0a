using Fluid.Controls;

namespace TouchRC.Custom_Controls
{
    public class Alert : AlertBase
    {
        /// <summary>
        /// Shows the message at once and returns; the box stays until its button is tapped.
        /// </summary>
        public static void Show(string message)
        {
            Alert alert = new Alert();
            alert.Message = message;
            alert.ShowModal(ShowTransition.Fade);
        }
    }
}
