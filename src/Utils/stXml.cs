using System;

namespace QBAppLaunchPad.Utils
{
    /// <summary>
    /// The string is paired with its size in bytes, which can differ from the character count.
    /// </summary>
    public struct stXML
    {
        public string m_strData;    // data buffer
        public UInt32 m_nSize;      // buffer size in bytes
    };
}
