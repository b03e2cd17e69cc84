/*
 * Defines the DELPHI.C3I.1 code variant by handing a fixed table of sixteen parameters to the
 * DelphiCode_C3I base, grouped by the pressure label in Info1 (400, 800 and 1600 bar) plus the
 * unlabelled t and Response rows. Outside code gets an instance through the nested Factory
 * returned by GetFactory. Its DecodeCode passes a code string, or null, into the protected
 * constructor, and the base does all further work.
 */
namespace JetCode
{
    public class DelphiCode_C3I_1 : DelphiCode_C3I
    {
        /// <summary>
        /// Returns a new factory object on every call; callers use it to turn strings into
        /// DelphiCode_C3I_1 instances.
        /// </summary>
        public static Code.Factory GetFactory()
        {
            return new Factory();
        }

        /// <summary>
        /// The constructor is protected, so outside code comes in through the nested Factory. Each
        /// range runs from Min to Max in Step increments: for example, 400 bar Pilot spans (120 −
        /// (−105)) / 15 = 15 steps, which is 16 values. The 800 bar Q2 and Q3 defaults equal their
        /// Min because 0 lies below those ranges, while the 1600 bar Q rows include 0 and default
        /// to it. Q bounds are whole multiples of the Q step, for example 50 and 305 steps for 800
        /// bar Q2. The format writes + before positives and plain 0.0 for zero.
        /// </summary>
        protected DelphiCode_C3I_1(string code = null) :
            base(new CodeData
            {
                Name = "DELPHI.C3I.1",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data { Show = true, Name = "", Info1 = "400 bar", Info2 = "Pilot", Min = -105,     Max = 120,     Step = 15,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "400 bar", Info2 = "Main", Min = -390,     Max = 416,     Step = 26,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Pilot", Min = -124,     Max = 128,     Step = 4,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "T2",    Min = -186,     Max = 192,     Step = 6,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Q2",    Min =   18.072289156626507,      Max = 110.2409638554217,     Step =  0.3614457831325301, Default =  18.072289156626507,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "T3",    Min = -186,     Max = 192,     Step = 6,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Q3",    Min =   18.072289156626507,      Max = 156.14457831325302,      Step =  0.3614457831325301, Default =  18.072289156626507,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Main",  Min = -336,     Max = 352,     Step = 2,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Pilot", Min = -93,      Max =  96,     Step =  3,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "T2",    Min = -155,     Max = 160,     Step =  5,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Q2",    Min =  -25.30120481927711,     Max = 156.50602409638554,    Step =   0.3614457831325301, Default = 0,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "T3",    Min = -186,     Max = 192,     Step =  6,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Q3",    Min =  -25.30120481927711,     Max = 202.40963855421688,    Step =   0.3614457831325301, Default = 0,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Main",  Min = -291,     Max = 304,     Step =  1,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "",          Info2 = "t",       Min = -93,      Max =  96,     Step =  3,     Default = 0,  Unit = "",     Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "",          Info2 = "Response",Min = -102.4,      Max =  96,     Step = 6.4,    Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" }
                }
                }, code)
        { }

        /// <summary>
        /// Factory for this variant; it derives from StickCode.Factory and overrides only the two
        /// members below.
        /// </summary>
        private class Factory : StickCode.Factory {
            /// <summary>
            /// Describes the code format with the Length and Alphabet that resolve from this nested
            /// class's scope; neither is declared in this file.
            /// </summary>
            public override Code.Info GetCodeInfo()
            {
                return new Info(Length, Alphabet);
            }

            /// <summary>
            /// The constructor body is empty, so any parsing or rejection of the string happens in
            /// the DelphiCode_C3I base.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                return new DelphiCode_C3I_1(code);
            }
        }
    }
}
