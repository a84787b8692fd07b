/*
 * Loads the structural lookup tables (sections, floor thicknesses, walls, materials, floor loads
 * and joint materials) from CSV files in the user's application-data folder under
 * Grasshopper\Libraries\EEL. Each property reads its file only when its list is empty, through the
 * shared ReadSectionListFile, and then returns the same list instance on later calls. A file that
 * is missing, cannot be read or holds no data rows leaves its list empty, so the next access tries
 * the file again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace EEL
{
    public class SectionFile
    {
        /// <summary>
        /// Backing lists for the properties below; being public, entries added here from outside
        /// stop the matching property from loading its file.
        /// </summary>
        public List<string> sectionList = new List<string>();
        public List<string> thickList = new List<string>();
        public List<string> wallList = new List<string>();
        public List<string> materialList = new List<string>();
        public List<string> floorLoadList = new List<string>();
        public List<string> jointList = new List<string>();
        public SectionFile()
        {
          
        }
        /// <summary>
        /// Rows are returned as whole CSV lines, not split into columns, so callers parse the
        /// fields themselves.
        /// </summary>
        public List<string> SectionList
        {
            get
            {
                //断面リスト
                if (sectionList.Count == 0)
                {
                    // The second argument is not rooted, so Path.Combine appends it under the
                    // roaming application-data folder.
                    string SectionListFile = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Grasshopper" + @"\Libraries\EEL\SectionList.csv");
                    ReadSectionListFile(SectionListFile, sectionList);
                }
                return sectionList;
            }
        }

        public List<string> ThickList
        {
            get
            {
                //床厚リスト
                if (thickList.Count == 0)
                {
                    string ThickListFile = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Grasshopper" + @"\Libraries\EEL\ThickList.csv");
                    ReadSectionListFile(ThickListFile, thickList);
                }

                return thickList;
            }
        }

        public List<string> WallList
        {
            get
            {
                //壁厚リスト
                if (wallList.Count == 0)
                {
                    string wallListFile = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Grasshopper" + @"\Libraries\EEL\WallList.csv");
                    ReadSectionListFile(wallListFile, wallList);
                }

                return wallList;
            }
        }

        public List<string> MaterialList
        {
            get
            {
                //材料リスト
                if (materialList.Count == 0)
                {
                    string materialListFile = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Grasshopper" + @"\Libraries\\EEL\MaterialList.csv");
                    ReadSectionListFile(materialListFile, materialList);
                }

                return materialList;
            }
        }

        public List<string> FloorLoadList
        {
            get
            {
                //床荷重リスト
                if (floorLoadList.Count == 0)
                {
                    string floorLoadFile = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Grasshopper" + @"\Libraries\\EEL\FloorLoadList.csv");
                    ReadSectionListFile(floorLoadFile, floorLoadList);
                }

                return floorLoadList;
            }
        }

        public List<string> JointList
        {
            get
            {
                //接合部の材料リスト
                if (jointList.Count == 0)
                {
                    string jointListFile = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Grasshopper" + @"\Libraries\EEL\JointList.csv");
                    ReadSectionListFile(jointListFile, jointList);
                }

                return jointList;
            }
        }

        /// <summary>
        /// Fills the given list in place with the non-empty data lines of the file, or leaves it
        /// empty if any step throws.
        /// </summary>
        private void ReadSectionListFile(string fileName, List<string> sectionList)
        {
            TextReader tr = null;
            string line = null;

            try
            {
                // FileShare.ReadWrite lets the file be read while another program, such as a
                // spreadsheet editor, still has it open for writing.
                using (FileStream fs = new FileStream(fileName, FileMode.Open,
                      FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("shift-jis")))
                {
                    // ヘッダ行はスキップする
                    tr = sr;
                    // Two lines are discarded before data starts; a file with two header lines and
                    // three rows yields three entries, and one with two lines or fewer yields
                    // none.
                    line = tr.ReadLine();
                    line = tr.ReadLine();

                    // Clearing after the header reads means a refill replaces old entries instead
                    // of appending to them.
                    sectionList.Clear();
                    while ((line = tr.ReadLine()) != null)
                    {
                        // Blank lines are dropped so callers never see empty entries.
                        if (!string.IsNullOrEmpty(line))
                            sectionList.Add(line);
                    }

                    tr.Close();
                }
            }
            catch
            {
                if (tr != null)
                {
                    tr.Close();
                    tr = null;
                }
                // Any failure, including a decoding or I/O error partway through, discards rows
                // already added rather than keeping a partial table.
                sectionList.Clear();
                return;
            }
        }
    }
}
