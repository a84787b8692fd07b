/*
 * Three-valued import outcome: warning, error or correct.
 */
namespace MgtImporter
{
    public enum ImportStatus
    {
        WARNING,
        ERROR,
        CORRECT
    }
}
