/*
 * Declares a fixed variant of SiemensCode_ABC6 with constant VL, EM, LL and VE ranges, steps and
 * labels, plus non-unit scale factors. The shared Factory reports the inherited length and
 * alphabet and decodes strings through the protected constructor. The base multiplies each decoded
 * value by its factor and divides that factor back out for ToString.
 */
namespace JetCode
{
    public class SiemensCode_ABC6_3a : SiemensCode_ABC6
    {
        /// <summary>
        /// Always returns the same static _Factory.
        /// </summary>
        new public static Code.Factory GetFactory() { return _Factory; }

        new private class Factory : StickCode.Factory
        {
            public Factory() : base(null) { }
            public override Code.Info GetCodeInfo() { return new Code.Info(Length, Alphabet); }
            public override Code DecodeCode(string code) { return new SiemensCode_ABC6_3a(code); }
        }

        private static readonly Factory _Factory = new Factory();

        /// <summary>
        /// The factors, index by index, are VL 0.6, EM 0.675, LL about 0.667 and VE about 1.067.
        /// For example, a base VE value of 1.5 becomes 1.5 × 16/15 = 1.6.
        /// </summary>
        protected SiemensCode_ABC6_3a(string code = null)
            : base(new CodeData
            {
                Name = "SIEMENS.ABC6.3",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data
                    {
                        // Range widths in steps: VL 6.6/0.3 = 22, EM 6.48/0.27 = 24, LL 4.8/0.2 =
                        // 24, VE 3.52/0.16 = 22.
                        Show = true, Name = "VL",
                        Info1 = "1650 bar", Info2 = "1100 µs",
                        Min = -3.3, Max = 3.3, Step = 0.3, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "EM",
                        Info1 = "1100 bar", Info2 = "510 µs",
                        Min = -3.24, Max = 3.24, Step = 0.27, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "LL",
                        Info1 = "220 bar", Info2 = "550 µs",
                        Min = -2.4, Max = 2.4, Step = 0.2, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "VE",
                        Info1 = "900 bar", Info2 = "180 µs",
                        Min = -1.76, Max = 1.76, Step = 0.16, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" }
                }
            }, code, new double[] {
                3.0 / 5.0,
                2.7 / 4.0,
                0.6666666666666667,
                16.0 / 15.0 })
        { }
    }
}
