/*
 * Describes one plate element with four node indices, A to D, a material name, a thickness number,
 * a rotation, a type, mesh geometry, a group, user text and a preview color. It also maps its
 * integer type to a preview color or a short label. The color starts at the default mesh element
 * color. The long constructor takes a color together with a flag that records whether it was
 * given, and IsColorSpecified can be set only from inside the class.
 */
using EEL;
using Rhino.Geometry;
using System;

namespace DATA
{
    public class MeshElement
    {
        //Setting value
        private int no;
        private int A;
        private int B;
        private int C;
        private int D;
        private string material;
        private string section;
        public int type = 0;
        /// <summary>
        /// thick_no is public and also reachable through Thick, and both read and write this same
        /// field.
        /// </summary>
        public int thick_no;
        public int mat_no;
        private double rad = 0;
        public Mesh ms;
        public string group = string.Empty;
        public string userText = "";

        public System.Drawing.Color color = EEL.DefaultColor.MeshElement;
        /// <summary>
        /// Because the setter is private, only the constructors change this flag, and the
        /// parameterless constructor leaves it false.
        /// </summary>
        public bool IsColorSpecified { get; private set; } = false;


        public MeshElement()
        {
            no = 0;
            A = B = C = D = 0;
            material = "";
            section = "";
            rad = 0.0;
            ms = new Mesh();
            group = String.Empty;
            userText = "";
            // Sets the same default as the initializer, and IsColorSpecified stays false.
            color = DefaultColor.MeshElement;
        }
        public MeshElement(int n, int a, int b, int c, int d, string mat, int thick, double r, int typ, Mesh mesh, string groupIn, string usertext, System.Drawing.Color color, bool isColorSpecified)
        {
            No = n;
            A = a;
            B = b;
            C = c;
            D = d;
            Mat = mat;
            Thick = thick;
            type = typ;
            rad = r;
            ms = mesh;
            group = groupIn;
            userText = usertext;
            // The parameter color hides the field, so this.color is needed to store it.
            this.color = color;
            this.IsColorSpecified = isColorSpecified;
        }

        //get-set
        public int No { get { return no; } set { no = value; } }
        public int indexA { get { return A; } set { A = value; } }
        public int indexB { get { return B; } set { B = value; } }
        public int indexC { get { return C; } set { C = value; } }
        public int indexD { get { return D; } set { D = value; } }
        public string Mat { get { return material; } set { material = value; } }
        public int Thick { get { return thick_no; } set { thick_no = value; } }
        public double RotateAxis { get { return rad; } set { rad = value; } }

        /// <summary>
        /// Types 0 and 1 share PlateThickNotDrilling, type 2 gives PlateThickDrilling and type 3
        /// gives PlateThinDrilling. Any other type throws ArgumentException with a message asking
        /// the user to fix the ThickType input.
        /// </summary>
        public System.Drawing.Color GetPreviewElementColor(ColorSetting colorSetting)
        {
            switch (type)
            {
                case 0:
                    return colorSetting.PlateThickNotDrilling;

                case 1:
                    return colorSetting.PlateThickNotDrilling;

                case 2:
                    return colorSetting.PlateThickDrilling;

                case 3:
                    return colorSetting.PlateThinDrilling;

                default:
                    throw new ArgumentException("板要素タイプが正しくありません。\nMeshElementコンポーネントのThickTypeインプットを修正してください。");
            }
        }
        /// <summary>
        /// Covers the same four cases as the color method; for example, type 2 gives "Thick Dri"
        /// and type 3 gives "Thin Dri", and any other type throws the same exception.
        /// </summary>
        public string GetElementTypeText()
        {
            switch (type)
            {
                case 0:
                    return "Thick";

                case 1:
                    return "Thin";

                case 2:
                    return "Thick Dri";

                case 3:
                    return "Thin Dri";

                default:
                    throw new ArgumentException("板要素タイプが正しくありません。\nMeshElementコンポーネントのThickTypeインプットを修正してください。");
            }
        }
    }
}
