/*
 * Holds the step table shared by Bosch variants and two intermediate bases that differ only in the
 * alphabet each exposes; both pass CodeData straight through to StickCode.
 */
using System.Collections.Generic;

namespace JetCode
{
    public class BoschCode : StickCode
    {
        /// <summary>
        /// Keyed by the letter in individualdata[0] of the ABC6 variant; any other key throws on
        /// lookup.
        /// </summary>
        protected static Dictionary<char, double> Step = new Dictionary<char, double>() {
            {'A', 0.1},
            {'B', 0.15},
            {'C', 0.25},
            {'D', 0.5},
        };
        protected BoschCode(CodeData codedata, string code = null) : base(codedata, code)
        {
        }
    }

    public class BoschCode_HEX : BoschCode
    {
        public static readonly string Alphabet = "0123456789ABCDEF";
        protected BoschCode_HEX(CodeData codedata, string code = null) : base(codedata, code)
        {
        }
    }

    public class BoschCode_ABC : BoschCode
    {
        public static readonly string Alphabet = "ABCDEFGHIKLMNOPRSTUVWXYZ12345678";
        protected BoschCode_ABC(CodeData codedata, string code = null) : base(codedata, code)
        {
        }
    }
}
