/*
 * Exposes bitmaps stored in the assembly's EEL.Properties.Resources resource set as static
 * properties. A single ResourceManager is created on first access to the ResourceManager property
 * and cached in resourceMan. Every bitmap getter goes through that manager and passes the Culture
 * value, so lookups can be pinned to one culture instead of following the thread's UI culture.
 * Each property looks up a key equal to its own name.
 */
namespace EEL.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs; after that it holds the one instance
        /// that every lookup in this class reuses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null unless Culture is set. A null culture is passed straight to GetObject, which
        /// then resolves against the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member shown here is static, so an instance carries no state of its own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The first call builds the manager from the base name and this assembly, which
                // together identify the embedded resource set to read; later calls return the
                // cached one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EEL.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このリソース型を使用して、すべての資料検索に対し、現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Reports whatever was last assigned; null means no culture has been pinned.
                return resourceCulture;
            }
            set {
                // Only lookups made after this assignment see the new culture; bitmaps already
                // returned are not affected.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap _3DPrint {
            get {
                // The key "_3DPrint" must match the resource entry name exactly; a null result
                // from GetObject passes through the cast as null.
                object obj = ResourceManager.GetObject("_3DPrint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Assembler {
            get {
                // Looks up "Assembler" under resourceCulture on every access; nothing but the
                // shared manager is kept in this class between calls.
                object obj = ResourceManager.GetObject("Assembler", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Beam1 {
            get {
                // A stored object that is not a Bitmap would make this cast throw
                // InvalidCastException rather than return null.
                object obj = ResourceManager.GetObject("Beam1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Beam2 {
            get {
                // The key is a string literal, so renaming the property alone leaves the lookup of
                // "Beam2" unchanged.
                object obj = ResourceManager.GetObject("Beam2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Boundary {
            get {
                // The first access to any bitmap, this one included, triggers creation of the
                // cached manager through the ResourceManager property.
                object obj = ResourceManager.GetObject("Boundary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap CurveSetting {
            get {
                // Setting Culture beforehand changes which localized resource set this lookup of
                // "CurveSetting" reads.
                object obj = ResourceManager.GetObject("CurveSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap DDLines {
            get {
                // "DDLines" is resolved against the embedded EEL.Properties.Resources set of this
                // assembly.
                object obj = ResourceManager.GetObject("DDLines", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap DDPoints {
            get {
                // Returns the object stored as "DDPoints", cast to Bitmap; a null result passes
                // through unchanged.
                object obj = ResourceManager.GetObject("DDPoints", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap DeconstructCurveSetting {
            get {
                // The key literal mirrors the property name "DeconstructCurveSetting"; the name,
                // the literal and the resource entry must change together.
                object obj = ResourceManager.GetObject("DeconstructCurveSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_EigenSolver {
            get {
                // Uses the culture held in resourceCulture, which is null unless Culture was set.
                object obj = ResourceManager.GetObject("EEL_EigenSolver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_Export {
            get {
                // A missing "EEL_Export" entry shows up only here, when the property is read, not
                // when the class is loaded.
                object obj = ResourceManager.GetObject("EEL_Export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_Filter {
            get {
                // ResourceManager lookups are case-sensitive by default, so the casing of
                // "EEL_Filter" must match the resource entry.
                object obj = ResourceManager.GetObject("EEL_Filter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_finishing {
            get {
                // The lowercase "finishing" in the key matches the property name; a differently
                // cased entry would not be found by the default lookup.
                object obj = ResourceManager.GetObject("EEL_finishing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_Gravity {
            get {
                // Callers receive whatever object the shared manager returns for "EEL_Gravity" and
                // the current culture setting.
                object obj = ResourceManager.GetObject("EEL_Gravity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_jointstiffness {
            get {
                // After the prefix the key "EEL_jointstiffness" is all lowercase, matching the
                // property name exactly.
                object obj = ResourceManager.GetObject("EEL_jointstiffness", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_ModelView {
            get {
                // Each get issues a new GetObject call for "EEL_ModelView".
                object obj = ResourceManager.GetObject("EEL_ModelView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_SectionCalculation {
            get {
                // Same lookup and cast as the other bitmaps, keyed by "EEL_SectionCalculation".
                object obj = ResourceManager.GetObject("EEL_SectionCalculation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap EEL_SolverView {
            get {
                // Resolves "EEL_SolverView" through the cached manager and the optional pinned
                // culture.
                object obj = ResourceManager.GetObject("EEL_SolverView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Floor_Load {
            get {
                // The key "Floor_Load" keeps the underscore used in the property name.
                object obj = ResourceManager.GetObject("Floor_Load", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap IntersectCurves {
            get {
                // Looks up "IntersectCurves"; a wrong object type in the resource set would fail
                // at this cast.
                object obj = ResourceManager.GetObject("IntersectCurves", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap JointElement {
            get {
                // Fetches "JointElement" on each read; no per-property cache exists.
                object obj = ResourceManager.GetObject("JointElement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Materilal {
            get {
                // The key "Materilal" is spelled as in the property name; the resource entry must
                // carry that same spelling for the lookup to succeed.
                object obj = ResourceManager.GetObject("Materilal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Mesh_Element {
            get {
                // The key "Mesh_Element" includes the underscore; the lookup is by exact name.
                object obj = ResourceManager.GetObject("Mesh_Element", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap MR {
            get {
                // Looks up the entry keyed "MR" and casts it to Bitmap.
                object obj = ResourceManager.GetObject("MR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Point_Load {
            get {
                // Fetches "Point_Load" with resourceCulture, falling back to the UI culture when
                // that is null.
                object obj = ResourceManager.GetObject("Point_Load", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Pressure_Load {
            get {
                // Looks up "Pressure_Load" by exact key through the shared manager.
                object obj = ResourceManager.GetObject("Pressure_Load", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap RCAssemble {
            get {
                // Retrieves "RCAssemble"; the same cast rules apply as for every other bitmap
                // here.
                object obj = ResourceManager.GetObject("RCAssemble", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap RCColumn {
            get {
                // Returned as the Icon of RCColumnSectionComponent, so if this lookup yields null
                // that component shows no custom icon.
                object obj = ResourceManager.GetObject("RCColumn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap RCGirder {
            get {
                // Looks up "RCGirder" on each access through the cached manager.
                object obj = ResourceManager.GetObject("RCGirder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap RCSlab {
            get {
                // The key "RCSlab" is resolved for the pinned culture, or for the UI culture if
                // none is set.
                object obj = ResourceManager.GetObject("RCSlab", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SAssemble {
            get {
                // Fetches "SAssemble"; the key must match the resource entry case-sensitively.
                object obj = ResourceManager.GetObject("SAssemble", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Section {
            get {
                // Looks up the entry named "Section" and casts it to Bitmap.
                object obj = ResourceManager.GetObject("Section", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SectionDisplay {
            get {
                // Retrieves "SectionDisplay"; a non-Bitmap value under this key would throw on the
                // cast.
                object obj = ResourceManager.GetObject("SectionDisplay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SelectLines {
            get {
                // The key "SelectLines" mirrors the property name.
                object obj = ResourceManager.GetObject("SelectLines", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SelectPoints {
            get {
                // The key "SelectPoints" mirrors the property name; the lookup runs on every read.
                object obj = ResourceManager.GetObject("SelectPoints", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap ShellSolver {
            get {
                // Fetches "ShellSolver" through the shared manager with resourceCulture.
                object obj = ResourceManager.GetObject("ShellSolver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Solver {
            get {
                // Looks up "Solver"; a null result is returned as null.
                object obj = ResourceManager.GetObject("Solver", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Spring {
            get {
                // Retrieves the entry keyed "Spring" for the current culture setting.
                object obj = ResourceManager.GetObject("Spring", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SS7 {
            get {
                // Looks up the entry keyed "SS7" and casts it to Bitmap.
                object obj = ResourceManager.GetObject("SS7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap SteelJoint {
            get {
                // Fetches "SteelJoint" by exact key on each access.
                object obj = ResourceManager.GetObject("SteelJoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap Uni_Load {
            get {
                // The key "Uni_Load" keeps the underscore used in the property name.
                object obj = ResourceManager.GetObject("Uni_Load", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap とよく類似しているローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap WallElement {
            get {
                // Looks up "WallElement" the same way as every bitmap above.
                object obj = ResourceManager.GetObject("WallElement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
