/*
 * Base class for six-character codes over a 31-symbol alphabet. The values of its first four
 * parameters are multiplied by per-class factors after the base decodes a code, and divided back
 * only while the base encodes in ToString.
 */
namespace JetCode
{
    public class SiemensCode_ABC6 : StickCode
    {
        public const int Length = 6;
        public static readonly string Alphabet = "0123456789ABCDEFGHJKLMNPRSTUWXY";

        private readonly double[] K;

        protected SiemensCode_ABC6(CodeData codedata, string code = null, double[] k = null)
            : base(codedata, code)
        {
            K = k ?? new double[] { 1.0, 1.0, 1.0, 1.0 };
            for (int i = 0; i < 4; i++)
                Parameters[i].Value *= K[i];
        }

        public override string ToString()
        {
            var V = new double[4];
            for (int i = 0; i < 4; i++)
            {
                V[i] = Parameters[i].Value;
                // The finally block restores the scaled values even if base.ToString throws.
                Parameters[i].Value /= K[i];
            }
            try
            {
                return base.ToString();
            }
            finally
            {
                for (int i = 0; i < 4; i++)
                    Parameters[i].Value = V[i];
            }
        }
    }
}
