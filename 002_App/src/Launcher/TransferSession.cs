/*
 * Runs one mirror transfer of a sync session from the launcher, using one of three displays:
 * console progress, a tray icon, or a small window with a file list and a status bar. In each case
 * Mirror waits for a connection, builds an upload or download task from the launch options and
 * adds it to the session. The window and tray modes run Mirror inside a message loop that ends
 * once Mirror returns. The started flag, set by the session's start event, and the session
 * statistics decide the result message and the value Run returns.
 */
using Sessions;
using System;
using System.Threading;
using System.Windows.Forms;
using App.Config;
using App.Listing;
using App.Session;

namespace Launcher
{
    /// <summary>
    /// Holds the session, its launch options and a started flag; runs the mirror that the command line asks for.
    /// </summary>
    public class TransferSession
    {
        private SyncSession session;
        private LaunchOptions options;
        private bool started;

        internal TransferSession(SyncSession session, LaunchOptions options)
        {
            this.session = session;
            this.options = options;
            // started becomes true only when the session raises SessionStarted; Result and
            // Succeeded treat false as a failed connection.
            this.session.SessionStarted += delegate { started = true; };
        }

        /// <summary>
        /// 表示モードに合わせて転送し、成功したかどうかを返す。
        /// </summary>
        public bool Run()
        {
            switch (options.DisplayMode)
            {
                case LaunchOptions.DisplayMode2.Console:
                    // Each finished job rewrites the same console line with the finished and total
                    // counts, for example "\r7/10".
                    session.Statistics.Updated += delegate { Console.Write("\r{0}/{1}", session.Statistics.Succeeded + session.Statistics.Failed, session.Statistics.ItemCount); };
                    Mirror();
                    Console.WriteLine();
                    Console.WriteLine(Result());
                    break;
                case LaunchOptions.DisplayMode2.TaskTry:
                    // The tray object lives for the whole loop and is disposed when the loop ends.
                    // The context has no form, so only ExitThread in RunLoop ends the loop.
                    using (MagicMirrorTray tray = new MagicMirrorTray(session, options))
                    {
                        RunLoop(new ApplicationContext());
                    }
                    break;
                default:
                    // The window holds the statistics list filling the form and the status bar,
                    // and its title is the account name.
                    using (Form form = new Form())
                    {
                        Progress.LocalFileListView list = new Progress.LocalFileListView();
                        list.Dock = DockStyle.Fill;
                        list.Source = session.Statistics;
                        App.Resources.TransferStatusBar status = new App.Resources.TransferStatusBar();
                        status.Session = session;
                        form.Controls.Add(list);
                        form.Controls.Add(status);
                        form.Size = new System.Drawing.Size(640, 400);
                        form.Text = session.Settings.AccountName;
                        RunLoop(new ApplicationContext(form));
                    }
                    break;
            }
            // The result is logged whichever display mode ran.
            MessageDialogs.StatusLog.WriteEntry(Result());
            return Succeeded;
        }

        private bool Succeeded
        {
            // Success needs a started session, no failures and every listed item succeeded. 10
            // items with 10 succeeded gives true; 9 succeeded and 1 failed gives false; a session
            // that never started gives false even with 0 items.
            get { return started && session.Statistics.Failed == 0 && session.Statistics.Succeeded == session.Statistics.ItemCount; }
        }

        private string Result()
        {
            // Without a started session a fixed connection-failure message is returned; otherwise
            // the message gives the success and failure counts.
            if (!started)
            {
                return "ＦＴＰサーバーへの接続に失敗しました。";
            }
            return string.Format("ファイルの転送が終了しました。成功 {0}、失敗 {1}", session.Statistics.Succeeded, session.Statistics.Failed);
        }

        /// <summary>
        /// メッセージループの中で転送し、終わったらループを抜ける。
        /// </summary>
        private void RunLoop(ApplicationContext context)
        {
            EventHandler start = null;
            // The handler detaches itself first, so it runs only once, on the first idle after the
            // loop starts, which lets the window appear before the transfer begins.
            start = delegate
            {
                Application.Idle -= start;
                Mirror();
                // ExitThread ends Application.Run when Mirror returns, whether or not a task was
                // added.
                context.ExitThread();
            };
            Application.Idle += start;
            Application.Run(context);
        }

        /// <summary>
        /// 指定された方向にミラーリングする。接続できなければ指定された回数だけ間をおいて繰り返し、その後は再接続を尋ねる。
        /// </summary>
        private void Mirror()
        {
            // The loop only waits and asks, and it ends when session.Client becomes non-null. With
            // retries enabled and RetryCount 3, it sleeps RetryDelay up to three times, then shows
            // the retry dialog on each further pass. Any answer other than OK returns without
            // adding a task.
            for (int retry = 0; session.Client == null; retry++)
            {
                if (options.RetryEnabled && retry < options.RetryCount)
                {
                    Thread.Sleep(options.RetryDelay);
                }
                else if (MessageDialogs.ShowConnectFailedRetry() != DialogResult.OK)
                {
                    return;
                }
            }
            try
            {
                session.AddTask(CreateTask());
            }
            catch (Exception e)
            {
                // Errors while building or adding the task are logged and not rethrown, so Run
                // still reports and returns.
                ExceptionStore.LogError(e);
            }
        }

        private TransferTask CreateTask()
        {
            App.Encoding.FtpSiteSettings settings = session.Settings;
            TransferTask task;
            // Up builds an upload from the local folder; any other direction builds a download
            // from the remote folder through the connected client.
            if (options.Direction == LaunchOptions.Direction2.Up)
            {
                task = new LocalToRemoteBuilder(new System.IO.DirectoryInfo(settings.LocalFolderFullPath), settings);
            }
            else
            {
                task = new RemoteToLocalBuilder(new MELVALOR.IO.DirectoryInfo(session.Client, settings.RemoteFolder), settings);
            }
            // 確認は、応答する人がいる時だけ
            task.Checker.Confirm = !options.SilentMode;
            return task;
        }
    }
}
