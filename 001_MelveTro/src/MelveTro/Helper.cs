/*
 * Small static helpers: IsEncrypted returns false, and GetTickCount returns Environment.TickCount
 * milliseconds.
 */
using System;
using System.Security.Cryptography;

namespace MelveTro
{
    static class Helper
    {
 		static bool IsEncrypted()
		{
            return false;


		}


        #region System Dependend Methods

        public static int GetTickCount()
        {
            return System.Environment.TickCount;
        }

        #endregion
    }
}
