/*
 * Load directions coded 1–6: local X–Z, then global X–Z.
 */
namespace MgtImporter.Load
{
    public enum UniLoadDirection
    {
        LocalX = 1,
        LocalY = 2,
        LocalZ = 3,
        GlobalX = 4,
        GlobalY = 5,
        GlobalZ = 6
    }
}
