/*
 * Declares a fixed variant of SiemensCode_ABC6 with constant VL, EM, LL and VE ranges, steps and
 * labels, plus non-unit scale factors. The shared Factory reports the inherited length and
 * alphabet and builds instances through the protected constructor. The base multiplies each
 * decoded value by its factor and divides it back out when encoding.
 */
namespace JetCode
{
    public class SiemensCode_ABC6_2a : SiemensCode_ABC6
    {
        /// <summary>
        /// Every call returns the same static _Factory.
        /// </summary>
        new public static Code.Factory GetFactory() { return _Factory; }

        new private class Factory : StickCode.Factory
        {
            public Factory() : base(null) { }
            public override Code.Info GetCodeInfo() { return new Code.Info(Length, Alphabet); }
            public override Code DecodeCode(string code) { return new SiemensCode_ABC6_2a(code); }
        }

        private static readonly Factory _Factory = new Factory();

        /// <summary>
        /// Each factor applies to the parameter at the same index, so K is 0.375 for VL, 0.675 for
        /// EM, 1.25 for LL and 1.6 for VE. For example, a base value of 2.0 for EM becomes 2.0 ×
        /// 0.675 = 1.35.
        /// </summary>
        protected SiemensCode_ABC6_2a(string code = null)
            : base(new CodeData
            {
                Name = "SIEMENS.ABC6.2",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data
                    {
                        // Range widths in steps: VL 6.6/0.3 = 22, EM 5.94/0.27 = 22, LL 5.0/0.25 =
                        // 20, VE 3.2/0.16 = 20.
                        Show = true, Name = "VL",
                        Info1 = "1650 bar", Info2 = "935 µs",
                        Min = -3.3, Max = 3.3, Step = 0.3, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "EM",
                        Info1 = "850 bar", Info2 = "320 µs",
                        Min = -2.97, Max = 2.97, Step = 0.27, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "LL",
                        Info1 = "220 bar", Info2 = "570 µs",
                        Min = -2.5, Max = 2.5, Step = 0.25, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "VE",
                        Info1 = "850 bar", Info2 = "200 µs",
                        Min = -1.6, Max = 1.6, Step = 0.16, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" }
                }
            }, code, new double[] {
                0.37499999999999994,
                2.7 / 4.0,
                1.25,
                1.5999999999999999 })
        { }
    }
}
