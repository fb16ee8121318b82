using MELVALOR.Net;
namespace App.Encoding {
  public class FtpSettings : GlobMatcher {
    public const string AsciiName = "Ascii",
        BinaryName = "Binary";
    TransferTypes TR_TYPE;
    public TransferTypes TransferType
    {
      get
      {
        return this.TR_TYPE;
      }
      set
      {
        this.TR_TYPE = value;
      }
    }

    public string TransferName
    {
      get
      {
        // Transfer types other than Ascii and Binary give null.
        switch (TR_TYPE)
        {
        case TransferTypes.Ascii:
          return AsciiName;
        case TransferTypes.Binary:
          return BinaryName;
        default:
          return null;
        }
      }
      set
      {
        // Names other than "Ascii" or "Binary" (case-sensitive) leave the current type unchanged.
        switch (value)
        {
        case AsciiName:
          TR_TYPE = TransferTypes.Ascii;
          break;
        case BinaryName:
          TR_TYPE = TransferTypes.Binary;
          break;
        }
      }
    }

    public FtpSettings(string wildcard, string transfer) : base(wildcard, true)
    {
      // Binary is set first so that an unrecognised transfer name falls back to binary mode.
      this.TR_TYPE = TransferTypes.Binary;
      this.TransferName = transfer;
    }
    public FtpSettings(string wildcard, MELVALOR.Net.TransferTypes transfer) :
        base(wildcard, true)
    {
      this.TR_TYPE = transfer;
    }
  }
}
