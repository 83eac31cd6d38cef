using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using RootSnap.Utilities;
using System.Drawing;
using Ionic.Zip;
using System.Runtime.Serialization;

namespace RootSnap.Data.Deprecated {
    /// <summary>the root serialized scan element</summary>
    [Serializable]
    [XmlRoot("ScanXML")]
    public class Scan {

        /// <summary>a business unit distinguishing one scan from another</summary>
        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();
        /// <summary>the user/worker who performed this scan</summary>
        [XmlElement("User")]
        public string User = "";
        /// <summary>an experiment name</summary>
        [XmlElement("Experiment")]
        public string Experiment = "";
        /// <summary>date of imaging</summary>
        [XmlElement("CreatedDate")]
        public DateTime Created = new DateTime(DateTime.Now.Ticks);

        /// <summary>
        /// This default applies when a file leaves out the Threshold element, because XmlSerializer
        /// only sets the elements that are present.
        /// </summary>
        private float mThreshold = 0.3f;
        /// <summary>Image adjustment - continuous value of threshhold</summary>
        [XmlElement("Threshold")]
        public float Threshold {
            get { return mThreshold; }
            set { mThreshold = value; }
        }
        private float mSoilRootRatio = 0.0f;
        /// <summary>Image adjustment - soil:root ratio for image removal</summary>
        [XmlElement("SoilRootRatio")]
        public float SoilRootRatio {
            get { return mSoilRootRatio; }
            set { mSoilRootRatio = value; }
        }
        /// <summary>
        /// Contrast, brightness and gamma default to 1.0, and the soil:root ratio defaults to 0.
        /// Older files that lack these elements keep these values.
        /// </summary>
        private float mContrast = 1.0f;
        /// <summary>Image adjustment - contrast</summary>
        [XmlElement("Contrast")]
        public float Contrast {
            get { return mContrast; }
            set { mContrast = value; }
        }
        private float mBrightness = 1.0f;
        /// <summary>Image adjustment - brightness</summary>
        [XmlElement("Brightness")]
        public float Brightness {
            get { return mBrightness; }
            set { mBrightness = value; }
        }
        private float mGamma = 1.0f;
        /// <summary>Image adjustment - gamma</summary>
        [XmlElement("Gamma")]
        public float Gamma {
            get { return mGamma; }
            set { mGamma = value; }
        }

        /// <summary>Image adjustment - if inverted true, initial image is subtracted from 255,255,255 absolute maximum of RGB space.</summary>
        [XmlElement("DarkSoil")]
        public bool DarkSoil = false;

        /// <summary>
        /// This has no XmlElement attribute, but it is a public read/write property, so
        /// XmlSerializer still writes it as ImagePath.
        /// </summary>
        private string mImagePath = "";
        /// <summary>Temporary vairable during crop</summary>
        public string ImagePath {
            get { return mImagePath; }
            set { mImagePath = value; }
        }

        /// <summary>
        /// PointF serializes its X and Y. IsEmpty is also public, but it is read-only, so it is
        /// skipped.
        /// </summary>
        private PointF m_RootPointOffset = PointF.Empty;
        /// <summary>The point that the roots were drawn offset from the corner or tube(temp)</summary>
        [XmlElement("PointOffset")]
        public PointF RootsOffset {
            get { return m_RootPointOffset; }
            set { m_RootPointOffset = value; }
        }

        /// <summary>
        ///Crop Area stored as offset from top left
        /// ABOVE: (0 based)window height - 1 height
        /// RIGHT : window width - 1 width
        /// CUT AREA: scan.image.width-1-cutarear.right, scan.image.top+cutarea.height
        /// </summary>
        [Serializable]
        public class CropArea: System.Runtime.Serialization.ISerializable {
            /// <summary>default new CropArea</summary>
            public CropArea() {
            }
            
            /// <summary>create a crop area with a specific size</summary>
            /// <param name="aLeft"></param>
            /// <param name="aTop"></param>
            /// <param name="aRight"></param>
            /// <param name="aBottom"></param>
            public CropArea(float aLeft, float aTop, float aRight, float aBottom) {
                Left = aLeft;
                Right = aRight;
                Top = aTop;
                Bottom = aBottom;
            }
            /// <summary>parse 0,0,0,0 as top, right, bottom, left</summary>
            /// <param name="aValue"></param>
            /// <returns></returns>
            public static CropArea Parse(string aValue) {
                // This matches CropData.Parse: the text order is top, right, bottom, left. At
                // least four parts are required, or indexing throws.
                CropArea ca = new CropArea(0,0,0,0);
                string[] temp = aValue.Split(',');
                ca.Top = (float)StringUtil.GetNumber(temp[0]);
                ca.Right = (float)StringUtil.GetNumber(temp[1]);
                ca.Bottom = (float)StringUtil.GetNumber(temp[2]);
                ca.Left = (float)StringUtil.GetNumber(temp[3]);
                return ca;
            }
            /// <summary>0,0,0,0 as top, right, bottom, left</summary>
            public override string ToString() {
                
                // The output order must stay in step with Parse so that stored strings can be read
                // back.
                return Top+", "+Right+", "+Bottom+", "+Left;
            }
            /// <summary>the left coordinate</summary>
            public float Left = 0;
            /// <summary>the right coordinate</summary>
            public float Right = 0;
            /// <summary>the top coordinate</summary>
            public float Top = 0;
            /// <summary>the bottom coordinate</summary>
            public float Bottom = 0;


            #region ISerializable Members
            /// <summary>serialization ctor</summary>
            public CropArea(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) {
                //just cast without making sure they can be cast because this initializer must work.
                Top = (float)info.GetValue("Top", typeof(float));
                // The keys are matched by name. Renaming one breaks existing binary-serialized
                // data.
                Left = (float)info.GetValue("Left", typeof(float));
                Bottom = (float)info.GetValue("Bottom", typeof(float));
                Right = (float)info.GetValue("Right", typeof(float));            
            }
            /// <summary>serialc info</summary>
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) {
                info.AddValue("Top", Top);
                info.AddValue("Right", Right);
                info.AddValue("Bottom", Bottom);
                info.AddValue("Left", Left);
            }

            #endregion
        }

        /// <summary>the crop data</summary>
        [XmlElement("CropArea")]
        public CropArea CroppedArea = new CropArea(0, 0, 0, 0);

        /// <summary>a list of the roots created from the scan</summary>
        public List<Root> Roots = new List<Root>();

        /// <summary>the offset the image was dragged to correct for sensor rolling</summary>
        [XmlElement("ImageOffset")]
        public PointF ImageOffset = new PointF(0.0f, 0.0f);

        /// <summary>
        /// SizeF.Empty (0,0) stays in place until cropping sets the physical size, and for files
        /// that do not have the element.
        /// </summary>
        private SizeF mCroppedImagePhysicalSizeInMM = SizeF.Empty;
        /// <summary>
        /// The width and height physical size of the cropped image in millimeters.
        /// This is calculated after cropping
        /// </summary>
        [XmlElement("CroppedImagePhysicalSize")]
        public SizeF CroppedImagePhysicalSizeInMM {
            get { return mCroppedImagePhysicalSizeInMM; }
            set { mCroppedImagePhysicalSizeInMM = value; }
        }

        private SizeF mSourceImagePhysicalSizeInMM = SizeF.Empty;
        /// <summary>
        /// The width and height physical size of the source image in millimeters.
        /// This is calculated after cropping
        /// </summary>
        [XmlElement("SourceImagePhysicalSize")]
        public SizeF SourceImagePhysicalSizeInMM {
            get { return mSourceImagePhysicalSizeInMM; }
            set { mSourceImagePhysicalSizeInMM = value; }
        }

        private SizeF mDPI = SizeF.Empty;
        /// <summary>the dots per inch of the scanner used</summary>
        [XmlElement("DPI")]
        public SizeF DPI {
            get { 
                // An unset or zero DPI reads as 96x96, so calculations from pixels to inches never
                // divide by zero. Because the getter returns 96 in that case, XmlSerializer also
                // writes 96 instead of 0.
                if (mDPI == SizeF.Empty) return new SizeF(96,96);
                return mDPI;
            }
            set { mDPI = value; }
        }
    }
}
