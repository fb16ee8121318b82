/*
 * A glob pattern matched over whole subtrees, paired with an FTP transfer type. The type can also
 * be read or set through the names "Ascii" and "Binary".
 */
using MELVALOR.Net;
namespace App.Encoding {
  public class FtpSettings : GlobMatcher {
    public const string AsciiName = "Ascii",
        BinaryName = "Binary";
    TransferTypes transferType;
    public TransferTypes TransferType
    {
      get
      {
        return this.transferType;
      }
      set
      {
        this.transferType = value;
      }
    }

    public string TransferName
    {
      get
      {
        switch (transferType)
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
        // An unknown name leaves the current type as it is. In the getter, any type other than
        // Ascii or Binary reads back as null.
        switch (value)
        {
        case AsciiName:
          transferType = TransferTypes.Ascii;
          break;
        case BinaryName:
          transferType = TransferTypes.Binary;
          break;
        }
      }
    }

    public FtpSettings(string wildcard, string transfer) : base(wildcard, true)
    {
      // Binary is set first, so a transfer name that is not recognised leaves the setting on
      // Binary.
      this.transferType = TransferTypes.Binary;
      this.TransferName = transfer;
    }
    public FtpSettings(string wildcard, MELVALOR.Net.TransferTypes transfer) :
        base(wildcard, true)
    {
      this.transferType = transfer;
    }
  }
}
