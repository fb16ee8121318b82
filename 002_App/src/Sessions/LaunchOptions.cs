/*
 * Parses the process command line into read-only options once, in the constructor. The first two
 * user arguments are positional: a direction, then a file name beside the executable. Later
 * arguments are optional switches read in order. Any parse failure sets HasError and stops,
 * leaving the fields assigned so far as they are.
 */
using System;
using System.IO;
using System.Reflection;

namespace Sessions
{
    /**
     * @ingroup MgMr
     * @brief コマンドラインの解析を行うクラスです。
     */
    public class LaunchOptions
    {
        /// 動作方向を表す型です。
        public enum Direction2
        {
            Up = 0,
            Down = 1,
        }
        /// 表示モードを表す型です。
        public enum DisplayMode2
        {
            Console = 0,
            TaskTry = 1,
            Window = 2,
        }
        /// 引数で指定された、実行ファイルと同じフォルダにあるファイルのパスです。
        public readonly string ProgramPath;
        /// このアプリケーションの動作モードです
        public readonly Direction2 Direction;
        /// クイックモードかどうか。
        public readonly bool QuickMode;
        /// 表示モード。
        public readonly DisplayMode2 DisplayMode;
        /// サイレント実行かどうか。
        public readonly bool SilentMode;
        /// 動作リトライ回数。
        public readonly int RetryCount;
        /// 動作リトライ間隔。
        public readonly TimeSpan RetryDelay;
        /// 引数に retry が指定されていて、その値が正しく解析できたかどうか。
        public readonly bool RetryEnabled;
        /// 動作ログを出力するファイル。
        public readonly FileInfo LogFile;
        /// コマンドライン引数が不正な場合は true。
        public readonly bool HasError;

        /// <summary>
        /// Defaults come first so they hold even when parsing stops early: TaskTry display, no
        /// retry, a count of 0 and a 10-second delay.
        /// </summary>
        public LaunchOptions()
        {
            string[] args = Environment.GetCommandLineArgs();

            this.DisplayMode = DisplayMode2.TaskTry;
            this.RetryEnabled = false;
            this.RetryCount = 0;
            this.RetryDelay = new TimeSpan(0, 0, 10);

            // GetCommandLineArgs includes the program itself at index 0, so fewer than 3 entries
            // means the direction or the file name is missing.
            if (args.Length < 3)
            {
                this.HasError = true;
                return;
            }

            // Any other word leaves Direction at its default, Up, without raising an error.
            switch (args[1].ToLower())
            {
                case "u":
                case "up":
                    this.Direction = Direction2.Up;
                    break;
                case "d":
                case "down":
                    this.Direction = Direction2.Down;
                    break;
            }
            FileInfo ProgramFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // The name is resolved against the folder of the executing assembly, not the current
            // directory; a rooted name makes Path.Combine return it unchanged.
            ProgramPath = Path.Combine(ProgramFile.Directory.FullName, args[2]);
            if (File.Exists(ProgramPath) == false)
            {
                this.HasError = true;
                return;
            }

            // /retry と /log のオプションの引数用 index
            for (int index = 3; index < args.Length; index++)
            {
                // Switches are matched case-insensitively and unknown ones are skipped. A later
                // display switch overrides an earlier one, so -c then -w gives Window.
                switch (args[index].ToLower())
                {
                    case "-q":
                    case "-quick":
                        this.QuickMode = true;
                        continue;
                    case "-c":
                    case "-console":
                        this.DisplayMode = DisplayMode2.Console;
                        continue;
                    case "-t":
                    case "-tasktry":
                        this.DisplayMode = DisplayMode2.TaskTry;
                        continue;
                    case "-w":
                    case "-window":
                        this.DisplayMode = DisplayMode2.Window;
                        continue;
                    case "-s":
                    case "-silent":
                        this.SilentMode = true;
                        continue;
                    case "-r":
                    case "-retry":
                        index++;
                        if (index >= args.Length)
                        {
                            HasError = true;
                            return;
                        }
                        // The value after -retry must be count:seconds with exactly one colon. For
                        // example, 3:30 gives three retries 30 seconds apart, while 3 or 3:30:1
                        // sets HasError.
                        string[] Params = args[index].Split(':');
                        if (Params.Length != 2)
                        {
                            HasError = true;
                            return;
                        }
                        try
                        {
                            RetryCount = int.Parse(Params[0]);
                            RetryDelay = new TimeSpan(0, 0, int.Parse(Params[1]));
                        }
                        catch
                        {
                            HasError = true;
                            return;
                        }
                        RetryEnabled = true;
                        break;
                    case "-l":
                    case "-log":
                        index++;
                        if (index >= args.Length)
                        {
                            this.HasError = true;
                            return;
                        }
                        // Each * becomes the current date as eight digits (year, month, day). The
                        // result is placed under the current working directory, unlike
                        // ProgramPath.
                        string FileName = args[index].Replace("*", DateTime.Now.ToString("yyyyMMdd"));
                        try
                        {
                            LogFile = new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), FileName));
                        }
                        catch
                        {
                            this.HasError = true;
                            return;
                        }
                        break;
                }
            }
        }
    }
}
