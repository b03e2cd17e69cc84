/*
 * Defines the SIEMENS.ABC6.4 stick-code variant, with the same four parameter limits as the ABC6.2
 * variant. Other code cannot call the protected constructor, so it gets the nested Factory through
 * GetFactory and calls DecodeCode, which builds a new instance around the given code string.
 * GetCodeInfo describes valid codes by the base Length and the shared Alphabet.
 */
using static JetCode.StickCode;

namespace JetCode
{
	public class SiemensCode_ABC6_4e : SiemensCode_ABC6
	{
		public static Code.Factory GetFactory() => _Factory;
		
		#region internal
		
		protected SiemensCode_ABC6_4e(string code = null) : base(
			new CodeData
			{
				Name = "SIEMENS.ABC6.4",
				Parameters = new []
				{
					new Parameter.Data
					{
						// Info1 and Info2 are text only, a pressure in bar and a time in µs, while
						// Min, Max and Step are in the Unit, mm³.
						Show = true,
						Name = "VL",
						Info1 = "1600 bar",
						Info2 = "1200 µs",
						Min = -4.0,
						Max = 4.0,
						Step = 0.8,
						Default = 0.0,
						Unit = "mm³",
						Format = "+0.00;-0.00;0.00"
					},
					new Parameter.Data
					{
						Show = true,
						Name = "EM",
						Info1 = "1200 bar",
						Info2 = "600 µs",
						Min = -2.0,
						Max = 2.0,
						Step = 0.4,
						Default = 0.0,
						Unit = "mm³",
						Format = "+0.00;-0.00;0.00"
					},
					new Parameter.Data
					{
						Show = true,
						Name = "LL",
						Info1 = "250 bar",
						Info2 = "540 µs",
						Min = -1.4,
						Max = 1.4,
						Step = 0.2,
						Default = 0.0,
						Unit = "mm³",
						Format = "+0.00;-0.00;0.00"
					},
					new Parameter.Data
					{
						Show = true,
						Name = "VE",
						Info1 = "800 bar",
						Info2 = "160 µs",
						Min = -0.8,
						Max = 0.8,
						Step = 0.1,
						Default = 0.0,
						Unit = "mm³",
						Format = "+0.00;-0.00;0.00"
					},
				}
			}, code)
		{}

	private static readonly Factory _Factory = new Factory();

	private class Factory : StickCode.Factory
		{
			public override Code.Info GetCodeInfo() => new Code.Info(Length, SiemensCode_ABC6.Alphabet);
			
			public override Code DecodeCode(string code) => new SiemensCode_ABC6_4e(code);
		}
		
		#endregion
	}
}
