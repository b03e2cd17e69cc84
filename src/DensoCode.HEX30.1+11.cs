/*
 * Describes a 30-symbol code with eleven visible µs adjustments, P01 to P11, and a hidden N value
 * fixed by the caller's individualdata array. GetFactory keeps that array in a private Factory,
 * whose DecodeCode builds a new instance from it and a code string. The constructor assembles the
 * CodeData under the Name DENSO.HEX30.1, the same Name the other HEX30 variants use. It passes
 * that data to the DensoCode base with 1 and 11. After the base has run, any instance whose N
 * differs from individualdata[0] is refused with an exception.
 */
namespace JetCode
{
    /// <summary>
    /// Differs from the other HEX30 variants only in the visible P entries, the individualdata
    /// slots they read, the number of fillers and the count passed to the base.
    /// </summary>
    public class DensoCode_HEX30_1_11 : DensoCode
    {
        /// <summary>
        /// Symbol count reported by GetCodeInfo, 30 as in every HEX30 variant.
        /// </summary>
        public const int Length = 30;

        /// <summary>
        /// Since the constructor is protected, instances reach outside code through the returned
        /// factory's DecodeCode; the array is held by reference.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        /// <summary>
        /// individualdata layout: [0] is a boxed int giving N, and Pk takes its bar label from
        /// [2k-1] and its µs label from [2k]. So P01 reads [1],[2], P11 reads [21],[22], and the
        /// array must hold at least 23 entries. Entries run N, then P11 down to P01, then two
        /// hidden unnamed fillers, keeping the fourteen entries every HEX30 variant has. Each P
        /// value covers -105..+105 µs in steps of 1 from a default of 0.
        /// </summary>
        protected DensoCode_HEX30_1_11(object[] individualdata, string code = null) :
            base(
                new CodeData
                {
                    Name = "DENSO.HEX30.1",
                    Parameters = new Parameter.Data[]
                    {
                        new Parameter.Data
                        {
                            // N stays hidden and can hold any sbyte value. Its default unboxes
                            // individualdata[0] as int and narrows it to sbyte, so any boxed type
                            // other than int there throws InvalidCastException.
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
                            Name = "P11",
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
                    },
                },
                1,
                11,
                code
            )
        {
            // Parameters[0] is the N entry. With individualdata[0] = 0, an instance reporting N =
            // 0 is accepted, while one reporting 5 throws. The expected value is narrowed exactly
            // as the default was, so a matching N compares equal.
            if (Parameters[0].Value != (sbyte)(int)individualdata[0])
            {
                // Raised inside the constructor, so DecodeCode propagates it and yields no code.
                throw new InvalidCodeException();
            }
        }

        /// <summary>
        /// Retains the individualdata given to GetFactory so each decode sees the same array.
        /// </summary>
        private class Factory : StickCode.Factory
        {
            /// <summary>
            /// The StickCode.Factory base keeps the array as given, without validation.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                // Reports the 30-symbol length together with DensoCode's alphabet.
                return new Info(Length, DensoCode.Alphabet);
            }

            /// <summary>
            /// Builds a fresh instance per call and forwards the code string as is.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                // All codes from one factory share the same array, hence the same expected N and
                // the same labels.
                return new DensoCode_HEX30_1_11(IndividualData, code);
            }
        }
    }
}
