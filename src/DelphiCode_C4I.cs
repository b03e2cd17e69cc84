/*
 * Defines the DELPHI.C4I variant on top of DelphiCode_C4ISym, which owns the 20-character bit
 * layout; this class only declares the nineteen parameters that layout reads and writes. The array
 * index of each entry is the parameter number n that DelphiCode_C4ISym's Fields table refers to.
 * Min, Max and Step therefore come from that table through ParamMin, ParamMax and ParamStep
 * instead of being typed in, which keeps each range consistent with its bit field. Entry 0 is a
 * hidden placeholder whose field is decoded but never copied into a parameter.
 */
namespace JetCode
{
    public class DelphiCode_C4I : DelphiCode_C4ISym
    {
        /// <summary>
        /// Returns a fresh factory; the nested Factory is how outside code creates instances.
        /// </summary>
        public static Code.Factory GetFactory()
        {
            return new Factory();
        }

        /// <summary>
        /// The row order must match n in DelphiCode_C4ISym.Fields, because reordering these rows
        /// alone would attach ranges and decoded values to the wrong labels. Every n from 1 to 18
        /// has a field, so the Param calls do not throw. For example, 400 bar X1 is n = 1, a 4-bit
        /// field with s = −7 and m = 15: Min = −105, Max = (15 − 7) × 15 = 120, Step = 15. 2000 bar
        /// X1 (n = 14) is 7 bits with s = −63 and m = 1.5, giving −94.5 to 96. Response (n = 18)
        /// has s = 0, so it starts at 0.
        /// </summary>
        protected DelphiCode_C4I(string code = null) :
            base(new CodeData
            {
                Name = "DELPHI.C4I",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "",      Min = 0, Max = 0,  Step = 0,    Default = 0, Unit = "",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "400 bar", Info2 = "X1", Min = ParamMin( 1), Max = ParamMax( 1), Step = ParamStep( 1),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "400 bar", Info2 = "X4", Min = ParamMin( 2), Max = ParamMax( 2), Step = ParamStep( 2),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Q2", Min = ParamMin( 3), Max = ParamMax( 3), Step = ParamStep( 3),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "X1", Min = ParamMin( 4), Max = ParamMax( 4), Step = ParamStep( 4),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "X2", Min = ParamMin( 5), Max = ParamMax( 5), Step = ParamStep( 5),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "X3", Min = ParamMin( 6), Max = ParamMax( 6), Step = ParamStep( 6),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "X4", Min = ParamMin( 7), Max = ParamMax( 7), Step = ParamStep( 7),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "1400 bar", Info2 = "Q4", Min = ParamMin( 8), Max = ParamMax( 8), Step = ParamStep( 8),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1400 bar", Info2 = "X1", Min = ParamMin( 9), Max = ParamMax( 9), Step = ParamStep( 9),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1400 bar", Info2 = "X2", Min = ParamMin(10), Max = ParamMax(10), Step = ParamStep(10),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1400 bar", Info2 = "X3", Min = ParamMin(11), Max = ParamMax(11), Step = ParamStep(11),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1400 bar", Info2 = "X4", Min = ParamMin(12), Max = ParamMax(12), Step = ParamStep(12),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "2000 bar", Info2 = "Q4", Min = ParamMin(13), Max = ParamMax(13), Step = ParamStep(13),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "2000 bar", Info2 = "X1", Min = ParamMin(14), Max = ParamMax(14), Step = ParamStep(14),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "2000 bar", Info2 = "X2", Min = ParamMin(15), Max = ParamMax(15), Step = ParamStep(15),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "2000 bar", Info2 = "X3", Min = ParamMin(16), Max = ParamMax(16), Step = ParamStep(16),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "2000 bar", Info2 = "X4", Min = ParamMin(17), Max = ParamMax(17), Step = ParamStep(17),   Default = 0, Unit = "µs", Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "",   Info2 = "Response", Min = ParamMin(18), Max = ParamMax(18), Step = ParamStep(18),   Default = 0, Unit = "µs",   Format = "+0.0;-0.0;0.0" }
                }
            }, code)
        { }

        /// <summary>
        /// Derives from Code.Factory directly, whereas the C3I factories use StickCode.Factory.
        /// </summary>
        private class Factory : Code.Factory {
            /// <summary>
            /// DelphiCode_C4ISym declares a Length of 20 and a 32-symbol Alphabet, both reachable
            /// from this nested class through its outer type.
            /// </summary>
            public override Code.Info GetCodeInfo()
            {
                return new Info(Length, Alphabet);
            }

            /// <summary>
            /// Any malformed string surfaces as Code.InvalidCodeException from DelphiCode_C4ISym's
            /// constructor; null skips decoding.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                return new DelphiCode_C4I(code);
            }
        }
    }
}
