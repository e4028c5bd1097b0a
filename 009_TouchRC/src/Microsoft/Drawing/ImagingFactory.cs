using System;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    public static class ImagingFactory
    {
        private static IImagingFactory factory = null;
        /// <summary>
        /// Creates the COM imaging factory once on first use and returns the same object after
        /// that.
        /// </summary>
        public static IImagingFactory GetImaging()
        {
            if (factory == null)
            {
                Type classType = Type.GetTypeFromCLSID(new Guid("327ABDA8-072B-11D3-9D7B-0000F81EF32E"));

                factory = (IImagingFactory)Activator.CreateInstance(classType);
            }

            return factory;
        }
    }

 }
