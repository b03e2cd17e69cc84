/*
 * Three DensoCode types that differ only in code length (22, 24 or 26 characters) and in how many
 * leading characters ToString cuts from the text that DensoCode builds. Each nested factory keeps
 * the individual data it was given, reports its length and alphabet, and builds a code object from
 * that data and a code string.
 */
namespace JetCode
{
  public partial class DensoCode_HEX22_1_10_nm : DensoCode
  {
    public const int Length = 22;
    /// <summary>
    /// Each call returns a new factory, which holds the given individual data for every code it
    /// decodes.
    /// </summary>
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX22_1_10_nm(IndividualData, code); }
    }
    public override string ToString()
    {
      string result = base.ToString();
      // Drops the first two characters of the base text, so "ABCD" becomes "CD"; a base text
      // shorter than two characters makes Substring throw.
      return result.Substring(2);
    }
  }
  public partial class DensoCode_HEX24_1_8_nm : DensoCode
  {
    public const int Length = 24;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX24_1_8_nm(IndividualData, code); }
    }
    public override string ToString()
    {
      string result = base.ToString();
      return result.Substring(6);
    }
  }
  public partial class DensoCode_HEX26_1_12_nm : DensoCode
  {
    public const int Length = 26;
    public static Code.Factory GetFactory(object[] individualdata) { return new Factory(individualdata); }
    class Factory : StickCode.Factory
    {
      public Factory(object[] individualdata) : base(individualdata) { }
      public override Info GetCodeInfo() { return new Info(Length, Alphabet); }
      public override Code DecodeCode(string code) { return new DensoCode_HEX26_1_12_nm(IndividualData, code); }
    }
    public override string ToString()
    {
      string result = base.ToString();
      return result.Substring(4);
    }
  }
}
