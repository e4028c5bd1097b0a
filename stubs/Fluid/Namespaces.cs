// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// The namespaces the callers import without using anything from them, each holding one
// unused internal placeholder so that it exists in the assembly; plus the two types that
// live outside Fluid.Controls.
namespace Fluid { internal static class NamespacePlaceholder { } }
namespace Fluid.Global { internal static class NamespacePlaceholder { } }
namespace Fluid.DataBinding { internal static class NamespacePlaceholder { } }
namespace Fluid.Containers { internal static class NamespacePlaceholder { } }
namespace Fluid.Native { internal static class NamespacePlaceholder { } }
namespace Fluid.Themes.Themes { internal static class NamespacePlaceholder { } }
namespace Fluid.Themes.Core { internal static class NamespacePlaceholder { } }
namespace Fluid.Themes.Core.EventArgs { internal static class NamespacePlaceholder { } }
namespace Fluid.Styles { internal static class NamespacePlaceholder { } }
namespace Fluid.Controls.EventArguments { internal static class NamespacePlaceholder { } }

namespace Fluid.Classes
{
    using System.Windows.Forms;

    /// <summary>The answer of a MessageDialog.</summary>
    public class DialogEventArgs : System.EventArgs
    {
        public DialogEventArgs(DialogResult result) { Result = result; }

        public DialogResult Result { get; private set; }
    }
}

namespace Fluid.Drawing.GdiPlus
{
    using System.Drawing;

    public static class ColorConverter
    {
        /// <summary>Mixes b over a with b weighted by alpha/255.</summary>
        public static Color AlphaBlendColor(Color a, Color b, int alpha)
        {
            int inv = 255 - alpha;
            return Color.FromArgb(
                (b.R * alpha + a.R * inv) / 255,
                (b.G * alpha + a.G * inv) / 255,
                (b.B * alpha + a.B * inv) / 255);
        }
    }
}
