/*
 * Declares a fixed variant of SiemensCode_ABC6 with constant VL, EM, LL and VE ranges, steps and
 * labels, plus non-unit scale factors. The shared Factory reports the inherited length and
 * alphabet and decodes strings through the protected constructor. The base multiplies each decoded
 * value by its factor and divides it back out when the code is written.
 */
namespace JetCode
{
    public class SiemensCode_ABC6_3c : SiemensCode_ABC6
    {
        /// <summary>
        /// Every call returns the same static _Factory.
        /// </summary>
        new public static Code.Factory GetFactory() { return _Factory; }

        new private class Factory : StickCode.Factory
        {
            public Factory() : base(null) { }
            public override Code.Info GetCodeInfo() { return new Code.Info(Length, Alphabet); }
            public override Code DecodeCode(string code) { return new SiemensCode_ABC6_3c(code); }
        }

        private static readonly Factory _Factory = new Factory();

        /// <summary>
        /// The EM factor is written as 27.0/40.0, which is 0.675. The full factor set by index is
        /// VL 0.6, EM 0.675, LL about 0.733 and VE about 1.067, so a base VL value of 5.0 becomes
        /// 3.0.
        /// </summary>
        protected SiemensCode_ABC6_3c(string code = null)
            : base(new CodeData
            {
                Name = "SIEMENS.ABC6.3",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data
                    {
                        // Range widths in steps: VL 22, EM 24, LL 5.28/0.22 = 24, VE 3.52/0.16 =
                        // 22.
                        Show = true, Name = "VL",
                        Info1 = "1650 bar", Info2 = "1170 µs",
                        Min = -3.3, Max = 3.3, Step = 0.3, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "EM",
                        Info1 = "800 bar", Info2 = "575 µs",
                        Min = -3.24, Max = 3.24, Step = 0.27, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "LL",
                        Info1 = "250 bar", Info2 = "440 µs",
                        Min = -2.64, Max = 2.64, Step = 0.22, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "VE",
                        Info1 = "800 bar", Info2 = "180 µs",
                        Min = -1.76, Max = 1.76, Step = 0.16, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" }
                }
            }, code, new double[] {
                3.0 / 5.0,
                27.0 / 40.0,
                0.7333333333333334,
                16.0 / 15.0 })
        { }
    }
}
