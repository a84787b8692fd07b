/*
 * Describes a spring element joining two node indices, with a type code, a rotation value,
 * stiffness values, line geometry, group and user text. The type code selects both the preview
 * color from a ColorSetting and a short label; both methods accept only 0, 1 and 2 and throw
 * ArgumentException for any other value.
 */
using System;
using Rhino.Geometry;
using EEL;

namespace DATA
{
    public class SpringElement
    {
        int no;
        int i;
        int j;
        public int type;
        double rad;
        public Line ln;
        public double[] Stiffness;
        public string group;
        public string userText;
        public EEL.Analysis.LineElementStress Stress;


        /// <summary>
        /// Leaves I, J, type and RotateAxis at zero and Stress null; Stiffness starts as six zeros.
        /// </summary>
        public SpringElement()
        {
            no = 0;
            Stiffness = new double[6];
            ln = new Line();
            group = string.Empty;
            userText = "";
        }


        /// <summary>
        /// Keeps a reference to the passed stiffness array rather than a copy, so later changes to
        /// that array show through Stiffness; passing null leaves Stiffness null.
        /// </summary>
        public SpringElement(int n, int i, int j, int t, double r, double[] k, Line line, string groupIn, string usertext)
        {
            No = n;
            I = i;
            J = j;
            type = t;
            rad = r;
            Stiffness = k;
            ln = line;
            group = groupIn;
            userText = usertext;
        }

        public int No
        {
            get
            {
                return no;
            }
            set
            {
                no = value;
            }
        }

        public int I
        {
            get
            {
                return i;
            }
            set
            {
                i = value;
            }
        }

        public int J
        {
            get
            {
                return j;
            }
            set
            {
                j = value;
            }
        }
        public double RotateAxis
        {
            get
            {
                return rad;
            }
            set
            {
                rad = value;
            }
        }

        public System.Drawing.Color GetPreviewElementColor(ColorSetting colorSetting)
        {
            // Code 0 maps to the general spring color, 1 to the tension color and 2 to the
            // compression color, matching the labels returned by GetElementTypeText.
            switch (this.type)
            {
                case 0: return colorSetting.SpringGeneral;
                case 1: return colorSetting.SpringTension;
                case 2: return colorSetting.SpringCompression;
                default:
                    throw new ArgumentException("ばね要素要素タイプが正しくありません。\nSpringTypeインプットを修正してください。");
            }
        }
        public string GetElementTypeText()
        {
            switch (this.type)
            {
                case 0: return "General";
                case 1: return "Tens";
                case 2: return "Comp";
                default:
                    throw new ArgumentException("ばね要素要素タイプが正しくありません。\nSpringTypeインプットを修正してください。");
            }
        }
    }
}
