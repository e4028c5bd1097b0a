/*
 * Loads images from the gfx folder beside the program assembly. GetBitmap maps an ImageTypes value
 * to a file name through a fixed switch and loads it as a Bitmap. The IImage methods instead build
 * the file name from the enum value's name plus ".png" and load it through the imaging factory.
 * The same ImageTypes value can therefore resolve to different files depending on which method is
 * called.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Microsoft.Drawing;
using TouchRC.Classes;

namespace TouchRC.Logic
{
    public class ImageFactory
    {
        /// <summary>
        /// The code base is a path in URI form, so its local path gives the program folder.
        /// </summary>
        private static readonly string gfxPath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "gfx"); 

        /// <summary>
        /// Background and BackgroundL share one file. Any value not listed here throws
        /// NotImplementedException before a path is built.
        /// </summary>
        private static string GetBitmapLocation(ImageTypes image) 
        {
            string picture = string.Empty;
            switch (image)
            {
                case ImageTypes.Tick:
                    picture = "accept.png";
                    break;

                case ImageTypes.Plus:
                    picture = "add.png";
                    break;

                case ImageTypes.Cross:
                    picture = "delete.png";
                    break;

                case ImageTypes.Cogs:
                    picture = "edit.png";
                    break;

                case ImageTypes.MenuUp:
                    picture = "menu_up.png";
                    break;

                case ImageTypes.MenuDown:
                    picture = "menu_down.png";
                    break;

                case ImageTypes.Background:
                    picture = "background.png";
                    break;

                case ImageTypes.BackgroundL:
                    picture = "background.png";
                    break;

                case ImageTypes.Remote:
                    picture = "remote.gif";
                    break;

                default:
                    throw new NotImplementedException("Not Implemented that type of picture!!");

            }
            return Path.Combine(gfxPath, picture);
        }

        public static Bitmap GetBitmap(ImageTypes image)
        {
            return new Bitmap(GetBitmapLocation(image));
        }

        /// <summary>
        /// The enum member's name is the file name. For example, an option whose ToString() is "X"
        /// loads gfx/X.png.
        /// </summary>
        public static IImage GetMenuOptionImage(MenuItemOption option)
        {
            IImage myImage;
            IImagingFactory factory = ImagingFactory.GetImaging();
            factory.CreateImageFromFile(Path.Combine(gfxPath, option.ToString()+".png"), out myImage);
            return myImage;
        }

        public static IImage GetMediaImage(MediaIcons icon)
        {
            IImage myImage;
            IImagingFactory factory = ImagingFactory.GetImaging();
            factory.CreateImageFromFile(Path.Combine(gfxPath, icon.ToString() + ".png"), out myImage);
            return myImage;
        }

        public static IImage GetIImageImageType(ImageTypes image) 
        {
            IImage myImage;
            IImagingFactory factory = ImagingFactory.GetImaging();
            // This does not go through GetBitmapLocation. For example, Tick loads Tick.png here,
            // whereas GetBitmap loads accept.png.
            factory.CreateImageFromFile(Path.Combine(gfxPath, image.ToString()+".png"), out myImage);
            return myImage;
        }
    }
}
