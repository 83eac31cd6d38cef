using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing;
using RootSnap.Data;

namespace RootSnap
{
    [Serializable]
    [XmlRootAttribute("TubeXML")]
    public class Tube
    {
        public List<Scan> Scans = new List<Scan>();
        public Guid ID = Guid.NewGuid();
        /// <summary>
        /// Angle of the scan site.
        /// </summary>
        public float Angle = 90.0f;
        /// <summary>
        /// Position number of the tube in the scan chamber.
        /// </summary>
        public int TubeNumber = -1;

        private Bitmap TubeImage = null;


        public Tube()
        {
        }

        public Tube(int aTubeNumber)
        {
            TubeNumber = aTubeNumber;
        }

        /// <summary>
        /// Get a list of all the site numbers.
        /// </summary>
        /// <returns></returns>
        public int[] GetWindows()
        {
            return GetWindows(-1);
        }

        /// <summary>
        /// Get a list of all the site numbers matching a filter based on scan number. 
        /// </summary>
        /// <param name="aScanNumber">Filter scans to only include this type of scan. Set to -1 for no filter.</param>
        /// <returns></returns>
        public int[] GetWindows(int aScanNumber)
        {
            List<int> tempWindows = new List<int>();
            foreach (Scan aScan in Scans)
            {
                // A filter of -1 lets every scan through, so no real scan number can be -1 for
                // filtering.
                if (aScan.ScanNumber == aScanNumber || aScanNumber == -1)
                {
                    // Several scans can share a site, so each site number is kept once and then
                    // sorted.
                    if (!tempWindows.Contains(aScan.WindowNumber))
                    {
                        tempWindows.Add(aScan.WindowNumber);
                    }
                }
            }

            tempWindows.Sort();
            return tempWindows.ToArray();
        }

        /// <summary>
        /// Get scans matching a particular site number.
        /// </summary>
        /// <param name="aWindow">Site number.</param>
        /// <returns></returns>
        public Scan[] GetScans(int aWindow)
        {
            List<Scan> tempScans = new List<Scan>();
            foreach (Scan aScan in Scans)
            {
                if (aScan.WindowNumber == aWindow)
                {
                    tempScans.Add(aScan);
                }
            }

            return tempScans.ToArray();
        }

        /// <summary>
        /// Get scans numbers matching a particular site number.
        /// </summary>
        /// <param name="aWindow">Site number.</param>
        /// <returns></returns>
        public int[] GetScanNumbers(int aWindow)
        {
            // Scan numbers come in list order, unsorted, and repeats are kept.
            List<int> scanNumbers = new List<int>();
            foreach (Scan aScan in Scans)
            {
                if (aScan.WindowNumber == aWindow)
                {
                    scanNumbers.Add(aScan.ScanNumber);
                }
            }

            return scanNumbers.ToArray();
        }

        /// <summary>
        /// Get an image representing a mosaic of all the scans.
        /// </summary>
        /// <returns></returns>
        public Bitmap GetImage()
        {
            float height = 0;


            foreach (Scan aScan in Scans)
            {
                // A scan without a thumbnail still takes a 10 pixel band, so three scans with
                // thumbnails of 100, none and 50 give a height of 160.
                if (aScan.AdjustedImageThumbnail == null)
                {
                    height += 10;
                    continue;
                }

                height += aScan.AdjustedImageThumbnail.Height;
            }

            // Width is fixed at 512 whatever the thumbnail widths; narrower thumbnails leave red
            // on the right and wider ones are clipped. With no scans the height is 0, which the
            // Bitmap constructor rejects, so the mosaic is then one pixel high.
            TubeImage = new Bitmap(512, Math.Max((int)height, 1));
            Graphics graph = Graphics.FromImage(TubeImage);
            // Red shows through in the empty 10 pixel bands, marking scans that have no thumbnail.
            graph.Clear(Color.Red);

            int top = 0;
            foreach (Scan aScan in Scans)
            {
                if (aScan.AdjustedImageThumbnail == null)
                {
                    // Must advance by the same 10 pixels as the height pass, or later thumbnails
                    // land out of step with the space reserved for them.
                    top += 10;
                    continue;
                }

                graph.DrawImage(aScan.AdjustedImageThumbnail, 0, top);
                top += aScan.AdjustedImageThumbnail.Height;
            }
            graph.Dispose();

            return TubeImage;
        }

        public void Dispose()
        {
            // Only the full-size images are dropped; thumbnails stay, so GetImage still works
            // afterwards.
            foreach (Scan aScan in Scans)
            {
                if (aScan.AdjustedImage != null)
                {
                    aScan.AdjustedImage = null;
                }

                if (aScan.OriginalImage != null)
                {
                    aScan.OriginalImage = null;
                }

                GC.Collect();
            }
        }
    }
}
