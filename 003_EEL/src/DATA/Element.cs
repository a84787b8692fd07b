using EEL;
using EEL.Analysis;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace DATA
{
    public class Element
    {
        //setting value
        private int no;
        private int i;
        private int j;
        private string material;
        private string section;
        private double length;
        /// <summary>
        /// These start at 0 from their initializers, but the parameterless constructor raises them
        /// to 1.0 and the long constructor overwrites them with its arguments.
        /// </summary>
        private double joint_yi = 0;
        private double joint_yj = 0;
        private double joint_zi = 0;
        private double joint_zj = 0;
        /// <summary>
        /// The k factors start at 1.0, and both constructors set them back to 1.0 because neither
        /// takes them as arguments.
        /// </summary>
        public double kyi = 1.0;
        public double kyj = 1.0;
        public double kzi = 1.0;
        public double kzj = 1.0;

        public double EIy = 0;
        public double EIz = 0;
        public double weight = 0;
        public double volume = 0;
        public double weight_steelbar_main = 0;
        public double weight_steelbar_band = 0;

        public int type = 0;
        public int structureType = 0;
        /// <summary>
        /// sec_no and mat_no are numbers kept separately from the Sec and Mat name strings; neither
        /// constructor sets them, so they stay 0 until assigned.
        /// </summary>
        public int sec_no;
        public int mat_no;
        private double rad = 0;
        public Line ln;
        public string position = "";
        public string group = string.Empty;
        public int floorNo = 0;

        public string userText = "";

        /// <summary>
        /// offsetStart and offsetEnd have no initializer. The parameterless constructor creates
        /// 3-element arrays for them, but the long constructor does not, so on that path they stay
        /// null.
        /// </summary>
        public double[] offsetStart;
        public double[] offsetEnd;
        public double[] offsetStartSTB = new double[3];
        public double[] offsetEndSTB = new double[3];

        public Line TransferedLine = new Line();

        public double[] finishing = new double[4];
        public double[] bucklingParamter = new double[2] { 1.0, 1.0 };

        /// <summary>
        /// ID starts at -1 unless the long constructor supplies a value.
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// CMQ and Stress start null, and neither constructor sets them.
        /// </summary>
        public List<EEL.Analysis.CMQ> CMQ;
        public LineElementStress Stress;

        public Element()
        {
            no = 0;
            i = j = 0;
            material = "";
            section = "";
            length = 0;
            structureType = 0;
            joint_yi = 1.0;
            joint_yj = 1.0;
            joint_zi = 1.0;
            joint_zj = 1.0;
            kyi = 1.0;
            kyj = 1.0;
            kzi = 1.0;
            kzj = 1.0;
            EIy = 0;
            EIz = 0;
            rad = 0.0;
            ln = new Line();
            position = "";
            group = String.Empty;
            floorNo = 0;
            userText = "";
            offsetStart = new double[3];
            offsetEnd = new double[3];
            offsetStartSTB = new double[3];
            offsetEndSTB = new double[3];
            TransferedLine = new Line();
            finishing = new double[4];
            bucklingParamter = new double[2] { 1.0, 1.0 };
            ID = -1;
        }
        /// <summary>
        /// Arguments are stored through properties that only keep the value, so nothing checks
        /// their range or null. r goes to RotateAxis, typ to the type used by the preview helpers,
        /// and styp to structureType.
        /// </summary>
        public Element(int n, int i, int j, double len, string mat, string sec, double r, double jyi, double jyj, double jzi, double jzj, int typ, int styp, Line line, string positionIn, string groupIn, int floorIn, string usertext, int id)
        {
            No = n;
            I = i;
            J = j;
            Length = len;
            Mat = mat;
            Sec = sec;
            JointYI = jyi;
            JointYJ = jyj;
            JointZI = jzi;
            JointZJ = jzj;
            kyi = 1.0;
            kyj = 1.0;
            kzi = 1.0;
            kzj = 1.0;
            EIy = 0;
            EIz = 0;
            type = typ;
            rad = r;
            ln = line;
            structureType = styp;
            position = positionIn;
            group = groupIn;
            floorNo = floorIn;
            userText = usertext;
            TransferedLine = new Line();
            offsetStartSTB = new double[3];
            offsetEndSTB = new double[3];
            finishing = new double[4];
            bucklingParamter = new double[2] { 1.0, 1.0 };
            ID = id;
        }

        //get-set
        public int No { get { return no; } set { no = value; } }
        public int I { get { return i; } set { i = value; } }
        public int J { get { return j; } set { j = value; } }
        public string Mat { get { return material; } set { material = value; } }
        public string Sec { get { return section; } set { section = value; } }
        public double Length { get { return length; } set { length = value; } }
        public double RotateAxis { get { return rad; } set { rad = value; } }
        //Structa P1062 joint strength
        public double JointYI { get { return joint_yi; } set { joint_yi = value; } }
        public double JointYJ { get { return joint_yj; } set { joint_yj = value; } }
        public double JointZI { get { return joint_zi; } set { joint_zi = value; } }
        public double JointZJ { get { return joint_zj; } set { joint_zj = value; } }

        /// <summary>
        /// Maps type to a color from the given settings. For example, type 2 returns
        /// colorSetting.BeamTension, while type 4 or -1 throws with a message asking the user to
        /// correct the ElementType input.
        /// </summary>
        public System.Drawing.Color GetPreviewElementColor(ColorSetting colorSetting)
        {
            switch (type)
            {
                case 0:
                    return colorSetting.BeamColumn;

                case 1:
                    return colorSetting.BeamTruss;

                case 2:
                    return colorSetting.BeamTension;

                case 3:
                    return colorSetting.BeamCompression;

                default:
                    throw new ArgumentException("梁要素タイプが正しくありません。\nElementTypeインプットを修正してください。");
            }
        }
        /// <summary>
        /// Uses the same cases 0 to 3 as GetPreviewElementColor. For example, type 1 gives "Truss"
        /// here and BeamTruss there, and any other type throws the same exception.
        /// </summary>
        public string GetElementTypeText()
        {
            switch (type)
            {
                case 0:
                    return "Beam";

                case 1:
                    return "Truss";

                case 2:
                    return "Tens";

                case 3:
                    return "Comp";

                default:
                    throw new ArgumentException("梁要素タイプが正しくありません。\nElementTypeインプットを修正してください。");
            }
        }
    }
}
