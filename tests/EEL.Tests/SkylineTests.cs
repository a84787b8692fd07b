using MATRIX;
using Xunit;

namespace EEL.Tests
{
    public class SkylineTests
    {
        /// <summary>
        /// K (symmetric, lower rows kept from their first coupled column as SolverComponent.SetIndex stores them):
        ///   row 0: 4            heights {1, 2, 1, 3}, diagonal positions {0, 2, 3, 6}
        ///   row 1: 1 5
        ///   row 2: 0 0 3
        ///   row 3: 0 2 1 6
        /// With u = (1, -1, 2, 1) by hand: K·u = (3, -2, 7, 6).
        /// </summary>
        [Fact]
        public void Skyline_SolvesProfileStoredSystem()
        {
            var tks = new Vector(7);
            double[] packed = { 4, 1, 5, 3, 2, 1, 6 };
            for (int i = 0; i < 7; i++) { tks[i] = packed[i]; }
            var tf = new Vector(4);
            double[] f = { 3, -2, 7, 6 };
            for (int i = 0; i < 4; i++) { tf[i] = f[i]; }
            int[] index = { 0, 2, 3, 6 };
            int[] height = { 1, 2, 1, 3 };

            Vector u = Matrix.Skyline(tks, tf, 4, ref index, ref height);

            double[] expected = { 1, -1, 2, 1 };
            for (int i = 0; i < 4; i++) { Assert.Equal(expected[i], u[i], 9); }
        }
    }
}
