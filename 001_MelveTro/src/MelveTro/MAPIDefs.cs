using System;

namespace MelveTro
{
    /// <summary>
    /// MAPI values that the scanner reads from a mail's properties.
    /// </summary>
    static class MAPIDefs
    {
        /// <summary>
        /// Bits of PR_STORE_SUPPORT_MASK: what the store that holds a mail allows.
        /// </summary>
        [Flags]
        public enum STORE_SUPPORT_MASK
        {
            STORE_READONLY = 0x2,
            STORE_MODIFY_OK = 0x8
        }
    }
}
