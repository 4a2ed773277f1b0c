/*
 * Resolves resources from files named by a numeric hash of the name the base ResourceManager would
 * normally look for.
 */
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace App.Launcher {

        internal class HashedResourceManager : ResourceManager {
        protected override string GetResourceFileName(CultureInfo ci) {return ComputeNameHash(base.GetResourceFileName(ci));}
        /// <summary>
        /// XORs each char into a 32-bit value, then rotates it right one bit; e.g. "A" gives 65,
        /// rotated to 2147483680, returned as decimal text.
        /// </summary>
        internal static string ComputeNameHash(string str) {char[] chars = str.ToCharArray();uint num = 0;for (int i = 0; i < chars.Length; i++){num ^= chars[i];num = num >> 1 | ((num & 0x1) << 31);}return num + "";}
        public HashedResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }
}
}
