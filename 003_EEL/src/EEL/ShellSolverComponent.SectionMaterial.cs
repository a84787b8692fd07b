/*
 * Turns the component's section, material, support and shell-mesh inputs into the solver's data
 * model: section and material records with derived properties, boundary records tied to node
 * indices, and element stiffness matrices. All the methods share state on the `data` object, plus
 * the `dimension` scale factor and the `Boundaries` input list. SetSection and SetMaterial read
 * `data.elements` and `data.nElement`, so elements must be loaded first. Make_tke_Shell looks
 * materials up by name in `data.materials`, so SetMaterial must run before it. Make_tke_Shell
 * builds each triangle or quad's stiffness through the Make_Shell overloads and TransformMatrix,
 * then passes it to Add_tks_3 or Add_tks_4.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Attributes;

namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Builds one DATA.Section per entry of `data.SectionList` and fills in its area, shear
        /// areas, second moments, torsion constant, section moduli and radii of gyration from the
        /// shape code in `type`. It then writes each element's `sec_no`. The code writes to
        /// `data.sections[i]`, so the record just added is at index i only when `data.sections` is
        /// empty on entry.
        /// </summary>
        public void SetSection()
        {
            // This is declared outside the loop. A rectangle whose side ratio matches no band
            // keeps the value left by an earlier rectangular section. One such ratio is NaN, which
            // happens when both sides are zero.
            double shearcoefficient = 0;
            // The count comes from the input list, not from `data.sections`, so sections added by
            // an earlier call are not counted.
            SectionCount = data.SectionList.Count;   //コンポーネントに与えられた断面数
            data.nSection = data.SectionList.Count;  //断面のテキストファイルに書き込む用

            for (int i = 0; i < data.SectionList.Count; i++)//全ての断面について
            {
                // Every shape reads p[0] to p[7] up front, so each SectionList entry needs at
                // least eight parameters even when its shape uses fewer.
                double input0 = data.SectionList[i].p[0];//rhino内で入力された数値
                double input1 = data.SectionList[i].p[1];
                double input2 = data.SectionList[i].p[2];
                double input3 = data.SectionList[i].p[3];
                double input4 = data.SectionList[i].p[4];
                double input5 = data.SectionList[i].p[5];
                double input6 = data.SectionList[i].p[6];
                double input7 = data.SectionList[i].p[7];
                // The section is appended before its type is checked, so an unrecognised type code
                // still gets a record, with only what the constructor sets.
                DATA.Section sec = new DATA.Section(data.SectionList[i].no, data.SectionList[i].name, 0, input0, input1, input2, input3, input4, input5, input6, input7);
                sec.SubBarCounts = data.SectionList[i].SubBarCounts;
                data.sections.Add(sec);

                // Four type codes share the solid rectangle formulas. Here input0 is the width
                // across the x axis and input1 is the depth, because Ix uses input1 cubed.
                if (data.SectionList[i].type == "SB"|| data.SectionList[i].type == "RC_Column_SB" || data.SectionList[i].type == "RC_Beam" || data.SectionList[i].type == "W_SB") //矩形断面の場合
                {
                    //input0:高さ(b) input1:幅(h)
                    data.sections[i].Type = 0;
                    // Worked example with input0 = 200 and input1 = 400: A = 80000, Ix =
                    // 200·400³/12 ≈ 1.067e9, and Iy = 400·200³/12 ≈ 2.667e8.
                    data.sections[i].A = input0 * input1;
                    // The shear area is 5/6 of the gross area and is used for both directions.
                    data.sections[i].Awx = 5.0 / 6.0 * input0 * input1;
                    data.sections[i].Awy = data.sections[i].Awx;
                    data.sections[i].Ix = input0 * Math.Pow(input1, 3.0) / 12.0;
                    data.sections[i].Iy = input1 * Math.Pow(input0, 3.0) / 12.0;
                    //T = G×θ(単位長さあたりの回転角度、1)×K(ねじり定数(存在箇所が異なる))
                    //T = G×θ(単位長さあたりの回転角度、1)×(Ix+Iyに関する項)(ねじり剛性(存在箇所が異なる))
                    //Ix，Iyはそれぞれ材の断面形状に応じて係数kx,kyをかける。
                    //kxとkyは辺長aとbの比(a/bのaは短辺)によってそれぞれ次のように変わる。
                    double a = Math.Max(input0, input1);
                    // Taking a as the longer side and b as the shorter side makes a/b at least 1,
                    // so the first band starts at 1.0. The table is searched in half-open bands
                    // [low, high).
                    double b = Math.Min(input0, input1);
                    if (a / b >= 1.0 && a / b < 1.1)
                    {
                        shearcoefficient = 0.1406;
                    }
                    else if (a / b >= 1.1 && a / b < 1.2)
                    {
                        shearcoefficient = 0.1540;
                    }
                    else if (a / b >= 1.2 && a / b < 1.3)
                    {
                        shearcoefficient = 0.1661;
                    }
                    else if (a / b >= 1.3 && a / b < 1.4)
                    {
                        shearcoefficient = 0.1771;
                    }
                    else if (a / b >= 1.4 && a / b < 1.5)
                    {
                        shearcoefficient = 0.1839;
                    }
                    else if (a / b >= 1.5 && a / b < 1.6)
                    {
                        shearcoefficient = 0.1958;
                    }
                    else if (a / b >= 1.6 && a / b < 1.7)
                    {
                        shearcoefficient = 0.2037;
                    }
                    else if (a / b >= 1.7 && a / b < 1.8)
                    {
                        shearcoefficient = 0.2108;
                    }
                    else if (a / b >= 1.8 && a / b < 1.9)
                    {
                        shearcoefficient = 0.2174;
                    }
                    else if (a / b >= 1.9 && a / b < 2.0)
                    {
                        shearcoefficient = 0.2231;
                    }
                    else if (a / b >= 2.0 && a / b < 2.5)
                    {
                        shearcoefficient = 0.2287;
                    }
                    else if (a / b >= 2.5 && a / b < 3.0)
                    {
                        shearcoefficient = 0.2494;
                    }
                    else if (a / b >= 3.0 && a / b < 3.5)
                    {
                        shearcoefficient = 0.2633;
                    }
                    else if (a / b >= 3.5 && a / b < 4.0)
                    {
                        shearcoefficient = 0.2733;
                    }
                    else if (a / b >= 4.0 && a / b < 5.0)
                    {
                        shearcoefficient = 0.2808;
                    }
                    else if (a / b >= 5.0 && a / b < 6.0)
                    {
                        shearcoefficient = 0.2913;
                    }
                    else if (a / b >= 6.0 && a / b < 7.0)
                    {
                        shearcoefficient = 0.2983;
                    }
                    else if (a / b >= 7.0 && a / b < 8.0)
                    {
                        shearcoefficient = 0.3033;
                    }
                    else if (a / b >= 8.0 && a / b < 9.0)
                    {
                        shearcoefficient = 0.3071;
                    }
                    else if (a / b >= 9.0 && a / b < 10.0)
                    {
                        shearcoefficient = 0.31;
                    }
                    else if (a / b >= 10.0 && a / b < 1000.0)
                    {
                        // Every ratio from 10 up to, but not including, 1000 gets this one value.
                        shearcoefficient = 0.3123;
                    }
                    else if (a / b >= 1000.0)
                    {
                        // This is the last band and has no upper limit.
                        shearcoefficient = 0.3330;
                    }
                    // Torsion constant is the coefficient times the long side times the short side
                    // cubed. With 200 × 400 the ratio is 2.0, which falls in the [2.0, 2.5) band
                    // with coefficient 0.2287, so K = 0.2287·400·200³ ≈ 7.318e8.
                    data.sections[i].K = shearcoefficient * Math.Max(input0, input1) * Math.Min(input0, input1) * Math.Min(input0, input1) * Math.Min(input0, input1);
                    data.sections[i].Zx = input0 * Math.Pow(input1, 2.0) / 6.0;
                    data.sections[i].Zy = input1 * Math.Pow(input0, 2.0) / 6.0;
                    // Radius of gyration is sqrt(I/A). A zero-area section gives NaN here rather
                    // than throwing an exception.
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "SR"|| data.SectionList[i].type == "W_SR" || data.SectionList[i].type == "RC_Column_SR") //円形断面の場合
                {
                    //input0:全高(D)
                    data.sections[i].Type = 1;
                    // Solid round bar: input0 is the diameter, and input1 to input7 are ignored.
                    data.sections[i].A = Math.PI * Math.Pow(input0, 2.0) / 4.0;
                    // This equals 0.9 times the gross area, because π(D/2)² = πD²/4.
                    data.sections[i].Awx = 0.9 * Math.PI * Math.Pow(input0 / 2.0, 2.0);
                    data.sections[i].Awy = data.sections[i].Awx;
                    data.sections[i].Ix = Math.PI * Math.Pow(input0, 4.0) / 64.0;
                    data.sections[i].Iy = data.sections[i].Ix;
                    // The polar moment πD⁴/32 is exactly twice Ix, and it is used as the torsion
                    // constant.
                    data.sections[i].K = Math.PI * Math.Pow(input0, 4.0) / 32.0;
                    data.sections[i].Zx = Math.PI * Math.Pow(input0, 3.0) / 32.0;
                    data.sections[i].Zy = data.sections[i].Zx;
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "B") //Box断面の場合
                {
                    //入力[0]:全高(D)[1]:全幅(B)[2]:フランジ厚(t1)[3]:腹板厚(t2)
                    double height = input1 - 2.0 * input2;     //内高さ
                    // height is the clear depth between the two plates of thickness input2 across
                    // input1. width is the clear width between the two plates of thickness input3
                    // across input0.
                    double width = input0 - 2.0 * input3;      //内幅

                    data.sections[i].Type = 2;
                    // Gross area is the outer rectangle minus the hollow. With 400, 300, 20, 10:
                    // the inner size is 380 × 260, so A = 120000 − 98800 = 21200.
                    data.sections[i].A = input0 * input1 - height * width;
                    // Each shear area counts only the two plates parallel to that direction over
                    // their clear length.
                    data.sections[i].Awx = 2.0 * input3 * (input1 - 2.0 * input2);
                    data.sections[i].Awy = 2.0 * input2 * (input0 - 2.0 * input3);
                    // Ix subtracts the hollow's moment from the outer rectangle's moment, cubing
                    // the sizes along input0.
                    data.sections[i].Ix = (input1 * Math.Pow(input0, 3.0) - height * Math.Pow(width, 3.0)) / 12.0;
                    data.sections[i].Iy = (input0 * Math.Pow(input1, 3.0) - width * Math.Pow(height, 3.0)) / 12.0;
                    // Closed thin-walled torsion constant. It uses the centreline dimensions
                    // (input1 − input2) and (input0 − input3), weighted by the wall thicknesses.
                    data.sections[i].K = 2.0 * input3 * input2 * Math.Pow(input1 - input2, 2.0) * Math.Pow(input0 - input3, 2.0) / (input3 * (input0 - input3) + input2 * (input1 - input2));
                    // The extreme fibre is half of input0 for Zx and half of input1 for Zy.
                    data.sections[i].Zx = data.sections[i].Ix / (input0 / 2.0);
                    data.sections[i].Zy = data.sections[i].Iy / (input1 / 2.0);
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "CB") //角型鋼管断面の場合
                {
                    // Formed square tube: all its properties come from the calculator, with input2
                    // as the wall thickness and input3 as the corner radius.
                    var sp = SectionProperty.Calculator.B(
                    H: input0, B: input1, t: input2, r: input3);
                    // This uses the same Type code, 2, as the built-up box above, so downstream
                    // code cannot tell the two apart by Type.
                    data.sections[i].Type = 2;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                else if (data.SectionList[i].type == "P") //パイプ断面の場合
                {
                    //入力[0]:外断面[1]:板圧
                    double din = input0 - 2.0 * input1;   //内断面
                    // Pipe: input0 is the outer diameter, input1 is the wall thickness, and din is
                    // the bore.
                    data.sections[i].Type = 3;
                    data.sections[i].A = Math.PI * (Math.Pow(input0, 2.0) - Math.Pow(din, 2.0)) / 4.0;
                    // Algebraically this is exactly half of A, because D² − din² = 4t(D − t). With
                    // D = 100 and t = 5: A ≈ 1492.3 and Awx ≈ 746.1.
                    data.sections[i].Awx = Math.PI * input1 * (input0 - input1) / 2.0;
                    data.sections[i].Awy = data.sections[i].Awx;
                    data.sections[i].Ix = Math.PI * (Math.Pow(input0, 4.0) - Math.Pow(din, 4.0)) / 64.0;
                    data.sections[i].Iy = data.sections[i].Ix;
                    // The torsion constant is the polar moment of the annulus, twice Ix.
                    data.sections[i].K = Math.PI * (Math.Pow(input0, 4.0) - Math.Pow(din, 4.0)) / 32.0;
                    data.sections[i].Zx = data.sections[i].Ix / (input0 / 2.0);
                    data.sections[i].Zy = data.sections[i].Zx;
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "H") //H形鋼断面の場合
                {
                    // Rolled H: the fillet radius is read from input6, so input4 and input5 are
                    // not used by this shape.
                    var sp = SectionProperty.Calculator.H(
                    H: input0, B: input1, tw: input2, tf: input3, r: input6);
                    data.sections[i].Type = 4;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                    data.sections[i].ib = sp.ib;
                    // Only the H shape fills ib and eta on the main section record.
                    data.sections[i].eta = sp.Eta;

                    //ウェブ中心位置での断面性能
                    var sp1_NotIncludeWeb = SectionProperty.Calculator.SteelH(
                    h: input0, b: input1, tw: input2, tf: input3, r: input6, includeWeb: false);
                    // A second calculation with includeWeb false fills the separate *NotIncludeWeb
                    // fields. The main fields above are left as the H calculator gave them.
                    data.sections[i].IxNotIncludeWeb = sp1_NotIncludeWeb.Ix;
                    data.sections[i].IyNotIncludeWeb = sp1_NotIncludeWeb.Iy;
                    data.sections[i].KNotIncludeWeb = sp1_NotIncludeWeb.J;
                    data.sections[i].IwNotIncludeWeb = sp1_NotIncludeWeb.Iw;
                    data.sections[i].ZxNotIncludeWeb = sp1_NotIncludeWeb.Zx;
                    data.sections[i].ZyNotIncludeWeb = sp1_NotIncludeWeb.Zy;
                    data.sections[i].ixNotIncludeWeb = sp1_NotIncludeWeb.ix;
                    data.sections[i].iyNotIncludeWeb = sp1_NotIncludeWeb.iy;
                    data.sections[i].ibNotIncludeWeb = sp1_NotIncludeWeb.ib;
                    data.sections[i].EtaNotIncludeWeb = sp1_NotIncludeWeb.Eta;
                    // From the includeWeb true run, only the warping constant is kept. It becomes
                    // the section's Iw, and the run's other results are discarded.
                    var sp2_IncludeWeb = SectionProperty.Calculator.SteelH(
                    h: input0, b: input1, tw: input2, tf: input3, r: input6, includeWeb: true);
                    data.sections[i].Iw = sp2_IncludeWeb.Iw;
                }
                else if (data.SectionList[i].type == "T") //T型鋼断面の場合
                {
                    // Tee: the fillet radius comes from input4, unlike the H, channel and angle
                    // shapes, which use input6.
                    var sp = SectionProperty.Calculator.T(
                    H: input0, B: input1, t1: input2, t2: input3, r: input4);
                    data.sections[i].Type = 5;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                else if (data.SectionList[i].type == "C") //溝型鋼断面の場合
                {
                    // Channel: two radii come from input6 and input7. This shape also stores the
                    // warping constant Iw, which the tee and angle shapes do not.
                    var sp = SectionProperty.Calculator.C(
                    H: input0, B: input1, t1: input2, t2: input3, 
                    r1: input6, r2: input7);
                    data.sections[i].Type = 6;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    // Of the calculator-based shapes, only this one and the H fill Iw.
                    data.sections[i].Iw = sp.Iw;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                else if (data.SectionList[i].type == "2C") //背中穴あき溝型鋼断面の場合
                {
                    // Back-to-back pair of identical channels, computed from the properties of one
                    // channel.
                    var sp = SectionProperty.Calculator.C(
                    H: input0, B: input1, t1: input2, t2: input3,
                    r1: input6, r2: input7);
                    data.sections[i].Type = 7;
                    // Area, shear areas, I, J and Z are simply twice one channel's values about
                    // the same axes. Nothing is added for the distance between the two profiles.
                    data.sections[i].A = 2.0 * sp.A;
                    data.sections[i].Awx = 2.0 * sp.Asx;
                    data.sections[i].Awy = 2.0 * sp.Asy;
                    data.sections[i].Ix = 2.0 * sp.Ix;
                    data.sections[i].Iy = 2.0 * sp.Iy;
                    data.sections[i].K = 2.0 * sp.J;
                    data.sections[i].Zx = 2.0 * sp.Zx;
                    data.sections[i].Zy = 2.0 * sp.Zy;
                    // The radii of gyration are copied unchanged, because sqrt(2I/2A) equals
                    // sqrt(I/A).
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                else if (data.SectionList[i].type == "L") //L型鋼(アングル)断面の場合
                {
                    // Angle: input0 and input1 are the two leg lengths, input2 is the thickness,
                    // and the radii come from input6 and input7.
                    var sp = SectionProperty.Calculator.L(
                    a: input0, b: input1, t: input2,  r1: input6, r2: input7);
                    data.sections[i].Type = 8;
                    data.sections[i].A = sp.A;
                    data.sections[i].Awx = sp.Asx;
                    data.sections[i].Awy = sp.Asy;
                    data.sections[i].Ix = sp.Ix;
                    data.sections[i].Iy = sp.Iy;
                    data.sections[i].K = sp.J;
                    data.sections[i].Zx = sp.Zx;
                    data.sections[i].Zy = sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
                else if (data.SectionList[i].type == "2L") //2連アングル断面の場合
                {
                    // Double angle follows the same pattern as the double channel: the summed
                    // properties are doubled and the radii of gyration are kept.
                    var sp = SectionProperty.Calculator.L(
                    a: input0, b: input1, t: input2, r1: input6, r2: input7);
                    data.sections[i].Type = 9;
                    data.sections[i].A = 2.0 * sp.A;
                    data.sections[i].Awx = 2.0 * sp.Asx;
                    data.sections[i].Awy = 2.0 * sp.Asy;
                    data.sections[i].Ix = 2.0 * sp.Ix;
                    data.sections[i].Iy = 2.0 * sp.Iy;
                    data.sections[i].K = 2.0 * sp.J;
                    data.sections[i].Zx = 2.0 * sp.Zx;
                    data.sections[i].Zy = 2.0 * sp.Zy;
                    data.sections[i].ix = sp.ix;
                    data.sections[i].iy = sp.iy;
                }
            }
            //断面名と断面番号と部材を対応させるためのループ
            for (int i = 0; i < data.nElement; i++)
            {
                // An element whose section name matches no section keeps sec_no = −1.
                data.elements[i].sec_no = -1;
                // The inner loop has no break. If two sections share a name, the later one in the
                // list sets sec_no.
                for (int j = 0; j < data.nSection; j++)
                {
                    if (data.elements[i].Sec == data.sections[j].Name)
                    {
                        // The section's own `No` is stored, not its position j in the list.
                        data.elements[i].sec_no = data.sections[j].No;
                    }
                }
            }
        }
        /// <summary>
        /// Turns each support point into DATA.Boundary records on the nodes at that location,
        /// carrying six restraint flags: three translations and three rotations.
        /// </summary>
        public void SetBoundary()
        {
            Point3d pointval;
            // A point matches a node only when it is within 0.0001 on each of X, Y and Z
            // separately, which is a box test rather than a distance test.
            double eps = 0.0001; //小数誤差に対応

            for (int i = 0; i < Boundaries.Count; i++) //すべての支点条件について
            {
                pointval = new Point3d();
                // The input point is scaled by `dimension`, and the node coordinates are compared
                // as they are stored.
                pointval.X = Boundaries[i].pt.X * dimension;      //入力されたXYZ座標値
                pointval.Y = Boundaries[i].pt.Y * dimension;      //単位変換した
                pointval.Z = Boundaries[i].pt.Z * dimension;

                for (int j = 0; j < data.nodes.Count; j++) //すべてのノードについて
                {
                    // The inner loop does not stop at the first hit. A point that lies within
                    // tolerance of several nodes adds one record per node, and a point that
                    // matches no node adds none.
                    if (Math.Abs(pointval.X - data.nodes[j].X) < eps
                        && Math.Abs(pointval.Y - data.nodes[j].Y) < eps   //節点のXYZ座標が点と
                        && Math.Abs(pointval.Z - data.nodes[j].Z) < eps)  //一致していたら
                    {
                        // The node is identified by its index j in `data.nodes`, and each flag is
                        // converted to an int.
                        data.boundaries.Add(new DATA.Boundary(j, Convert.ToInt32(Boundaries[i].dx), //境界条件を与える
                                                            Convert.ToInt32(Boundaries[i].dy),
                                                            Convert.ToInt32(Boundaries[i].dz),
                                                            Convert.ToInt32(Boundaries[i].rx),
                                                            Convert.ToInt32(Boundaries[i].ry),
                                                            Convert.ToInt32(Boundaries[i].rz)));
                    }
                }
            }
            // This counts every record in `data.boundaries`, including any present before this
            // call.
            data.nBound = data.boundaries.Count; //得られた境界条件の数を記録しておく
        }
        /// <summary>
        /// Builds one DATA.Material per entry of `data.MaterialList`, choosing stiffness, Poisson's
        /// ratio, unit weight and the four strengths by material kind, then writes each element's
        /// `mat_no` by name.
        /// </summary>
        public void SetMaterial()
        {
            MaterialCount = data.MaterialList.Count;
            data.nMaterial = data.MaterialList.Count;
            for (int i = 0; i < data.MaterialList.Count; i++) //全ての材料について
            {
                // These locals are reset for every material. A kind that matches no branch
                // produces a record with all zero values and an empty type string.
                double youngm = 0;    //一時的にヤング係数を保管する
                double poi = 0;       //ポアソン比
                double sigmav = 0;    //単位体積重量一時保管
                double Fc = 0;        //圧縮強度
                double Ft = 0;        //引張強度
                double Fs = 0;        //せん断強度
                double Fb = 0;        //曲げ強度
                string mattype = "";
                // For steel, the modulus, Poisson's ratio and unit weight are fixed. Only the
                // strengths depend on the input, through SteelValidator.
                if (MaterialType.IsSteel(data.MaterialList[i].type))//入力された材料が鉄骨の場合
                {
                    youngm = 205000;
                    poi = 0.3;
                    sigmav = 76.98220250;
                    mattype = MaterialType.Steel;
                    // Validate steel material
                    var validator = new SteelValidator(data.MaterialList[i]);
                    // Validate runs before the strengths are read from the validator, and the code
                    // relies on that order.
                    validator.Validate();
                    Fc = validator.Fc;
                    Ft = validator.Ft;
                    Fb = validator.Fb;
                    Fs = validator.Fs;
                }
                else if (MaterialType.IsConcrete(data.MaterialList[i].type))//入力された材料がコンクリートの場合
                {
                    // For concrete, the grade name in p[0] selects E and Fc. Ft, Fs and Fb stay 0
                    // for every grade.
                    string mat = data.MaterialList[i].p[0];
                    switch (mat)
                    {
                        // The labels are compared exactly. An unlisted or differently written
                        // grade matches no case and leaves E and Fc at 0.
                        case "Fc18":
                            youngm = 20596.10;
                            Fc = 18.0;
                            break;
                        case "Fc21":
                            youngm = 21682.07;
                            Fc = 21.0;
                            break;
                        case "Fc24":
                            youngm = 22668.95;
                            Fc = 24.0;
                            break;
                        case "Fc27":
                            youngm = 23576.65;
                            Fc = 27.0;
                            break;
                        case "Fc30":
                            youngm = 24419.38;
                            Fc = 30.0;
                            break;
                        case "Fc33":
                            youngm = 25207.64;
                            Fc = 33.0;
                            break;
                        case "Fc36":
                            youngm = 25949.47;
                            Fc = 36.0;
                            break;
                        case "Fc39":
                            youngm = 27822.48;
                            Fc = 39.0;
                            break;
                        case "Fc42":
                            youngm = 28518.33;
                            Fc = 42.0;
                            break;
                        case "Fc45":
                            youngm = 29181.78;
                            Fc = 45.0;
                            break;
                        case "Fc48":
                            youngm = 29816.37;
                            Fc = 48.0;
                            break;
                        case "Fc51":
                            youngm = 31733.49;
                            Fc = 51.0;
                            break;
                        case "Fc54":
                            youngm = 32343.89;
                            Fc = 54.0;
                            break;
                        case "Fc57":
                            youngm = 32932.09;
                            Fc = 57.0;
                            break;
                        case "Fc60":
                            youngm = 33500.00;
                            Fc = 60.0;
                            break;
                    }
                    // Poisson's ratio and unit weight are the same for every concrete grade,
                    // including an unmatched one.
                    poi = 0.2;
                    sigmav = 24.0;
                    mattype = MaterialType.Concrete;
                }
                else if (MaterialType.IsUser(data.MaterialList[i].type))//入力された材料がユーザー指定の場合
                {
                    // User values are parsed with the invariant culture, so a period is the
                    // decimal mark whatever the system locale. Text that is not a number throws a
                    // FormatException.
                    youngm = Double.Parse(data.MaterialList[i].p[0], CultureInfo.InvariantCulture);
                    poi = Double.Parse(data.MaterialList[i].p[1], CultureInfo.InvariantCulture);
                    // Unit weight is read from p[3]. p[2] and p[4] are not read by this branch.
                    sigmav = Double.Parse(data.MaterialList[i].p[3], CultureInfo.InvariantCulture);
                    mattype = MaterialType.User;

                    // The strengths come from p[5] to p[8], so a user material needs at least nine
                    // parameters.
                    Fc = Double.Parse(data.MaterialList[i].p[5], CultureInfo.InvariantCulture);
                    Ft = Double.Parse(data.MaterialList[i].p[6], CultureInfo.InvariantCulture);
                    Fb = Double.Parse(data.MaterialList[i].p[7], CultureInfo.InvariantCulture);
                    Fs = Double.Parse(data.MaterialList[i].p[8], CultureInfo.InvariantCulture);
                }
                // The constructor receives the strengths in the order Fc, Ft, Fs, Fb, which
                // differs from the order they are parsed above.
                data.materials.Add(new DATA.Material(data.MaterialList[i].no, data.MaterialList[i].name, youngm, poi, sigmav, mattype,Fc,Ft,Fs,Fb));
            }
            //ここまでで、全ての入力された材料の数値が算出された

            //材料名と材料番号と要素を対応させるためのループ
            for (int i = 0; i < data.nElement; i++)
            {
                // As with sections, an unmatched material name leaves −1, and a duplicate name
                // resolves to the last match with its `No`.
                data.elements[i].mat_no = -1;
                for (int j = 0; j < data.nMaterial; j++)
                {
                    if (data.elements[i].Mat == data.materials[j].Name)
                    {
                        // The material's own `No` is stored, not the list index.
                        data.elements[i].mat_no = data.materials[j].No;
                    }
                }
            }
        }

        /// <summary>
        /// For every shell mesh element, gathers its material, its two thicknesses and its scaled
        /// corner coordinates. It builds the element stiffness and adds it through the triangle or
        /// quad path.
        /// </summary>
        public void Make_tke_Shell()
        {
            foreach (var element in data.meshelements)
            {
                //材料情報を取得
                double Ee = data.materials.Where(x => x.Name == element.Mat).ToList()[0].YoungRatio;//各部材の硬さ（ヤング係数）                              
                // Only the first material with the element's name is used. If no material has that
                // name, indexing the empty list throws ArgumentOutOfRangeException.
                double Nu = data.materials.Where(x => x.Name == element.Mat).ToList()[0].Poisson;//各部材の圧縮されやすさ（ポアソン比）
                //厚さ情報を取得
                double T = data.ThickList.Where(x => x.thickNo == element.thick_no).ToList()[0].thickM;//各部材の厚さ
                // thickM is passed as the membrane thickness and thickB as the bending thickness.
                // Both come from the first ThickList entry with the element's thick_no.
                double T2 = data.ThickList.Where(x => x.thickNo == element.thick_no).ToList()[0].thickB;//各部材の厚さ


                // The shape is chosen by the mesh face's vertex count. Faces with any count other
                // than 3 or 4 are skipped without a message.
                if (element.ms.Vertices.Count == 3)//要素が三角形である
                {
                    int N1 = element.indexA;//   最終的に、N1はN1，N2に対応させて要素剛性マトリクスをTk.eに格納する
                    int N2 = element.indexB;
                    int N3 = element.indexC;

                    // The corner coordinates are scaled by `dimension` before the stiffness is
                    // built, so lengths and areas are in the scaled units.
                    double[] node1 = new double[3] { data.nodes[N1].X * dimension, data.nodes[N1].Y * dimension, data.nodes[N1].Z * dimension };//各部材の3次元配置 単位をmに合わせる
                    double[] node2 = new double[3] { data.nodes[N2].X * dimension, data.nodes[N2].Y * dimension, data.nodes[N2].Z * dimension };//各部材の3次元配置
                    double[] node3 = new double[3] { data.nodes[N3].X * dimension, data.nodes[N3].Y * dimension, data.nodes[N3].Z * dimension };//各部材の3次元配置

                    // The triangle overload returns an 18 × 18 matrix, that is 3 nodes × 6 degrees
                    // of freedom, already rotated to global axes.
                    var ShellList = Make_Shell(N1, N2, N3, node1, node2, node3, Ee, Nu, T, T2);
                    Add_tks_3(N1, N2, N3, ShellList);

                }
                // This is a separate `if` rather than an `else`, but a face cannot have both 3 and
                // 4 vertices.
                if (element.ms.Vertices.Count == 4)//要素が四角形である
                {
                    int N1 = element.indexA;//   最終的に、N1はN1，N2に対応させて要素剛性マトリクスをTk.eに格納する
                    int N2 = element.indexB;
                    int N3 = element.indexC;
                    int N4 = element.indexD;

                    double[] node1 = new double[3] { data.nodes[N1].X * dimension, data.nodes[N1].Y * dimension, data.nodes[N1].Z * dimension };//各部材の3次元配置 単位をmに合わせる
                    double[] node2 = new double[3] { data.nodes[N2].X * dimension, data.nodes[N2].Y * dimension, data.nodes[N2].Z * dimension };//各部材の3次元配置
                    double[] node3 = new double[3] { data.nodes[N3].X * dimension, data.nodes[N3].Y * dimension, data.nodes[N3].Z * dimension };//各部材の3次元配置
                    double[] node4 = new double[3] { data.nodes[N4].X * dimension, data.nodes[N4].Y * dimension, data.nodes[N4].Z * dimension };//各部材の3次元配置

                    // The element's `No` is passed only so that a warped-quad warning can name the
                    // element.
                    var ShellList = Make_Shell(N1, N2, N3, N4, node1, node2, node3, node4, Ee, Nu, T, T2, element.No);
                    Add_tks_4(N1, N2, N3, N4, ShellList);


                }
            }
        }


        /// <summary>
        /// 三角形要素
        /// 
        /// 6自由度平面シェル要素剛性マトリクスアセンブル出力
        /// 本来の座標系に変更
        /// </summary>
        public List<List<double>> Make_Shell(int node1id, int node2id, int node3id, double[] node1, double[] node2, double[] node3, double eyg, double poi, double tckM, double tckB)
        {
            // The area comes from TransformMatrix: half the length of the edge cross product.
            double A;
            // rot is the 18 × 18 block-diagonal rotation from global to local axes.
            var (rot, se) = TransformMatrix(node1, node2, node3);
            var transMatrix = rot;
            A = se;

            // The three nodes are expressed in the element's local frame, where node 1 lies on the
            // local x axis through node 2.
            var n1n2n3 = Position(node1, node2, node3, transMatrix);

            double[] sny = new double[3];
            double[] gmc = new double[3];
            double[] bmc = new double[3];

            // The loop runs once per node i, using the other two nodes selected by Isift from i +
            // 1 and i + 2.
            for (int i = 0; i < 3; i++)
            {
                // gmc is the y difference and bmc the x difference between those two nodes, the
                // usual coefficients for the derivatives of the triangle's shape functions.
                sny[i] = n1n2n3[Isift(2, i + 1)][0] * n1n2n3[Isift(2, i + 2)][1] - n1n2n3[Isift(2, i + 2)][0] * n1n2n3[Isift(2, i + 1)][1];
                gmc[i] = n1n2n3[Isift(2, i + 1)][1] - n1n2n3[Isift(2, i + 2)][1];
                bmc[i] = n1n2n3[Isift(2, i + 2)][0] - n1n2n3[Isift(2, i + 1)][0];
            }
            // The thickness is evaluated at the centroid, where all three area coordinates are
            // 1/3.
            var tchm = f_tck(new double[] { 1.0 / 3.0, 1.0 / 3.0, 1.0 / 3.0 }, tckM);
            var xmm = mkvol(tchm, A);
            // Membrane stiffness uses xmm from the membrane thickness, and bending stiffness uses
            // tckB directly.
            var mkp = Make_mkp(eyg, poi, xmm, A, gmc, bmc);
            var mkb = Make_mkb(eyg, poi, A, gmc, bmc, tckB);
            var mkz = Make_mkz(eyg, xmm);

            // Gth merges the membrane, bending and drilling parts into one element matrix before
            // it is rotated back.
            var tkpb = Gth(mkp, mkb, mkz);
            
            // Rotating back to global axes is the last step, so everything above works in local
            // coordinates.
            tkpb = Trans(tkpb, transMatrix);

            return tkpb;//要素剛性マトリクス
        }
        /// <summary>
        /// Quadrilateral overload. It builds membrane, bending and drilling stiffness in a local
        /// frame from four nodes. A warped quad gets a warning and a stiffness correction before
        /// the result is rotated to global axes.
        /// </summary>
        public List<List<double>> Make_Shell(int node1id, int node2id, int node3id, int node4id, double[] node1, double[] node2, double[] node3, double[] node4, double eyg, double poi, double tckM, double tckB, int eleid)
        {
            int[] ix = new int[3] { 0, 1, 2 };  //x,y,z
            double aa;//2つの要素の面積
            double bb;
            double A;

            //座標軸回転
            var transMatrix = TransformMatrix(node1, node2, node3, node4);
            // mnop holds the four corners in local coordinates. Its third component is each
            // corner's distance out of the local plane, which the warp check below uses.
            var mnop = Position(node1, node2, node3, node4, transMatrix);//回転後座標

            //材料定数
            var hsg = Create2DList(3, 3);
            // Plane-stress elasticity matrix. With E = 205000 and ν = 0.3: E/(1 − ν²) ≈ 225274.7,
            // the off-diagonal term ≈ 67582.4, and the shear term ≈ 78846.2, which equals E/(2(1 +
            // ν)).
            hsg[0][0] = eyg / (1.0 - poi * poi);
            hsg[0][1] = eyg / (1.0 - poi * poi) * poi;
            hsg[1][0] = eyg / (1.0 - poi * poi) * poi;
            hsg[1][1] = eyg / (1.0 - poi * poi);
            // Unset entries stay at the zero that Create2DList gives them, so there is no coupling
            // between normal and shear terms.
            hsg[2][2] = eyg / (1.0 - poi * poi) * (1.0 - poi) / 2.0;

            //面積計算
            var n12 = ix.Select(i => node2[i] - node1[i]).ToList();
            var n23 = ix.Select(i => node3[i] - node2[i]).ToList();
            var n34 = ix.Select(i => node4[i] - node3[i]).ToList();
            var n41 = ix.Select(i => node1[i] - node4[i]).ToList();

            // aa is half the length of n12 × n23, the area of triangle 1-2-3 in global
            // coordinates.
            aa = Math.Sqrt(Math.Pow(n12[1] * n23[2] - n12[2] * n23[1], 2.0) + Math.Pow(n12[2] * n23[0] - n12[0] * n23[2], 2.0) + Math.Pow(n12[0] * n23[1] - n12[1] * n23[0], 2.0)) / 2.0;
            // bb is the area of triangle 3-4-1. The two triangles split the quad along the
            // diagonal from node 1 to node 3.
            bb = Math.Sqrt(Math.Pow(n34[1] * n41[2] - n34[2] * n41[1], 2.0) + Math.Pow(n34[2] * n41[0] - n34[0] * n41[2], 2.0) + Math.Pow(n34[0] * n41[1] - n34[1] * n41[0], 2.0)) / 2.0;

            // The summed area feeds only the drilling stiffness. Membrane and bending stiffness
            // work from the local corner coordinates.
            A = aa + bb;

            //膜剛性行列求め
            var mkp = Make_mkp(mnop, hsg, tckM);
            //曲げ剛性行列求め
            var mkb = Make_mkb(tckB, mnop, hsg);
            //ドリリング剛性行列求め
            var mkz = Make_mkz(eyg, tckM, A);

            //要素剛性行列組み立て tke
            var tc4p = Gth4p(mkp, mkb, mkz);


            // This out-of-plane tolerance is in the same scaled units as the node coordinates.
            double ori = 0.0001;
            // The quad counts as twisted only when the corners alternate above and below the local
            // plane by more than the tolerance. For example, z = 0.001, −0.001, 0.001, −0.001
            // triggers it, but 0.001, 0.001, −0.001, −0.001 does not.
            if ((mnop[0][2] > ori && mnop[1][2] < -ori && mnop[2][2] > ori && mnop[3][2] < -ori) ||
               (mnop[0][2] < -ori && mnop[1][2] > ori && mnop[2][2] < -ori && mnop[3][2] > ori))
            {
                // The element number is shown 1-based by adding 1 to `eleid`.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, EelWarningMessage.NonFlatPlate + string.Format("(要素番号：{0})", eleid + 1));

                // The correction is applied to the local-axis matrix, so it must come before the
                // rotation back to global axes.
                StiffnessCorrection(tc4p, mnop, node1id, node2id, node3id, node4id);
            }
            //結果を完成させる
            tc4p = Trans4p(tc4p, transMatrix);//地上座標にもどす
            return tc4p;//要素剛性マトリクス
        }

        /// <summary>
        /// Builds the local frame of a triangle: l1 along edge 1→2, l3 as the unit normal, and l2 =
        /// l3 × l1. It returns that frame as an 18 × 18 block-diagonal rotation together with the
        /// triangle's area.
        /// </summary>
        public (List<List<double>> rot,double se) TransformMatrix(double[] node1, double[] node2, double[] node3)
        {
            //結果を三次元空間の座標変換マトリクスとして格納
            var result = Create2DList(18, 18);//18×18の2次元リストを作る

            // l23n is filled but not read by the rest of this method.
            double[] l23n = new double[3];
            double[] l31n = new double[3];
            double[] l12n = new double[3];

            for (int i = 0; i < 3; i++)
            {
                l23n[i] = node3[i] - node2[i];
                l31n[i] = node1[i] - node3[i];
                l12n[i] = node2[i] - node1[i];
            }


            double[] r21 = l12n; //l1への正規化
            // If nodes 1 and 2 coincide, this length is 0 and l1 becomes NaN rather than throwing
            // an exception.
            double r21_norm = Math.Sqrt(l12n[0] * l12n[0] + l12n[1] * l12n[1] + l12n[2] * l12n[2]);
            var r21_n = r21.ToArray();
            var l1 = Array.ConvertAll(r21_n, x => x / r21_norm);

            double[] r13 = new double[3];//新しい3*1行列


            // This is l31 × l12, which equals (node2 − node1) × (node3 − node1). The normal
            // therefore follows the right-hand rule for the node order 1→2→3.
            r13[0] = -l12n[1] * l31n[2] + l31n[1] * l12n[2];
            r13[1] = -l12n[2] * l31n[0] + l31n[2] * l12n[0];
            r13[2] = -l12n[0] * l31n[1] + l31n[0] * l12n[1];

            // The cross product's length is twice the triangle's area. For a right triangle with
            // legs 3 and 4, it is 12, so se = 6.
            var se = Math.Sqrt(r13[0] * r13[0] + r13[1] * r13[1] + r13[2] * r13[2]) * 0.5;//三角形要素の面積を求める。

            double[] r13_n = r13.ToArray();
            // Dividing by 2·se normalises the normal. A collinear triangle has se = 0 and produces
            // NaN or infinite components.
            double[] l3 = Array.ConvertAll(r13_n, x => x / (se * 2.0));


            //l2へ正規化
            double[] l2 = new double[3];

            // l3 × l1 completes a right-handed orthonormal triad, so l2 needs no separate
            // normalisation.
            l2[0] = l3[1] * l1[2] - l1[1] * l3[2];
            l2[1] = l3[2] * l1[0] - l1[2] * l3[0];
            l2[2] = l3[0] * l1[1] - l1[0] * l3[1];

            //全体剛性行列に押し込む

            var elemInfo = new List<double[]>();

            // The rows of the 3 × 3 rotation are the local axes in order. Multiplying a global
            // vector by it gives the vector's local components.
            elemInfo.Add(l1);
            elemInfo.Add(l2);
            elemInfo.Add(l3);


            // There are six diagonal 3 × 3 blocks: a translation block and a rotation block for
            // each of the three nodes, 18 degrees of freedom in all.
            for (int j = 0; j < 6; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 3; l++)
                    {
                        // Block j covers rows and columns 3j to 3j + 2. Entries outside the blocks
                        // stay zero from Create2DList.
                        int m = 3 * j + k;
                        int n = 3 * j + l;
                        result[m][n] = elemInfo[k][l];
                    }
                }
            }

            // The area is returned together with the matrix because the triangle overload of
            // Make_Shell needs both.
            return (result, se);//リストの添え字で成分に取り出せるように工夫する。

        }
    }
}
