namespace JetCode
{
	/// <summary>
	/// The routine classes that the injector tables (Injectors) create, one for each part number's
	/// routine, grouped by maker.
	/// </summary>
	public abstract partial class Code
	{
		/// <summary>
		/// A routine hands GetCodeInfo and DecodeCode on to the factory of the code format it uses.
		/// </summary>
		public abstract class Routine : Factory
		{
			private readonly Factory Format;

			protected Routine(Factory format)
			{
				Format = format;
			}

			public override Info GetCodeInfo() { return Format.GetCodeInfo(); }
			public override Code DecodeCode(string code) { return Format.DecodeCode(code); }
		}

		public static class Delphi
		{
			/// <summary>
			/// All seven arguments go to DELPHI.C2I.1 as its individualdata; the first four are the
			/// pressure labels of its trims.
			/// </summary>
			public class HODI : Routine
			{
				public HODI(int pressure1, int pressure2, int pressure3, int pressure4, int data5, int data6, float data7)
					: base(DelphiCode_C2I_1.GetFactory(new object[] { pressure1, pressure2, pressure3, pressure4, data5, data6, data7 })) { }
			}

			public class EJBR : Routine
			{
				public EJBR() : base(DelphiCode_C4I.GetFactory()) { }
			}
		}

		public static class Denso
		{
			/// <summary>
			/// N = 10, then the pressure and time labels of P01 to P10: plain round figures, as this
			/// version holds no table of the part's own.
			/// </summary>
			public class _8966189661_G9CG6 : Routine
			{
				public _8966189661_G9CG6() : base(DensoCode_HEX30_1_10.GetFactory(new object[] { 10,
					200, 400, 400, 400, 600, 500, 800, 500, 1000, 600,
					1200, 600, 1400, 700, 1600, 700, 1800, 800, 2000, 800 })) { }
			}
		}

		/// <summary>
		/// These formats take no per-type data; the int that A2C20009622 and SID807 are given is not
		/// read.
		/// </summary>
		public static class Siemens
		{
			public class _5WS40759_A : Routine { public _5WS40759_A() : base(SiemensCode_ABC6_1a.GetFactory()) { } }
			public class _5WS40929_D : Routine { public _5WS40929_D() : base(SiemensCode_ABC6_1b.GetFactory()) { } }
			public class _5WS40961_D : Routine { public _5WS40961_D() : base(SiemensCode_ABC6_1c.GetFactory()) { } }
			public class A2C59515845 : Routine { public A2C59515845() : base(SiemensCode_ABC6_2b.GetFactory()) { } }
			public class A2C20009622 : Routine { public A2C20009622(int n) : base(SiemensCode_ABC6_2c.GetFactory()) { } }
			public class A2C53007320_300 : Routine { public A2C53007320_300() : base(SiemensCode_ABC6_3b.GetFactory()) { } }
			public class A2C53300205 : Routine { public A2C53300205() : base(SiemensCode_ABC6_3c.GetFactory()) { } }
			public class A2C59511542 : Routine { public A2C59511542() : base(SiemensCode_ABC6_4b.GetFactory()) { } }
			public class A2C2012 : Routine { public A2C2012() : base(SiemensCode_ABC6_1d.GetFactory()) { } }
			public class _7387794N_94 : Routine { public _7387794N_94() : base(SiemensCode_ABC6_1e.GetFactory()) { } }
			public class SID807 : Routine { public SID807(int n) : base(SiemensCode_ABC9_1a.GetFactory()) { } }
			public class A2C53010571 : Routine { public A2C53010571() : base(SiemensCode_ABC6_2f.GetFactory()) { } }
			public class A2C20000335_103 : Routine { public A2C20000335_103() : base(SiemensCode_ABC6_4e.GetFactory()) { } }
		}

		/// <summary>
		/// Both take the four trims' pressures, then the type (0 for 'A'), the time and the limit
		/// that the four share.
		/// </summary>
		public static class Bosch
		{
			/// <summary>
			/// The individualdata layout of BOSCH.ABC6.1: the type letter, then pressure, time and
			/// limit (a boxed double) for each trim in turn.
			/// </summary>
			private static object[] IndividualData(int pressure1, int pressure2, int pressure3, int pressure4, int type, int time, float limit)
			{
				return new object[] { (char)('A' + type),
					pressure1, time, (double)limit,
					pressure2, time, (double)limit,
					pressure3, time, (double)limit,
					pressure4, time, (double)limit };
			}

			public class _0261206137 : Routine
			{
				public _0261206137(int pressure1, int pressure2, int pressure3, int pressure4, int type, int time, float limit)
					: base(BoschCode_ABC6_1.GetFactory(IndividualData(pressure1, pressure2, pressure3, pressure4, type, time, limit))) { }
			}

			public class _0261206138 : Routine
			{
				public _0261206138(int pressure1, int pressure2, int pressure3, int pressure4, int type, int time, float limit)
					: base(BoschCode_ABC6_1_FL.GetFactory(IndividualData(pressure1, pressure2, pressure3, pressure4, type, time, limit))) { }
			}
		}
	}
}
