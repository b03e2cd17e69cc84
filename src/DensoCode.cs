/*
 * Defines hexadecimal stick codes whose parameters are declared in one order and presented in
 * another. DensoCode wraps StickCode. After the base constructor fills Parameters in declared
 * order, DensoCode keeps that array and replaces Parameters with a copy in which the slice from
 * reversefrom to reverseto is mirrored. ToString swaps the declared order back in while the base
 * formats the code. Each concrete class pairs a fixed code length and this alphabet with a
 * parameter table built from the individualdata array, and exposes a nested factory that creates
 * instances from code strings. Each constructor rejects a code whose first parameter differs from
 * individualdata[0].
 */
namespace JetCode
{
  /// <summary>
  /// Base for the concrete layouts below. Subclasses pass the inclusive index range to mirror. All
  /// of them start the range at 1, so the leading N parameter stays at index 0.
  /// </summary>
  public class DensoCode : StickCode
  {
    /// <summary>
    /// Sixteen hex digits. Every factory in this file reports it, together with its Length, through
    /// GetCodeInfo.
    /// </summary>
    static readonly public string Alphabet = "0123456789ABCDEF";
    /// <summary>
    /// Parameters in the order the base constructor produced them, which is the order each CodeData
    /// table lists them. ToString hands this order to the base while Parameters itself stays
    /// mirrored.
    /// </summary>
    Code.Parameter[] StraightParameters;
    /// <summary>
    /// Returns a new array of the same length in which entries from..to inclusive appear in reverse
    /// and the rest stay in place; the input array is not written to. to must be below
    /// parameters.Length, because the first mirrored slot reads parameters[to]. If from &gt; to, no
    /// index falls in the range and the result is a plain copy.
    /// </summary>
    private static Code.Parameter[] ReverseParameters(Code.Parameter[] parameters, int from, int to) // from <= to
    {
      Code.Parameter[] newparameters = new Code.Parameter[parameters.Length];
      // The mirror index is to - (i - from). With from = 1 and to = 6, slot 1 takes entry 6, slot
      // 2 takes entry 5, and slot 6 takes entry 1.
      for (int i = 0; i < parameters.Length; ++i)
        if (i >= from && i <= to) newparameters[i] = parameters[to - (i - from)];
        else newparameters[i] = parameters[i];
      return newparameters;
    }
    /// <summary>
    /// The base constructor runs first with codedata and code, so during it Parameters is still in
    /// declared order. The reordering happens only after it returns.
    /// </summary>
    protected DensoCode(CodeData codedata, int reversefrom, int reverseto, string code = null) : base(codedata, code)
    {
      // This has to come before the reordering on the next line; otherwise the base-built order
      // would be lost and ToString could not restore it.
      StraightParameters = Parameters;
      // From here on, Parameters is the mirrored copy, including what the subclass constructors
      // check. A table declared as N, P06..P01 with range 1..6 becomes N, P01..P06.
      Parameters = ReverseParameters(StraightParameters, reversefrom, reverseto);
    }
    /// <summary>
    /// Formats the code with the base implementation while Parameters is temporarily set back to
    /// declared order, so the text follows the CodeData table rather than the mirrored order.
    /// </summary>
    public override string ToString()
    {
      Code.Parameter[] reversed = Parameters;
      try
      {
        Parameters = StraightParameters;
        return base.ToString();
      }
      finally
      {
        // Restores the mirrored array even when base.ToString throws, so the object is not left in
        // declared order.
        Parameters = reversed;
      }
    }
  }
  /// <summary>
  /// Layout of 16 hex characters: the hidden N value plus six visible parameters declared P06 down
  /// to P01. Mirroring indices 1..6 makes them read P01..P06.
  /// </summary>
  public class DensoCode_HEX16_1_6 : DensoCode
  {
    /// <summary>
    /// Number of characters in the code string; it is passed with Alphabet to Info.
    /// </summary>
    public const int Length = 16;
    /// <summary>
    /// Entry point for this layout. The factory keeps individualdata and passes it to every
    /// instance it decodes.
    /// </summary>
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    /// <summary>
    /// The constructor is protected, so callers outside the class hierarchy create instances
    /// through this factory.
    /// </summary>
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      /// <summary>
      /// Reports only the length and alphabet; the parameter table is built per instance in the
      /// constructor.
      /// </summary>
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      /// <summary>
      /// Builds an instance from the string. An InvalidCodeException from the N check in the
      /// constructor is not caught here and reaches the caller.
      /// </summary>
      public override Code DecodeCode(string code) { return new DensoCode_HEX16_1_6(IndividualData, code); }
    }
    /// <summary>
    /// individualdata[0] is the expected N value and must be a boxed int, or the unboxing cast
    /// throws. For Pk, individualdata[2k-1] fills the bar label and individualdata[2k] the µs
    /// label, so this layout needs at least 13 entries. Visible parameters range from -105 to +105
    /// µs in steps of 1, and the format string prints +5, -5 and 0.
    /// </summary>
    protected DensoCode_HEX16_1_6(object[] individualdata, string code = null) : base(
      new CodeData
      {
        Name = "DENSO.HEX16.1",
        Parameters = new Parameter.Data[]
        {
          new Parameter.Data { Show = false, Name = "N", Info1 = "", Info2 = "", Min = sbyte.MinValue, Max = sbyte.MaxValue, Step = 1, Default = (sbyte)(int)individualdata[0], Unit = "", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P06", Info1 = $"{individualdata[11]} bar", Info2 = $"{individualdata[12]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P05", Info1 = $"{individualdata[9]} bar", Info2 = $"{individualdata[10]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P04", Info1 = $"{individualdata[7]} bar", Info2 = $"{individualdata[8]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P03", Info1 = $"{individualdata[5]} bar", Info2 = $"{individualdata[6]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P02", Info1 = $"{individualdata[3]} bar", Info2 = $"{individualdata[4]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P01", Info1 = $"{individualdata[1]} bar", Info2 = $"{individualdata[2]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" }
        }
      },
      1, 6, code
    )
    {
      // Parameters[0] is N, which lies outside the mirrored range. In an unchecked context the
      // sbyte cast wraps (200 becomes -56), so the comparison uses the same truncated value as the
      // Default in the table. A mismatch rejects the whole code.
      if (Parameters[0].Value != (sbyte)(int)individualdata[0]) throw new InvalidCodeException();
    }
  }
  /// <summary>
  /// Same scheme with 24 characters and ten parameters declared P10 down to P01. Mirroring 1..10
  /// makes them read P01..P10.
  /// </summary>
  public class DensoCode_HEX24_1_10 : DensoCode
  {
    public const int Length = 24;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX24_1_10(IndividualData, code); }
    }
    /// <summary>
    /// Labels use individualdata indices 1 through 20 in the same 2k-1 and 2k pattern, so at least
    /// 21 entries are needed.
    /// </summary>
    protected DensoCode_HEX24_1_10(object[] individualdata, string code = null) : base(
      new CodeData
      {
        Name = "DENSO.HEX24.1",
        Parameters = new Parameter.Data[]
        {
          new Parameter.Data { Show = false, Name = "N", Info1 = "", Info2 = "", Min = sbyte.MinValue, Max = sbyte.MaxValue, Step = 1, Default = (sbyte)(int)individualdata[0], Unit = "", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P10", Info1 = $"{individualdata[19]} bar", Info2 = $"{individualdata[20]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P09", Info1 = $"{individualdata[17]} bar", Info2 = $"{individualdata[18]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P08", Info1 = $"{individualdata[15]} bar", Info2 = $"{individualdata[16]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P07", Info1 = $"{individualdata[13]} bar", Info2 = $"{individualdata[14]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P06", Info1 = $"{individualdata[11]} bar", Info2 = $"{individualdata[12]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P05", Info1 = $"{individualdata[9]} bar", Info2 = $"{individualdata[10]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P04", Info1 = $"{individualdata[7]} bar", Info2 = $"{individualdata[8]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P03", Info1 = $"{individualdata[5]} bar", Info2 = $"{individualdata[6]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P02", Info1 = $"{individualdata[3]} bar", Info2 = $"{individualdata[4]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P01", Info1 = $"{individualdata[1]} bar", Info2 = $"{individualdata[2]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" }
        }
      },
      1, 10, code
    )
    {
      // Same N check as the 16-character layout; index 0 lies outside the mirrored range 1..10.
      if (Parameters[0].Value != (sbyte)(int)individualdata[0]) throw new InvalidCodeException();
    }
  }
  /// <summary>
  /// Layout of 30 characters: N, six visible parameters, and seven hidden unnamed ones at indices
  /// 7..13. Only 1..6 is mirrored, so the hidden slots keep their positions.
  /// </summary>
  public class DensoCode_HEX30_1_6 : DensoCode
  {
    public const int Length = 30;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX30_1_6(IndividualData, code); }
    }
    /// <summary>
    /// Reads individualdata only up to index 12, like the 16-character layout. The hidden entries
    /// have no labels and default to 0.
    /// </summary>
    protected DensoCode_HEX30_1_6(object[] individualdata, string code = null) : base(
      new CodeData
      {
        Name = "DENSO.HEX30.1",
        Parameters = new Parameter.Data[]
        {
          new Parameter.Data { Show = false, Name = "N", Info1 = "", Info2 = "", Min = sbyte.MinValue, Max = sbyte.MaxValue, Step = 1, Default = (sbyte)(int)individualdata[0], Unit = "", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P06", Info1 = $"{individualdata[11]} bar", Info2 = $"{individualdata[12]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P05", Info1 = $"{individualdata[9]} bar", Info2 = $"{individualdata[10]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P04", Info1 = $"{individualdata[7]} bar", Info2 = $"{individualdata[8]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P03", Info1 = $"{individualdata[5]} bar", Info2 = $"{individualdata[6]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P02", Info1 = $"{individualdata[3]} bar", Info2 = $"{individualdata[4]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P01", Info1 = $"{individualdata[1]} bar", Info2 = $"{individualdata[2]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" }
        }
      },
      1, 6, code
    )
    {
      // N is checked the same way; the seven hidden slots take no part in it.
      if (Parameters[0].Value != (sbyte)(int)individualdata[0]) throw new InvalidCodeException();
    }
  }
  /// <summary>
  /// Layout of 30 characters with seven visible parameters P07..P01 and six hidden ones. Mirroring
  /// 1..7 gives N, then P01..P07, then the hidden slots at 8..13.
  /// </summary>
  public class DensoCode_HEX30_1_7 : DensoCode
  {
    public const int Length = 30;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX30_1_7(IndividualData, code); }
    }
    /// <summary>
    /// Needs individualdata up to index 14. The Name matches the other 30-character layouts, so it
    /// does not tell them apart; the factory used does.
    /// </summary>
    protected DensoCode_HEX30_1_7(object[] individualdata, string code = null) : base(
      new CodeData
      {
        Name = "DENSO.HEX30.1",
        Parameters = new Parameter.Data[]
        {
          new Parameter.Data { Show = false, Name = "N", Info1 = "", Info2 = "", Min = sbyte.MinValue, Max = sbyte.MaxValue, Step = 1, Default = (sbyte)(int)individualdata[0], Unit = "", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P07", Info1 = $"{individualdata[13]} bar", Info2 = $"{individualdata[14]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P06", Info1 = $"{individualdata[11]} bar", Info2 = $"{individualdata[12]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P05", Info1 = $"{individualdata[9]} bar", Info2 = $"{individualdata[10]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P04", Info1 = $"{individualdata[7]} bar", Info2 = $"{individualdata[8]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P03", Info1 = $"{individualdata[5]} bar", Info2 = $"{individualdata[6]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P02", Info1 = $"{individualdata[3]} bar", Info2 = $"{individualdata[4]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P01", Info1 = $"{individualdata[1]} bar", Info2 = $"{individualdata[2]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" }
        }
      },
      1, 7, code
    )
    {
      // N check; index 0 is unaffected by mirroring 1..7.
      if (Parameters[0].Value != (sbyte)(int)individualdata[0]) throw new InvalidCodeException();
    }
  }
  /// <summary>
  /// Variant of the 30-character, seven-parameter layout in which P01 is hidden and unlabeled. The
  /// label pairs shift down by one: Pk takes individualdata[2k-3] and [2k-2], so P07 uses 11 and
  /// 12, and P02 uses 1 and 2.
  /// </summary>
  public class DensoCode_HEX30_1_7_n1 : DensoCode
  {
    public const int Length = 30;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX30_1_7_n1(IndividualData, code); }
    }
    /// <summary>
    /// Mirroring 1..7 includes the hidden P01, which ends up at index 1 ahead of P02..P07 at
    /// indices 2..7. individualdata needs at least 13 entries.
    /// </summary>
    protected DensoCode_HEX30_1_7_n1(object[] individualdata, string code = null) : base(
      new CodeData
      {
        Name = "DENSO.HEX30.1",
        Parameters = new Parameter.Data[]
        {
          new Parameter.Data { Show = false, Name = "N", Info1 = "", Info2 = "", Min = sbyte.MinValue, Max = sbyte.MaxValue, Step = 1, Default = (sbyte)(int)individualdata[0], Unit = "", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P07", Info1 = $"{individualdata[11]} bar", Info2 = $"{individualdata[12]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P06", Info1 = $"{individualdata[9]} bar", Info2 = $"{individualdata[10]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P05", Info1 = $"{individualdata[7]} bar", Info2 = $"{individualdata[8]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P04", Info1 = $"{individualdata[5]} bar", Info2 = $"{individualdata[6]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P03", Info1 = $"{individualdata[3]} bar", Info2 = $"{individualdata[4]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P02", Info1 = $"{individualdata[1]} bar", Info2 = $"{individualdata[2]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "P01", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" }
        }
      },
      1, 7, code
    )
    {
      // N check, identical to the other layouts.
      if (Parameters[0].Value != (sbyte)(int)individualdata[0]) throw new InvalidCodeException();
    }
  }
  /// <summary>
  /// Layout of 30 characters with eight visible parameters and five hidden ones. Mirroring 1..8
  /// yields N, P01..P08, and the hidden slots at 9..13.
  /// </summary>
  public class DensoCode_HEX30_1_8 : DensoCode
  {
    public const int Length = 30;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX30_1_8(IndividualData, code); }
    }
    /// <summary>
    /// Reads individualdata up to index 16, so at least 17 entries are needed.
    /// </summary>
    protected DensoCode_HEX30_1_8(object[] individualdata, string code = null) : base(
      new CodeData
      {
        Name = "DENSO.HEX30.1",
        Parameters = new Parameter.Data[]
        {
          new Parameter.Data { Show = false, Name = "N", Info1 = "", Info2 = "", Min = sbyte.MinValue, Max = sbyte.MaxValue, Step = 1, Default = (sbyte)(int)individualdata[0], Unit = "", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P08", Info1 = $"{individualdata[15]} bar", Info2 = $"{individualdata[16]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P07", Info1 = $"{individualdata[13]} bar", Info2 = $"{individualdata[14]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P06", Info1 = $"{individualdata[11]} bar", Info2 = $"{individualdata[12]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P05", Info1 = $"{individualdata[9]} bar", Info2 = $"{individualdata[10]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P04", Info1 = $"{individualdata[7]} bar", Info2 = $"{individualdata[8]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P03", Info1 = $"{individualdata[5]} bar", Info2 = $"{individualdata[6]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P02", Info1 = $"{individualdata[3]} bar", Info2 = $"{individualdata[4]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = true, Name = "P01", Info1 = $"{individualdata[1]} bar", Info2 = $"{individualdata[2]} µs", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" },
          new Parameter.Data { Show = false, Name = "", Info1 = "", Info2 = "", Min = -105, Max = +105, Step = 1, Default = 0, Unit = "µs", Format = "+0;-0;0" }
        }
      },
      1, 8, code
    )
    {
      // N check; a mismatch with individualdata[0] rejects the code.
      if (Parameters[0].Value != (sbyte)(int)individualdata[0]) throw new InvalidCodeException();
    }
  }
}
