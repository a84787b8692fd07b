/*
 * Builds the solver's section and material records from the parsed input lists held in data, then
 * links each element to them by name. SetSection reads eight numeric parameters per section entry
 * and creates a DATA.Section. It appends the section to data.sections and fills its area, shear
 * areas, second moments, torsion constant, section moduli and radii of gyration. Depending on the
 * type string, these come from closed-form formulas or from SectionProperty.Calculator.
 * SetMaterial does the same for materials, using fixed constants for steel and concrete and parsed
 * values for user materials. Both methods end by writing, on every element, the No of the record
 * whose name it carries, or -1.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry.Collections;
using System.Linq;
using Rhino.Render;

using Rhino.Geometry.Intersect;
using Rhino.Collections;



namespace EEL
{
    public partial class EigenSolverComponent : GH_Component
    {

        #region SetSection and SetMaterial
        /// <summary>
        /// Each loop pass appends one section and then fills it through data.sections[i], so
        /// data.sections must be empty on entry for index i to address the section just added. A
        /// type string that matches none of the branches leaves the section as the constructor
        /// built it, with only SubBarCounts copied.
        /// </summary>
        public void SetSection()
        {
            // nSection bounds the element lookup loop at the end of this method, so it must equal
            // the number of sections appended.
            this.SectionCount = data.SectionList.Count;
            data.nSection = data.SectionList.Count;

            for (int i = 0; i < data.SectionList.Count; i++)
            {
                // All eight values are read for every entry, so each p must hold at least eight
                // items or indexing throws. Each shape uses only some of them; a solid rectangle,
                // for example, uses only p1 and p2.
                double p1 = data.SectionList[i].p[0];
                double p2 = data.SectionList[i].p[1];
                double p3 = data.SectionList[i].p[2];
                double p4 = data.SectionList[i].p[3];
                double p5 = data.SectionList[i].p[4];
                double p6 = data.SectionList[i].p[5];
                double p7 = data.SectionList[i].p[6];
                double p8 = data.SectionList[i].p[7];

                // The third argument is passed as 0; the branches below overwrite Type with a code
                // for the shape: 0 rectangle, 1 circle, 2 box, 3 pipe, 4 H, 5 T, 6 C, 7 double C,
                // 8 L, 9 double L.
                DATA.Section tmpsec = new DATA.Section(data.SectionList[i].no, data.SectionList[i].name, 0, p1, p2, p3, p4, p5, p6, p7, p8);
                tmpsec.SubBarCounts = data.SectionList[i].SubBarCounts;

                data.sections.Add(tmpsec);

                // Solid rectangle: p1 and p2 are the side lengths, with p2 as the depth for Ix
                // because Ix uses p2 cubed.
                if (data.SectionList[i].type == "SB" || data.SectionList[i].type == "RC_Column_SB" || data.SectionList[i].type == "RC_Beam" || data.SectionList[i].type == "W_SB")
                {
                    double K = 0;

                    data.sections[i].Type = 0;
                    data.sections[i].A = p1 * p2;
                    // The shear area is 5/6 of the gross area and is the same in both directions.
                    data.sections[i].Awx = ( 5.0 / 6.0 ) * p1 * p2;
                    data.sections[i].Awy = data.sections[i].Awx;

                    data.sections[i].Ix = p1 * Math.Pow(p2, 3) / 12;
                    data.sections[i].Iy = p2 * Math.Pow(p1, 3) / 12;

                    // The long-to-short side ratio selects the torsion coefficient K from the
                    // table below. For example, p1 = 300 and p2 = 600 give a ratio of 2.0, which
                    // falls in [2.0, 2.5), so K = 0.2287. If pMin is 0 with pMax > 0, the ratio is
                    // infinite and takes 0.333. If both are 0, the ratio is NaN, every test fails
                    // and K stays 0.
                    double pMax = Math.Max(p1, p2);
                    double pMin = Math.Min(p1, p2);

                    if (pMax / pMin >= 1 && pMax / pMin < 1.1)
                    {
                        K = 0.1406;
                    }
                    else if (pMax / pMin >= 1.1 && pMax / pMin < 1.2)
                    {
                        K = 0.154;
                    }
                    else if (pMax / pMin >= 1.2 && pMax / pMin < 1.3)
                    {
                        K = 0.1661;
                    }
                    else if (pMax / pMin >= 1.3 && pMax / pMin < 1.4)
                    {
                        K = 0.1771;
                    }
                    else if (pMax / pMin >= 1.4 && pMax / pMin < 1.5)
                    {
                        K = 0.1839;
                    }
                    else if (pMax / pMin >= 1.5 && pMax / pMin < 1.6)
                    {
                        K = 0.1958;
                    }
                    else if (pMax / pMin >= 1.6 && pMax / pMin < 1.7)
                    {
                        K = 0.2037;
                    }
                    else if (pMax / pMin >= 1.7 && pMax / pMin < 1.8)
                    {
                        K = 0.2108;
                    }
                    else if (pMax / pMin >= 1.8 && pMax / pMin < 1.9)
                    {
                        K = 0.2174;
                    }
                    else if (pMax / pMin >= 1.9 && pMax / pMin < 2.0)
                    {
                        K = 0.2231;
                    }
                    else if (pMax / pMin >= 2.0 && pMax / pMin < 2.5)
                    {
                        K = 0.2287;
                    }
                    else if (pMax / pMin >= 2.5 && pMax / pMin < 3.0)
                    {
                        K = 0.2494;
                    }
                    else if (pMax / pMin >= 3.0 && pMax / pMin < 3.5)
                    {
                        K = 0.2633;
                    }
                    else if (pMax / pMin >= 3.5 && pMax / pMin < 4.0)
                    {
                        K = 0.2733;
                    }
                    else if (pMax / pMin >= 4.0 && pMax / pMin < 5.0)
                    {
                        K = 0.2808;
                    }
                    else if (pMax / pMin >= 5.0 && pMax / pMin < 6.0)
                    {
                        K = 0.2913;
                    }
                    else if (pMax / pMin >= 6.0 && pMax / pMin < 7.0)
                    {
                        K = 0.2983;
                    }
                    else if (pMax / pMin >= 7.0 && pMax / pMin < 8.0)
                    {
                        K = 0.3033;
                    }
                    else if (pMax / pMin >= 8.0 && pMax / pMin < 9.0)
                    {
                        K = 0.3071;
                    }
                    else if (pMax / pMin >= 9.0 && pMax / pMin < 10.0)
                    {
                        K = 0.31;
                    }
                    else if (pMax / pMin >= 10.0 && pMax / pMin < 1000.0)
                    {
                        K = 0.3123;
                    }
                    else if (pMax / pMin >= 1000.0)
                    {
                        K = 0.333;
                    }



                    // The torsion constant is K times the long side times the short side cubed.
                    // With 600 x 300 and K = 0.2287: 0.2287 * 600 * 300^3 = 3.70494e9.
                    data.sections[i].K = K * Math.Max(p1, p2) * Math.Min(p1, p2) * Math.Min(p1, p2) * Math.Min(p1, p2);




                    // Elastic section moduli are b*h^2/6 about each axis, using the same depth
                    // convention as Ix and Iy.
                    data.sections[i].Zx = p1 * Math.Pow(p2, 2) / 6;
                    data.sections[i].Zy = p2 * Math.Pow(p1, 2) / 6;

                    // The radius of gyration is sqrt(I/A); a zero area gives NaN or infinity here
                    // rather than an exception.
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);

                }
                else if (data.SectionList[i].type == "SR" || data.SectionList[i].type == "W_SR" || data.SectionList[i].type == "RC_Column_SR")
                {
                    data.sections[i].Type = 1;
                    data.sections[i].A = Math.PI * Math.Pow(p1, 2) / 4;

                    data.sections[i].Awx = ( 9.0 / 10.0 ) * Math.PI * Math.Pow(p1 / 2, 2);
                    data.sections[i].Awy = data.sections[i].Awx;

                    data.sections[i].Ix = Math.PI * Math.Pow(p1, 4) / 64;
                    data.sections[i].Iy = data.sections[i].Ix;

                    data.sections[i].K = Math.PI * Math.Pow(p1, 4) / 32;

                    data.sections[i].Zx = Math.PI * Math.Pow(p1, 3) / 32;
                    data.sections[i].Zy = data.sections[i].Zx;

                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "B")
                {
                    double wh, wb;

                    wh = p2 - 2 * p3;
                    wb = p1 - 2 * p4;

                    data.sections[i].Type = 2;
                    data.sections[i].A = (p1 * p2) - (wh * wb);
                    // Awx is two walls of thickness p4 over the inner height wh; Awy is two walls
                    // of thickness p3 over the inner width wb.
                    data.sections[i].Awx = 2 * p4 * (p2 - 2 * p3);
                    data.sections[i].Awy = 2 * p3 * (p1 - 2 * p4);
                    data.sections[i].Ix = ( ( p2 * Math.Pow(p1, 3) ) - ( wh * Math.Pow(wb, 3) ) ) / 12;
                    data.sections[i].Iy = ( ( p1 * Math.Pow(p2, 3) ) - ( wb * Math.Pow(wh, 3) ) ) / 12;
                    // K uses the centreline dimensions (p1 - p4) and (p2 - p3). For p1 = p2 = 200
                    // and p3 = p4 = 10: 2*10*10*190^2*190^2 / (10*190 + 10*190) = 68,590,000, and
                    // A = 40000 - 180*180 = 7600.
                    data.sections[i].K = ( 2 * p4 * p3 * Math.Pow(p2 - p3, 2) * Math.Pow(p1 - p4, 2) ) / ( p4 * ( p1 - p4 ) + p3 * ( p2 - p3 ) );

                    data.sections[i].Zx = data.sections[i].Ix / (p1 / 2);
                    data.sections[i].Zy = data.sections[i].Iy / (p2 / 2);

                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "CB")
                {
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.B(p1, p2, p3, p4);

                    data.sections[i].Type = 2;
                    data.sections[i].A = Calc.A;
                    data.sections[i].Awx = Calc.Asx;
                    data.sections[i].Awy = Calc.Asy;
                    data.sections[i].Ix = Calc.Ix;
                    data.sections[i].Iy = Calc.Iy;
                    data.sections[i].K = Calc.J;
                    data.sections[i].Zx = Calc.Zx;
                    data.sections[i].Zy = Calc.Zy;
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                }
                else if (data.SectionList[i].type == "P")
                {
                    double wh;

                    wh = p1 - 2 * p2;
                    data.sections[i].Type = 3;
                    data.sections[i].A = Math.PI * ((Math.Pow(p1, 2)) - Math.Pow(wh, 2)) / 4;
                    data.sections[i].Awx = Math.PI * (p2) * (p1 - p2) / 2;
                    data.sections[i].Awy = data.sections[i].Awx;
                    data.sections[i].Ix = Math.PI * ((Math.Pow(p1, 4)) - Math.Pow(wh, 4)) / 64;
                    data.sections[i].Iy = data.sections[i].Ix;
                    data.sections[i].K = Math.PI * ((Math.Pow(p1, 4)) - Math.Pow(wh, 4)) / 32;
                    data.sections[i].Zx = data.sections[i].Ix / (p1 / 2);
                    data.sections[i].Zy = data.sections[i].Zx;
                    data.sections[i].ix = Math.Sqrt(data.sections[i].Ix / data.sections[i].A);
                    data.sections[i].iy = Math.Sqrt(data.sections[i].Iy / data.sections[i].A);
                }
                else if (data.SectionList[i].type == "H")
                {
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.H(p1, p2, p3, p4, p7);

                    data.sections[i].Type = 4;
                    data.sections[i].A = Calc.A;
                    data.sections[i].Awx = Calc.Asx;
                    data.sections[i].Awy = Calc.Asy;
                    data.sections[i].Ix = Calc.Ix;
                    data.sections[i].Iy = Calc.Iy;
                    data.sections[i].K = Calc.J;
                    data.sections[i].Zx = Calc.Zx;
                    data.sections[i].Zy = Calc.Zy;
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                    data.sections[i].ib = Calc.ib;
                    data.sections[i].eta = Calc.Eta;

                    // With the flag false, SteelH results go to the *NotIncludeWeb fields. From
                    // the second call, with the flag true, only Iw is kept, so the section's Iw
                    // comes from SteelH while its other properties come from H.
                    SectionProperty.SectionProperty CCalc = SectionProperty.Calculator.SteelH(p1, p2, p3, p4, p7, false);
                    data.sections[i].IxNotIncludeWeb = CCalc.Ix;
                    data.sections[i].IyNotIncludeWeb = CCalc.Iy;
                    data.sections[i].KNotIncludeWeb = CCalc.J;
                    data.sections[i].IwNotIncludeWeb = CCalc.Iw;
                    data.sections[i].ZxNotIncludeWeb = CCalc.Zx;
                    data.sections[i].ZyNotIncludeWeb = CCalc.Zy;
                    data.sections[i].ixNotIncludeWeb = CCalc.ix;
                    data.sections[i].iyNotIncludeWeb = CCalc.iy;
                    data.sections[i].ibNotIncludeWeb = CCalc.ib;
                    data.sections[i].EtaNotIncludeWeb = CCalc.Eta;

                    SectionProperty.SectionProperty CCalc2 = SectionProperty.Calculator.SteelH(p1, p2, p3, p4, p7, true);
                    data.sections[i].Iw = CCalc2.Iw;
                }
                else if (data.SectionList[i].type == "T")
                {
                    // T section: Calculator.T is given p1 to p5. Iw and the H-only fields are not
                    // set for this shape.
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.T(p1, p2, p3, p4, p5);

                    data.sections[i].Type = 5;
                    data.sections[i].A = Calc.A;
                    data.sections[i].Awx = Calc.Asx;
                    data.sections[i].Awy = Calc.Asy;
                    data.sections[i].Ix = Calc.Ix;
                    data.sections[i].Iy = Calc.Iy;
                    data.sections[i].K = Calc.J;
                    data.sections[i].Zx = Calc.Zx;
                    data.sections[i].Zy = Calc.Zy;
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                }
                else if (data.SectionList[i].type == "C")
                {
                    // Channel: Calculator.C uses p1 to p4, p7 and p8. C is the only shape whose Iw
                    // is copied directly from Calculator.
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.C(p1, p2, p3, p4, p7, p8);

                    data.sections[i].Type = 6;
                    data.sections[i].A = Calc.A;
                    data.sections[i].Awx = Calc.Asx;
                    data.sections[i].Awy = Calc.Asy;
                    data.sections[i].Ix = Calc.Ix;
                    data.sections[i].Iy = Calc.Iy;
                    data.sections[i].K = Calc.J;
                    data.sections[i].Iw = Calc.Iw;
                    data.sections[i].Zx = Calc.Zx;
                    data.sections[i].Zy = Calc.Zy;
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                }
                else if (data.SectionList[i].type == "2C")
                {
                    // Double channel: A, shear areas, I, J and Z are those of one channel doubled.
                    // No spacing between the pieces enters Ix or Iy, and Iw is not set.
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.C(p1, p2, p3, p4, p7, p8);

                    data.sections[i].Type = 7;
                    data.sections[i].A = Calc.A * 2;
                    data.sections[i].Awx = Calc.Asx * 2;
                    data.sections[i].Awy = Calc.Asy * 2;
                    data.sections[i].Ix = Calc.Ix * 2;
                    data.sections[i].Iy = Calc.Iy * 2;
                    data.sections[i].K = Calc.J * 2;
                    data.sections[i].Zx = Calc.Zx * 2;
                    data.sections[i].Zy = Calc.Zy * 2;
                    // The radius of gyration stays that of one piece, since area and inertia are both doubled.
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                }
                else if (data.SectionList[i].type == "L")
                {
                    // Angle: Calculator.L takes p1 to p3, p7 and p8; p4 to p6 are not used for
                    // this shape.
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.L(p1, p2, p3, p7, p8);

                    data.sections[i].Type = 8;
                    data.sections[i].A = Calc.A;
                    data.sections[i].Awx = Calc.Asx;
                    data.sections[i].Awy = Calc.Asy;
                    data.sections[i].Ix = Calc.Ix;
                    data.sections[i].Iy = Calc.Iy;
                    data.sections[i].K = Calc.J;
                    data.sections[i].Zx = Calc.Zx;
                    data.sections[i].Zy = Calc.Zy;
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                }
                else if (data.SectionList[i].type == "2L")
                {
                    // Double angle: this uses the same doubling as the double channel, so one
                    // angle's properties are multiplied by 2 with no offset between pieces.
                    SectionProperty.SectionProperty Calc = SectionProperty.Calculator.L(p1, p2, p3, p7, p8);

                    data.sections[i].Type = 9;
                    data.sections[i].A = Calc.A * 2;
                    data.sections[i].Awx = Calc.Asx * 2;
                    data.sections[i].Awy = Calc.Asy * 2;
                    data.sections[i].Ix = Calc.Ix * 2;
                    data.sections[i].Iy = Calc.Iy * 2;
                    data.sections[i].K = Calc.J * 2;
                    data.sections[i].Zx = Calc.Zx * 2;
                    data.sections[i].Zy = Calc.Zy * 2;
                    // The radius of gyration stays that of one piece, since area and inertia are both doubled.
                    data.sections[i].ix = Calc.ix;
                    data.sections[i].iy = Calc.iy;
                }
            }

            // Every element gets the No of the section whose Name equals its Sec string. The inner
            // loop does not stop at a match, so with duplicate names the last one wins. An element
            // with no match keeps -1. The stored value is the section's No, not its list index k.
            // data.elements must hold at least nElement entries.
            for (int j = 0; j < data.nElement; j++)
            {
                data.elements[j].sec_no = -1;

                for (int k = 0; k < data.nSection; k++)
                {
                    if (data.elements[j].Sec == data.sections[k].Name)
                    {
                        data.elements[j].sec_no = data.sections[k].No;
                    }
                }
            }
        }

        /// <summary>
        /// As in SetSection, each pass appends one material. Per-material values start at 0 and
        /// type at an empty string, so an entry that is neither steel, concrete nor user is added
        /// with all zeros and an empty type.
        /// </summary>
        public void SetMaterial()
        {
            this.MaterialCount = data.MaterialList.Count;
            data.nMaterial = data.MaterialList.Count;

            for (int i = 0; i < data.MaterialList.Count; i++)
            {
                double E = 0, v = 0, g = 0, Fc = 0, Ft = 0, Fb = 0, Fs = 0;
                string type = "";

                // Steel uses fixed E, v and unit weight g for every grade. The design strengths
                // are read only after Validate() has run on the SteelValidator.
                if (MaterialType.IsSteel(data.MaterialList[i].type))
                {
                    E = 205000.0;
                    v = 0.3;
                    g = 76.9822025;    // 단위 체적 중량(kN/m3) ==> 유효 밀도 = Self weight / gravity
                    type = MaterialType.Steel;

                    // Calculate Design Strength
                    SteelValidator Processor = new SteelValidator(data.MaterialList[i]);
                    Processor.Validate();

                    Fc = Processor.Fc;
                    Ft = Processor.Ft;
                    Fb = Processor.Fb;
                    Fs = Processor.Fs;
                }
                else if (MaterialType.IsConcrete(data.MaterialList[i].type))
                {
                    // Concrete E is looked up from the grade string in p[0]. A grade not in the
                    // table leaves E at 0, and Fc, Ft, Fb and Fs stay 0 for all concrete.
                    switch (data.MaterialList[i].p[0])
                    {
                        case "Fc18":
                            E = 20596.1;
                            break;
                        case "Fc21":
                            E = 21682.07;
                            break;
                        case "Fc24":
                            E = 22668.95;
                            break;
                        case "Fc27":
                            E = 23576.65;
                            break;
                        case "Fc30":
                            E = 24419.38;
                            break;
                        case "Fc33":
                            E = 25207.64;
                            break;
                        case "Fc36":
                            E = 25949.47;
                            break;
                        case "Fc39":
                            E = 27822.48;
                            break;
                        case "Fc42":
                            E = 28518.33;
                            break;
                        case "Fc45":
                            E = 29181.78;
                            break;
                        case "Fc48":
                            E = 29816.37;
                            break;
                        case "Fc51":
                            E = 31733.49;
                            break;
                        case "Fc54":
                            E = 32343.89;
                            break;
                        case "Fc57":
                            E = 32932.09;
                            break;
                        case "Fc60":
                            E = 33500;
                            break;
                    }

                    // Poisson's ratio and unit weight are the same for every concrete grade.
                    v = 0.20;
                    g = 24.0;          // 단위 체적 중량(kN/m3) ==> 유효 밀도 = Self weight / gravity
                    type = MaterialType.Concrete;
                }
                else if (MaterialType.IsUser(data.MaterialList[i].type))
                {
                    // User materials parse E from p[0], v from p[1], g from p[3] and Fc, Ft, Fb
                    // and Fs from p[5] to p[8]; p[2] and p[4] are not read here. The invariant
                    // culture makes "." the decimal separator whatever the machine locale. A
                    // malformed string throws FormatException and a null one throws
                    // ArgumentNullException, which stops the whole method.
                    E = Double.Parse(data.MaterialList[i].p[0], CultureInfo.InvariantCulture);
                    v = Double.Parse(data.MaterialList[i].p[1], CultureInfo.InvariantCulture);
                    g = Double.Parse(data.MaterialList[i].p[3], CultureInfo.InvariantCulture);
                    type = MaterialType.User;

                    Fc = Double.Parse(data.MaterialList[i].p[5], CultureInfo.InvariantCulture);
                    Ft = Double.Parse(data.MaterialList[i].p[6], CultureInfo.InvariantCulture);
                    Fb = Double.Parse(data.MaterialList[i].p[7], CultureInfo.InvariantCulture);
                    Fs = Double.Parse(data.MaterialList[i].p[8], CultureInfo.InvariantCulture);
                }

                // The constructor receives Fs before Fb, the reverse of the order in which the
                // locals are filled above.
                data.materials.Add(new DATA.Material(data.MaterialList[i].no, data.MaterialList[i].name, E, v, g, type, Fc, Ft, Fs, Fb));
            }

            // Each element's Mat name is matched against the material names with the same rule as
            // for sections. The last match wins, the material's No is stored, and -1 is left when
            // nothing matches.
            for (int j = 0; j < data.nElement; j++)
            {
                data.elements[j].mat_no = -1;

                for (int k = 0; k < data.nMaterial; k++)
                {
                    if (data.elements[j].Mat == data.materials[k].Name)
                    {
                        data.elements[j].mat_no = data.materials[k].No;
                    }
                }
            }
        }
        #endregion
    }
}
