/*
 * Empty class with a parameterless constructor that holds no state.
 */
namespace RCBeam
{
    public class Placeholder
    {
        public Placeholder()
        {

        }
    }
}
