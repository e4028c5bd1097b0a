using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    #region TRIVERTEX: Used to construct vertex arary for DrawGradient.
    //--------------------------------------------------------------
    // TRIVERTEX
    //--------------------------------------------------------------    
    /// <summary>
    /// Structure that defines a PenBrush by specifying color values along with 
    /// edge endpoint coordinates. Used with the <see cref="Win32Helper"/> class.
    /// </summary>
    /// <remarks>Definition from MSDN</remarks>
    /// <seealso cref="Win32Helper"/>    
    [StructLayout(LayoutKind.Sequential)]
    public struct TRIVERTEX
    {
        /// <summary>
        /// The x coordinate of the upper-left corner of the rectangle
        /// </summary>
        public int x;
        /// <summary>
        /// The y coordinate of the upper-left corner of the rectangle
        /// </summary>
        public int y;
        /// <summary>
        /// The red gamma-adjusted chromaticity value, specifying how much red will be rendered
        /// </summary>
        public UInt16 Red;
        /// <summary>
        /// The green gamma-adjusted chromaticity value, specifying how much green will be rendered
        /// </summary>
        public UInt16 Green;
        /// <summary>
        /// The blue gamma-adjusted chromaticity value, specifying how much blue will be rendered
        /// </summary>
        public UInt16 Blue;
        /// <summary>
        /// The alpha value of the rectangle that will be combined with any underlying colors
        /// </summary>
        public UInt16 Alpha;

        /// <summary>
        /// Create a TRIVERTEX structure
        /// </summary>
        /// <param name="x">X Coordinate in device surface</param>
        /// <param name="y">Y Coordinate in device surface</param>
        /// <param name="color">Native color structure</param>
        public TRIVERTEX(int x, int y, Color color)
            : this(x, y,
                unchecked((UInt16)color.R), unchecked((UInt16)color.G),
                unchecked((UInt16)color.B), unchecked((UInt16)color.A))
        {
        }

        /// <summary>
        /// Create a TRIVERTEX structure
        /// </summary>
        /// <param name="x">X Coordinate in device surface</param>
        /// <param name="y">Y Coordinate in device surface</param>
        /// <param name="red">Red color value of the vertex</param>
        /// <param name="green">Green color value of the vertex</param>
        /// <param name="blue">Blue color value of the vertex</param>
        /// <param name="alpha">alpha value of the vertex</param>
        public TRIVERTEX(int x, int y, UInt16 red, UInt16 green, UInt16 blue, UInt16 alpha)
        {
            // Coordinates are kept as given in device pixels; only the colour channels are
            // rescaled.
            this.x = x;
            this.y = y;
            // GradientFill takes 16-bit channels, so the 0-255 value moves into the high byte: 255
            // becomes 0xFF00 and 128 becomes 0x8000. The unchecked cast keeps the low 16 bits, so
            // any input above 255 loses its upper bits, e.g. 0x1FF becomes 0xFF00.
            this.Red = unchecked((UInt16)(red << 8));
            this.Green = unchecked((UInt16)(green << 8));
            this.Blue = unchecked((UInt16)(blue << 8));
            this.Alpha = unchecked((UInt16)(alpha << 8));
        }
    }
    #endregion

    #region GRADIENT_RECT: Used with Win32Helper.GradientFill
    //--------------------------------------------------------------
    // Gradient Rect
    //---------------------------------------------------------------
    /// <summary>
    /// Used with the <see cref="Win32Helper"/> class to draw shaded rectangles
    /// </summary>
    /// <seealso cref="Win32Helper"/>
    public struct GRADIENT_RECT
    {
        /// <summary>
        /// Index value of upper-left vertex
        /// </summary>
        public uint UpperLeft;
        /// <summary>
        /// Index value of lower-right vertex
        /// </summary>
        public uint LowerRight;

        /// <summary>
        /// Constructor for the GRADIENT_RECT struct.
        /// </summary>
        /// <param name="ul">Upper left color</param>
        /// <param name="lr">Lower right color</param>
        public GRADIENT_RECT(uint ul, uint lr)
        {
            // Both values are positions in the TRIVERTEX array passed alongside to GradientFill,
            // not colours; 0 and 1 make the first two vertices the opposite corners of one
            // rectangle.
            this.UpperLeft = ul;
            this.LowerRight = lr;
        }
    }
    #endregion

    #region Win32Helper: P-Invoke helper class
    //---------------------------------------------------------------
    // Win32Helper
    //---------------------------------------------------------------
    /// <summary>
    /// Class with static methods for invoking native code.
    /// </summary>    
    public sealed class Win32Helper
    {
        /// <summary>
        /// PInvoke wrapper for the coredll.GradientFill method
        /// </summary>
        /// <param name="hdc">Handle to the device surface on which to draw</param>
        /// <param name="pVertex">A pointer to an array of <see cref="TRIVERTEX"/></param>
        /// <param name="dwNumVertex">The number of vertex structures in the array</param>
        /// <param name="pMesh">A pointer to an array of <see cref="GRADIENT_RECT"/></param>
        /// <param name="dwNumMesh">The number of vertex structures in the array</param>
        /// <param name="dwMode">The gradient fill mode</param>
        /// <returns>true if the function succeeds, false otherwise.</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool GradientFill(
            IntPtr hdc,
            TRIVERTEX[] pVertex,
            uint dwNumVertex,
            GRADIENT_RECT[] pMesh,
            uint dwNumMesh,
            uint dwMode);

        /// <summary>
        /// Direction constant for <see cref="GradientFill"/>
        /// </summary>
        public const int GRADIENT_FILL_RECT_H = 0x00000000;
        /// <summary>
        /// Direction constant for <see cref="GradientFill"/>
        /// </summary>
        public const int GRADIENT_FILL_RECT_V = 0x00000001;
    }

    #endregion
}
