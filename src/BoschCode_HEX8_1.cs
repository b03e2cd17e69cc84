/*
 * Defines an eight-character code format on BoschCode_HEX with four parameters with symmetric
 * ranges: VL, EM, LL and VE. A nested Factory keeps the caller's object array, reports the length
 * and the BoschCode_HEX alphabet, and on each DecodeCode call constructs an instance from the
 * array and the code text. The constructor turns slot 0 into ExtraParameters and the shared step
 * key. It then turns slots 1 to 12, three per parameter, into the definitions.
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
//
// Dati addizionali:
//
// Tempi Ottimali iniezione in Microsecondi
// Valori di pressioni collettore ottimali in BAR

namespace JetCode
{
    /// <summary>
    /// Needs individualdata with at least 13 elements, slot 0 a boxed char and slots 1 to 12 boxed
    /// doubles.
    /// </summary>
    public class BoschCode_HEX8_1 : BoschCode_HEX
    {
        /// <summary>
        /// This format's length, 8, declared with new so it is the Length seen within the class.
        /// </summary>
        public new const int Length = 8;

        /// <summary>
        /// Returns a factory over the array without reading it.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        class Factory : StickCode.Factory
        {
            /// <summary>
            /// The array is passed on to the base factory as IndividualData.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata) { }

            public override Code.Info GetCodeInfo()
            {
                // Uses the BoschCode_HEX alphabet, not the BoschCode_ABC one, with length 8.
                return new Code.Info(Length, BoschCode_HEX.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Rebuilds the four definitions from IndividualData on each call.
                return new BoschCode_HEX8_1(IndividualData, code);
            }
        }

        /// <summary>
        /// Registers under the Name BOSCH.HEX8.1, with ExtraParameters formed as " {0};" from slot
        /// 0.
        /// </summary>
        protected BoschCode_HEX8_1(object[] individualdata, string code = null)
          : base(new StickCode.CodeData
          {
              Name = "BOSCH.HEX8.1",
              ExtraParameters = string.Format(" {0};", individualdata[0]),
              Parameters = new[]
              {
          new Parameter.Data
          {
            // Each half-width slot controls Show and the range: 1.0 gives -1.0 to 1.0, and 0 hides
            // the entry. The values are shown as +1.00, -1.00 and 0.00. VE, the last entry, reads
            // slots 10, 11 and 12.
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
              }
          }, code)
        { }
    }
}
