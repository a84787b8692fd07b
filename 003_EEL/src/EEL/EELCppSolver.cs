/*
 * Loads the native skyline solver library from the EEL folder under the user's roaming Grasshopper
 * Libraries directory, then exposes its solve_skyline entry point through P/Invoke. The static
 * constructor runs before the first SkyLine call. The library is therefore already in the process
 * when the runtime resolves the "EELSolver.dll" import by file name.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace EEL
{
    /// <summary>
    /// cpp高速解法ソルバー用のクラス
    /// </summary>
    class EELCppSolver
    {
        [DllImport("kernel32", EntryPoint = "LoadLibrary")]
        static extern IntPtr LoadLibrary(string fileName);

        /// <summary>
        /// DLLファイル名
        /// </summary>
        private const string dllName = "EELSolver.dll";

        static EELCppSolver()
        {
            // C++高速ソルバーDLLをマニュアルインポートする。ファイルパスはGrasshopperファイル内の.dllパスを参照
            string path = Path.Combine(
                      Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                  , @"Grasshopper\Libraries\EEL", dllName);
            // 展開先にファイルがなければエラー
            if (!File.Exists(path) || LoadLibrary(path) == IntPtr.Zero)
            {
                // Because this throws inside the type initializer, any later use of the class
                // surfaces it wrapped in a TypeInitializationException.
                throw new DllNotFoundException(path);
            }
        }

        /// <summary>
        /// cpp高速ソルバー呼び出し
        /// </summary>
        [DllImport("EELSolver.dll", EntryPoint = "solve_skyline")]
        public static extern IntPtr SkyLine(IntPtr arrayA, int lengthA, IntPtr arrayB, int lengthB, IntPtr arrayC, int lengthC, IntPtr arrayD, int lengthD, int n);
    }
}
