/*
 * Declares a fixed variant of SiemensCode_ABC6 whose parameters are ordered VL, VE, EM, LL, each
 * with a constant range, step and label, plus non-unit scale factors. The shared Factory reports
 * the inherited length and alphabet and builds instances via the protected constructor. The base
 * scales decoded values by the factors and undoes that scaling in ToString.
 */
namespace JetCode
{
    public class SiemensCode_ABC6_4a : SiemensCode_ABC6
    {
        /// <summary>
        /// Always returns the same static _Factory.
        /// </summary>
        new public static Code.Factory GetFactory() { return _Factory; }

        new private class Factory : StickCode.Factory
        {
            public Factory() : base(null) { }
            public override Code.Info GetCodeInfo() { return new Code.Info(Length, Alphabet); }
            public override Code DecodeCode(string code) { return new SiemensCode_ABC6_4a(code); }
        }

        private static readonly Factory _Factory = new Factory();

        /// <summary>
        /// Factors follow this array's parameter order, so K[1] = 0.375 applies to VE and K[2] =
        /// 1.25 applies to EM. For example, a base EM value of 2.0 becomes 2.5.
        /// </summary>
        protected SiemensCode_ABC6_4a(string code = null)
            : base(new CodeData
            {
                Name = "SIEMENS.ABC6.4",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data
                    {
                        // Range widths in steps: VL 7.2/0.3 = 24, VE 2.1/0.15 = 14, EM 7.0/0.25 =
                        // 28, LL 2.88/0.12 = 24.
                        Show = true, Name = "VL",
                        Info1 = "1500 bar", Info2 = "800 µs",
                        Min = -3.6, Max = 3.6, Step = 0.3, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "VE",
                        Info1 = "800 bar", Info2 = "180 µs",
                        Min = -1.05, Max = 1.05, Step = 0.15, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "EM",
                        Info1 = "900 bar", Info2 = "340 µs",
                        Min = -3.5, Max = 3.5, Step = 0.25, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "LL",
                        Info1 = "400 bar", Info2 = "260 µs",
                        Min = -1.44, Max = 1.44, Step = 0.12, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" }
                }
            }, code, new double[] {
                0.37499999999999994,
                0.37499999999999994,
                1.25,
                6.0 / 5.0 })
        { }
    }
}
