/*
 * Builds an FTP MDTM command carrying a timestamp and a path, sends it, and turns the reply code
 * held on the session into success or an error report. On success, the same time is also stored on
 * the path object through SetTime.
 */
using System;
using MELVALOR.PathString;

namespace MELVALOR.Net.Command
{
    class MdtmCommand : FtpCommand
    {
        public MdtmCommand(RemotePath ftpPathpFile, DateTime pFileTime, FtpSession pObjFtp )
            : base(ftpPathpFile, pFileTime, pObjFtp)
        {
        }

        /// <summary>
        /// MDTM コマンドによるファイル時刻変更
        /// </summary>
        protected override bool Execute()
        {

            string r_sCommand;

            // Directories are addressed by their bare name and files by their full name.
            if (mLocalPath.mbIsDirectory)
            {
                // The time is written as fourteen digits with no separators, year first and on a
                // 24-hour clock.
                r_sCommand = "MDTM " + mdtLocalFile.ToString("yyyyMMddHHmmss") + " " + mLocalPath.mName;
            }
            else
            {
                r_sCommand = "MDTM " + mdtLocalFile.ToString("yyyyMMddHHmmss") + " " + mLocalPath.mFullName;
            }

            _Send(r_sCommand);
            // The reply code is read from the session after _Send returns.
            switch (mFtp.mEnmReplyCode)
            {
                case FtpReplyCode.ERR_TIME_STAMP:        // 失敗
                {
                    mErrReport = new FtpResult(mFtp, r_sCommand, "時刻の変更に失敗しました。\r\n" + mLocalPath.mFullName);
                    return false;
                }
                case FtpReplyCode.ERR_RECIVE_DATA:
                {
                    mErrReport = new FtpResult(mFtp, r_sCommand, "サーバーからのレスポンスがありませんでした。\r\n通信はタイムアウトしました。");
                    return false;
                }
                // Any reply code not listed here fails with a generic report.
                default:
                {
                    mErrReport = new FtpResult(mFtp, r_sCommand);
                    return false;
                }
                case FtpReplyCode.MDTM_SUCCESS1:         // 成功
                case FtpReplyCode.MDTM_SUCCESS2:         // 成功
                {
                    mFtp.mStrRecive.Trim();

                    // The time is stored only after the server has confirmed the change.
                    mLocalPath.SetTime( mdtLocalFile );
                    return true;
                }
            }
        }
    }
}
