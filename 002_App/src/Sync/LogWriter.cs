/*
 * Appends timestamped lines to an optional log file; without a file, writes are silently dropped.
 */
using System;
using System.IO;
namespace Sync
{
    /**
     * @ingroup MgMr
     * @brief ファイルへのテキスト出力を行うクラスです。
     */
    public class LogWriter
    {
        private FileInfo logFile;
        
        /// ファイル名を指定して初期化します。
        public LogWriter (FileInfo LogFileInfo)
        {
            logFile = LogFileInfo;
        }
        /// 出力先なしで初期化します。
        public LogWriter ()
        {
            logFile = null;
        }
        /// 指定されたテキストをログファイルに出力する
        public void WriteEntry (DateTime now, string message)
        {
            if (logFile == null)
            {
                return;
            }
            // Locking the FileInfo serializes writes through this instance. Each entry opens the
            // file, appends "[yyyy/MM/dd HH:mm:ss] message" plus CRLF, and closes it.
            lock (logFile)
            {
                StreamWriter writer = File.AppendText (logFile.FullName);
                writer.Write ("[{0}] {1}\r\n", now.ToString ("yyyy/MM/dd HH:mm:ss"), message);
                writer.Close ();
            }
        }

        public void WriteEntry (string message)
        {
            WriteEntry (DateTime.Now, message);
        }
    }
}
