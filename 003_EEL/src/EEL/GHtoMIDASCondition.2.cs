using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Security.Policy;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// Plain six-field value holder with public fields, used for per-node deformation results.
    /// </summary>
    public struct Pair6<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;
        public TValue6 Value6;

        public Pair6(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
            this.Value5 = value5;
            this.Value6 = value6;
        }
    }

    /// <summary>
    /// Same layout as Pair6; the two are separate types and do not convert into each other.
    /// </summary>
    public struct ValuePair6<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;
        public TValue6 Value6;

        public ValuePair6(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
            this.Value5 = value5;
            this.Value6 = value6;
        }
    }

    /// <summary>
    /// Generic value holders follow: public mutable fields, so a copy taken from a List element
    /// must be written back for a change to stick.
    /// </summary>
    public struct ValuePair<TValue1, TValue2>
    {
        public TValue1 Value1;
        public TValue2 Value2;

        public ValuePair(TValue1 value1, TValue2 value2)
        {
            this.Value1 = value1;
            this.Value2 = value2;
        }
    }

    /// <summary>
    /// Three-field holder, used for wall list rows.
    /// </summary>
    public struct ValuePair3<TValue1, TValue2, TValue3>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;

        public ValuePair3(TValue1 value1, TValue2 value2, TValue3 value3)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
        }
    }

    /// <summary>
    /// Seven-field holder, used for boundary flags and wall elements.
    /// </summary>
    public struct ValuePair7<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;
        public TValue6 Value6;
        public TValue7 Value7;

        public ValuePair7(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
            this.Value5 = value5;
            this.Value6 = value6;
            this.Value7 = value7;
        }
    }
    /// <summary>
    /// Eight-field holder, used for meshes and point loads.
    /// </summary>
    public struct ValuePair8<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;
        public TValue6 Value6;
        public TValue7 Value7;
        public TValue8 Value8;

        public ValuePair8(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
            this.Value5 = value5;
            this.Value6 = value6;
            this.Value7 = value7;
            this.Value8 = value8;
        }
    }
    /// <summary>
    /// Nine-field holder, used for element and section rows.
    /// </summary>
    public struct ValuePair9<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8, TValue9>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;
        public TValue6 Value6;
        public TValue7 Value7;
        public TValue8 Value8;
        public TValue9 Value9;

        public ValuePair9(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8, TValue9 value9)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
            this.Value5 = value5;
            this.Value6 = value6;
            this.Value7 = value7;
            this.Value8 = value8;
            this.Value9 = value9;
        }
    }
}
