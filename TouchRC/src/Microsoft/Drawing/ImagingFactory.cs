using System;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    public static class ImagingFactory
    {
        private static IImagingFactory factory = null;
        /// <summary>
        /// Creates the imaging factory once on first use and returns the same object after
        /// that.
        /// </summary>
        public static IImagingFactory GetImaging()
        {
            if (factory == null)
            {
                // The device's COM factory does not exist here; the stand-in loads through
                // System.Drawing.
                factory = new ImagingFactoryStandIn();
            }

            return factory;
        }
    }

 }
