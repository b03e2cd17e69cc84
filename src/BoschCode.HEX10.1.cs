/*
 * Defines a ten-character code type whose parameters come from a per-instance object array rather
 * than constants: four adjustable values named VL, EM, LL and VE, plus an ISA offset. The static
 * GetFactory wraps that array in a Factory. The Factory's DecodeCode passes the array and a code
 * string to the constructor, which reads labels and ranges from fixed array positions and hands
 * the resulting CodeData to BoschCode_HEX.
 */
namespace JetCode
{
    public class BoschCode_HEX10_1 : BoschCode_HEX
    {
        public const int Length = 10;

        /// <summary>
        /// Hides the base GetFactory, and each call builds a new Factory around the given array.
        /// </summary>
        new public static Code.Factory GetFactory(object[] individualdata) { return new BoschCode_HEX10_1.Factory(individualdata); }

        new private class Factory : StickCode.Factory
        {
            public Factory(object[] individualdata) : base(individualdata) { }
            /// <summary>
            /// Reports this class's ten-character Length together with the inherited Alphabet.
            /// </summary>
            public override Code.Info GetCodeInfo() { return new Code.Info(Length, Alphabet); }
            public override Code DecodeCode(string code) { return new BoschCode_HEX10_1(IndividualData, code); }
        }

        /// <summary>
        /// Reads individualdata by position. Slot [0] is unboxed as a char to choose the Step from
        /// BoschCode.Step and is also formatted into ExtraParameters. Slots [1] and [2] are the int
        /// ISA bounds, and each later triple (pressure, time, range) serves VL, EM, LL and VE in
        /// turn. These casts unbox, so each slot must hold exactly that boxed type or an
        /// InvalidCastException is thrown. An array shorter than 15 elements throws on indexing.
        /// </summary>
        protected BoschCode_HEX10_1(object[] individualdata, string code = null)
            : base(new CodeData
            {
                Name = "BOSCH.HEX10.1",
                ExtraParameters = string.Format(" {0};", individualdata[0]),
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data {
                        // A range of zero hides the value. ISA's Min and Max are the bounds'
                        // offsets from their integer midpoint, times 4: bounds 1 and 6 give
                        // midpoint 7/2 = 3, so Min is -8 and Max is 12. ISA is shown only when the
                        // upper bound exceeds the lower.
                        Show = (double)individualdata[5] != 0, Name = "VL",
                        Info1 = string.Format("{0} bar", individualdata[3]),
                        Info2 = string.Format("{0} µs", individualdata[4]),
                        Min = -(double)individualdata[5], Max = (double)individualdata[5], Step = BoschCode.Step[(char)individualdata[0]],
                        Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data {
                        Show = (double)individualdata[8] != 0, Name = "EM",
                        Info1 = string.Format("{0} bar", individualdata[6]),
                        Info2 = string.Format("{0} µs", individualdata[7]),
                        Min = -(double)individualdata[8], Max = (double)individualdata[8], Step = BoschCode.Step[(char)individualdata[0]],
                        Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data {
                        Show = (double)individualdata[11] != 0, Name = "LL",
                        Info1 = string.Format("{0} bar", individualdata[9]),
                        Info2 = string.Format("{0} µs", individualdata[10]),
                        Min = -(double)individualdata[11], Max = (double)individualdata[11], Step = BoschCode.Step[(char)individualdata[0]],
                        Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data {
                        Show = (double)individualdata[14] != 0, Name = "VE",
                        Info1 = string.Format("{0} bar", individualdata[12]),
                        Info2 = string.Format("{0} µs", individualdata[13]),
                        Min = -(double)individualdata[14], Max = (double)individualdata[14], Step = BoschCode.Step[(char)individualdata[0]],
                        Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new ISAParameter.Data
                    {
                        Show = (int)individualdata[2] - (int)individualdata[1] > 0, Name = "ISA",
                        Info1 = "", Info2 = "",
                        Min = ((int)individualdata[1] - ((int)individualdata[1] + (int)individualdata[2]) / 2) * 4.0,
                        Max = ((int)individualdata[2] - ((int)individualdata[1] + (int)individualdata[2]) / 2) * 4.0,
                        Step = 4.0, Default = 0.0, Unit = "V", Format = "+0;-0;0",
                        ISAMin = (int)individualdata[1], ISAMax = (int)individualdata[2]
                    }
                }
            }, code)
        { }
    }
}
