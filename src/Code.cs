/*
 * Defines the abstract code model: a factory decodes a string into a Code and reports the code's
 * length and alphabet, and each Code exposes an array of Parameters built from Data descriptors.
 * Parameter snaps its range onto multiples of Step and raises PropertyChanged whenever Value
 * changes, so bound views can follow edits.
 */
using System;
using System.ComponentModel;

namespace JetCode
{
	public abstract partial class Code
	{
		public abstract class Factory
		{
			/// <summary>
			/// Reports the character count and the set of allowed characters of the textual code
			/// this factory decodes.
			/// </summary>
			public abstract Info GetCodeInfo();
			public abstract Code DecodeCode(string code);
		}

		public class Info
		{
			public int Length { get; }
			public string Alphabet { get; }
			public Info(int length, string alphabet)
			{
				this.Length = length;
				this.Alphabet = alphabet;
			}
		}

		public class Parameter : INotifyPropertyChanged
		{
			public class Data
			{
				public bool Show;
				public string Name;
				public string Info1;
				public string Info2;
				public double Min;
				public double Max;
				public double Step;
				public double Default;
				public string Unit;
				public string Format;

				/// <summary>
				/// Virtual so a derived descriptor can return its own Parameter subtype; the
				/// no-argument form starts the parameter at Default.
				/// </summary>
				public virtual Parameter MakeParameter()
				{
					return new Parameter(this);
				}

				public virtual Parameter MakeParameter(double value)
				{
					return new Parameter(this, value);
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			public string Name { get; }
			public string Info1 { get; }
			public string Info2 { get; }
			public string Unit { get; }
			public string Format { get; }
			public double MinValue { get; }
			public double MaxValue { get; }
			public double Step { get; }
			public bool Show { get; }
			/// <summary>
			/// Widens both bounds outward by the relative tolerance e, so values that are slightly
			/// off through rounding still pass; e.g. min -5.4 accepts down to -5.40054, while a
			/// bound of 0 stays exact.
			/// </summary>
			public static bool In(double value, double min, double max, double e = 1.0001)
			{
				return (min < 0.0 && value >= min * e || min >= 0.0 && value >= min / e)
					&& (max < 0.0 && value <= max / e || max >= 0.0 && value <= max * e);
			}
			public bool In() { return Parameter.In(Value, this.MinValue, this.MaxValue); }
			double _Value;
			/// <summary>
			/// PropertyChanged fires only on a real change; the value is not clamped here, and In()
			/// reports whether it lies in range.
			/// </summary>
			public double Value { get { return _Value; } set { if (_Value != value) { _Value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value")); } } }

			protected Parameter(Data data) : this(data, data.Default) { }
			protected Parameter(Data data, double value)
			{
				Show = data.Show;
				Name = data.Name;
				Info1 = data.Info1;
				Info2 = data.Info2;
				Unit = data.Unit;
				Format = data.Format;
				MinValue = data.Min;
				MaxValue = data.Max;
				Step = data.Step;

				// Snaps each bound toward zero onto a whole multiple of Step; the 1.0001 factor
				// stops rounding error from dropping a step, e.g. Min -5.4 with Step 0.45 gives
				// -12.0012, Ceiling -12, so MinValue stays -5.4.
				this.MinValue = this.Step * (this.MinValue < 0.0 ? Math.Ceiling(this.MinValue * 1.0001 / this.Step) : Math.Floor(this.MinValue * 1.0001 / this.Step));
				this.MaxValue = this.Step * (this.MaxValue < 0.0 ? Math.Ceiling(this.MaxValue * 1.0001 / this.Step) : Math.Floor(this.MaxValue * 1.0001 / this.Step));

				this.Value = value;
			}
		}

		public Parameter[] Parameters { get; protected set; }

		public class Exception : System.Exception { public Exception(string message) : base(message) { } }
		public class InvalidCodeException : Exception { public InvalidCodeException() : base("Invalid code") { } }
	}

}
