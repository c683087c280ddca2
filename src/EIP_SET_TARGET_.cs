/*
 * Bundles a DISP_PARA_ value with an integer index.
 */
namespace CalsaRix
{
    /// <summary>
    /// As a struct, each assignment copies both fields.
    /// </summary>
    public struct EIP_SET_TARGET_
    {
        public DISP_PARA_ Para;
        public int Index_dgv;
    }
}
