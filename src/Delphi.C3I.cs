/*
 * Defines a StickCode base using 20-character codes over a 32-symbol alphabet of digits and
 * letters.
 */
namespace JetCode
{
    public class DelphiCode_C3I : StickCode
    {
        protected DelphiCode_C3I(CodeData codedata, string code = null) 
            : base(codedata, code)
        {}

        public const int Length = 20;
        public static readonly string Alphabet = "0123456789ABCDEFGHJKLMNPRSTUWXYZ";
    }
}
