/*
 * Shared constants: the retry count, level numbers, date formats, the application name, and the
 * local and remote path separators that GlobMatcher converts between.
 */
namespace App.Config {
  public class AppConstants {
    public const int RetryCount = 2,
        LevelOne = 1,
        LevelFour = 4,
        LevelZero = 0;
    public static char
        SystemSeparator = System.IO.Path.DirectorySeparatorChar,
        RemoteSeparator = MELVALOR.IO.Path.DirectorySeparatorChar;

    public AppConstants() { }
    public enum ScaleMode : int {
      /// <summary>
      /// None and Default share the value 0, so they compare equal.
      /// </summary>
      Limit = 10000, None = 0, Default = 0
    }
    public enum DisplayLevel {
      Low = 1, Medium = 2, High = 3,
    }

    public const string ModelFileExtension = "mmd",
        AppName = "MagicMirror",
    DateTimeFormat = "yyyy/MM/dd HH:mm:ss",
    ShortDateTimeFormat = "yyyy/MM/dd HH:mm",
    DatePaddedFormat = "yyyy/MM/dd         ",
    DateShortFormat = "yyyy/MM/dd      ";
  }
}
