/*
 * Describes a 30-symbol code with twelve P entries, of which eleven are shown and P04 is hidden,
 * plus a hidden N value fixed by the caller's individualdata array. GetFactory stores the array in
 * a private Factory, and its DecodeCode builds a new instance from the array and a code string.
 * The constructor prepares CodeData under the shared Name DENSO.HEX30.1 and passes it to the
 * DensoCode base with 1 and 12. After the base has run, any instance whose N differs from
 * individualdata[0] is refused.
 */
namespace JetCode
{
    /// <summary>
    /// Differs from the other HEX30 variants only in the visible P entries, the slots they read,
    /// the filler count and the count passed to the base.
    /// </summary>
    public class DensoCode_HEX30_1_12_n4 : DensoCode
    {
        /// <summary>
        /// Symbol count given by GetCodeInfo, 30 for all HEX30 variants.
        /// </summary>
        public const int Length = 30;

        /// <summary>
        /// Outside code gets instances through the returned factory because the constructor is
        /// protected; the array is kept by reference.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        /// <summary>
        /// individualdata layout: [0] is a boxed int for N. P01 to P03 read their bar and µs labels
        /// from [1],[2], [3],[4] and [5],[6]. P04 takes no slots, so the pairs after it shift down
        /// by two: P05 reads [7],[8] and P12 reads [21],[22], and at least 23 entries are needed.
        /// Entries are N, then P12 down to P01 with P04 hidden, then one unnamed filler, fourteen
        /// in all like every HEX30 variant. Each P value spans -105..+105 µs in whole steps.
        /// </summary>
        protected DensoCode_HEX30_1_12_n4(object[] individualdata, string code = null) :
            base(
                new CodeData
                {
                    Name = "DENSO.HEX30.1",
                    Parameters = new Parameter.Data[]
                    {
                        new Parameter.Data
                        {
                            // N is hidden and may be any sbyte. Its default unboxes
                            // individualdata[0] as int before narrowing to sbyte, so a boxed long,
                            // short or double there throws InvalidCastException.
                            Show = false,
                            Name = "N",
                            Info1 = "",
                            Info2 = "",
                            Min = sbyte.MinValue,
                            Max = sbyte.MaxValue,
                            Step = 1,
                            Default = (sbyte)(int)individualdata[0],
                            Unit = "",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P12",
                            Info1 = $"{individualdata[21]} bar",
                            Info2 = $"{individualdata[22]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P11",
                            Info1 = $"{individualdata[19]} bar",
                            Info2 = $"{individualdata[20]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P10",
                            Info1 = $"{individualdata[17]} bar",
                            Info2 = $"{individualdata[18]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P09",
                            Info1 = $"{individualdata[15]} bar",
                            Info2 = $"{individualdata[16]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P08",
                            Info1 = $"{individualdata[13]} bar",
                            Info2 = $"{individualdata[14]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P07",
                            Info1 = $"{individualdata[11]} bar",
                            Info2 = $"{individualdata[12]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P06",
                            Info1 = $"{individualdata[9]} bar",
                            Info2 = $"{individualdata[10]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P05",
                            Info1 = $"{individualdata[7]} bar",
                            Info2 = $"{individualdata[8]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = false,
                            Name = "P04",
                            Info1 = "",
                            Info2 = "",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P03",
                            Info1 = $"{individualdata[5]} bar",
                            Info2 = $"{individualdata[6]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P02",
                            Info1 = $"{individualdata[3]} bar",
                            Info2 = $"{individualdata[4]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = true,
                            Name = "P01",
                            Info1 = $"{individualdata[1]} bar",
                            Info2 = $"{individualdata[2]} µs",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                        new Parameter.Data
                        {
                            Show = false,
                            Name = "",
                            Info1 = "",
                            Info2 = "",
                            Min = -105,
                            Max = 105,
                            Step = 1,
                            Default = 0,
                            Unit = "µs",
                            Format = "+0;-0;0"
                        },
                    },
                },
                1,
                12,
                code
            )
        {
            // Parameters[0] is the N entry. For individualdata[0] = 7, an instance whose N is 7 is
            // kept and one whose N is 8 throws. The expected value uses the same narrowing as the
            // default, so matching inputs compare equal.
            if (Parameters[0].Value != (sbyte)(int)individualdata[0])
            {
                // The exception leaves the constructor, so DecodeCode hands it to its caller with
                // no instance created.
                throw new InvalidCodeException();
            }
        }

        /// <summary>
        /// Keeps the individualdata from GetFactory for all subsequent decodes.
        /// </summary>
        private class Factory : StickCode.Factory
        {
            /// <summary>
            /// The StickCode.Factory base stores the array as given, with no length or type checks.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                // Reports the 30-symbol length along with DensoCode's alphabet.
                return new Info(Length, DensoCode.Alphabet);
            }

            /// <summary>
            /// Creates a new instance per call and forwards the code string unchanged.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                // One factory's codes share one array, and so share the expected N and the labels.
                return new DensoCode_HEX30_1_12_n4(IndividualData, code);
            }
        }
    }
}
