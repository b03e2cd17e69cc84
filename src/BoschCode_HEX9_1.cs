/*
 * Defines a nine-character code format on BoschCode_HEX with five parameters with symmetric
 * ranges: VL, EM, LL, VE and VE2. A nested Factory stores the caller's object array and reports
 * the length and the BoschCode_HEX alphabet. For each DecodeCode call it builds an instance from
 * the array and the code text. The constructor reads slot 0 as the char used for ExtraParameters
 * and for every Step lookup. It then reads slots 1 to 15 as triples of bar text, µs text and
 * half-width.
 */
using static JetCode.StickCode;

// CODICE 000000; {0}
// VERSIONIHY3q.4zt {1}
//
// ISAf per punto RALENTI inizia VOLTS {2}  FINISCE a VOLTS {3},
// ISAr per punto RALENTI inizia volts {4}  FINISCE a volts {5},
//
// z = Fuel Level Code
// t = Check code
//
// Quantità:
//
// VL  0.00-10.00000
// PM  0.00-10.00000
// LL  0.00-10.00000
// VE  0.00-10.00000
// V2  0.0-10000000
//
// Dati addizionali:
//
// Tempi Ottimali iniezione in Microsecondi
// Valori di pressioni collettore ottimali in BAR

namespace JetCode
{
    /// <summary>
    /// Requires individualdata of at least 16 elements; a shorter array throws
    /// IndexOutOfRangeException when a code is decoded.
    /// </summary>
    public class BoschCode_HEX9_1 : BoschCode_HEX
    {
        /// <summary>
        /// Length 9, declared with new so it is the value seen inside this class; BoschCode_ABC9_1
        /// declares the same length with a different alphabet.
        /// </summary>
        public new const int Length = 9;

        /// <summary>
        /// The array is captured, not inspected.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        class Factory : StickCode.Factory
        {
            /// <summary>
            /// The base factory keeps the array as IndividualData.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata) { }

            public override Code.Info GetCodeInfo()
            {
                // Pairs 9 with BoschCode_HEX.Alphabet.
                return new Code.Info(Length, BoschCode_HEX.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Constructs a new instance each time, evaluating every cast and index on the
                // array.
                return new BoschCode_HEX9_1(IndividualData, code);
            }
        }

        /// <summary>
        /// Registers under the Name BOSCH.HEX9.1. Slot 0 holding char c gives ExtraParameters "
        /// c;", and unboxing it as char for Step requires a boxed char.
        /// </summary>
        protected BoschCode_HEX9_1(object[] individualdata, string code = null)
          : base(new StickCode.CodeData
          {
              Name = "BOSCH.HEX9.1",
              ExtraParameters = string.Format(" {0};", individualdata[0]),
              Parameters = new[]
              {
          new Parameter.Data
          {
            // For VL, slot 1 becomes the bar text, slot 2 the µs text and slot 3 the half-width.
            // With slot 3 at 0.75 the range is -0.75 to 0.75, shown as +0.75 at the top, and a 0
            // hides the entry. The bar and µs texts use the current culture. VE2 repeats this with
            // slots 13, 14 and 15.
            Show            = (double)individualdata[3] != 0,
            Name            = "VL",
            Info1           = string.Format("{0} bar", individualdata[1]),
            Info2           = string.Format("{0} µs", individualdata[2]),
            Min             = -(double)individualdata[3],
            Max             = (double)individualdata[3],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },

          new Parameter.Data
          {
            Show            = (double)individualdata[6] != 0,
            Name            = "EM",
            Info1           = string.Format("{0} bar", individualdata[4]),
            Info2           = string.Format("{0} µs", individualdata[5]),
            Min             = -(double)individualdata[6],
            Max             = (double)individualdata[6],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },
          
          new Parameter.Data
          {
            Show            = (double)individualdata[9] != 0,
            Name            = "LL",
            Info1           = string.Format("{0} bar", individualdata[7]),
            Info2           = string.Format("{0} µs", individualdata[8]),
            Min             = -(double)individualdata[9],
            Max             = (double)individualdata[9],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },

          new Parameter.Data
          {
            Show            = (double)individualdata[12] != 0,
            Name            = "VE",
            Info1           = string.Format("{0} bar", individualdata[10]),
            Info2           = string.Format("{0} µs", individualdata[11]),
            Min             = -(double)individualdata[12],
            Max             = (double)individualdata[12],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },

          new Parameter.Data
          {
            Show            = (double)individualdata[15] != 0,
            Name            = "VE2",
            Info1           = string.Format("{0} bar", individualdata[13]),
            Info2           = string.Format("{0} µs", individualdata[14]),
            Min             = -(double)individualdata[15],
            Max             = (double)individualdata[15],
            Step            = Step[(char)individualdata[0]],
            Default         = 0,
            Unit            = "mm³",
            Format          = "+0.00;-0.00;0.00",
          },
              }
          }, code)
        { }
    }
}
