/*
 * Packs stick parameters into a 20-character code and unpacks them again; the 32-symbol alphabet
 * carries 5 bits per character, 100 bits in all. The static Fields table lays out those bits in
 * order: a 6-bit checksum, a 3-bit type tag that must be 4, then one unsigned raw field r per
 * parameter, whose value is (r + s) × m. The constructor decodes a string via ABC2Bits, Bits2UInt
 * and Checksum into the parameters' StickField strings, and ToString reverses this via UInt2Bits,
 * Checksum and Bits2ABC. ParamMin, ParamMax and ParamStep give subclasses ranges taken from the
 * same table.
 */
using System;
using System.Globalization;
using System.Text;

namespace JetCode
{
    public class DelphiCode_C4ISym : StickCode
    {
        /// <summary>
        /// ABC2Bits and Bits2ABC require exactly 5 × Length = 100 bits, which equals the sum of the
        /// widths in Fields.
        /// </summary>
        public const int Length = 20;
        /// <summary>
        /// Each index fits in 5 bits. Lookup is case-sensitive, and a character not listed makes
        /// IndexOf return −1, which UInt2Bits rejects.
        /// </summary>
        public static readonly string Alphabet = "0123456789ABCDEFGHJKLMNPRSTUWXYZ";
        /// <summary>
        /// The value every decoded code must carry in its 3-bit type field, and the value ToString
        /// writes there.
        /// </summary>
        private const int TheType = 4;

        /// <summary>
        /// With a null code, only the inner code is created. Otherwise the fields are read in table
        /// order, the checksum and type are checked, and each field with n &gt; 0 sets its
        /// parameter's StickField. Any exception, including a wrong length or an unknown character,
        /// becomes Code.InvalidCodeException.
        /// </summary>
        protected DelphiCode_C4ISym(CodeData codedata, string code = null) : base(codedata)
        {
            // Without a code, the inner code is built from null; otherwise it is built from a
            // fixed literal that does not depend on the input string.
            InnerCode = DelphiCode_C3I_2.GetFactory().DecodeCode(code == null ? null : "M7329193TJ79HNRCN4WX");

            if (code != null)
            {
                try
                {
                    byte[] bits = ABC2Bits(code);

                    uint[] value = new uint[Fields.Length];
                    int index = 0;

                    // Consumes the bits in sequence; for example, field 2 (Response) starts after
                    // 6 + 3 = 9 bits.
                    for (int f = 0; f < Fields.Length; f++)
                    {
                        value[f] = Bits2UInt(bits, index, Fields[f].w);
                        index += Fields[f].w;
                    }

                    // Checksum skips bits 0 to 5, so it can be compared with the stored checksum
                    // field itself.
                    if (value[0] != Checksum(bits))
                        throw new Code.InvalidCodeException();

                    if (value[1] != TheType)
                        throw new Code.InvalidCodeException();

                    for (int f = 0; f < Fields.Length; f++)
                    {
                        // Fields with n ≤ 0 are skipped, so the hidden parameter 0 is never set.
                        // value + s is computed as a signed long: raw 0 with s = −7 and m = 15
                        // gives −105, and raw 9 gives 30, written as an invariant-culture string.
                        if (Fields[f].n > 0)
                        {
                            (Parameters[Fields[f].n] as StickCode.Parameter).StickField = ((value[f] + Fields[f].s) * Fields[f].m).ToString("", CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch
                {
                    throw new Code.InvalidCodeException();
                }
            }
        }
        
        /// <summary>
        /// One layout entry: w is the width in bits, n the parameter index (−1 for none), s the
        /// offset added to the raw value and m the scale applied after it.
        /// </summary>
        struct Field
        {
            public int w, n;
            public int s;
            public double m;
        };

        /// <summary>
        /// The order here is the bit order. Parameters 8 and 13 sit at the end, so bit position
        /// does not follow n. A field of width w spans s × m up to (2^w − 1 + s) × m.
        /// </summary>
        static readonly Field[] Fields = new Field[]
        {
            new Field { w = 6, n = -1, s = 0, m =  1.0 },

            new Field { w = 3, n = -1, s = 0, m =  1.0 },
            new Field { w = 4, n = 18, s = 0, m =  6.4 },

            new Field { w = 6, n =  0, s = 0, m =  1.0 },

            new Field { w = 4, n =  1, s = -7, m =  15 },
            new Field { w = 4, n =  2, s = -7, m =  26 },
            new Field { w = 4, n =  3, s = -8, m =  1.2 },
            new Field { w = 6, n =  4, s = -31, m =  4.0 },
            new Field { w = 5, n =  5, s = -15, m =  7.0 },
            new Field { w = 5, n =  6, s = -15, m =  6.0 },
            new Field { w = 3, n =  7, s = -3, m =  10.0 },
            new Field { w = 4, n =  9, s = -7, m =    3 },
            new Field { w = 4, n = 10, s = -7, m = 5.0 },
            new Field { w = 4, n = 11, s = -7, m =    6 },
            new Field { w = 4, n = 12, s = -7, m =    7 },
            new Field { w = 7, n = 14, s = -63, m =  1.5 },
            new Field { w = 6, n = 15, s = -31, m =  2.5 },
            new Field { w = 5, n = 16, s = -15, m = 3.0 },
            new Field { w = 5, n = 17, s = -15, m =  3.5 },
            new Field { w = 5, n =  8, s = -15, m = 3.0 },
            new Field { w = 6, n = 13, s = -31, m =  1.5 }
        };

        /// <summary>
        /// Reverse lookup from parameter index to position in Fields, with −1 where there is no
        /// field; its 19 slots cover parameters 0 to 18.
        /// </summary>
        static int[] Param2Field;

        /// <summary>
        /// Static field initializers run before this body, so Fields is ready when it is scanned.
        /// Any n above 18 would throw here.
        /// </summary>
        static DelphiCode_C4ISym()
        {
            Param2Field = new int[19];
            for (int i = 0; i < Param2Field.Length; i++)
            {
                Param2Field[i] = -1;
            }
            for (int f = 0; f < Fields.Length; f++)
            {
                if (Fields[f].n >= 0)
                    Param2Field[Fields[f].n] = f;
            }
        }

        /// <summary>
        /// Writes each character's alphabet index as 5 bits, most significant first, so character k
        /// occupies bits 5k to 5k + 4.
        /// </summary>
        private static byte[] ABC2Bits(string abc)
        {
            if (abc.Length != Length)
                throw new ArgumentOutOfRangeException();

            byte[] bits = new byte[5 * Length];

            for (int pos = 0; pos < Length; pos++)
            {
                UInt2Bits((uint)Alphabet.IndexOf(abc[pos]), bits, pos * 5, 5);
            }

            return bits;
        }

        /// <summary>
        /// Inverse of ABC2Bits: reads 5 bits per character, and every value from 0 to 31 is a valid
        /// alphabet index.
        /// </summary>
        private static string Bits2ABC(byte[] bits)
        {
            if (bits.Length != 5 * Length)
                throw new ArgumentOutOfRangeException();

            StringBuilder abc = new StringBuilder(Length);

            for (int pos = 0; pos < Length; pos++)
            {
                abc.Append(Alphabet[(int)Bits2UInt(bits, pos * 5, 5)]);
            }

            return abc.ToString();
        }

        /// <summary>
        /// Stores one 0 or 1 per byte, most significant first. Any set bit at or above length
        /// throws, for example 16 into 4 bits, and a negative int cast to uint fails the same way.
        /// </summary>
        private static void UInt2Bits(uint value, byte[] bits, int index, int length)
        {
            if ((value & ~((1 << length) - 1)) != 0) 
                throw new ArgumentOutOfRangeException();

            uint bit = 1U << (length - 1);

            for (int i = index; i < index + length; i++)
            {
                bits[i] = (byte)((value & bit) != 0 ? 1 : 0);
                bit >>= 1;
            }
        }

        /// <summary>
        /// Reads bits most significant first; for example, 1,0,0,1 gives 9.
        /// </summary>
        private static uint Bits2UInt(byte[] bits, int index, int length)
        {
            uint value = 0;

            for (int i = index; i < index + length; i++)
            {
                value = (value << 1) + bits[i];
            }

            return value;
        }

        /// <summary>
        /// Sums bits 99 down to 6, with weights 1, 2, 4, … each doubled modulo 59. The result, 59 −
        /// (sum mod 59), lies between 1 and 59 and fits the 6-bit field; a sum divisible by 59
        /// yields 59, not 0.
        /// </summary>
        private static byte Checksum(byte[] bits)
        {
            int modulus = 59;
            int sum = 0, weight = 1;

            for (int i = Length * 5 - 1; i > 5; i--)
            {
                sum = sum + bits[i] * weight;
                weight = weight * 2 % modulus;
            }

            return (byte)(modulus - sum % modulus);
        }

        /// <summary>
        /// Each value is divided by m, rounded with Math.Round's default to-even rule and offset by
        /// −s; for example, 30 for 400 bar X1 gives 30 / 15 = 2, and 2 + 7 = 9. Out-of-range values
        /// give raw values that UInt2Bits rejects, and every failure becomes
        /// Code.InvalidCodeException.
        /// </summary>
        public override string ToString()
        {
            string code;

            InnerCode.ToString();

            try
            {
                uint[] value = new uint[Fields.Length];
                value[1] = TheType;

                for (int f = 0; f < Fields.Length; f++)
                {
                    if (Fields[f].n > 0)
                    {
                        // A decoded value (r + s) × m divides back to r + s, so decoding and
                        // re-encoding keep r.
                        value[f] = (uint)((int)Math.Round((Parameters[Fields[f].n] as StickCode.Parameter).Value / Fields[f].m) - Fields[f].s);
                    }
                }

                byte[] bits = new byte[5 * Length];
                int pos = 0;
                for (int f = 0; f < Fields.Length; f++)
                {
                    UInt2Bits(value[f], bits, pos, Fields[f].w);
                    pos += Fields[f].w;
                }
                // Written last because Checksum needs all the other bits; bits 0 to 5 are still
                // zero here but are excluded from the sum.
                UInt2Bits(Checksum(bits), bits, 0, Fields[0].w);

                code = Bits2ABC(bits);
            }
            catch
            {
                throw new Code.InvalidCodeException();
            }

            return code;
        }

        /// <summary>
        /// The value at raw 0, s × m; a parameter without a field throws.
        /// </summary>
        protected static double ParamMin(int n)
        {
            int fieldNo = Param2Field[n];

            if (fieldNo < 0)
                throw new IndexOutOfRangeException();

            return Fields[fieldNo].s * Fields[fieldNo].m;
        }

        /// <summary>
        /// The value at the all-ones raw value; for example, w = 6, s = −31 and m = 4 give (63 −
        /// 31) × 4 = 128.
        /// </summary>
        protected static double ParamMax(int n)
        {
            int fieldNo = Param2Field[n];

            if (fieldNo < 0)
                throw new IndexOutOfRangeException();

            return (((1 << Fields[fieldNo].w) - 1) + Fields[fieldNo].s) * Fields[fieldNo].m;
        }

        /// <summary>
        /// Consecutive raw values differ by one, so the step is m.
        /// </summary>
        protected static double ParamStep(int n)
        {
            int fieldNo = Param2Field[n];

            if (fieldNo < 0)
                throw new IndexOutOfRangeException();

            return Fields[fieldNo].m;
        }

        /// <summary>
        /// Built in the constructor through DelphiCode_C3I_2's factory and used by ToString.
        /// </summary>
        Code InnerCode;
    }
}
