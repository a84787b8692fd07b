/*
 * Stores one grid record: a number, a value, a name and a distance, all settable after
 * construction.
 */
namespace DATA
{
    public class Grid
    {
        public Grid()
        {
            no = 0;
            value = 0;
            name = "";
            distance = 0;
        }
        public Grid(int no_input, double value_input, string name_input, double distance_input)
        {
            No = no_input;
            Value = value_input;
            Name = name_input;
            Distance = distance_input;
        }
        //PROPERTIES--
        //1. Value
        //2. No
        //3. Name
        //4. Distance
        //field of each properties

        //field
        private int no;
        private double value;
        private string name;
        private double distance;

        //get-set
        public double Value { get { return value; } set { this.value = value; } }
        public int No { get { return no; } set { no = value; } }
        public string Name { get { return name; } set { name = value; } }
        public double Distance { get { return distance; } set { distance = value; } }

    }
}
