/*
 * Adds ISAParameter, a Parameter whose stick field is an integer offset from ISAMin, one unit per
 * four units of value. It is used as the fifth entry of a seven-character BoschCode_ABC format.
 * The layout of individualdata is different here: slot 0 is the step char, slots 1 and 2 are int
 * bounds for ISA, and the four plain parameters read slots 3 to 14. The nested Factory keeps the
 * array and, on each DecodeCode call, builds an instance whose last definition is an
 * ISAParameter.Data.
 */
using static JetCode.StickCode;

// CODICE 000000; {0}
// VERSIONI0.wwzc {1}
//
// ISA ad anello aperto  inizia VOLTS {2}  FINISCE a VOLTS {3}
// ISA ad anello chiuso  inizia VOLTS {4}  FINISCE a VOLTS {5}
//
// ISA per punto RALENTI inizia VOLTS {6}  FINISCE a VOLTS {7}
//
// Si imposti un ISA = zero per non impiegare l'ISA a regime di Rarlenti.
//
// ww
// 01=2.30  2.70  N        01=2.20  2.60  N
// 02=2.20  2.60  H        02=2.10  2.50  H
// 03=2.10  2.50  M        03=2.00  2.40  M
// 04=2.00  2.40  C        04=1.90  2.30  C
// 05=1.90  2.30  Q        05=1.80  2.20  Q
// 06=1.80  2.20  R        06=1.70  2.10  R
// 07=1.70  2.10  S        07=1.60  2.00  S
// 08=1.60  2.00  T        08=1.50  1.90  T
// 09=1.50  1.90  U        09=1.40  1.80  U
// 10=1.40  1.80  V        10=1.30  1.70  V
//
// z = Fuel Level Code
// c = Check code
//
// Quantità:
//
// VL  0.00-10.00000
// PM  0.00-10.00000
// LL  0.00-10.00000
// VE  0.00-10.00000
// ISA 0.00-1023.00000
//
// Dati addizionali:
//
// Tempi Ottimali iniezione in Microsecondi
// Valori di pressioni collettore ottimali in BAR

namespace JetCode
{
    public class ISAParameter : Parameter
    {
        public int ISAMin { get; }
        public int ISAMax { get; }

        /// <summary>
        /// Both constructors copy the two bounds from the data after the base constructor has run.
        /// One leaves the value to the base, and the other passes an explicit value.
        /// </summary>
        public ISAParameter(Data data)
          : base(data)
        {
            ISAMin = data.ISAMin;
            ISAMax = data.ISAMax;
        }

        public ISAParameter(Data data, double value)
          : base(data, value)
        {
            ISAMin = data.ISAMin;
            ISAMax = data.ISAMax;
        }

        public override string StickField
        {
            // Maps Value to ISAMin plus (Value - MinValue) / 4, and the int cast truncates toward
            // zero. With ISAMin 100 and MinValue -200, a Value of 0 gives 100 + 200 / 4 = 150,
            // written +150, and a Value of 2 gives 100.5, truncated to +100. The invariant culture
            // keeps the text independent of local settings.
            get { return ((int)(ISAMin + (Value - MinValue) / 4)).ToString("+0;-0;0", System.Globalization.CultureInfo.InvariantCulture); }
            // Inverse of the getter: "+150" parses to 150, because the leading sign is accepted,
            // so Value = (150 - 100) * 4 + (-200) = 0. Text that is not an integer makes int.Parse
            // throw FormatException.
            set { Value = (int.Parse(value, System.Globalization.CultureInfo.InvariantCulture) - ISAMin) * 4 + MinValue; }
        }

        /// <summary>
        /// Hides Parameter.Data so the ISA bounds travel with the definition. Both MakeParameter
        /// overrides turn that definition into an ISAParameter rather than a plain Parameter.
        /// </summary>
        new public class Data : Parameter.Data
        {
            public int ISAMin;
            public int ISAMax;

            public override Code.Parameter MakeParameter()
            {
                return new ISAParameter(this);
            }

            public override Code.Parameter MakeParameter(double value)
            {
                return new ISAParameter(this, value);
            }
        }
    }

    /// <summary>
    /// Requires individualdata of at least 15 elements, with slots 1 and 2 boxed ints and the other
    /// numeric slots boxed doubles.
    /// </summary>
    public class BoschCode_ABC7_2 : BoschCode_ABC
    {
        public new const int Length = 7;

        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        class Factory : StickCode.Factory
        {
            public Factory(object[] individualdata) : base(individualdata) { }

            public override Code.Info GetCodeInfo()
            {
                // Reports length 7 with the BoschCode_ABC alphabet.
                return new Code.Info(Length, BoschCode_ABC.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Rebuilds all five definitions, including the ISA bounds, from IndividualData on
                // each call.
                return new BoschCode_ABC7_2(IndividualData, code);
            }
        }

        /// <summary>
        /// The ISA range is centred on the integer midpoint of slots 1 and 2 and scaled by four.
        /// With bounds 100 and 200 the midpoint is 150, so Min = (100 - 150) * 4 = -200 and Max =
        /// (200 - 150) * 4 = 200. With 100 and 201, integer division still gives 150, so Max
        /// becomes 204. Step 4 matches the divide by four in StickField, so one step moves the
        /// field by one. ISA is shown only when slot 2 exceeds slot 1; equal bounds give a hidden 0
        /// to 0 range.
        /// </summary>
        protected BoschCode_ABC7_2(object[] individualdata, string code = null)
          : base(new StickCode.CodeData
          {
              Name = "BOSCH.ABC7.2",
              ExtraParameters = string.Format(" {0};", individualdata[0]),
              Parameters = new StickCode.Parameter.Data[]
              {
          new StickCode.Parameter.Data
          {
            // The plain entries are shifted by two slots: VL reads slots 3, 4 and 5, and VE ends
            // at slot 14.
            Show            = (double)individualdata[5] != 0,
            Name            = "VL",
            Info1           = string.Format("{0} bar", individualdata[3]),
            Info2           = string.Format("{0} µs", individualdata[4]),
            Min             = -(double)individualdata[5],
            Max             = (double)individualdata[5],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },

          new StickCode.Parameter.Data
          {
            Show            = (double)individualdata[8] != 0,
            Name            = "EM",
            Info1           = string.Format("{0} bar", individualdata[6]),
            Info2           = string.Format("{0} µs", individualdata[7]),
            Min             = -(double)individualdata[8],
            Max             = (double)individualdata[8],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },
          
          new StickCode.Parameter.Data
          {
            Show            = (double)individualdata[11] != 0,
            Name            = "LL",
            Info1           = string.Format("{0} bar", individualdata[9]),
            Info2           = string.Format("{0} µs", individualdata[10]),
            Min             = -(double)individualdata[11],
            Max             = (double)individualdata[11],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },

          new StickCode.Parameter.Data
          {
            Show            = (double)individualdata[14] != 0,
            Name            = "VE",
            Info1           = string.Format("{0} bar", individualdata[12]),
            Info2           = string.Format("{0} µs", individualdata[13]),
            Min             = -(double)individualdata[14],
            Max             = (double)individualdata[14],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },

          new ISAParameter.Data
          {
            Show            = (int)individualdata[2] - (int)individualdata[1] > 0,
            Name            = "ISA",
            Info1           = "",
            Info2           = "",
            Min             = ((int)individualdata[1] - ((int)individualdata[1] + (int)individualdata[2]) / 2) * 4,
            Max             = ((int)individualdata[2] - ((int)individualdata[1] + (int)individualdata[2]) / 2) * 4,
            Step            = 4,
            Default         = 0,
            Unit            = "V",
            Format          = "+0;-0;0",

            ISAMin          = (int)individualdata[1],
            ISAMax          = (int)individualdata[2],
          },
              }
          }, code)
        { }

    }
}
