/*
 * Builds the parameter layout shared by two code variants, DELPHI.C2I.1 and DELPHI.C2I.2. The
 * layout has nine signed microsecond offsets: eight are labelled with four pressures taken from
 * the caller's data, and the ninth is a fixed 1200 bar response entry. Each variant's static
 * GetFactory returns a nested factory that reports a 16-character hexadecimal code format. That
 * factory turns a code string into a new instance that carries the same individual data. Because
 * the constructors are protected, outside code gets instances through these factories.
 */
using System;

namespace JetCode
{
    public class DelphiCode_C2I : StickCode
    {
        /// <summary>
        /// individualdata must hold at least four elements, because indexes 0 to 3 are read while
        /// the base call is built. Entries are created in pairs, Pilot then Main, for each
        /// pressure. The format string prints an explicit sign for non-zero values, so 1.6 shows as
        /// "+1.6" and zero shows as "0.0".
        /// </summary>
        protected DelphiCode_C2I(string name, object[] individualdata, string code = null) 
            : base(new CodeData {
            Name = name,
                Parameters = new Parameter.Data[] {
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[0]} bar", Info2 = "Pilot", Min = -102.4, Max = 100.80000000000001, Step = 1.6, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[0]} bar", Info2 = "Main", Min = -409.6, Max = 384, Step = 25.6, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[1]} bar", Info2 = "Pilot", Min = -102.4, Max = 100.80000000000001, Step = 1.6, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[1]} bar", Info2 = "Main", Min = -204.8, Max = 192, Step = 12.8, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[2]} bar", Info2 = "Pilot", Min = -102.4, Max = 101.60000000000001, Step = 0.8, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[2]} bar", Info2 = "Main", Min = -102.4, Max = 96, Step = 6.4, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[3]} bar", Info2 = "Pilot", Min = -102.4, Max = 101.60000000000001, Step = 0.8, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = $"{individualdata[3]} bar", Info2 = "Main", Min = -102.4, Max = 96, Step = 6.4, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" },
                    new Parameter.Data { Show = true, Name = "", Info1 = "1200 bar", Info2 = "Response", Min = -102.4, Max = 96, Step = 6.4, Default = 0.0, Unit = "µs", Format = "+0.0;-0.0;0.0" }
                }
            }, code)
        {}

        /// <summary>
        /// Code length and symbol set reported by both variants' factories: 16 hexadecimal
        /// characters.
        /// </summary>
        public const int Length = 16;
        public static readonly string Alphabet = "0123456789ABCDEF";
    }

    public class DelphiCode_C2I_1 : DelphiCode_C2I
    {
        public static Code.Factory GetFactory(Object[] individualdata)
        {
            // The factory keeps individualdata, so every instance it decodes gets the same
            // pressure labels.
            return new Factory(individualdata);
        }

        protected DelphiCode_C2I_1(Object[] individualdata, string code = null) : base("DELPHI.C2I.1", individualdata, code)
        {

        }

        private class Factory : StickCode.Factory
        {
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                return new Info(DelphiCode_C2I.Length, DelphiCode_C2I.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Each call builds a fresh instance from the given string, and the name passed to
                // the base is fixed at "DELPHI.C2I.1".
                return new DelphiCode_C2I_1(IndividualData, code);
            }
        }
    }

    public class DelphiCode_C2I_2 : DelphiCode_C2I
    {
        public static Code.Factory GetFactory(Object[] individualdata)
        {
            return new Factory(individualdata);
        }

        protected DelphiCode_C2I_2(Object[] individualdata, string code = null) : base("DELPHI.C2I.2", individualdata, code)
        {

        }

        private class Factory : StickCode.Factory
        {
            public Factory(object[] individualdata) : base(individualdata)
            {
            }

            public override Info GetCodeInfo()
            {
                return new Info(DelphiCode_C2I.Length, DelphiCode_C2I.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Differs from the first variant only in the name "DELPHI.C2I.2" passed to the
                // base constructor.
                return new DelphiCode_C2I_2(IndividualData, code);
            }
        }
    }
}
