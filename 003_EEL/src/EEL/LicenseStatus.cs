/*
 * Carries eleven boolean flags: HasLicenseStatus and one availability or permission flag per
 * feature. With no constructor, every flag starts false until set. The class is sealed.
 */
namespace EEL
{
    public sealed class LicenseStatus
    {
        public bool HasLicenseStatus { get; set; }
		public bool IsAvailableAssembleComponent { get; set; }
		public bool IsAvailableSolverComponent { get; set; }
		public bool IsAvailableTrussSolverComponent { get; set; }
		public bool IsAvailableEigenSolverComponent { get; set; }
		public bool IsAvailableSectionCalculationComponent { get; set; }
		public bool IsAvailableModelPrintComponent { get; set; }
		public bool IsAvailableSNAPSolverComponent { get; set; }
		public bool IsAvailableShellSolverComponent { get; set; }
		public bool IsAvailableFologramComponent { get; set; }
        public bool CanExportingSTBAndCEDXM { get; set; }
    }
}
