/*
 * Interprets a comma-separated section code of at least six fields: two material parts, two sizes,
 * a rotation and a member-type word. Each part is exposed as a computed property. Every property
 * re-splits the stored code on each read, so changing EELSectionCode changes all of them. The
 * two-argument constructor marks a footing section whose display name is supplied rather than
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CEDXMImporter.Member
{
    public class EELSection
    {
        public string Name => GetName();

        private string FootingName { get; set; }

        public string SectionType => GetSectionType();

        public List<double> P => GetP();

        public double Rotation => GetRotation();

        public int StructureType => GetStructureType();

        public string Material => GetMaterial();

        public string Profile => GetProfile();

        public string EELSectionCode { get; set; }

        private bool IsFooting { get; set; } = false;

        public EELSection(string code)
        {
            EELSectionCode = code;
        }

        /// <summary>
        /// Only this constructor sets IsFooting, so Name returns EELName instead of the built name.
        /// </summary>
        public EELSection(string code, string EELName)
        {
            EELSectionCode = code;
            FootingName = EELName;
            IsFooting = true;
        }
        private string GetName()
        {
            if (IsFooting)
            {
                return FootingName;
            }
            else
            {
                // Joins species, grade, both sizes rounded to whole numbers and the type word,
                // dropping the rotation; e.g. "スギ,E70,105.00,120.00,0.00,柱" gives "スギE70105x120柱".
                List<string> sectionCodeList = EELSectionCode.Split(',').ToList();
                string name = sectionCodeList[0] + sectionCodeList[1]
                + string.Format("{0:F0}", double.Parse(sectionCodeList[2]))
                + "x" + string.Format("{0:F0}", double.Parse(sectionCodeList[3]))
                + sectionCodeList[5];
                return name;
            }
        }
        private string GetSectionType()
        {
            string sectionType = "W_SB";
            // Only a first field of exactly "Fc" selects RC_Beam; every other code is W_SB.
            if (EELSectionCode.Split(',').ToList()[0] == "Fc")
            {
                sectionType = "RC_Beam";
            }
            return sectionType;
        }

        private List<double> GetP()
        {
            var codeList = EELSectionCode.Split(',').ToList();
            var P = new List<double>();
            // Always ten values: the two sizes followed by eight zeros.
            P.Add(double.Parse(codeList[2]));
            P.Add(double.Parse(codeList[3]));
            for (int i = 0; i < 8; i++)
                P.Add(0);
            return P;
        }

        private double GetRotation()
        {
            double rotation = double.Parse(EELSectionCode.Split(',').ToList()[4]);
            return rotation;
        }

        private int GetStructureType()
        {
            string stringStructureType = EELSectionCode.Split(',').ToList()[5];
            // Maps the sixth field to an integer type; an unrecognised word falls through to 1,
            // the same as 梁, so the initial -1 is never returned.
            int structureType = -1;
            if (stringStructureType == "柱") { structureType = 0; }
            else if (stringStructureType == "梁") { structureType = 1; }
            else if (stringStructureType == "基礎") { structureType = 10; }
            else if (stringStructureType == "間柱") { structureType = 5; }
            else if (stringStructureType == "筋交い") { structureType = 2; }
            else if (stringStructureType == "窓台") { structureType = 11; }
            else if (stringStructureType == "窓まぐさ") { structureType = 12; }
            else if (stringStructureType == "根太") { structureType = 13; }
            else if (stringStructureType == "垂木") { structureType = 14; }
            else if (stringStructureType == "火打ち梁") { structureType = 4; }
            else if (stringStructureType == "小梁") { structureType = 3; }
            else if (stringStructureType == "母屋") { structureType = 7; }
            else if (stringStructureType == "登り梁") { structureType = 15; }
            else { structureType = 1; }

            return structureType;
        }

        private string GetMaterial()
        {
            var sectionCodeList = EELSectionCode.Split(',').ToList();
            // Concatenates the first two fields; e.g. "スギ" and "E70" give "スギE70", and footing
            // codes give "FcRCBeam".
            string material = sectionCodeList[0] + sectionCodeList[1];
            return material;
        }

        private string GetProfile()
        {
            string profile = EELSectionCode;
            return profile;
        }

    }
}
