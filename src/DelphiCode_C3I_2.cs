/*
 * Defines the DELPHI.C3I.2 variant, which has the same sixteen-row parameter layout as
 * DELPHI.C3I.1 passed to the DelphiCode_C3I base. It differs only in the 1600 bar Pilot, T2, T3
 * and Main rows and in the t row. DelphiCode_C4ISym creates an instance of this class through
 * GetFactory().DecodeCode when it builds its inner code, so edits to this table also affect that
 * class. As with the other variants, the nested Factory is the public way to get an instance.
 */
namespace JetCode
{
    public class DelphiCode_C3I_2 : DelphiCode_C3I
    {
        /// <summary>
        /// Hands out a new factory on each call; DelphiCode_C4ISym's constructor uses it to create
        /// its inner code.
        /// </summary>
        public static Code.Factory GetFactory()
        {
            return new Factory();
        }

        /// <summary>
        /// Compared with C3I_1, the 1600 bar Pilot, T2 and T3 rows drop from steps of 3, 5 and 6 to
        /// steps of 1, with non-integer bounds such as −99.2 to 102.4. Main keeps step 1 but widens
        /// from −291..304 to −300..313.6. The t row halves both range and step, to −46.5..48 by
        /// 1.5. The Q rows and Response match C3I_1, including the 800 bar Q defaults set to Min
        /// because 0 falls outside those ranges.
        /// </summary>
        protected DelphiCode_C3I_2(string code = null) :
            base(new StickCode.CodeData
            {
                Name = "DELPHI.C3I.2",
                Parameters = new Parameter.Data[]
                {
                    new Parameter.Data { Show = true, Name = "", Info1 = "400 bar", Info2 = "Pilot", Min = -105,     Max = 120,     Step = 15,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "400 bar", Info2 = "Main", Min = -390,     Max = 416,     Step = 26,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Pilot", Min = -124,     Max = 128,     Step = 4,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "T2",    Min = -186,     Max = 192,     Step = 6,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Q2",    Min =   18.072289156626507,      Max = 110.2409638554217,      Step =  0.3614457831325301, Default =  18.072289156626507,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "T3",    Min = -186,     Max = 192,     Step = 6,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Q3",    Min =   18.072289156626507,      Max = 156.14457831325302,       Step =  0.3614457831325301, Default =  18.072289156626507,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "800 bar", Info2 = "Main",  Min = -336,     Max = 352,     Step = 2,      Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Pilot", Min = -99.2,      Max = 102.4,     Step =  1,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "T2",    Min = -161.2,     Max = 166.4,     Step =  1,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Q2",    Min =  -25.30120481927711,     Max = 156.50602409638554,    Step =   0.3614457831325301, Default = 0,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "T3",    Min = -186,     Max = 192.00000000000003,     Step =  1,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Q3",    Min =  -25.30120481927711,     Max = 202.40963855421688,    Step =   0.3614457831325301, Default = 0,      Unit = "mm³", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1600 bar", Info2 = "Main",  Min = -300,     Max = 313.6,     Step =  1,     Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" },

                    new Parameter.Data { Show = true, Name = "", Info1 = "",          Info2 = "t",       Min = -46.5,      Max =  48,     Step =  1.5,     Default = 0,  Unit = "",     Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "",          Info2 = "Response",Min = -102.4,      Max =  96,     Step = 6.4,    Default = 0,  Unit = "µs",   Format = "+0.0;-0.0;0.0" }
                }
            }, code)
        {
        }

        /// <summary>
        /// Same shape as DelphiCode_C3I_1's factory, but it constructs DelphiCode_C3I_2.
        /// </summary>
        private class Factory : StickCode.Factory {
            /// <summary>
            /// Reports the format using the Length and Alphabet that resolve from this nested
            /// scope.
            /// </summary>
            public override Code.Info GetCodeInfo()
            {
                return new Info(Length, Alphabet);
            }

            /// <summary>
            /// DelphiCode_C4ISym calls this with null when it has no code, and the null is passed
            /// on to the base constructor as the code.
            /// </summary>
            public override Code DecodeCode(string code)
            {
                return new DelphiCode_C3I_2(code);
            }
        }
    }
}
