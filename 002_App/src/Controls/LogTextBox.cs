/*
 * Defines the three kinds of log entry this RichTextBox-based log view can hold: a bare line
 * break, plain text, and colored text with an optional timestamp prefix. Each constructor stores
 * in content the exact text the entry will produce, and in contentLength that text's length with
 * every '\r' removed. AppendTo then writes the entry at the end of the box. ColoredLogEntry reads
 * ShowTimestamp and TimestampFormat once when it builds content and again when it writes, so
 * content matches the shown text only while those settings stay unchanged between the two calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Controls {
	/// <summary>ログを表示するテキストボックス</summary>
	public partial class LogTextBox : RichTextBox {
		/// <summary>改行のみのログ</summary>
		private class NewLineEntry : LogEntry {
			/// <summary>コンストラクタ</summary>
			public NewLineEntry() {
				content = "\r\n";
				// Counts "\r\n" as one character, the same figure the other entries reach by
				// dropping '\r' before taking the length.
				contentLength = 1;
			}

			/// <summary>テキストボックスに書き出す</summary>
			/// <param name="box">書き出し先</param>
			public override void AppendTo(LogTextBox box) {
				box.AppendText("\r\n");
			}
		}

		/// <summary>文字列のみのログ</summary>
		private class TextLogEntry : LogEntry {
			/// <summary>コンストラクタ</summary>
			/// <param name="text">文字列</param>
			public TextLogEntry(string text) {
				content = text;
				// Carriage returns are left out of the count, so "abc\r\n" gives "abc\n", a length
				// of 4.
				contentLength = content.Replace("\r", string.Empty).Length;
			}

			/// <summary>テキストボックスに書き出す</summary>
			/// <param name="box">書き出し先</param>
			public override void AppendTo(LogTextBox box) {
				box.AppendText(content);
			}
		}

		/// <summary>色付きで時刻を添えるログ</summary>
		private class ColoredLogEntry : LogEntry {
			/// <summary>色付けする範囲</summary>
			private HighlightRange highlight;
			/// <summary>文字列</summary>
			private string text;
			/// <summary>文字色</summary>
			private Color color;
			/// <summary>時刻</summary>
			private DateTime timestamp;

			/// <summary>コンストラクタ</summary>
			/// <param name="text">文字列（nullの場合は改行のみ）</param>
			/// <param name="color">文字色</param>
			/// <param name="timestamp">時刻</param>
			/// <param name="box">書き出し先</param>
			public ColoredLogEntry(string text, Color color, DateTime timestamp, LogTextBox box) {
				this.text = text;
				this.color = color;
				this.timestamp = timestamp;
				string line = string.Empty;
				if (text == null) {
					line += "\r\n";
				}
				else {
					if (box.ShowTimestamp) {
						// The prefix is built the same way AppendTo writes it, so the offsets
						// computed below line up with the text in the box.
						line = line + "[" + timestamp.ToString(box.TimestampFormat) + "] ";
					}
					// The range starts after any timestamp prefix and leaves out the text's last
					// two characters. With no timestamp, "OK\r\n" gives start 0 and length 2; an
					// 8-character prefix moves the start to 8.
					highlight = new HighlightRange(line.Length, text.Length - 2, color);
					line += text;
				}
				content = line;
				// Counted like TextLogEntry, with '\r' removed; a null text leaves just "\r\n",
				// which counts as 1.
				contentLength = content.Replace("\r", string.Empty).Length;
			}

			/// <summary>テキストボックスに書き出す</summary>
			/// <param name="box">書き出し先</param>
			public override void AppendTo(LogTextBox box) {
				if (text == null) {
					box.AppendText("\r\n");
				}
				else {
					if (box.ShowTimestamp) {
						// The prefix is written in the box's default ForeColor, so only the
						// message itself takes the entry's color.
						box.SelectionColor = box.ForeColor;
						box.AppendText("[" + timestamp.ToString(box.TimestampFormat) + "] ");
					}
					// SelectionColor is set at the insertion point before AppendText, so the text
					// appended next is drawn in this color.
					box.SelectionColor = color;
					box.AppendText(text);
				}
				// Moves the caret to the end, so the next entry is appended and colored after this
				// one.
				box.SelectionStart = box.Text.Length;
				box.ScrollToEnd();
			}
		}
	}
}
