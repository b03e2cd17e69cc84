/*
 * Defines one ABC6 stick-code variant by passing the base constructor a fixed name and four
 * adjustment parameters, each with its own range, step and display format. The constructor is
 * protected, so other code gets instances through the nested Factory: GetFactory returns that
 * Factory's single shared instance, and its DecodeCode wraps a code string in a new object.
 */
using static JetCode.StickCode;

namespace JetCode
{
	public class SiemensCode_ABC6_1d : SiemensCode_ABC6
	{
		public static Code.Factory GetFactory() => _Factory;
		
		#region internal
		
		protected SiemensCode_ABC6_1d(string code = null) : base(
			new CodeData
			{
				Name = "SIEMENS.ABC6.1",
				Parameters = new []
				{
					new Parameter.Data
					{
						// The Format sections are positive;negative;zero, so 0.8 prints "+0.80",
						// -0.8 prints "-0.80" and 0 prints "0.00". VL spans (4.0 - -4.0) / 0.8 =
						// 10 steps.
						Show = true,
						Name = "VL",
						Info1 = "1600 bar",
						Info2 = "700 µs",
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
						Min = -2.8,
						Max = 2.8,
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
						Min = -0.6,
						Max = 0.6,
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
			/// <summary>
			/// Six characters, the base class's Length, from the shared ABC6 alphabet.
			/// </summary>
			public override Code.Info GetCodeInfo() => new Code.Info(Length, SiemensCode_ABC6.Alphabet);
			
			public override Code DecodeCode(string code) => new SiemensCode_ABC6_1d(code);
		}
		
		#endregion
	}
}
