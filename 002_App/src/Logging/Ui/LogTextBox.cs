using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace Logging.Ui
{
	/// <summary>
	/// リッチテキスト表示コントロール
	/// RichTextBoxから継承したフォーム部品．使いやすさ重視
	/// </summary>
	public partial class LogTextBox: RichTextBox
	{
		#region Define // BOF
		/// <summary>垂直スクロールメッセージ番号</summary>
		private const Int32 WM_VSCROLL = 0x0115;
		/// <summary>スクロール位置指定</summary>
		private const Int32 SB_THUMBPOSITION = 4;
		/// <summary>スクロール終了</summary>
		private const Int32 SB_ENDSCROLL = 8;
		#endregion // Define // EOF
		#region Field // BOF
		/// <summary>
		/// 日付表示フォーマット Default yyyy/MM/dd HH:mm:ss
		/// </summary>
		private string strFormatDate;

		/// <summary>
		/// 日付表示するか否か　Default true
		/// </summary>
		private bool flagDate;

		/// <summary>
		/// 更新間隔
		/// </summary>
		private int sleepTime;

		/// <summary>
		///	ログ書き込みを停止する。
		/// </summary>
		private bool stopWrite;

		/// <summary>
		/// ログ書き込み用サブスレッド
		/// </summary>
		private Thread thread;

		/// <summary>
		/// ログコンテナー
		/// </summary>
		private LogQueue logContainer;
		#endregion // Field // EOF

		/// <summary>
		/// ログ書き込みを停止する。（論理値）
		/// </summary>
		public bool IsStopped
		{
			get { return this.stopWrite; }
			set
			{
				// Turning writing back on first flushes everything pending on the UI thread, then
				// updates stopWrite.
				if(!value)
				{
					if(this.InvokeRequired)
						this.Invoke(new MethodInvoker(WriteAllLog));
					else
						WriteAllLog();
				}

				stopWrite = value;
			}
		}

		/// <summary>
		/// 構築
		/// </summary>
		public LogTextBox(): base()
		{
			strFormatDate = "yyyy/MM/dd HH:mm:ss";
			flagDate      = true;
			// The worker waits this many milliseconds after each flush, which batches rapid log
			// bursts into fewer UI updates.
			sleepTime     = 100;

			// プロパティなどを設定する         
			InitializeProperty();

			// ログコンテナー
			logContainer = new LogQueue(this.ForeColor);

			// サブスレッド
			thread = new Thread(new ThreadStart(WriteLog));
			// As a background thread it does not keep the process alive. It loops until it is
			// aborted.
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// プロパティなどを設定する
		/// </summary>
		private void InitializeProperty()
		{
			// URL認識しない。
			DetectUrls = false;

			// 文字列入力を制限する。
			ReadOnly = true;

			// スクロールバーの有無
			ScrollBars = RichTextBoxScrollBars.ForcedVertical;

			// ワードラップ
			WordWrap = false;
		}

		/// <summary>
		/// Disposeオーバーライド
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// サブスレッドを終了する。
			this.thread.Abort();

			// 基底クラスを呼び出す。
			base.Dispose(disposing);
		}

		/// <summary>
		/// 常にサブスレッドは存在し、ログが溜まるとメインスレッドで書き出す。
		/// 書き出し後は更新間隔だけ待つ。
		/// </summary>
		private void WriteLog()
		{
			// Monitor.Wait releases the lock while it sleeps and returns only after another thread
			// pulses logContainer.
			while(true)
			{
				// ログコンテナーをロック
				Monitor.Enter(logContainer);

				// ログコンテナーにログが入るまで待つ
				if(logContainer.Count == 0)
					Monitor.Wait(logContainer);

				// ログコンテナーをアンロック
				Monitor.Exit(logContainer);

				// 文字色ログが存在する場合
				if(logContainer.Count != 0)
				{
					// Invoke blocks until the UI thread has drained the queue. Until the control has
					// a handle there is no UI thread to send to (Mono would run the call on this
					// thread), so the loop retries after the sleep; exceptions thrown when the
					// handle goes away are swallowed the same way.
					try
					{
						// サブスレッドではなく、メインスレッドでログを出力する。
						if(IsHandleCreated)
							Invoke(new MethodInvoker(WriteAllLog));
					}
					catch(ThreadAbortException) {}
					catch(InvalidOperationException) {}
					catch(OverflowException) {}

					// しばらく待つ。
					Thread.Sleep(sleepTime);
				}
			}
		}

		/// <summary>
		/// 既存の１行のログを書き込む。 Dequeue
		/// </summary>
		private void WriteFastLog()
		{
			// 既存のログ数が0ではない場合以下を実行
			if(logContainer.Count != 0)
			{
				LogChunk units = logContainer.DequeueChunk();
				// SelectionColor is set before appending so that the new text takes the chunk's
				// color.
				SelectionColor = units.Color;
				AppendText(units.Text);
				ScrollToBottom();
			}
		}

		/// <summary>
		/// 溜め込まれた全ての情報を消化する。 ForDequeue
		/// </summary>
		private void WriteAllLog()
		{
			// 既存のログ数が0ではない場合以下を実行
			if(logContainer.Count == 0)
				return;

			// Each chunk carries one color, so it is written with its own SelectionColor.
			while(logContainer.Count != 0)
			{
				LogChunk units = logContainer.DequeueChunk();
				SelectionColor = units.Color;
				AppendText(units.Text);
			}
			// The box scrolls once after the whole batch rather than once per chunk.
			ScrollToBottom();
		}

		/// <summary>
		/// ログ改行
		/// </summary>
		public void AppendLine()
		{
			// The default-color overload merges into any open tail chunk, so this line break keeps
			// the color of the text before it.
			logContainer.Enqueue("\r\n");
			NotifyLogAdded();
		}

		/// <summary>
		/// 時刻を添えて、文字色付きのログを書き込む。時刻は既定の文字色で、文字列の前に付く。
		/// </summary>
		public void AppendText(string text, Color color, DateTime date)
		{
			if(flagDate)
				logContainer.Enqueue(this.ForeColor, "[" + date.ToString(strFormatDate) + "] ");
			logContainer.Enqueue(color, text);
			NotifyLogAdded();
		}

		/// <summary>
		/// 時刻を添えて、既定の文字色でログを書き込む。
		/// </summary>
		public void AppendText(string text, DateTime date)
		{
			AppendText(text, this.ForeColor, date);
		}

		/// <summary>
		/// ログが溜まったことを書き込み用サブスレッドに知らせる。
		/// </summary>
		private void NotifyLogAdded()
		{
			lock(logContainer)
			{
				Monitor.Pulse(logContainer);
			}
		}

		/// <summary>
		/// ScrollToBottom
		/// </summary>
		private void ScrollToBottom()
		{
			Message msg = new Message();
			msg.HWnd	= this.Handle;
			msg.Msg		= WM_VSCROLL;
			// The high word is the scroll position, and the low word is the scroll code. For
			// example, 50 lines at font size 9 give 50*9*2 = 900, so WParam = 4 + (900 << 16).
			// The position has 16 bits, so a larger one is held at 0xFFFF, past the end.
			int wParam = SB_THUMBPOSITION + ((int)Math.Min((long)(Lines.Length * Font.Size * 2), 0xFFFF) << 16);
			msg.WParam	= (IntPtr)wParam;
			DefWndProc(ref msg);

			// SB_ENDSCROLL closes the scroll sequence begun by the thumb-position message.
			Message msg2 = new Message();
			msg2.HWnd	= this.Handle;
			msg2.Msg	= WM_VSCROLL;
			msg2.WParam	= (IntPtr)SB_ENDSCROLL;
			DefWndProc(ref msg2);

		}

		/// <summary>
		/// MessageQueueの1エントリ [文字列・文字色]
		/// </summary>
		private class LogChunk
		{
			/// <summary>文字色</summary>
			public readonly Color Color;

			/// <summary>文字列</summary>
			public string Text;

			/// <summary>Logエントリ　分解した文字列情報</summary>
			public LogChunk(Color logTextForeColor, string logText)
			{
				Color = logTextForeColor;
				Text  = logText;
			}
		}

		/// <summary>
		/// ログコンテナー
		/// </summary>
		private class LogQueue
		{
			/// <summary>MessageContainer</summary>
			private Queue container;

			/// <summary>
			/// 文字色ログ
			/// </summary>
			private LogChunk lastLog;

			/// <summary>
			/// デフォルトの文字色
			/// </summary>
			private Color defaultColor;

			/// <summary>ログの個数</summary>
			public int Count
			{
				get { return container.Count;   }
			}

			/// <summary>コンストラクタ</summary>
			public LogQueue(Color defaultColor)
			{
				// キューを作る
				container   = new Queue();
				// lastLog is the tail chunk still open for merging. For example, Blue "a", Blue
				// "b", Black "c" become two chunks: "ab" in blue and "c" in black.
				lastLog	    = null;
				this.defaultColor = defaultColor;
			}

			/// <summary>ログの書き込みを行う。</summary>
			public void Enqueue(Color foreColor, string log)
			{
				//　一行毎にlockをかける。
				lock(container)
				{
					// 新規に作成した場合
					if(lastLog == null || lastLog.Color != foreColor)
					{
						LogChunk newLog = new LogChunk(foreColor, log);

						// ログの加算を行う。
						container.Enqueue(newLog);
						lastLog = newLog;
					}
						// 新規行ではない場合
					else
						lastLog.Text += log;
				}
			}

			/// <summary>ログの書き込みを行う。</summary>
			public void Enqueue(string log)
			{
				//　一行毎にlockをかける。
				lock(container)
				{
					// 新規に作成した場合
					if(lastLog == null)
					{
						// Unlike the colored overload, this one merges into the open tail whatever
						// its color.
						LogChunk newLog = new LogChunk(defaultColor, log);

						// ログの加算を行う。
						container.Enqueue(newLog);
						lastLog = newLog;
					}
						// 新規行ではない場合
					else
						lastLog.Text += log;
				}
			}

			/// <summary>ログの先頭を取得する。</summary>
			public LogChunk DequeueChunk()
			{
				lock(container)
				{
					// Queue.Dequeue throws InvalidOperationException on an empty queue, so callers
					// check Count first.
					LogChunk ret  = (LogChunk)container.Dequeue();
					// Once the tail chunk is handed out, later text must start a new chunk rather
					// than extend text already written.
					if(ret == lastLog)
						lastLog = null;
					return ret;
				}
			}
		}
	}
}
