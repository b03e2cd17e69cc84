/*
 * Describes a 30-symbol code with nine P entries, seven of them shown and P04 and P08 hidden, plus
 * a hidden N value fixed by the caller's individualdata array. GetFactory wraps the array in a
 * private Factory, and its DecodeCode builds a new instance from the array and a code string. The
 * constructor builds CodeData under the Name DENSO.HEX30.1 that all HEX30 variants share and
 * passes it to the DensoCode base with 1 and 9. Once the base has run, an instance whose N differs
 * from individualdata[0] is rejected.
 */
namespace JetCode
{
    /// <summary>
    /// Differs from the other HEX30 variants only in the visible P entries, the slots they read,
    /// the filler count and the count given to the base.
    /// </summary>
    public class DensoCode_HEX30_1_9_n4n8 : DensoCode
    {
        /// <summary>
        /// Symbol count reported through GetCodeInfo; 30 in each HEX30 variant.
        /// </summary>
        public const int Length = 30;

        /// <summary>
        /// With the constructor protected, the returned factory is how outside code gets instances;
        /// the array is held by reference.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        /// <summary>
        /// individualdata layout: [0] is a boxed int for N. P04 and P08 read no slots, so the label
        /// pairs run P01 [1],[2], P02 [3],[4], P03 [5],[6], P05 [7],[8], P06 [9],[10], P07
        /// [11],[12] and P09 [13],[14]. The array therefore needs at least 15 entries. Entries are
        /// N, then P09 down to P01 with P04 and P08 hidden, then four unnamed fillers, fourteen in
        /// all as in every HEX30 variant.
        /// </summary>
        protected DensoCode_HEX30_1_9_n4n8(object[] individualdata, string code = null) :
            base(
                new CodeData
                {
                    Name = "DENSO.HEX30.1",
                    Parameters = new Parameter.Data[]
                    {
                        new Parameter.Data
                        {
                            // N is never shown and may hold any sbyte. Its default unboxes
                            // individualdata[0] as int and then narrows it, so a value boxed as
                            // another type throws InvalidCastException.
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
                            Name = "P09",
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
                            Show = false,
                            Name = "P08",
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
                9,
                code
            )
        {
            // Parameters[0] is the N entry. With individualdata[0] = 1, an instance whose N is 1
            // passes, while N = 2 throws. Both sides go through the same int-to-sbyte narrowing,
            // so equal inputs match.
            if (Parameters[0].Value != (sbyte)(int)individualdata[0])
            {
                // Raised inside the constructor, so DecodeCode passes it on and returns nothing.
                throw new InvalidCodeException();
            }
        }

        /// <summary>
        /// Stores the individualdata given to GetFactory for reuse by every decode.
        /// </summary>
        private class Factory : StickCode.Factory
        {
            /// <summary>
            /// The StickCode.Factory base keeps the array as passed and does not check it.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                // Pairs the 30-symbol length with the alphabet defined on DensoCode.
                return new Info(Length, DensoCode.Alphabet);
            }

            /// <summary>
            /// Each call makes a new instance and forwards the code string unchanged.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                // All codes from one factory reuse one array, so they share the expected N and the
                // labels.
                return new DensoCode_HEX30_1_9_n4n8(IndividualData, code);
            }
        }
    }
}
