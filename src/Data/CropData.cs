using System;

namespace RootSnap.Data {
    /// <summary>Same crop data structures as used by Scan but will do for individual roots</summary>
    [Serializable]
    public class CropData : System.Runtime.Serialization.ISerializable {
        /// <summary>default new CropData</summary>
        public CropData() {
        }
        /// <summary>create a crop area with a specific size</summary>
        public CropData(float aLeft, float aTop, float aRight, float aBottom) {
            Left = aLeft;
            Right = aRight;
            Top = aTop;
            Bottom = aBottom;
        }

        /// <summary>parse 0,0,0,0 as top, right, bottom, left</summary>
        public static CropData Parse(string aValue) {
            // Every edge starts at zero, so the fields that the split assigns below all get
            // overwritten and nothing is left unset.
            CropData ca = new CropData(0, 0, 0, 0);
            // The input must have at least four comma-separated parts, or the indexing below
            // throws IndexOutOfRangeException. Any parts after the fourth are ignored.
            string[] temp = aValue.Split(',');
            // The order here is top, right, bottom, left, which is not the constructor's left,
            // top, right, bottom. For example, "1,2,3,4" gives Top=1, Right=2, Bottom=3, Left=4.
            ca.Top = (float)RootSnap.Utilities.StringUtil.GetNumber(temp[0]);
            ca.Right = (float)RootSnap.Utilities.StringUtil.GetNumber(temp[1]);
            ca.Bottom = (float)RootSnap.Utilities.StringUtil.GetNumber(temp[2]);
            ca.Left = (float)RootSnap.Utilities.StringUtil.GetNumber(temp[3]);
            return ca;
        }

        /// <summary>0,0,0,0 as top, right, bottom, left</summary>
        public override string ToString() {
            // This writes the same order that Parse reads, so a round trip keeps the values. The
            // ", " separator is fine because each part is passed through GetNumber, which reads
            // '.' as the decimal point whatever the user's locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", Top, Right, Bottom, Left);
        }

        /// <summary>The left coordinate</summary>
        public float Left = 0;
        /// <summary>The right coordinate</summary>
        public float Right = 0;
        /// <summary>The top coordinate</summary>
        public float Top = 0;
        /// <summary>The bottom coordinate</summary>
        public float Bottom = 0;


        #region ISerializable Members

        /// <summary>serialization ctor</summary>
        public CropData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) {
            //just cast without making sure they can be cast because this initializer must work.
            Top = (float)info.GetValue("Top", typeof(float));
            // The entries are looked up by name, so the read order does not have to match the
            // write order in GetObjectData. The key strings do have to match.
            Left = (float)info.GetValue("Left", typeof(float));
            Bottom = (float)info.GetValue("Bottom", typeof(float));
            Right = (float)info.GetValue("Right", typeof(float));
        }
        /// <summary>serialc info</summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) {
            // These key names must stay the same as the ones the serialization constructor reads,
            // or older data will fail to load.
            info.AddValue("Top", Top);
            info.AddValue("Right", Right);
            info.AddValue("Bottom", Bottom);
            info.AddValue("Left", Left);
        }

        #endregion
    }
}
