/*
 * Holds one scanned image session that XmlSerializer writes as a SessionXML element, together with
 * its image settings (rotation, flips, crop margins, brightness, contrast, gamma, physical size
 * and DPI) and the bitmaps built from them. The bitmaps are not serialized: they are stored as PNG
 * entries named after the scan's ID inside an archive handled by CompressionUtil, and until the
 * first save the original comes from a file path kept in Project.UnsavedOriginalImages.
 * LoadAdjustedImage either reads the adjusted image and thumbnails from the archive or rebuilds
 * them from the original by rotating, flipping, cropping and gamma-adjusting a copy. RotateRight,
 * RotateLeft and the two flip methods change the loaded bitmaps in place and clear
 * ImagesInSyncWithDisk, and SaveImages rewrites the derived entries only while that flag is false.
 * DeleteCache drops derived entries and in-memory copies so that the next load rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ionic.Zlib;
using RootSnap.Data;
using RootSnap.Utilities;
using RootSnap.Properties;

namespace RootSnap.Data
{
    /// <summary>
    /// Public fields and properties without XmlIgnore are written as elements, including Roots and
    /// the two flags ImagesInSyncWithDisk and ActualSizeModified near the end of the field list.
    /// </summary>
    [XmlRoot("SessionXML")]
	[System.Serializable()]
	public class Scan
	{
        /// <summary>
        /// The default physical size of an image scanned in RootSnap
        /// </summary>        
        public static SizeF DefaultPhysicalSize = new SizeF(215.9847F, 196.0033F);

        // Xml elements

        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        [XmlElement("User")]
        public String User = "";

        [XmlElement("Experiment")]
        public String Experiment = "";

        /// <summary>
        /// Built from the local clock's tick count, so the value has DateTimeKind.Unspecified
        /// rather than Local.
        /// </summary>
        [XmlElement("CreatedDate")]
        public DateTime Created = new DateTime(DateTime.Now.Ticks);

        /// <summary>
        /// Crop margins in millimetres. LoadAdjustedImage converts them to pixels with the image
        /// resolution and takes Left+Right off the width and Top+Bottom off the height. With 90 or
        /// 270 degree rotation, the sides are swapped.
        /// </summary>
        [XmlElement("CropData")]
        public CropData CroppedArea = new CropData(0, 0, 0, 0);

        /// <summary>
        /// Offset in millimetres. ImageOffsetInPixels and ImageOffsetInPixelExact convert it with
        /// the adjusted image's resolution.
        /// </summary>
        [XmlElement("ImageOffset")]
        public PointF ImageOffset = new PointF(0, 0);

        /// <summary>
        /// Both numbers stay -1 unless the (window, scan) constructor sets them.
        /// </summary>
        [XmlElement("ScanNumber")]
        public Int32 ScanNumber = -1;

        [XmlElement("WindowNumber")]
        public Int32 WindowNumber = -1;

        public List<Data.Root> Roots = new List<Data.Root>();
        
        [XmlElement("RootPointOffset")]
        private PointF mRootPointOffset = PointF.Empty;
        PointF m_RootPointOffset = PointF.Empty;

        /// <summary>
        /// Serialized under the name PointOffset and backed by m_RootPointOffset, the same field
        /// that AddToRootsOffset accumulates into.
        /// </summary>
        [XmlElement("PointOffset")]
		public PointF RootsOffset
		{
			get { return m_RootPointOffset; }
			set { m_RootPointOffset = value; }
		}

        /// <summary>
        /// XmlSerializer writes only public members. The private fields below therefore reach the
        /// file through their public properties, where the element names are set.
        /// </summary>
        [XmlElement("DarkSoil")]
        private Boolean mDarkSoil = true;

        private Single mSoilRootRatio = 0;

        private Single mThreshold = 0.3f;

        private Single mContrast = 1;

        private Single mBrightness = 1;

        private Single mGamma = 1;

        private Boolean mFlipX = false;

        private Boolean mFlipY = false;

        private Int32 mRotation = 0;

        /// <summary>
        /// Stays -1 until a zoom is stored, so a reader can tell whether a saved canvas zoom
        /// exists.
        /// </summary>
        private Double mLastRootCanvasZoom = -1;

        private PointF mLastRootCanvasLocation = PointF.Empty;

        /// <summary>
        /// These size fields stay SizeF.Empty until set. Their getters then return
        /// DefaultPhysicalSize instead of a zero size.
        /// </summary>
        private SizeF mCroppedImagePhysicalSizeInMM = SizeF.Empty;

        private SizeF mActualCroppedImagePhysicalSizeInMM = SizeF.Empty;

        private SizeF mSourceImagePhysicalSizeInMM = SizeF.Empty;

        /// <summary>
        /// When empty, the DPI and ActualDPI getters report 96 by 96.
        /// </summary>
        private SizeF mDPI = SizeF.Empty;

        private SizeF mActualDPI = SizeF.Empty;

        // Xml ignore elements
        [XmlIgnore()]
        public System.Drawing.Bitmap OriginalImage = null;

        [XmlIgnore()]
        public System.Drawing.Bitmap AdjustedImage = null;

        [XmlIgnore()]
        public System.Drawing.Bitmap CroppedImageThumbnail = null;

        [XmlIgnore()]
        public System.Drawing.Bitmap AdjustedImageThumbnail = null;

        /// <summary>
        /// Cleared by every rotate, flip and DeleteCache. SaveImages rewrites the adjusted image
        /// and thumbnails only while this is false, then sets it back to true.
        /// </summary>
        public Boolean ImagesInSyncWithDisk = false;
        /// <summary>
        /// Set by AdjustSize. While it is true, LoadAdjustedImage keeps the user-given actual size
        /// instead of deriving it from the crop.
        /// </summary>
        public Boolean ActualSizeModified = false;

		public Scan()
		{
		}

        /// <summary>
        /// Leaves all image settings at their defaults. No image is loaded here.
        /// </summary>
        public Scan(Int32 aWindowNumber, Int32 aScanNumber)
		{
            ScanNumber = aScanNumber;
            WindowNumber = aWindowNumber;
		}

		/// <summary>
		/// Loads the bitmap from the path at once and records the path in
		/// Project.UnsavedOriginalImages through SetOriginalImage, so this constructor throws if
		/// the file cannot be opened.
		/// </summary>
		public Scan(string aOriginalImagePath)
		{
            Scan.SetOriginalImage(this, aOriginalImagePath);
		}

        /// <summary>
        /// Adds to the current offset instead of replacing it. Calling it with (2, 3) on (10, 10)
        /// gives (12, 13).
        /// </summary>
        public void AddToRootsOffset(Single X, Single Y)
		{
			m_RootPointOffset.X += X;
			m_RootPointOffset.Y += Y;
		}

        /// <summary>
        /// Returns true when the original is in memory, stored in the archive at aFilePath, or
        /// still pending under an unsaved source path. A null scan gives false.
        /// </summary>
        public static Boolean HasImage(Scan aScan, String aFilePath)
        {
            Boolean lHasImage = false;
            if (aScan == null)
            {
                return lHasImage;
            }

            // The "n" format yields the 32 hex digits of the ID without hyphens. Every archive
            // entry of this scan starts with that text.
            String lFolder = aScan.ID.ToString("n");
            String lOriginalImageFilePath = lFolder + "_OriginalImage.png";

            if (aScan.OriginalImage != null)
            {
                lHasImage = true;
            }
            if (CompressionUtil.ContainsFile(lOriginalImageFilePath, aFilePath))
            {
                lHasImage = true;
            }
            else if (Project.UnsavedOriginalImages.ContainsKey(aScan.ID))
            {
                lHasImage = true;
            }

            return lHasImage;
        }

        /// <summary>
        /// Needs AdjustedImage to be loaded. The casts truncate toward zero, so a 12.9 pixel offset
        /// becomes 12. ImageOffsetInPixelExact keeps the fraction.
        /// </summary>
        public Point ImageOffsetInPixels()
        {
            return new Point((Int32)GraphicsUtil.MMToPixels(ImageOffset.X, AdjustedImage.HorizontalResolution), (Int32)GraphicsUtil.MMToPixels(ImageOffset.Y, AdjustedImage.VerticalResolution));
        }

        public PointF ImageOffsetInPixelExact()
        {
            return new PointF(GraphicsUtil.MMToPixels(ImageOffset.X, AdjustedImage.HorizontalResolution), GraphicsUtil.MMToPixels(ImageOffset.Y, AdjustedImage.VerticalResolution));
        }

        public Boolean DarkSoil
        {
            get
            {
                return mDarkSoil;
            }
            set
            {
                mDarkSoil = value;
            }
        }

        [XmlElement("SoilRootRatio")]
        public Single SoilRootRatio
        {
            get
            {
                return mSoilRootRatio;
            }
            set
            {
                mSoilRootRatio = value;
            }
        }

        [XmlElement("Threshold")]
        public Single Threshold
        {
            get
            {
                return mThreshold;
            }
            set
            {
                mThreshold = value;
            }
        }

        [XmlElement("Contrast")]
        public Single Contrast
        {
            get
            {
                return mContrast;
            }
            set
            {
                mContrast = value;
            }
        }

        [XmlElement("Brightness")]
        public Single Brightness
        {
            get
            {
                return mBrightness;
            }
            set
            {
                mBrightness = value;
            }
        }

        [XmlElement("Gamma")]
        public Single Gamma
        {
            get
            {
                return mGamma;
            }
            set
            {
                mGamma = value;
            }
        }

        [XmlElement("FlipX")]
        public Boolean FlipX
        {
            get
            {
                return mFlipX;
            }
            set
            {
                mFlipX = value;
            }
        }

        [XmlElement("FlipY")]
        public Boolean FlipY
        {
            get
            {
                return mFlipY;
            }
            set
            {
                mFlipY = value;
            }
        }

        [XmlElement("Rotation")]
        public Int32 Rotation
        {
            get
            {
                return mRotation;
            }
            set
            {
                mRotation = value;
            }
        }

        [XmlElement("LastRootCanvasZoom")]
        public Double LastRootCanvasZoom
        {
            get
            {
                return mLastRootCanvasZoom;
            }
            set
            {
                mLastRootCanvasZoom = value;
            }
        }

        [XmlElement("LastRootCanvasLocation")]
        public PointF LastRootCanvasLocation
        {
            get
            {
                // An unset location reads as the origin.
                if (mLastRootCanvasLocation == PointF.Empty)
                    return new PointF(0, 0);
                return mLastRootCanvasLocation;
            }
            set
            {
                mLastRootCanvasLocation = value;
            }
        }

        [XmlElement("CroppedImagePhysicalSize")]
        public SizeF CroppedImagePhysicalSizeInMM
        {
            get
            {
                // A size that was never set reads as DefaultPhysicalSize. RotateRight and
                // RotateLeft may then store that default with its sides swapped.
                if (mCroppedImagePhysicalSizeInMM == SizeF.Empty)
                    return DefaultPhysicalSize;
                return mCroppedImagePhysicalSizeInMM;
            }
            set
            {
                mCroppedImagePhysicalSizeInMM = value;
            }
        }

        [XmlElement("ActualCroppedImagePhysicalSize")]
        public SizeF ActualCroppedImagePhysicalSizeInMM
        {
            get
            {
                if (mActualCroppedImagePhysicalSizeInMM == SizeF.Empty)
                    return DefaultPhysicalSize;
                return mActualCroppedImagePhysicalSizeInMM;
            }
            set
            {
                mActualCroppedImagePhysicalSizeInMM = value;
                // Keeps the actual DPI consistent with the adjusted image's pixel count. For
                // example, 2550 pixels across 215.9 mm gives 215.9 / 25.4 = 8.5 inches, and 2550 /
                // 8.5 = 300 DPI. When no adjusted image is loaded, only the size is stored.
                if (AdjustedImage != null)
                {
                    mActualDPI.Width = AdjustedImage.Width / (value.Width / 25.4F);
                    mActualDPI.Height = AdjustedImage.Height / (value.Height / 25.4F);
                }
            }
        }

        [XmlElement("SourceImagePhysicalSize")]
        public SizeF SourceImagePhysicalSizeInMM
        {
            get
            {
                // Lazily fills the cached size. Without an image it caches DefaultPhysicalSize.
                // With an image it measures the pixel size at the image's resolution. Once cached,
                // the size is not recomputed until something resets it to empty, as
                // SetOriginalImage does.
                if (OriginalImage == null && mSourceImagePhysicalSizeInMM == SizeF.Empty)
                {
                    mSourceImagePhysicalSizeInMM = DefaultPhysicalSize;
                }
                else if (mSourceImagePhysicalSizeInMM == SizeF.Empty)
                {
                    mSourceImagePhysicalSizeInMM = new SizeF(GraphicsUtil.PixelsToMM(OriginalImage.Width, OriginalImage.HorizontalResolution), GraphicsUtil.PixelsToMM(OriginalImage.Height, OriginalImage.VerticalResolution));
                }
                return mSourceImagePhysicalSizeInMM;
            }
            set
            {
                mSourceImagePhysicalSizeInMM = value;
            }
        }

        [XmlElement("DPI")]
        public SizeF DPI
        {
            get
            {
                if (mDPI == SizeF.Empty)
                    return new SizeF(96, 96);
                return mDPI;
            }
            set
            {
                mDPI = value;
            }
        }

        [XmlElement("ActualDPI")]
        public SizeF ActualDPI
        {
            get
            {
                if (mActualDPI == SizeF.Empty)
                    return new SizeF(96, 96);
                return mActualDPI;
            }
            set
            {
                mActualDPI = value;
            }
        }

        public static void SetOriginalImage(Scan aScan, String aOriginalImagePath)
        {
            // Resets the cached source size so the getter on the last line measures the new image
            // rather than returning the previous one. Size.Empty converts to SizeF.Empty.
            aScan.SourceImagePhysicalSizeInMM = Size.Empty;
            aScan.OriginalImage = new Bitmap(aOriginalImagePath);
            // Must run before the resolution is read into DPI and before the source size is
            // measured. Both would otherwise use a zero resolution where the image carries none.
            SetDefaultResolution(aScan.OriginalImage);
            aScan.DPI = new SizeF(aScan.OriginalImage.HorizontalResolution, aScan.OriginalImage.VerticalResolution);
            // Starts the cropped size at the full source size, so a new image begins uncropped in
            // physical terms.
            aScan.CroppedImagePhysicalSizeInMM = aScan.SourceImagePhysicalSizeInMM;

            // A path already recorded for this ID is kept, so a second import for the same scan
            // does not replace the registered path.
            if (!Project.UnsavedOriginalImages.ContainsKey(aScan.ID))
            {
                Project.UnsavedOriginalImages.Add(aScan.ID, aOriginalImagePath);
            }
        }

        /// <summary>
        /// An image file that carries no resolution counts as 96 DPI, as Windows' GDI+ reports it;
        /// Mono's libgdiplus reports 0.
        /// </summary>
        private static void SetDefaultResolution(Bitmap aImage)
        {
            // Only a zero in either axis triggers the change, and both axes are then set to 96.
            if (aImage.HorizontalResolution == 0 || aImage.VerticalResolution == 0)
            {
                aImage.SetResolution(96, 96);
            }
        }

        /// <summary>
        /// Writes the scan's images into the archive at aFilePath. The original is written once,
        /// only when the archive lacks it. The adjusted image and both thumbnails are rewritten
        /// only when they are out of sync.
        /// </summary>
        public static void SaveImages(Scan aScan, String aFilePath, CompressionLevel aCompressionLevel)
        {
            String lFolder = aScan.ID.ToString("n");
            String lOriginalImageFilePath = lFolder + "_OriginalImage.png";
            String lAdjustedImageFilePath = lFolder + "_AdjustedImage.png";
            String lCroppedImageThumbnailFilePath = lFolder + "_CroppedImageThumbnail.png";
            String lAdjustedImageThumbnailFilePath = lFolder + "_AdjustedImageThumbnail.png";

            // LoadOriginalImage may fill OriginalImage from an unsaved source path. After
            // compressing, the in-memory original is disposed and dropped, and later loads read it
            // back from the archive.
            if (!CompressionUtil.ContainsFile(lOriginalImageFilePath, aFilePath))
            {
                LoadOriginalImage(aScan, aFilePath);
                // A bitmap with a Tag, such as the sessions_empty resource that LoadAdjustedImage
                // assigns, is never stored as the original.
                if (aScan.OriginalImage != null && aScan.OriginalImage.Tag == null)
                {
                    CompressionUtil.CompressBitmap(aScan.OriginalImage, lOriginalImageFilePath, aFilePath, aCompressionLevel);
                    aScan.OriginalImage.Dispose();
                    aScan.OriginalImage = null;
                }
            }

            if (!aScan.ImagesInSyncWithDisk)
            {
                // The old entries are deleted first. Otherwise LoadAdjustedImage would find the
                // stale adjusted entry and read it back instead of rebuilding from the original
                // and the current settings.
                CompressionUtil.DeleteFile(lAdjustedImageFilePath, aFilePath);
                CompressionUtil.DeleteFile(lCroppedImageThumbnailFilePath, aFilePath);
                CompressionUtil.DeleteFile(lAdjustedImageThumbnailFilePath, aFilePath);

                // With the adjusted entry gone, this takes the rebuild path, which also recreates
                // both thumbnails.
                LoadAdjustedImage(aScan, aFilePath);
                if (aScan.AdjustedImage != null)
                {
                    CompressionUtil.CompressBitmap(aScan.AdjustedImage, lAdjustedImageFilePath, aFilePath, aCompressionLevel);
                }
                if (aScan.CroppedImageThumbnail != null)
                {
                    CompressionUtil.CompressBitmap(aScan.CroppedImageThumbnail, lCroppedImageThumbnailFilePath, aFilePath, aCompressionLevel);
                }
                if (aScan.AdjustedImageThumbnail != null)
                {
                    CompressionUtil.CompressBitmap(aScan.AdjustedImageThumbnail, lAdjustedImageThumbnailFilePath, aFilePath, aCompressionLevel);
                }
            }

            // Set even when nothing needed writing, so the next save skips the derived images
            // until another change clears the flag.
            aScan.ImagesInSyncWithDisk = true;
        }

        /// <summary>
        /// Finds the original in this order: the archive entry, the bitmap already in memory, then
        /// the unsaved source path. If all fail or the user cancels, OriginalImage stays null.
        /// </summary>
        public static void LoadOriginalImage(Scan aScan, String aFilePath)
        {
            String lFolder = aScan.ID.ToString("N");
            String lOriginalImageFilePath = lFolder + "_OriginalImage.png";

            // An entry named with the bare ID is renamed to the _OriginalImage.png name, so the
            // lookup below finds it. "N" and "n" give the same ID text.
            if (CompressionUtil.ContainsFile(lFolder, aFilePath))
            {
                CompressionUtil.RenameFile(lFolder, lOriginalImageFilePath, aFilePath);
            }

            // The archive copy takes precedence and replaces any bitmap already in memory.
            if (CompressionUtil.ContainsFile(lOriginalImageFilePath, aFilePath))
            {
                aScan.OriginalImage = CompressionUtil.DecompressBitmap(lOriginalImageFilePath, aFilePath);
            }
            else if (aScan.OriginalImage == null)
            {
                if (Project.UnsavedOriginalImages.ContainsKey(aScan.ID))
                {
                    Boolean lSucceeded = false;
                    // Retries until the file opens. Each failure is swallowed and followed by a
                    // Retry/Cancel prompt, and Cancel leaves the loop with no image.
                    while (!lSucceeded)
                    {
                        try
                        {
                            aScan.OriginalImage = new Bitmap(Project.UnsavedOriginalImages[aScan.ID]);
                            SetDefaultResolution(aScan.OriginalImage);
                            lSucceeded = true;
                        }
                        catch (Exception)
                        {
                            // Do nothing
                        }
                        if (!lSucceeded)
                        {
                            if (MessageBox.Show("The previously loaded image imported from '" + Project.UnsavedOriginalImages[aScan.ID] + "' could not be re-loaded.\n\n\nIf this image was imported from a removable or cloud drive, first re-insert or re-connect the drive and then try again.  Would you like to try again?", "Error opening image", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the adjusted image and thumbnails from the archive when present. Otherwise it
        /// rebuilds them from the original in a fixed order: rotate, derive the actual size, flip,
        /// crop, make the cropped thumbnail, and apply brightness, contrast and gamma.
        /// </summary>
        public static void LoadAdjustedImage(Scan aScan, String aFilePath)
        {
            String lFolder = aScan.ID.ToString("n");
            String lOriginalImageFilePath = lFolder + "_OriginalImage.png";
            String lAdjustedImageFilePath = lFolder + "_AdjustedImage.png";

            // Only the archive path loads stored thumbnails. The rebuild path makes fresh ones
            // from the newly built image.
            if (CompressionUtil.ContainsFile(lAdjustedImageFilePath, aFilePath))
            {
                aScan.AdjustedImage = CompressionUtil.DecompressBitmap(lAdjustedImageFilePath, aFilePath);
                LoadThumbnailImages(aScan, aFilePath);
            }
            else
            {
                LoadOriginalImage(aScan, aFilePath);
                // Clears any stale derived entries and the project's unsaved thumbnails, and marks
                // the scan out of sync, so the rebuilt images are saved on the next SaveImages.
                // The original is kept.
                DeleteCache(aScan, aFilePath, false);
                if (aScan.OriginalImage == null)
                {
                    // Without an original, a placeholder resource stands in and no adjusted image
                    // or thumbnails are built. Its tag keeps SaveImages from storing it as the
                    // scan's original.
                    aScan.OriginalImage = RootSnap.Properties.Resources.sessions_empty;
                    aScan.OriginalImage.Tag = "sessions_empty";
                }
                else
                {
                    // Works on a copy so that OriginalImage stays untouched by rotation, flips,
                    // cropping and gamma.
                    aScan.AdjustedImage = (Bitmap)aScan.OriginalImage.Clone();
                    // Rotation values run from -270 to 270 in steps of 90. Negative values turn
                    // the other way, so -90 uses Rotate270 and -270 uses Rotate90. A value of 0,
                    // or any value outside these, leaves the image unrotated.
                    if (aScan.mRotation > 0)
                    {
                        if (aScan.mRotation == 90)
                        {
                            aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        }
                        else if (aScan.mRotation == 180)
                        {
                            aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        }
                        else if (aScan.mRotation == 270)
                        {
                            aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        }
                    }
                    else
                    {
                        if (aScan.mRotation == -90)
                        {
                            aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        }
                        else if (aScan.mRotation == -180)
                        {
                            aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        }
                        else if (aScan.mRotation == -270)
                        {
                            aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        }
                    }

                    // A quarter turn swaps width and height. With the default 215.9847 by 196.0033
                    // mm and margins of 5 mm left and right and 3 mm top and bottom, the actual
                    // size becomes 186.0033 by 209.9847. Without the turn it would be 205.9847 by
                    // 190.0033.
                    if (Math.Abs(aScan.mRotation) == 90 || Math.Abs(aScan.mRotation) == 270)
                    {
                        if (!aScan.ActualSizeModified)
                        {
                            // This assignment goes through the property setter, which also
                            // refreshes the actual DPI from the rotated adjusted image.
                            aScan.ActualCroppedImagePhysicalSizeInMM = new SizeF(aScan.CroppedImagePhysicalSizeInMM.Height - (aScan.CroppedArea.Left + aScan.CroppedArea.Right), aScan.CroppedImagePhysicalSizeInMM.Width - (aScan.CroppedArea.Bottom + aScan.CroppedArea.Top));
                        }
                    }
                    else
                    {
                        if (!aScan.ActualSizeModified)
                        {
                            aScan.ActualCroppedImagePhysicalSizeInMM = new SizeF(aScan.CroppedImagePhysicalSizeInMM.Width - (aScan.CroppedArea.Left + aScan.CroppedArea.Right), aScan.CroppedImagePhysicalSizeInMM.Height - (aScan.CroppedArea.Bottom + aScan.CroppedArea.Top));
                        }
                    }
                    // Only the adjusted image is flipped here, as the flip methods do; the stored
                    // flags stay as they are and the thumbnails are made from it below.
                    if (aScan.mFlipX)
                    {
                        aScan.AdjustedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    if (aScan.mFlipY)
                    {
                        aScan.AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }

                    // Cropping runs only when at least one margin is set. The sum is positive only
                    // if some margin is non-zero, assuming the margins are not negative.
                    if (aScan.CroppedArea.Left + aScan.CroppedArea.Right + aScan.CroppedArea.Top + aScan.CroppedArea.Bottom > 0)
                    {
                        Single lLeft = aScan.CroppedArea.Left;
                        Single lTop = aScan.CroppedArea.Top;
                        Int32 lWidth = 0;
                        Int32 lHeight = 0;

                        // The kept size is measured on the unrotated original. After a quarter
                        // turn, the original's width becomes the new height and loses the top and
                        // bottom margins.
                        if (Math.Abs(aScan.mRotation) == 90 || Math.Abs(aScan.mRotation) == 270)
                        {
                            lHeight = (Int32)(aScan.OriginalImage.Width - GraphicsUtil.MMToPixels(aScan.CroppedArea.Bottom + aScan.CroppedArea.Top, aScan.OriginalImage.HorizontalResolution));
                            lWidth = (Int32)(aScan.OriginalImage.Height - GraphicsUtil.MMToPixels(aScan.CroppedArea.Left + aScan.CroppedArea.Right, aScan.OriginalImage.VerticalResolution));
                        }
                        else
                        {
                            lWidth = (Int32)(aScan.OriginalImage.Width - GraphicsUtil.MMToPixels(aScan.CroppedArea.Left + aScan.CroppedArea.Right, aScan.OriginalImage.HorizontalResolution));
                            lHeight = (Int32)(aScan.OriginalImage.Height - GraphicsUtil.MMToPixels(aScan.CroppedArea.Bottom + aScan.CroppedArea.Top, aScan.OriginalImage.VerticalResolution));
                        }

                        // A margin total as large as the image would give zero or fewer pixels.
                        // Bitmap needs at least 1 by 1, so both sides are clamped.
                        if (lWidth < 1)
                        {
                            lWidth = 1;
                        }
                        if (lHeight < 1)
                        {
                            lHeight = 1;
                        }

                        Bitmap lBitmap = new Bitmap(lWidth, lHeight);
                        // The new bitmap gets the adjusted image's resolution, so later
                        // millimetre-to-pixel conversions on it stay consistent.
                        lBitmap.SetResolution(aScan.AdjustedImage.HorizontalResolution, aScan.AdjustedImage.VerticalResolution);
                        Graphics lGraphics = Graphics.FromImage(lBitmap);

                        // Copies the region that starts at the left and top margins, converted to
                        // pixels, into a bitmap of exactly the kept size without scaling.
                        lGraphics.DrawImage(aScan.AdjustedImage, new RectangleF(0, 0, lWidth, lHeight), new RectangleF(GraphicsUtil.MMToPixels(lLeft, aScan.AdjustedImage.HorizontalResolution), GraphicsUtil.MMToPixels(lTop, aScan.AdjustedImage.VerticalResolution), lWidth, lHeight), GraphicsUnit.Pixel);
                        lGraphics.Flush();
                        lGraphics.Dispose();

                        // The uncropped bitmap is disposed before being replaced with a copy of
                        // the cropped one, and the temporary bitmap is disposed afterwards.
                        aScan.AdjustedImage.Dispose();
                        aScan.AdjustedImage = null;
                        aScan.AdjustedImage = (Bitmap)lBitmap.Clone();
                        lBitmap.Dispose();
                        lBitmap = null;
                    }
                    if (aScan.CroppedImageThumbnail != null)
                    {
                        aScan.CroppedImageThumbnail = null;
                    }
                    // The factor GeometryUtil returns for a 225 by 225 box scales both sides, so
                    // each thumbnail keeps the adjusted image's proportions. The same factor is
                    // reused for the adjusted thumbnail below.
                    Single lAspectRatio = (Single)GeometryUtil.GetAspectRatio(225, 225, aScan.AdjustedImage.Width, aScan.AdjustedImage.Height);

                    aScan.CroppedImageThumbnail = new Bitmap(aScan.AdjustedImage, new Size((int)(aScan.AdjustedImage.Width * lAspectRatio), (int)(aScan.AdjustedImage.Height * lAspectRatio)));
                    // The cropped thumbnail is taken before gamma adjustment, so it shows the
                    // geometry without brightness, contrast or gamma. DeleteCache has just removed
                    // any older dictionary entry, so this adds the new thumbnail.
                    if (!Project.UnsavedCroppedThumbnailImages.ContainsKey(aScan.ID))
                    {
                        Project.UnsavedCroppedThumbnailImages.Add(aScan.ID, aScan.CroppedImageThumbnail);
                    }
                    // Brightness, contrast and gamma are applied only when one of them differs
                    // from 1. The adjusted thumbnail is then made from the adjusted image.
                    if (aScan.Brightness != 1 || aScan.Contrast != 1 || aScan.Gamma != 1)
                    {
                        aScan.AdjustedImage = GraphicsUtil.AdjustGamma(aScan.AdjustedImage, aScan.Brightness, aScan.Contrast, aScan.Gamma);
                        aScan.AdjustedImageThumbnail = new Bitmap(aScan.AdjustedImage, new Size((Int32)(aScan.AdjustedImage.Width * lAspectRatio), (Int32)(aScan.AdjustedImage.Height * lAspectRatio)));
                    }
                    else
                    {
                        // With neutral settings, the two thumbnails start as identical but
                        // separate bitmaps.
                        aScan.AdjustedImageThumbnail = (Bitmap)aScan.CroppedImageThumbnail.Clone();
                    }
                    if (!Project.UnsavedAdjustedThumbnailImages.ContainsKey(aScan.ID))
                    {
                        Project.UnsavedAdjustedThumbnailImages.Add(aScan.ID, aScan.AdjustedImageThumbnail);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles FlipY and mirrors the adjusted image and both thumbnails top to bottom in place,
        /// marking them unsaved. All three bitmaps must already be loaded. The stored flag is what
        /// LoadAdjustedImage replays on a rebuild.
        /// </summary>
        public void FlipVertical()
        {
            ImagesInSyncWithDisk = false;

            mFlipY = !mFlipY;
            // Every rotation branch applies the same operation. Rotate180FlipX equals a plain
            // vertical mirror.
            if (mRotation == 90)
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            else if (mRotation == 180)
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            else if (mRotation == 270)
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            else
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.Rotate180FlipX);
                AdjustedImage.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
        }

        /// <summary>
        /// Toggles FlipX and mirrors the adjusted image and both thumbnails left to right in place,
        /// marking them unsaved. The same operation is used for every rotation value, and all three
        /// bitmaps must already be loaded.
        /// </summary>
        public void FlipHorizontal()
        {
            ImagesInSyncWithDisk = false;

            mFlipX = !mFlipX;
            if (mRotation == 90)
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                AdjustedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            else if (mRotation == 180)
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                AdjustedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            else if (mRotation == 270)
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                AdjustedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            else
            {
                AdjustedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                CroppedImageThumbnail.RotateFlip(RotateFlipType.RotateNoneFlipX);
                AdjustedImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
        }

        /// <summary>
        /// Each thumbnail comes from its archive entry when present. If the scan still has an
        /// unsaved original, it comes from the project's in-memory thumbnail dictionaries instead.
        /// </summary>
        public static void LoadThumbnailImages(Scan aScan, String aFilePath)
        {
            String lFolder = aScan.ID.ToString("n");
            String lCroppedImageThumbnailFilePath = lFolder + "_CroppedImageThumbnail.png";
            String lAdjustedImageThumbnailFilePath = lFolder + "_AdjustedImageThumbnail.png";

            if (CompressionUtil.ContainsFile(lCroppedImageThumbnailFilePath, aFilePath))
            {
                aScan.CroppedImageThumbnail = CompressionUtil.DecompressBitmap(lCroppedImageThumbnailFilePath, aFilePath);
            }
            else if(Project.UnsavedOriginalImages.ContainsKey(aScan.ID))
            {
                aScan.CroppedImageThumbnail = Project.UnsavedCroppedThumbnailImages[aScan.ID];
            }
            if (CompressionUtil.ContainsFile(lAdjustedImageThumbnailFilePath, aFilePath))
            {
                aScan.AdjustedImageThumbnail = CompressionUtil.DecompressBitmap(lAdjustedImageThumbnailFilePath, aFilePath);
            }
            else if (Project.UnsavedOriginalImages.ContainsKey(aScan.ID))
            {
                aScan.AdjustedImageThumbnail = Project.UnsavedAdjustedThumbnailImages[aScan.ID];
            }
        }

        /// <summary>
        /// Turns the bitmaps a quarter turn clockwise and swaps the sides of both physical sizes.
        /// The adjusted image is rotated before the actual size is swapped, so the actual-size
        /// setter computes the DPI from the rotated pixel dimensions.
        /// </summary>
        public void RotateRight()
        {
            ImagesInSyncWithDisk = false;

            // 270 + 90 wraps to 0, so repeated right turns cycle through 0, 90, 180 and 270.
            mRotation = (Int32)(float)((mRotation + 90) % 360);
            AdjustedImageThumbnail.RotateFlip(RotateFlipType.Rotate90FlipNone);
            CroppedImageThumbnail.RotateFlip(RotateFlipType.Rotate90FlipNone);
            AdjustedImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
            CroppedImagePhysicalSizeInMM = new SizeF(CroppedImagePhysicalSizeInMM.Height, CroppedImagePhysicalSizeInMM.Width);
            ActualCroppedImagePhysicalSizeInMM = new SizeF(ActualCroppedImagePhysicalSizeInMM.Height, ActualCroppedImagePhysicalSizeInMM.Width);
        }

        /// <summary>
        /// Mirrors RotateRight in the counterclockwise direction, with the same order of rotating
        /// the bitmaps before swapping the sizes.
        /// </summary>
        public void RotateLeft()
        {
            ImagesInSyncWithDisk = false;

            // The C# remainder keeps the sign of the dividend, so left turns from 0 give -90,
            // -180, -270 and then -360 % 360 = 0. LoadAdjustedImage maps these negative values
            // back onto the right rotations.
            mRotation = (Int32)(float)((mRotation - 90) % 360);
            AdjustedImageThumbnail.RotateFlip(RotateFlipType.Rotate270FlipNone);
            CroppedImageThumbnail.RotateFlip(RotateFlipType.Rotate270FlipNone);
            AdjustedImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
            CroppedImagePhysicalSizeInMM = new SizeF(CroppedImagePhysicalSizeInMM.Height, CroppedImagePhysicalSizeInMM.Width);
            ActualCroppedImagePhysicalSizeInMM = new SizeF(ActualCroppedImagePhysicalSizeInMM.Height, ActualCroppedImagePhysicalSizeInMM.Width);
        }

		/// <summary>
		/// Drops the references to all four bitmaps by setting them to null.
		/// </summary>
		public void Dispose()
		{
            if (AdjustedImage != null)
			{
				AdjustedImage = null;
			}
			if (OriginalImage != null)
			{
				OriginalImage = null;
			}
			if (CroppedImageThumbnail != null)
			{
				CroppedImageThumbnail = null;
			}
			if (AdjustedImageThumbnail != null)
			{
				AdjustedImageThumbnail = null;
			}
		}

        /// <summary>
        /// Derives the DPI from the adjusted image's pixel size over the new size in inches. For
        /// example, 2550 pixels over 215.9 mm gives 300. AdjustedImage must be loaded.
        /// </summary>
        public static void AdjustSize(Scan scan, System.Drawing.SizeF newSize)
        {
            System.Drawing.SizeF lDPI = scan.DPI;

            if (Math.Abs(scan.Rotation) == 90 || Math.Abs(scan.Rotation) == 270)
            {
                lDPI.Width = (Single)scan.AdjustedImage.Width / (newSize.Width / 25.4F);
                lDPI.Height = (Single)scan.AdjustedImage.Height / (newSize.Height / 25.4F);
            }
            else
            {
                lDPI.Width = (Single)scan.AdjustedImage.Width / (newSize.Width / 25.4F);
                lDPI.Height = (Single)scan.AdjustedImage.Height / (newSize.Height / 25.4F);
            }

            // Setting the actual size also recomputes mActualDPI through its setter. The flag then
            // stops LoadAdjustedImage from replacing this size with one derived from the crop.
            scan.ActualCroppedImagePhysicalSizeInMM = newSize;
            scan.ActualSizeModified = true;
            scan.DPI = lDPI;
            // ActualDPI is written again from the size just stored, using the same
            // pixel-over-inches formula.
            scan.ActualDPI = new SizeF((Single)scan.AdjustedImage.Width / (scan.ActualCroppedImagePhysicalSizeInMM.Width / 25.4F), (Single)scan.AdjustedImage.Height / (scan.ActualCroppedImagePhysicalSizeInMM.Height / 25.4F));
        }

        /// <summary>
        /// Removes the archive entries and in-memory copies of the adjusted image and both
        /// thumbnails, along with their entries in the project's unsaved-thumbnail dictionaries.
        /// When aIncludeOriginalImage is true, the original's entry, its unsaved source path and
        /// the in-memory original go as well.
        /// </summary>
        public static void DeleteCache(Scan aScan, String aFilePath, Boolean aIncludeOriginalImage)
        {
            String lFolder = aScan.ID.ToString("n");

            // Marked out of sync first, so the next SaveImages rebuilds and writes the derived
            // images.
            aScan.ImagesInSyncWithDisk = false;

            String lOriginalImageFilePath = lFolder + "_OriginalImage.png";
            String lAdjustedImageFilePath = lFolder + "_AdjustedImage.png";
            String lCroppedImageThumbnailFilePath = lFolder + "_CroppedImageThumbnail.png";
            String lAdjustedImageThumbnailFilePath = lFolder + "_AdjustedImageThumbnail.png";

            CompressionUtil.DeleteFile(lAdjustedImageFilePath, aFilePath);
            CompressionUtil.DeleteFile(lCroppedImageThumbnailFilePath, aFilePath);
            CompressionUtil.DeleteFile(lAdjustedImageThumbnailFilePath, aFilePath);
            // Removing a key that is not present is a no-op for Dictionary.Remove, so calling this
            // repeatedly is harmless.
            Project.UnsavedAdjustedThumbnailImages.Remove(aScan.ID);
            Project.UnsavedCroppedThumbnailImages.Remove(aScan.ID);
            if (aScan.AdjustedImage != null)
            {
                aScan.AdjustedImage = null;
            }
            // Without the original's entry or unsaved path, later loads of this scan find no
            // original and LoadAdjustedImage falls back to the sessions_empty resource.
            if (aIncludeOriginalImage)
            {
                CompressionUtil.DeleteFile(lOriginalImageFilePath, aFilePath);
                Project.UnsavedOriginalImages.Remove(aScan.ID);
                if (aScan.OriginalImage != null)
                {
                    aScan.OriginalImage = null;
                }
            }
            if (aScan.CroppedImageThumbnail != null)
            {
                aScan.CroppedImageThumbnail = null;
            }
            if (aScan.AdjustedImageThumbnail != null)
            {
                aScan.AdjustedImageThumbnail = null;
            }
        }
    }
}
