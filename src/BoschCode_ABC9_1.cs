/*
 * Defines a nine-character code format on BoschCode_ABC with six parameters with symmetric ranges:
 * VL, EM, LL, VE, VE2 and KEM. GetFactory parks the caller's object array in a nested Factory.
 * There GetCodeInfo reports the length and alphabet, and DecodeCode constructs a new instance from
 * the array and the code text. The constructor reads slot 0 as a char for ExtraParameters and for
 * the Step lookup of every entry. It reads slots 1 to 18 in triples, one triple per parameter.
 */
using static JetCode.StickCode;

// CODICE 000000; {0}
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
// VL  0.00-10.00000
// PM  0.00-10.00000
// LL  0.00-10.00000
// VE  0.00-10.00000
// V2  0.0-10000000
// KM  0.0-10000000
//
// Dati addizionali:
//
// Tempi Ottimali iniezione in Microsecondi
// Valori di pressioni collettore ottimali in BAR

namespace JetCode
{
    /// <summary>
    /// Needs at least 19 elements in individualdata, with slot 0 a boxed char and the rest boxed
    /// doubles.
    /// </summary>
    public class BoschCode_ABC9_1 : BoschCode_ABC
    {
        /// <summary>
        /// The new modifier makes 9 the Length seen within this class; BoschCode_HEX9_1 declares
        /// the same length but uses a different alphabet.
        /// </summary>
        public new const int Length = 9;

        /// <summary>
        /// Static entry point that returns a factory without reading the array.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        class Factory : StickCode.Factory
        {
            /// <summary>
            /// The base holds this array as IndividualData for DecodeCode.
            /// </summary>
            public Factory(object[] individualdata) : base(individualdata) { }

            public override Code.Info GetCodeInfo()
            {
                // Pairs 9 with BoschCode_ABC.Alphabet.
                return new Code.Info(Length, BoschCode_ABC.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Returns a new instance per call, and all casts and indexes on the array are
                // evaluated here.
                return new BoschCode_ABC9_1(IndividualData, code);
            }
        }

        /// <summary>
        /// Slot 0 holding char c gives ExtraParameters " c;", and it is cast again for each Step
        /// lookup. If slot 0 is not a boxed char, InvalidCastException is thrown while the first
        /// entry is being built.
        /// </summary>
        protected BoschCode_ABC9_1(object[] individualdata, string code = null)
          : base(new StickCode.CodeData
          {
              Name = "BOSCH.ABC9.1",
              ExtraParameters = string.Format(" {0};", individualdata[0]),
              Parameters = new[]
              {
          new Parameter.Data
          {
            // In every entry the half-width slot drives both Show and the range: 0.5 yields -0.5
            // to 0.5, and 0 yields a hidden entry fixed at 0. Values display with two decimals and
            // an explicit sign, so 0.5 shows as +0.50. KEM, the last entry, reads slots 16, 17 and
            // 18.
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

          new Parameter.Data
          {
            Show            = (double)individualdata[18] != 0,
            Name            = "KEM",
            Info1           = string.Format("{0} bar", individualdata[16]),
            Info2           = string.Format("{0} µs", individualdata[17]),
            Min             = -(double)individualdata[18],
            Max             = (double)individualdata[18],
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
