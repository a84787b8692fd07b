/*
 * Holds six flags, three for translation and three for rotation about the axes, which together
 * mark a support's restrained directions.
 */
namespace EEL
{
    /// <summary>
    /// 境界条件の拘束状態をフィールドに持つクラス
    /// </summary>
    class BoundaryConditionState
    {
        public bool Tx { get; private set; }
        public bool Ty { get; private set; }
        public bool Tz { get; private set; }
        public bool Rx { get; private set; }
        public bool Ry { get; private set; }
        public bool Rz { get; private set; }
    }
}
