/*
 * Defines a six-symbol code with four adjustable values, VL, EM, LL and VE, all described by a
 * caller-supplied individualdata array. GetFactory wraps that array in a private Factory, and the
 * Factory's DecodeCode builds an instance from the stored array plus a code string. The
 * constructor turns the array into CodeData and hands it down through BoschCode to StickCode,
 * which converts between code text and values through Comm.
 */
namespace JetCode
{
    public class BoschCode_ABC6_1 : BoschCode_ABC
    {
        /// <summary>
        /// Number of symbols in a code, reported by GetCodeInfo together with the 32-symbol
        /// BoschCode_ABC alphabet.
        /// </summary>
        public const int Length = 6;

        /// <summary>
        /// The constructor is protected, so code outside the hierarchy gets instances through the
        /// returned factory; the array is kept by reference, not copied.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        /// <summary>
        /// individualdata layout: [0] is a boxed char that picks the step from BoschCode.Step and
        /// is sent as the extra request field. Then comes one triple per value, bar label, µs label
        /// and a double limit L: [1..3] for VL, [4..6] for EM, [7..9] for LL and [10..12] for VE.
        /// Each value spans -L..+L, and L = 0 hides it. A letter other than A to D makes the Step
        /// lookup throw KeyNotFoundException.
        /// </summary>
        protected BoschCode_ABC6_1(object[] individualdata, string code = null) :
            base(
                new CodeData
                {
                    Name = "BOSCH.ABC6.1",
                    ExtraParameters = $" {individualdata[0]};",
                    Parameters = new Parameter.Data[]
                    {
                        new Parameter.Data
                        {
                            // Example: with [0] = 'C' and [3] = 2.5, VL is shown, ranges
                            // -2.5..+2.5 in steps of 0.25, and 0.5 is written as +0.50.
                            Show = (double)individualdata[3] != 0,
                            Name = "VL",
                            Info1 = $"{individualdata[1]} bar",
                            Info2 = $"{individualdata[2]} µs",
                            Min = -(double)individualdata[3],
                            Max = (double)individualdata[3],
                            Step = Step[(char)individualdata[0]],
                            Default = default,
                            Unit = "mm³",
                            Format = "+0.00;-0.00;0.00"
                        },
                        new Parameter.Data
                        {
                            Show = (double)individualdata[6] != 0,
                            Name = "EM",
                            Info1 = $"{individualdata[4]} bar",
                            Info2 = $"{individualdata[5]} µs",
                            Min = -(double)individualdata[6],
                            Max = (double)individualdata[6],
                            Step = Step[(char)individualdata[0]],
                            Default = default,
                            Unit = "mm³",
                            Format = "+0.00;-0.00;0.00"
                        },
                        new Parameter.Data
                        {
                            Show = (double)individualdata[9] != 0,
                            Name = "LL",
                            Info1 = $"{individualdata[7]} bar",
                            Info2 = $"{individualdata[8]} µs",
                            Min = -(double)individualdata[9],
                            Max = (double)individualdata[9],
                            Step = Step[(char)individualdata[0]],
                            Default = default,
                            Unit = "mm³",
                            Format = "+0.00;-0.00;0.00"
                        },
                        new Parameter.Data
                        {
                            Show = (double)individualdata[12] != 0,
                            Name = "VE",
                            Info1 = $"{individualdata[10]} bar",
                            Info2 = $"{individualdata[11]} µs",
                            Min = -(double)individualdata[12],
                            Max = (double)individualdata[12],
                            Step = Step[(char)individualdata[0]],
                            Default = default,
                            Unit = "mm³",
                            Format = "+0.00;-0.00;0.00"
                        },
                    },
                },
                code
            )
        {
        }

        private class Factory : StickCode.Factory
        {
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                return new Info(Length, BoschCode_ABC.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // StickCode's constructor runs the DECODE exchange and throws InvalidCodeException
                // if the reply cannot fill all four values.
                return new BoschCode_ABC6_1(IndividualData, code);
            }
        }
    }
}
