/*
 * Talks to a decoder over a serial port using text frames that begin with '#' and end with a
 * carriage return. Exchange opens the port for a single request, writes the framed message, and
 * then feeds every received byte into a Message parser. On each complete frame, the parser's
 * Received event runs the caller's handler first and then an ERROR check. The read loop ends only
 * through an exception: the handler calls Finish for a normal end, and other failures set Status
 * and become a Comm.Exception. Port name, status and decoder identity are static state shared by
 * all callers.
 */
using System.IO.Ports;
using System.Text;
using System.Threading;
using System;
using System.Diagnostics;

namespace JetCode
{
    internal static class Comm
    {
        public class ErrorMessageException : Exception
        {
            public ErrorMessageException(string message) : base(message) { }
        }

        public class Exception : System.Exception
        {
            public Exception() : base() { }
            public Exception(string message) : base(message) { }
        }

        /// <summary>
        /// Thrown by Finish to break out of Exchange's endless read loop. It derives from
        /// Comm.Exception, so it must be caught before the general catch.
        /// </summary>
        private class FinishException : Exception { }

        private static string _PortName = null;
        private static SerialPort Port = null;

        public static string PortName
        {
            get { return _PortName; }
            set
            {
                // Assigning the same name does nothing. A new name clears the cached identity and
                // queries it again through About, which swallows every error.
                if (_PortName == value)
                    return;
                _PortName = value;
                DecoderTitle = null;
                DecoderVersion = null;
                About();
            }
        }
        public static string Status { get; private set; }
        public static string DecoderTitle { get; private set; }
        public static string DecoderVersion { get; private set; }

        private static void ExchangeSuccess()
        {
            Status = (DecoderTitle != null) || (DecoderVersion != null) ? $"{DecoderTitle} v{DecoderVersion} @ {PortName}" : $"@ {PortName}";
        }

        public static void Exchange(string message, Message.Handler handler)
        {
            if (PortName == null)
            {
                Status = "No decoder";
                throw new Exception(Status);
            }
            try
            {
                // Both timeouts are 500 ms, so a silent decoder makes ReadByte throw, and the
                // generic catch reports that as a communication error.
                Port = new SerialPort(PortName, 115200, Parity.None, 8, StopBits.One)
                {
                    WriteTimeout = 500,
                    ReadTimeout = 500
                };
                Port.Open();

                var reply = new Message();
                // Handlers run in subscription order, so the caller sees each frame before the
                // ERROR check. A frame whose first field is named ERROR becomes an
                // ErrorMessageException, unless the caller's handler already called Finish.
                reply.Received += handler;
                reply.Received += fields => { if (fields[0].Name == "ERROR") throw new ErrorMessageException(fields[0].Value); };

                var bytes = Encoding.UTF8.GetBytes($"# {message}\r\n");
                // Sends chunks of at most 64 bytes with a 5 ms pause after each; a 150-byte
                // message goes out as 64, 64, then 22.
                for (int i = 0; i < bytes.Length; i += 64)
                {
                    Port.Write(bytes, i, (bytes.Length - i <= 64) ? bytes.Length - i : 64);
                    Thread.Sleep(5);
                }

                while (true)
                {
                    reply.ProcessInput((byte)Port.ReadByte());
                }
            }
            catch (FinishException)
            {
                ExchangeSuccess();
            }
            catch (ErrorMessageException)
            {
                // The decoder did answer here, so the status is refreshed before the error
                // propagates.
                ExchangeSuccess();
                throw;
            }
            catch (Code.Exception)
            {
                ExchangeSuccess();
                throw;
            }
            catch
            {
                // Any other failure, such as a read timeout or a foreign exception from the
                // handler, replaces Status and is rethrown as a plain Comm.Exception.
                Status = "Decoder communication error";
                throw new Exception(Status);
            }
            finally
            {
                Port?.Close();
            }
        }

        public static void About()
        {
            try
            {
                // Only a frame whose first field value is ABOUT ends the exchange; any other frame
                // is ignored until the read times out.
                Exchange("?ABOUT;", fields =>
                {
                    if (fields[0].Value == "ABOUT")
                    {
                        for (int i = 1; i < fields.Length; i++)
                        {
                            switch (fields[i].Name)
                            {
                                case "TITLE": DecoderTitle = fields[i].Value; break;
                                case "VERSION": DecoderVersion = fields[i].Value; break;
                            }
                        }
                        Finish();
                    }
                });
            }
            catch { }
        }

        public static void Finish() { throw new FinishException(); }

        public class Message
        {
            private const int MaxLength = 255;

            public class Field
            {
                public readonly string Name;
                public readonly string Value;
                public Field(string name, string value) { Name = name; Value = value; }
            }

            public delegate void Handler(Field[] fields);
            public event Handler Received;

            private byte[] Buffer = new byte[MaxLength];
            /// <summary>
            /// A Length equal to MaxLength is the idle state, in which bytes are dropped until a
            /// '#' starts a new frame.
            /// </summary>
            private int Length = MaxLength;

            public void ProcessInput(byte b)
            {
                if (b == '#')
                    Length = 0;
                if (Length < MaxLength)
                {
                    // If 255 bytes arrive without a carriage return, the buffer fills and that
                    // frame is dropped.
                    if ((Buffer[Length++] = b) == '\r')
                    {
                        Trace.WriteLine(Encoding.ASCII.GetString(Buffer, 0, Length - 1));
                        Received?.Invoke(ParseFields());
                        Length = MaxLength;
                    }
                }
            }
            public void ProcessInput(byte[] bytes)
            {
                foreach (var b in bytes)
                    ProcessInput(b);
            }
            public void ProcessInput(byte[] bytes, int n)
            {
                for (int i = 0; i < n; i++)
                    ProcessInput(bytes[i]);
            }
            public void ProcessInput(string s)
            {
                foreach (var b in Encoding.ASCII.GetBytes(s))
                    ProcessInput(b);
            }

            private Field[] ParseFields()
            {
                // Skips the leading '#' and the trailing carriage return, splits on ';' and drops
                // the last part, which is empty after a closing ';'. For example,
                // '#ABOUT;TITLE=X;VERSION=1;' yields (null, ABOUT), (TITLE, X), (VERSION, 1). A
                // part without '=' gets a null Name.
                var parts = Encoding.ASCII.GetString(Buffer, 1, Length - 2).Split(';');
                var fields = new Field[parts.Length - 1];
                for (int i = 0; i < fields.Length; i++)
                {
                    var pair = parts[i].Split(new[] { '=' }, 2);
                    fields[i] = new Field((pair.Length > 1) ? pair[0].Trim() : null, (pair.Length > 1) ? pair[1].Trim() : pair[0].Trim());
                }
                return fields;
            }
        }
    }
}
