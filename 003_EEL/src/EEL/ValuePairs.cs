/*
 * Defines mutable generic structs that bundle a fixed number of values, from two up to
 * twenty-three, as public fields Value1 onward. Each constructor copies its arguments into those
 * fields in order. The condition classes store their table rows as lists of these structs.
 * Assigning one, or reading it through a List<T> indexer, yields a copy, so changing a field of
 * list[i] directly does not compile. A caller must read the element, change the copy and store it
 * back. Pair6 and Pair12 share their layouts with ValuePair6 and ValuePair12 but are separate
 * types.
 */
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Security.Policy;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// Used for SnapCondition's deformation rows of six doubles. No == operator is defined, so
    /// comparing two rows needs Equals, which for a struct compares every field.
    /// </summary>
    public struct Pair6<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6>
    {
        /// <summary>
        /// The fields are public and writable. Changing a copy held in a local variable leaves the
        /// row stored in a list as it was.
        /// </summary>
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;
        public TValue6 Value6;

        /// <summary>
        /// Arguments are positional. With six same-typed doubles, two swapped arguments still
        /// compile, so the order must match what readers of Value1 to Value6 expect.
        /// </summary>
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
    /// Same field layout as Pair6, but the compiler treats the two as unrelated types with no
    /// conversion between them.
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
    /// The two-field form. A default instance leaves both fields at their type defaults: 0 for
    /// numbers, null for strings and other reference types.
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
    /// GHtoMIDASCondition fills it for wall list rows as string, double, string.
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
    /// Serves two shapes in GHtoMIDASCondition: wall element rows of four doubles and three
    /// strings, and boundary rows of seven ints.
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

        /// <summary>
        /// For the all-int boundary form, a swapped pair of arguments compiles unnoticed. The first
        /// argument always lands in Value1 and the seventh in Value7.
        /// </summary>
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
    /// Holds mesh rows as four doubles, two strings, a double and an int. Holds point load rows as
    /// an int, six doubles and a string.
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
    /// Holds element rows in GHtoMIDASCondition as two doubles, two strings and five doubles. Holds
    /// section rows in SnapCondition as a string and eight doubles.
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

    /// <summary>
    /// Four-field holder, used for node, thickness, load and material estimate rows.
    /// </summary>
    public struct ValuePair4<TValue1, TValue2, TValue3, TValue4>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;

        /// <summary>
        /// The generic arguments fix which parameters each list accepts. Node rows take three
        /// doubles and an int, gravity load rows three doubles and a string, and thickness rows an
        /// int, two doubles and a string.
        /// </summary>
        public ValuePair4(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
        }
    }

    /// <summary>
    /// Five-field holder, used for element estimate rows.
    /// </summary>
    public struct ValuePair5<TValue1, TValue2, TValue3, TValue4, TValue5>
    {
        public TValue1 Value1;
        public TValue2 Value2;
        public TValue3 Value3;
        public TValue4 Value4;
        public TValue5 Value5;

        /// <summary>
        /// SnapCondition's element estimate rows fill it as an int, a string and three doubles.
        /// </summary>
        public ValuePair5(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            this.Value4 = value4;
            this.Value5 = value5;
        }
    }

    /// <summary>
    /// Ten-field holder, used for spring and load list rows.
    /// </summary>
    public struct ValuePair10<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8, TValue9, TValue10>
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
        public TValue10 Value10;

        /// <summary>
        /// Spring rows fill all ten slots with doubles. Load list rows repeat the pattern string,
        /// string, double three times and end with a string, so the same constructor accepts both
        /// orders only through the generic arguments.
        /// </summary>
        public ValuePair10(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8, TValue9 value9, TValue10 value10)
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
            this.Value10 = value10;
        }
    }

    /// <summary>
    /// Eleven-field holder, used for material rows.
    /// </summary>
    public struct ValuePair11<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8, TValue9, TValue10, TValue11>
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
        public TValue10 Value10;
        public TValue11 Value11;

        /// <summary>
        /// Material rows fill it as three strings followed by eight doubles.
        /// </summary>
        public ValuePair11(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8, TValue9 value9, TValue10 value10, TValue11 value11)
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
            this.Value10 = value10;
            this.Value11 = value11;
        }
    }

    /// <summary>
    /// Twelve-field holder, used for member stresses (both ends) and stress ratio rows.
    /// </summary>
    public struct ValuePair12<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8, TValue9, TValue10, TValue11, TValue12>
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
        public TValue10 Value10;
        public TValue11 Value11;
        public TValue12 Value12;

        /// <summary>
        /// Each of the twelve positional arguments maps one-to-one onto Value1 through Value12.
        /// Copying an instance copies all twelve fields.
        /// </summary>
        public ValuePair12(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8, TValue9 value9, TValue10 value10, TValue11 value11, TValue12 value12)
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
            this.Value10 = value10;
            this.Value11 = value11;
            this.Value12 = value12;
        }
    }

    /// <summary>
    /// Twenty-three-field holder, used for joint list rows.
    /// </summary>
    public struct ValuePair23<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8, TValue9, TValue10, TValue11, TValue12, TValue13, TValue14, TValue15, TValue16, TValue17, TValue18, TValue19, TValue20, TValue21, TValue22, TValue23>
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
        public TValue10 Value10;
        public TValue11 Value11;
        public TValue12 Value12;
        public TValue13 Value13;
        public TValue14 Value14;
        public TValue15 Value15;
        public TValue16 Value16;
        public TValue17 Value17;
        public TValue18 Value18;
        public TValue19 Value19;
        public TValue20 Value20;
        public TValue21 Value21;
        public TValue22 Value22;
        public TValue23 Value23;

        /// <summary>
        /// Joint list rows fill it as two strings, twenty doubles and a closing string. Each read
        /// from JointListValues copies all twenty-three fields, so code that updates a row must
        /// write the changed copy back to the list.
        /// </summary>
        public ValuePair23(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8, TValue9 value9, TValue10 value10, TValue11 value11, TValue12 value12, TValue13 value13, TValue14 value14, TValue15 value15, TValue16 value16, TValue17 value17, TValue18 value18, TValue19 value19, TValue20 value20, TValue21 value21, TValue22 value22, TValue23 value23)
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
            this.Value10 = value10;
            this.Value11 = value11;
            this.Value12 = value12;
            this.Value13 = value13;
            this.Value14 = value14;
            this.Value15 = value15;
            this.Value16 = value16;
            this.Value17 = value17;
            this.Value18 = value18;
            this.Value19 = value19;
            this.Value20 = value20;
            this.Value21 = value21;
            this.Value22 = value22;
            this.Value23 = value23;
        }
    }

    /// <summary>
    /// Same layout as ValuePair12, used for SNAP batch stresses; the two do not convert into each other.
    /// </summary>
    public struct Pair12<TValue1, TValue2, TValue3, TValue4, TValue5, TValue6, TValue7, TValue8, TValue9, TValue10, TValue11, TValue12>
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
        public TValue10 Value10;
        public TValue11 Value11;
        public TValue12 Value12;

        /// <summary>
        /// SnapCondition's stress rows fill all twelve slots with doubles. A default instance holds
        /// twelve zeros.
        /// </summary>
        public Pair12(TValue1 value1, TValue2 value2, TValue3 value3, TValue4 value4, TValue5 value5, TValue6 value6, TValue7 value7, TValue8 value8, TValue9 value9, TValue10 value10, TValue11 value11, TValue12 value12)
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
            this.Value10 = value10;
            this.Value11 = value11;
            this.Value12 = value12;
        }
    }
}
