/*
 * Holds the X and Y grid-line coordinate lists. One constructor parses every 座標 child of the given
 * X and Y elements in document order and throws on non-numeric text. The other gives each axis two
 * lines, at 0 and the given size.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace CEDXMImporter
{
    public class Grid
    {
        public List<double> XGrid { get; private set; } = new List<double>();
        public List<double> YGrid { get; private set; } = new List<double>();

        public Grid(XElement x, XElement y)
        {
            foreach (var e in x.Elements("座標").ToList())
            {
                double d = double.Parse(e.Value);
                this.XGrid.Add(double.Parse(e.Value));
            }
            
            foreach (var e in y.Elements("座標").ToList())
            {
                double d = double.Parse(e.Value);
                this.YGrid.Add(double.Parse(e.Value));
            }
        }
        public Grid(int x,int y)
        {
            XGrid.Add(0);
            XGrid.Add(x);
            YGrid.Add(0);
            YGrid.Add(y);
        }
        
    }
}
