/*
 * Defines a seven-character code format on BoschCode_ABC with five parameters with symmetric
 * ranges: VL, EM, LL, VE and VE2. A nested Factory keeps the caller's object array, and
 * GetCodeInfo reports the length and alphabet. For every DecodeCode call the factory constructs a
 * new instance from the array and the code text. The constructor reads slot 0 as a char for
 * ExtraParameters and the shared step. It then reads slots 1 to 15 in triples of bar text, µs text
 * and half-width.
 */
using static JetCode.StickCode;

// CODICE 3f8a78; {0}
// VERSIONI0.wwzc {1}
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
// V2  0.00-10.00000
//
// Dati addizionali:
//
// Tempi Ottimali iniezione in Microsecondi
// Valori di pressioni collettore ottimali in BAR

namespace JetCode
{
    /// <summary>
    /// Requires individualdata of at least 16 elements, with every numeric slot a boxed double and
    /// slot 0 a boxed char.
    /// </summary>
    public class BoschCode_ABC7_1 : BoschCode_ABC
    {
        /// <summary>
        /// The new modifier makes this 7 the Length seen within this class, in place of any
        /// inherited one.
        /// </summary>
        public new const int Length = 7;

        /// <summary>
        /// No validation happens here; a malformed array is only noticed when a code is decoded.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        class Factory : StickCode.Factory
        {
            /// <summary>
            /// The array is handed to the base factory, which exposes it as IndividualData.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata) { }

            public override Code.Info GetCodeInfo()
            {
                // Reports length 7 with the BoschCode_ABC alphabet.
                return new Code.Info(Length, BoschCode_ABC.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Construction evaluates every cast and index in the constructor, so errors in the
                // array throw from this call.
                return new BoschCode_ABC7_1(IndividualData, code);
            }
        }

        /// <summary>
        /// The order of the initializer fixes the order of CodeData.Parameters, from VL first to
        /// VE2 last. Slot 0 holding char c yields the ExtraParameters text " c;".
        /// </summary>
        protected BoschCode_ABC7_1(object[] individualdata, string code = null)
          : base(new StickCode.CodeData
          {
              Name = "BOSCH.ABC7.1",
              ExtraParameters = string.Format(" {0};", individualdata[0]),
              Parameters = new[]
              {
          new Parameter.Data
          {
            // For VL, slot 1 goes to Info1 with a bar suffix, slot 2 goes to Info2 with a µs
            // suffix, and slot 3 sets both Show and the range. With slot 3 at 4.0 the range is
            // -4.0 to 4.0 and Show is true. VE2 follows the same rule with slots 13, 14 and 15.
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
