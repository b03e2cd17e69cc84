/*
 * Maps part-number strings to `Factory` objects, grouped by manufacturer, so that a caller can
 * find an entry in two steps: first the manufacturer label in `Manufacturer`, then the exact
 * part-number key in the dictionary it returns. Every entry is built once, when the class is first
 * used, and each key gets its own instance even where keys share a type.
 */
using static JetCode.Code;
using System.Collections.Generic;

namespace JetCode
{
	public partial class Injectors{
		/// <summary>
		/// All seven four-letter keys that build `HODI` pass the same seven constructor arguments.
		/// `EJBD` reuses the `EJBR` type. Any duplicate key in this initializer throws during
		/// static initialization and makes the whole class unusable.
		/// </summary>
		public static readonly Dictionary<string,Factory> Delphi = new Dictionary<string,Factory>() {
			{"HODI",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"ouCC",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"ahCX",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"acVE",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"ak/B",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"HOEL",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"ARQC",new Code.Delphi.HODI(222,170,150,70,1,3000,.9f)},
			{"EJBR",new Code.Delphi.EJBR()},
			{"EJBD",new Code.Delphi.EJBR()},
		};
		/// <summary>
		/// Lookups use the default case-sensitive comparer and need an exact key. So both the
		/// five-digit prefixes and the full part numbers are listed, and all of them build the same
		/// type.
		/// </summary>
		public static readonly Dictionary<string,Factory> Denso = new Dictionary<string,Factory>() {
			{"89661",new Code.Denso._8966189661_G9CG6()},
			{"89663",new Code.Denso._8966189661_G9CG6()},
			{"89665",new Code.Denso._8966189661_G9CG6()},
			{"89661WA830",new Code.Denso._8966189661_G9CG6()},
			{"89663WA870",new Code.Denso._8966189661_G9CG6()},
			{"89665WA830",new Code.Denso._8966189661_G9CG6()},
			{"89661WA860",new Code.Denso._8966189661_G9CG6()},
			{"89663WA880",new Code.Denso._8966189661_G9CG6()},
		};
		/// <summary>
		/// Suffixed variants such as `_B` or `_C` build the same type as their base key.
		/// `A2C59519173` and the `E87`/`E88` keys reuse types named after other part numbers.
		/// </summary>
		public static readonly Dictionary<string,Factory> Siemens = new Dictionary<string,Factory>() {
			{"5WS40759-A",new Code.Siemens._5WS40759_A()},
			{"5WS40929-D",new Code.Siemens._5WS40929_D()},
			{"5WS40961-D",new Code.Siemens._5WS40961_D()},
			{"5WS40929",new Code.Siemens._5WS40929_D()},
			{"5WS40961",new Code.Siemens._5WS40961_D()},
			{"A2C59515845",new Code.Siemens.A2C59515845()},
			{"A2C59515845_B",new Code.Siemens.A2C59515845()},
			{"A2C59515845_C",new Code.Siemens.A2C59515845()},
			{"A2C59515845_D",new Code.Siemens.A2C59515845()},
			{"A2C20009622",new Code.Siemens.A2C20009622(73)},
			{"A2C20009622_B",new Code.Siemens.A2C20009622(73)},
			{"A2C53007320_3/11",new Code.Siemens.A2C53007320_300()},
			{"A2C53007320_3/14",new Code.Siemens.A2C53007320_300()},
			{"A2C53007320_4/16",new Code.Siemens.A2C53007320_300()},
			{"A2C53300205",new Code.Siemens.A2C53300205()},
			{"A2C53300205_B",new Code.Siemens.A2C53300205()},
			{"A2C59511542_B",new Code.Siemens.A2C59511542()},
			{"A2C59519173",new Code.Siemens.A2C59515845()},
			{"A2C2012",new Code.Siemens.A2C2012()},
			{"A2C2012_B",new Code.Siemens.A2C2012()},
			{"A2C2012_C",new Code.Siemens.A2C2012()},
			{"A2C2012_D",new Code.Siemens.A2C2012()},
			{"7387794N-94",new Code.Siemens._7387794N_94()},
			{"7387794N-94_B",new Code.Siemens._7387794N_94()},
			{"SID807",new Code.Siemens.SID807(102)},
			{"SID807_B",new Code.Siemens.SID807(102)},
			{"SID807_C",new Code.Siemens.SID807(102)},
			{"A2C53010571-105",new Code.Siemens.A2C53010571()},
			{"A2C53010571-111",new Code.Siemens.A2C53010571()},
			{"A2C20000335-103",new Code.Siemens.A2C20000335_103()},
			{"E87C15220_003",new Code.Siemens.A2C20000335_103()},
			{"E87C15220_103",new Code.Siemens.A2C20000335_103()},
			{"E87C15220_103_B",new Code.Siemens.A2C20000335_103()},
			{"E88C15220_003",new Code.Siemens.A2C20000335_103()},
			{"E88C15220_053",new Code.Siemens.A2C20000335_103()},
			{"E88C15220_103",new Code.Siemens.A2C20000335_103()},
			{"E88C15220_103_B",new Code.Siemens.A2C20000335_103()},
		};
		/// <summary>
		/// The two keys build different types but pass identical arguments.
		/// </summary>
		public static readonly Dictionary<string,Factory> Bosch = new Dictionary<string,Factory>() {
			{"0261206137",new Code.Bosch._0261206137(222,145,145,200,3,100,1.3f)},
			{"0261206138",new Code.Bosch._0261206138(222,145,145,200,3,100,1.3f)},
		};
		/// <summary>
		/// This field is declared last because static fields initialize in textual order, and
		/// referencing the dictionaries above any earlier would store null. Paired labels share one
		/// dictionary object, so they reach identical entries.
		/// </summary>
		public static readonly Dictionary<string,Dictionary<string,Factory>> Manufacturer = new Dictionary<string,Dictionary<string,Factory>>() {
			{ "DELPHI",Delphi },
			{ "DELPHI / BMW",Delphi },
			{ "DENSO",Denso },
			{ "DENSO / TOYOTA",Denso },
			{ "SIEMENS",Siemens },
			{ "SIEMENS / FORD",Siemens },
			{ "BOSCH / MERCEDES",Bosch },
		};

	}
}
