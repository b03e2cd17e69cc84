/*
 * Base for codes whose text conversion is delegated to Comm. The constructor builds one Parameter
 * per CodeData entry and, when given a code string, sends a DECODE request and fills each
 * parameter from the reply fields. ToString sends an ENCODE request built from the current values
 * and returns the code text from the reply. Parameter.StickField is the text form each value takes
 * in both directions.
 */
using System;

using System.Text;

using System.Globalization;

namespace JetCode
{
    public abstract class StickCode : Code
    {
        public struct CodeData
        {
            public string Name;
            public string ExtraParameters;

            public Parameter.Data[] Parameters;
        }

        /// <summary>
        /// Kept for ToString, which rebuilds its request from the same Name, ExtraParameters and
        /// entry order.
        /// </summary>
        private CodeData Data;

        protected StickCode(CodeData codedata, string code = null)
        {
            Data = codedata;
            Parameters = new Parameter[Data.Parameters.Length];
            for (int i = 0; i < Data.Parameters.Length; i++)
            {
                Parameters[i] = Data.Parameters[i].MakeParameter();
            }

            if (code != null)
            {
                // With Name BOSCH.ABC6.1, ExtraParameters " B;" and code c, the request reads
                // BOSCH.ABC6.1.DECODE; B; c; and a null ExtraParameters interpolates as nothing.
                Comm.Exchange($"{Data.Name}.DECODE;{Data.ExtraParameters} {code};", (fields) =>
                {
                    try
                    {
                        // Replies not tagged RESULT are ignored. A RESULT reply must carry one
                        // field per parameter after the tag, in array order.
                        if (fields[0].Value != "RESULT")
                        {
                            return;
                        }
                        for (int i = 0; i < Data.Parameters.Length; i++)
                        {
                            ((Parameter)Parameters[i]).StickField = fields[i + 1].Value;
                        }
                        Comm.Finish();
                    }
                    catch (Comm.Exception)
                    {
                        throw;
                    }
                    catch
                    {
                        // Too few fields or an unparsable number ends here as
                        // InvalidCodeException, while Comm's own exceptions pass through
                        // unchanged.
                        throw new InvalidCodeException();
                    }
                });
            }
        }

        public override string ToString()
        {
            string code = null;

            var request = new StringBuilder();
            request.Append($"{Data.Name}.ENCODE;{Data.ExtraParameters}");
            for (int i = 0; i < Data.Parameters.Length; i++)
            {
                // Each value adds one field, for example 0.15 under +0.00;-0.00;0.00 adds "
                // +0.15;".
                request.AppendFormat(" {0};", ((Parameter)Parameters[i]).StickField);
            }

            Comm.Exchange(request.ToString(), (fields) =>
            {
                if (fields[0].Value != "RESULT")
                {
                    return;
                }
                code = fields[1].Value;
                Comm.Finish();
            });

            // Stays null unless a RESULT reply has set it.
            return code;

        }

        protected abstract class Factory : Code.Factory
        {
            protected object[] IndividualData;

            public Factory(object[] individualdata = null)
            {
                IndividualData = individualdata;
            }
        }

        public class Parameter : Code.Parameter
        {
            new public class Data : Code.Parameter.Data
            {
                public override Code.Parameter MakeParameter()
                {
                    return new Parameter(this);
                }

                public override Code.Parameter MakeParameter(double value)
                {
                    return new Parameter(this, value);
                }
            }

            protected Parameter(Data data) : base(data)
            {
            }

            protected Parameter(Data data, double value) : base(data, value)
            {
            }

            public virtual string StickField
            {
                get
                {
                    // The invariant culture keeps '.' as the decimal separator whatever the
                    // machine culture, so the setter parses what the getter writes.
                    return Value.ToString(Format, CultureInfo.InvariantCulture);
                }
                set
                {
                    Value = double.Parse(value, CultureInfo.InvariantCulture);
                }
            }
        }

        public class BadIndividualDataException : Code.Exception
        {
            public BadIndividualDataException() : base("Bad code individual data")
            {
            }
        }
    }
}
