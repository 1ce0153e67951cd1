using System;
using System.Reflection;
using System.Resources;
using System.Drawing;


namespace IpptCtrl.Tools
{
    /// <summary>
    /// Helper class that will be generic enough to load all types of images
    /// without a base class being required.
    /// </summary>
    public class ImageUtility
    {
        /// <summary>
        /// The constructor is protected so the class is not created outside subclasses; all members
        /// are static.
        /// </summary>
        protected ImageUtility()
        {
        }

        /// <summary>
        /// Examines the bitmap and builds a custom region to exclude the color key.
        /// </summary>
        /// <param name="inBitmap">The bitmap</param>
        /// <param name="inColorKey">The bitmap color key to exclude</param>
        /// <returns>A region which excludes the background color key</returns>
        public static Region CreateRegion(Bitmap inBitmap, Color inColorKey)
        {
            // Rebuilding the color also drops the known-color name, which Color equality compares
            // as well, so a GetPixel result could never equal Color.Magenta itself. Only fully
            // opaque key pixels are excluded.
            Color colorKey = Color.FromArgb(inColorKey.R, inColorKey.G, inColorKey.B); // remove alpha component
            Region region = new Region();
            region.MakeEmpty(); // ensures rectangle is empty

            Rectangle rect = new Rectangle(0, 0, 0, 0); // temp rect
            Color pixel;
            bool blnInColumn = false;

            // Each row is split into runs of non-key pixels, and each run is added as a rectangle
            // one pixel high. For a 6-pixel row K K X X X K, the run starts at column 2 and ends
            // at 5, giving a 3×1 rectangle at (2, row). An all-key or zero-sized bitmap yields an
            // empty region.
            for (int iRow = 0; iRow < inBitmap.Height; ++iRow)
            {
                for (int iCol = 0; iCol < inBitmap.Width; ++iCol)
                {
                    pixel = inBitmap.GetPixel(iCol, iRow);

                    if (!blnInColumn)
                    {
                        if (pixel != colorKey)
                        {
                            blnInColumn = true;
                            rect.X = iCol;
                            rect.Y = iRow;
                            rect.Height = 1;
                        }
                    }
                    else
                    {
                        if (pixel == colorKey)
                        {
                            blnInColumn = false;
                            rect.Width = iCol - rect.X;
                            region.Union(rect);
                        }
                    }
                }

                // A run still open at the row end is closed at the bitmap width, so runs never
                // span rows.
                if (blnInColumn)
                {
                    blnInColumn = false;
                    rect.Width = inBitmap.Width - rect.X;
                    region.Union(rect);
                }
            }

            return (region);
        }

        /// <summary>
        /// Loads an image from an assembly's resources.
        /// </summary>
        /// <param name="inAssembly">Containing assembly</param>
        /// <param name="inResRoot">Root Name of resource</param>
        /// <param name="inResName">Name of Resource</param>
        /// <param name="refImage">Image to load into</param>
        /// <returns>true if image loaded, false if failure</returns>
        public static bool LoadImage(Assembly inAssembly, string inResRoot, string inResName, ref Image refImage)
        {
            // Null or empty names return false and leave refImage as it was.
            if ((inResRoot == null) || (inResName == null) || (inResRoot == String.Empty) || (inResName == String.Empty))
                return false;

            try
            {
                ResourceManager resources = new ResourceManager(inResRoot, inAssembly);
                // The previous image is disposed once the new one is fetched, so a failed fetch
                // leaves it as it was.
                Image lImage = (Image)resources.GetObject(inResName);
                if (refImage != null) refImage.Dispose();
                refImage = lImage;
            }
            catch (Exception)
            {
                // A missing resource file, or a resource that is not an Image, ends here with
                // false and refImage unchanged.
                return false;
            }

            // GetObject gives null for a name that is not in the resource set.
            if (refImage == null) // failed to load image
                return false;

            return true; // was able to load
        } // LoadImage()
    }
}
