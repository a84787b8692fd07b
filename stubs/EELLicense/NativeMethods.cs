// Stand-in for the native client of the EEL licence server, which can't be had here.
// It always refuses: activate_only_by_date answers Expired, activate answers Fail and every
// is_available_* answers false. No key, setting or date lets anything pass.
namespace EELLicense
{
    public static unsafe class NativeMethods
    {
        public static int activate_only_by_date(int year, int month, int day) => (int)ActivationResult.Expired;

        public static int activate(byte* licenseFile, int licenseFileLength, byte* macAddress, int macAddressLength) => (int)ActivationResult.Fail;

        public static bool is_available_cedxm_importer(ActivationResult status) => false;
        public static bool is_available_stb_importer(ActivationResult status) => false;
        public static bool is_available_eigen_solver(ActivationResult status) => false;
        public static bool is_available_export_stb_and_cedxm(ActivationResult status) => false;
        public static bool is_available_fologram(ActivationResult status) => false;
        public static bool is_available_model_print(ActivationResult status) => false;
        public static bool is_available_section_calculation(ActivationResult status) => false;
        public static bool is_available_shell_solver(ActivationResult status) => false;
        public static bool is_available_snap_solver(ActivationResult status) => false;
        public static bool is_available_solver(ActivationResult status) => false;
        public static bool is_available_truss_solver(ActivationResult status) => false;
    }
}
