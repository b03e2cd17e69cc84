/*
 * Declares a fixed variant of SiemensCode_ABC6 with constant ranges, steps and labels for VL, EM,
 * LL and VE. The shared Factory reports the inherited length and alphabet and builds instances
 * through the protected constructor. That constructor forwards the constant CodeData, the code
 * string and scale factors to the base.
 */
namespace JetCode
{
    public class SiemensCode_ABC6_1b : SiemensCode_ABC6
    {
        /// <summary>
        /// Always returns the same static _Factory instance rather than creating a new one.
        /// </summary>
        new public static Code.Factory GetFactory() { return _Factory; }

        new private class Factory : StickCode.Factory
        {
            /// <summary>
            /// No individual data is needed here, so null goes to the base factory.
            /// </summary>
            public Factory() : base(null) { }
            public override Code.Info GetCodeInfo() { return new Code.Info(Length, Alphabet); }
            public override Code DecodeCode(string code) { return new SiemensCode_ABC6_1b(code); }
        }

        private static readonly Factory _Factory = new Factory();

        /// <summary>
        /// With every factor at 1.0, decoded values are not rescaled. The Name string leaves off
        /// the trailing letter of the class name.
        /// </summary>
        protected SiemensCode_ABC6_1b(string code = null)
            : base(new CodeData
            {
                Name = "SIEMENS.ABC6.1",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data
                    {
                        // Range widths in steps: VL 8.0/0.8 = 10, EM 5.6/0.4 = 14, LL 14, VE
                        // 1.2/0.1 = 12.
                        Show = true, Name = "VL",
                        Info1 = "1600 bar", Info2 = "700 µs",
                        Min = -4.0, Max = 4.0, Step = 0.8, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "EM",
                        Info1 = "1200 bar", Info2 = "600 µs",
                        Min = -2.8, Max = 2.8, Step = 0.4, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "LL",
                        Info1 = "250 bar", Info2 = "540 µs",
                        Min = -1.4, Max = 1.4, Step = 0.2, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" },
                    new Parameter.Data
                    {
                        Show = true, Name = "VE",
                        Info1 = "800 bar", Info2 = "180 µs",
                        Min = -0.6, Max = 0.6, Step = 0.1, Default = 0.0, Unit = "mm³", Format = "+0.00;-0.00;0.00" }
                }
            }, code, new double[] { 1.0, 1.0, 1.0, 1.0 })
        { }
    }
}
