/*
 * Describes a 30-symbol code with ten visible µs adjustments, P01 to P10, and a hidden N value
 * fixed by the caller's individualdata array. GetFactory keeps that array in a private Factory,
 * and each DecodeCode call builds a new instance from it and a code string. The constructor
 * assembles the CodeData, whose Name DENSO.HEX30.1 is shared with the other HEX30 variants. It
 * passes that data to the DensoCode base together with 1 and 10. Once the base has run, the
 * constructor refuses any instance whose N differs from individualdata[0].
 */
namespace JetCode
{
    /// <summary>
    /// Differs from the other HEX30 variants only in which P entries are visible, the
    /// individualdata slots they read, the number of filler entries and the count passed to the
    /// base.
    /// </summary>
    public class DensoCode_HEX30_1_10 : DensoCode
    {
        /// <summary>
        /// Symbol count reported by GetCodeInfo; every HEX30 variant uses 30.
        /// </summary>
        public const int Length = 30;

        /// <summary>
        /// The constructor is protected, so code outside the hierarchy gets instances only through
        /// the returned factory's DecodeCode; the array is held by reference, not copied.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        /// <summary>
        /// individualdata layout: [0] is a boxed int giving N, and Pk reads its bar label from
        /// [2k-1] and its µs label from [2k]. So P01 uses [1],[2], P10 uses [19],[20], and the
        /// array needs at least 21 entries. Entries are ordered N, then P10 down to P01, then three
        /// hidden unnamed fillers, fourteen in all, the same total as every HEX30 variant. Each P
        /// value spans -105..+105 µs in whole steps and starts at 0.
        /// </summary>
        protected DensoCode_HEX30_1_10(object[] individualdata, string code = null) :
            base(
                new CodeData
                {
                    Name = "DENSO.HEX30.1",
                    Parameters = new Parameter.Data[]
                    {
                        new Parameter.Data
                        {
                            // N is never shown and may take any sbyte value. Its default is
                            // individualdata[0] unboxed as int and then narrowed to sbyte, so a
                            // boxed long, short or double at [0] throws InvalidCastException.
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
                            Name = "P10",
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
                            Name = "P09",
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
                            Name = "P08",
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
                            Name = "P07",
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
                            Name = "P06",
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
                            Name = "P05",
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
                            Name = "P04",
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
                    },
                },
                1,
                10,
                code
            )
        {
            // Parameters[0] is the N entry. With individualdata[0] = 3, an instance whose N is 3
            // passes, while one whose N came out as -2 is rejected. The expected side goes through
            // the same int-to-sbyte narrowing as the default, so both compare on equal terms.
            if (Parameters[0].Value != (sbyte)(int)individualdata[0])
            {
                // Thrown from the constructor, so DecodeCode passes it to its caller and no
                // instance is returned.
                throw new InvalidCodeException();
            }
        }

        /// <summary>
        /// Holds the individualdata given to GetFactory for all later decodes.
        /// </summary>
        private class Factory : StickCode.Factory
        {
            /// <summary>
            /// The StickCode.Factory base stores the array in IndividualData without checking its
            /// length or contents.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                // Pairs the fixed length with the alphabet defined on DensoCode.
                return new Info(Length, DensoCode.Alphabet);
            }

            /// <summary>
            /// Each call yields a new, separate instance, and the code string is handed on
            /// unchanged.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                // Every code from one factory reuses the same array, so all of them share the same
                // N check and labels.
                return new DensoCode_HEX30_1_10(IndividualData, code);
            }
        }
    }
}
