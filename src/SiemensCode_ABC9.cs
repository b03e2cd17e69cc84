/*
 * Converts between a nine-character code over a 32-symbol alphabet and eight stick parameters.
 * ParamMap ties each parameter index to a character position, an offset and a scale. Decoding
 * turns each character's alphabet index into (index + s) * m, and ToString reverses this and
 * writes a weighted checksum at position 1. SiemensCode_ABC9_1a supplies the parameter descriptors
 * and a factory that builds instances from a string.
 */
using System;

namespace JetCode
{
	public class SiemensCode_ABC9 : StickCode
	{
		public const int Length = 9;
		new public static readonly string Alphabet = "0123456789ABCDEFGHJKLMNPRSTUWXYZ";

		private Code InnerCode;

		/// <summary>
		/// n is the character position, s the offset added to the alphabet index and m the scale
		/// into parameter units; entries follow the descriptor order and cover every position
		/// except 1, which holds the checksum.
		/// </summary>
		private struct ParamMapStruct { public int n; public int s; public double m; }

		private static readonly ParamMapStruct[] ParamMap = new ParamMapStruct[]
		{
			new ParamMapStruct(){ n= 0, s=0, m= 1.0 }, // N
			new ParamMapStruct(){ n= 2, s=-15, m= 0.45 }, // VL
			new ParamMapStruct(){ n= 4, s=-15, m= 0.25 }, // EM
			new ParamMapStruct(){ n= 7, s=-15, m= 0.18 }, // LL
			new ParamMapStruct(){ n= 6, s=-15, m= 0.2 }, // VE
			new ParamMapStruct(){ n= 5, s=-15, m= 0.25 }, // EM2
			new ParamMapStruct(){ n= 3, s=-15, m= 0.25 }, // VE2
			new ParamMapStruct(){ n= 8, s=0, m= 1.0 }, // 0
		};

		/// <summary>
		/// Returns -1 for a character outside Alphabet.
		/// </summary>
		static int ABC2Int(char c) { return SiemensCode_ABC9.Alphabet.IndexOf(c); } // char --> number
		static char Int2ABC(int n) { return SiemensCode_ABC9.Alphabet[n]; } // number --> char
		/// <summary>
		/// Weights positions 2 to 8 by 1 to 7, modulo 32; e.g. "9?FFFFFF0" gives 15*21 + 0*7 = 315,
		/// and 315 % 32 = 27, which is 'U', so the all-default code is "9UFFFFFF0".
		/// </summary>
		static int Checksum(string code)
		{
			int sum = 0;
			for (int i = 1; i <= 7; ++i)
			{
				sum += ABC2Int(code[1 + i]) * i;
			}
			return sum % 32;
		}

		protected SiemensCode_ABC9(CodeData codedata, string code = null) : base(codedata) // Throws InvalidCodeException if code!=null and is invalid
		{
			this.InnerCode = SiemensCode_ABC6_1a.GetFactory().DecodeCode(code == null ? null : "96FFFF");

			if (code != null)
			{
				try
				{
					if (code.Length != Length) throw new InvalidCodeException();
					// The lead character carries parameter N, whose range is 8 to 9.
					if (code[0] != '9' && code[0] != '8') throw new InvalidCodeException();
					if (Checksum(code) != ABC2Int(code[1])) throw new InvalidCodeException();
					// The last position maps to parameter "0", fixed at zero.
					if (code[8] != '0') throw new InvalidCodeException();

					// For example, VL at position 2 with 'G' (index 16) gives (16 - 15) * 0.45 =
					// 0.45; invariant culture keeps '.' as the decimal separator under any system
					// locale.
					for (int i = 0; i < this.Parameters.Length; ++i)
					{
						(this.Parameters[i] as Parameter).StickField = ((ABC2Int(code[ParamMap[i].n]) + ParamMap[i].s) * ParamMap[i].m).ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				catch
				{
					// Every failure inside the block surfaces as the same exception type.
					throw new InvalidCodeException();
				}
			}
		}

		public override string ToString()
		{
			this.InnerCode.ToString();

			try
			{
				// The asterisks are placeholders: the loop overwrites every position but 1, and
				// the checksum ignores position 1 before filling it.
				var code = new System.Text.StringBuilder("*********");

				for (int i = 0; i < this.Parameters.Length; ++i)
				{
					// Reverses decoding, e.g. VL 0.45 becomes Round(1) + 15 = 16, 'G'; an index
					// outside 0 to 31 makes Int2ABC throw, which is reported as
					// InvalidCodeException.
					code[ParamMap[i].n] = Int2ABC(((int)Math.Round((this.Parameters[i] as Parameter).Value / ParamMap[i].m)) - ParamMap[i].s);
				}

				code[1] = Int2ABC(Checksum(code.ToString()));

				return code.ToString();
			}
			catch
			{
				throw new InvalidCodeException();
			}
		}
	}

	public class SiemensCode_ABC9_1a : SiemensCode_ABC9
	{
		private class Factory : StickCode.Factory
		{
			public Factory() : base(null) { }
			public override Info GetCodeInfo() { return new Info(SiemensCode_ABC9.Length, SiemensCode_ABC9.Alphabet); }
			/// <summary>
			/// A null string skips parsing.
			/// </summary>
			public override Code DecodeCode(string code) { return new SiemensCode_ABC9_1a(code); }
		}

		private static readonly Factory _Factory = new Factory();
		public static Code.Factory GetFactory() { return _Factory; }
		/// <summary>
		/// Each range is a whole number of steps within ±15, e.g. VL ±5.4 / 0.45 = ±12 steps,
		/// indices 3 to 27, so encoded values stay inside the alphabet.
		/// </summary>
		protected SiemensCode_ABC9_1a(string code = null) : base(
			new StickCode.CodeData
			{
				Name = "SIEMENS.ABC9.1",
				Parameters = new StickCode.Parameter.Data[]
			{
				new StickCode.Parameter.Data(){ Show=false, Name="N", Info1="", Info2="",  Min= 8, Max=9, Step=1, Default=9, Unit="", Format="0;0;0" },
				new StickCode.Parameter.Data(){ Show=true, Name="VL", Info1="1600 bar", Info2="900 µs", Min= -5.4, Max=5.4, Step=0.45, Default=0, Unit="mm³", Format="+0.00;-0.00;0.00" },
				new StickCode.Parameter.Data(){ Show=true, Name="EM", Info1="820 bar", Info2="440 µs", Min= -2.75, Max=2.75, Step=0.25, Default=0, Unit="mm³", Format="+0.00;-0.00;0.00" },
				new StickCode.Parameter.Data(){ Show=true, Name="LL", Info1="360 bar", Info2="396 µs", Min= -2.16, Max=2.16, Step=0.18, Default=0, Unit="mm³", Format="+0.00;-0.00;0.00" },
				new StickCode.Parameter.Data(){ Show=true, Name="VE", Info1="900 bar", Info2="250 µs", Min= -2, Max=2, Step=0.2, Default=0, Unit="mm³", Format="+0.00;-0.00;0.00" },
				new StickCode.Parameter.Data(){ Show=true, Name="EM2", Info1="590 bar", Info2="470 µs", Min= -2.5, Max=2.5, Step=0.25, Default=0, Unit="mm³", Format="+0.00;-0.00;0.00" },
				new StickCode.Parameter.Data(){ Show=true, Name="VE2", Info1="1250 bar", Info2="250 µs", Min= -2.5, Max=2.5, Step=0.25, Default=0, Unit="mm³", Format="+0.00;-0.00;0.00" },
				new StickCode.Parameter.Data(){ Show=false, Name="0", Info1="", Info2="",  Min= 0, Max=0, Step=1, Default=0, Unit="", Format="0;0;0" },
				}
			}, code)
		{ }
	}
}
