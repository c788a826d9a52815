namespace SilentOrbit.ProtocolBuffers
{
    /// <summary>
    /// Wire
    /// </summary>
    public enum Wire
    {
        /// <summary>
        /// Base 128
        /// </summary>
        Varint=0,
        /// <summary>
        /// 64bit
        /// </summary>
        Fixed64=1,
        /// <summary>
        /// Prefixed by length
        /// </summary>
        LengthDelimited=2,
        /// <summary>
        /// 32bit
        /// </summary>
        Fixed32=5
    }
}
