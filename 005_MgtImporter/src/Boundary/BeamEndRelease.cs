/*
 * Parses beam end release records, two text lines per beam, into BeamEndRelease objects and
 * classifies their ends. Extract builds the objects, and GetReleaseTypeInEEL reads only their two
 * flag lists: any 1 marks that end as pinned, and all zeros marks it as fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MgtImporter.Boundary
{
    public enum ReleaseType
    {
        FixFix,
        PinFix,
        FixPin,
        PinPin
    }
    public class BeamEndRelease
    {
        public int BeamNo { get; private set; }
        public int Type { get; private set; }
        public IReadOnlyCollection<int> FlagI { get; private set; }
        public IReadOnlyCollection<int> FlagJ { get; private set; }
        public IReadOnlyCollection<double> Ki { get; private set; }
        public IReadOnlyCollection<double> Kj { get; private set; }
        public BeamEndRelease(int no, int type, IReadOnlyCollection<int> flagI,IReadOnlyCollection<int> flagJ, IReadOnlyCollection<double> releaseI, IReadOnlyCollection<double> releaseJ) 
        {
            BeamNo = no;
            Type = type;
            FlagI = flagI;
            FlagJ = flagJ;
            Ki = releaseI;
            Kj = releaseJ;
        }
        public static List<BeamEndRelease> Extract(IReadOnlyList<string> texts)
        {
            if (texts == null) return null;
            List<BeamEndRelease> datas = new List<BeamEndRelease>();
            for(int i=0; i< texts.Count;i++)
            {
                string firstLine = texts[i];
                string secondLine = i + 1 < texts.Count ? texts[i + 1] : string.Empty;
                if (firstLine.Length == 0)
                {
                    break;
                }
                List<string> firstTexts = firstLine.Replace(" ", string.Empty).Split(',').ToList();
                List<string> secondTexts = secondLine.Replace(" ", string.Empty).Split(',').ToList();
                int beamNo = int.Parse(firstTexts[0]);
                // Only the exact word NO gives 0; any other word gives 1.
                int type = firstTexts[1] == "NO" ? 0 : 1;
                // Each character of the flag field is parsed as one digit, so "010000" gives
                // [0,1,0,0,0,0].
                List<int> FlagI = firstTexts[2].Select(x => int.Parse(x.ToString())).ToList(); ;
                List<double> Ki = firstTexts.GetRange(3, 6).Select(x => double.Parse(x)).ToList();
                List<int> FlagJ = secondTexts[0].Select(x => int.Parse(x.ToString())).ToList(); ;
                // If a first line has no following line, the second line is empty, so this
                // GetRange throws ArgumentException.
                List<double> Kj = secondTexts.GetRange(1, 6).Select(x => double.Parse(x)).ToList();
                datas.Add(new BeamEndRelease(beamNo, type, FlagI, FlagJ, Ki, Kj));
                // Together with the loop's own increment, this moves ahead two lines, past the
                // second line just consumed.
                i = i +1;
            }
            return datas;
        }
        public static ReleaseType GetReleaseTypeInEEL(BeamEndRelease release)
        {
            ReleaseType type = ReleaseType.FixFix;
            // 0:FIX,1:PIN
            bool FlagI = release.FlagI.Contains(1) ? false : true;
            bool FlagJ = release.FlagJ.Contains(1) ? false : true;

            if (FlagI & FlagJ)
            {
                type=ReleaseType.FixFix;
            }
            else if(!FlagI & FlagJ)
            {
                type = ReleaseType.PinFix;
            }
            else if(FlagI & !FlagJ)
            {
                type = ReleaseType.FixPin;
            }
            else if(!FlagI & !FlagJ)
            {
                type = ReleaseType.PinPin;
            }
            return type;
        }
    }
}
