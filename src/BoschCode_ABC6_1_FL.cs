/*
 * Defines a six-character code format on BoschCode_ABC that carries four parameters with symmetric
 * ranges, named FL, EM, LI and VE in that order. GetFactory stores a caller-supplied object array
 * in a nested Factory. That factory reports the length and alphabet, and on each DecodeCode call
 * it passes the array, together with the code text, to the constructor. The constructor maps slot
 * 0 to the shared step-lookup char, then maps slots 1 to 12, three per parameter, to the parameter
 * definitions.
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
//
// FL  0.00-10.00000
// PM  0.00-10.00000
// LI  0.00-10.00000
//
// Dati addizionali:
//
// Tempi Ottimali iniezione in Microsecondi
// Valori di pressioni collettore ottimali in BAR

namespace JetCode
{
    /// <summary>
    /// Needs individualdata with at least 13 elements, and registers its CodeData under the Name
    /// BOSCH.ABC6.1.
    /// </summary>
    public class BoschCode_ABC6_1_FL : BoschCode_ABC
    {
        /// <summary>
        /// Declared with new so this class's own value, 6, is the one seen inside it.
        /// </summary>
        public new const int Length = 6;

        /// <summary>
        /// Returns a factory bound to this array; the array is read only later, when DecodeCode
        /// constructs an instance.
        /// </summary>
        public static Code.Factory GetFactory(object[] individualdata)
        {
            return new Factory(individualdata);
        }

        class Factory : StickCode.Factory
        {
            public Factory(object[] individualdata) : base(individualdata) { }

            public override Code.Info GetCodeInfo()
            {
                // Reports length 6 together with the BoschCode_ABC alphabet.
                return new Code.Info(Length, BoschCode_ABC.Alphabet);
            }

            public override Code DecodeCode(string code)
            {
                // Each call rebuilds all four parameter definitions from IndividualData.
                return new BoschCode_ABC6_1_FL(IndividualData, code);
            }
        }

        /// <summary>
        /// ExtraParameters is slot 0 framed as " {0};". The same slot, cast to char, selects Step
        /// for every entry, so all four parameters share one step size.
        /// </summary>
        protected BoschCode_ABC6_1_FL(object[] individualdata, string code = null)
          : base(new StickCode.CodeData
          {
              Name = "BOSCH.ABC6.1",
              ExtraParameters = string.Format(" {0};", individualdata[0]),
              Parameters = new[]
              {
          new Parameter.Data
          {
            // Info1 and Info2 go through string.Format without a format provider, so doubles
            // follow the current culture; 2.5 can appear as 2,5 bar under a comma-decimal culture.
            // Show stays false while the half-width in slot 3 is 0. A nonzero half-width h gives
            // the range -h to h, and the last entry, VE, takes its half-width from slot 12.
            Show            = (double)individualdata[3] != 0,
            Name            = "FL",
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
            Name            = "LI",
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
