/*
 * Guesses which of four Japanese encodings (ISO-2022-JP, Shift_JIS, EUC-JP or UTF-8) a byte buffer
 * uses, and can convert the bytes to another encoding. Detect scans up to ScanLimit bytes and
 * hands each escape or high byte to one of three Try methods. These share per-kind score and flag
 * arrays plus two ref values: the kind fixed so far, and a mode that tells whether the last call
 * matched. A score of -1 rules a kind out, and once a kind is fixed the other methods refuse to
 * run. After the scan, the fixed kind or else the highest score gives Charset, and setting Charset
 * afterwards converts RawBytes and fills Text.
 */
using System;
using System.Text;

namespace App.Files {
	/// <summary>
	/// ファイル解析情報を保持するクラス
	/// </summary>
	public class CharsetDetector : IDisposable {
		#region メンバ
		#region 定数
		/// <summary>自配列添字</summary>
		protected const int KindIso2022Jp = 0;
		/// <summary>直続SJIS配列添字</summary>
		protected const int KindShiftJis = 1;
		/// <summary>直続EUC配列添字</summary>
		protected const int KindEucJp = 2;
		/// <summary>直続UTF8配列添字</summary>
		protected const int KindUtf8 = 3;
		#endregion

		#region エンコーディング情報
		/// <summary>コンバート前のコードページ</summary>
		protected string CharsetName;
		/// <summary>判定値配列の添字位置</summary>
		protected int BestIndex;
		/// <summary>コンバート後の文字列</summary>
		protected string DecodedText;
		#endregion
		#region 解析対象
		/// <summary>解析対象ファイル</summary>
		protected byte[] RawBytes;
		#endregion

		#region 解析用変数
		/// <summary>ファイル内の日本語エンコード部分のバイト数評価値配列</summary>
		protected int[] escapeScores;
		/// <summary>エンコードルール違反判定配列</summary>
		protected int[] scoreStates;
		/// <summary>バッファ長</summary>
		protected int scanLimit;
		/// <summary>厳正試験</summary>
		protected bool strictDetection;
		#endregion
		#endregion


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharsetDetector() {
			// By default 2048 bytes are scanned, and Detect treats a value of 0 as the whole
			// buffer.
			scanLimit = 2048;
			strictDetection = true;
		}


		#region IDisposable メンバ

		/// <summary>
		/// Only suppresses finalization; the class holds nothing to release.
		/// </summary>
		public void Dispose() {
			GC.SuppressFinalize(this);
		}

		#endregion


		#region プロパティ
		/// <summary>
		/// 変換後の解析済みデータ
		/// </summary>
		public string Text {
			get { 
				return this.DecodedText;
			}
			set {
				// Encoding.Unicode gives UTF-16 little-endian bytes; DecodedText is not touched,
				// so Text keeps returning the earlier decoded string until Charset is set.
				RawBytes = System.Text.Encoding.Unicode.GetBytes(value);
				this.CharsetName = "utf-16";
			}
		}
		/// <summary>
		/// ファイル内の日本語エンコード部分のバイト数評価値配列
		/// </summary>
		public int[] EscapeScores {
			get {
				return this.escapeScores;
			}
		}
		/// <summary>
		/// エンコードルール違反判定配列
		/// </summary>
		public int[] ScoreStates {
			get {
				return this.scoreStates;
			}
		}
		/// <summary>
		/// バッファ長
		/// </summary>
		public int ScanLimit {
			get {
				return this.scanLimit;
			}
			set {
				this.scanLimit = value;
			}
		}
		/// <summary>
		/// 検出したエンコードルール違反数
		/// </summary>
		public int BestScore {
			// Returns the flag word that the Try methods OR into states for the chosen kind, for
			// example 2 when only a UTF-8 byte order mark was flagged, not a count.
			get {
				// Valid only after Detect has stored scoreStates, otherwise the array is null.
				return this.scoreStates[this.BestIndex];
			}
		}
		/// <summary>
		/// 厳正解析、不正なエンコード発生時に自信の解析を放棄するかどうか
		/// </summary>
		public bool StrictDetection {
			get {
				return this.strictDetection;
			}
			set {
				this.strictDetection = value;
			}
		}
		/// <summary>
		/// コンバート後コードページ
		/// </summary>
		public string Charset {
			get {
				return this.CharsetName;
			}
			set {
				// The conversion runs only when a source charset is recorded; before any Detect
				// call CharsetName is null and nothing is converted.
				if(!string.IsNullOrEmpty(this.CharsetName)){
					// Example: after Detect picks shift_jis, setting Charset to utf-16 re-encodes
					// RawBytes, renames CharsetName and decodes Text from the new bytes.
					this.RawBytes = System.Text.Encoding.Convert( System.Text.Encoding.GetEncoding(this.CharsetName), System.Text.Encoding.GetEncoding(value), this.RawBytes );
					this.CharsetName = value;
					this.DecodedText = System.Text.Encoding.GetEncoding(this.CharsetName).GetString(this.RawBytes);
				}
			}
		}
		#endregion
		#region メソッド/公開
		/// <summary>
		/// 解析対象ファイルの解析
		/// </summary>
		public void Detect( byte[]data ) {
			// lastIndex is the index of the final byte; for one byte or none the scan is skipped
			// and the scores below still choose a charset.
			int lastIndex = data.Length-1;
			int position = 0;
			int limit = this.scanLimit;
			int index = 0;
			// One slot per Kind constant: scores count matched sequences or hold -1 once a kind is
			// ruled out, and states collect flag bits.
			int[] scores = new Int32[4];
			int[] states = new Int32[4];
			// best is the kind a Try method has fixed, or -1 while none is fixed; mode starts at
			// -1, is -2 right after a successful multibyte match, and holds a kind index after
			// some partial matches.
			int best = -1;
			int mode = -1;

			this.RawBytes = data;
			// A scanLimit of zero means scan the whole buffer; any limit is clamped to lastIndex
			// so the lookahead reads in the Try methods stay inside the array.
			if(limit==0) {
				limit = lastIndex;
			}
			else if(limit>lastIndex) {
				limit = lastIndex;
			}

			// The byte at lastIndex is never a starting byte, because limit is at most lastIndex;
			// it is only read as a following byte.
			while(position<limit) {
				// エンコード途中表示を発見
				if(data[position]==0x1b) {
					// ISO-2022-JP開始
					scores[KindUtf8]=-1;
					// 評価値は変わらない
					if(TryIso2022Escape(ref data, ref position, limit, lastIndex, ref scores, ref states, ref best, ref mode)==false) {
						position++;
					}
					else {	// 中断する場合も結果は変わらない
						// TryIso2022Escape fixes best on every match, so in strict mode the first
						// recognized escape ends the scan; for example, ESC $ B at offset 0 gives
						// iso-2022-jp.
						if(this.strictDetection==true&&best!=-1) {
							break;
						}
					}
				}
				else {
					// C0,C1制御文字以外はすべてマルチバイト文字
					if(data[position]>0x7f) {
						// Only 0xC0 to 0xFD can open UTF-8 here; 0x80 to 0xBF, 0xFE and 0xFF go
						// straight to the Shift_JIS/EUC check and rule out UTF-8.
						if( data[position]>0xbf && data[position]<0xfe) {
							// UTF-8開始
							if(!TryUtf8Sequence(ref data, ref position, limit, lastIndex, ref scores, ref states, ref best, ref mode)) {
								// UTF-8 is ruled out as soon as one such byte fails, even if
								// earlier sequences matched.
								scores[KindUtf8]=-1;
								if(!TrySjisOrEucSequence(ref data, ref position, limit, lastIndex, ref scores, ref states, ref best, ref mode)) {
									position++;
								}
								else { // 中断する場合も結果は変わらない
									if(this.strictDetection==true&&best!=-1) {
										break;
									}
								}
							}
							else { // 中断する場合も結果は変わらない
								if(this.strictDetection==true&&best!=-1) {
									break;
								}
							}
						}
						else {
							// EUC/SJIS開始
							scores[KindUtf8]=-1;
							if(!TrySjisOrEucSequence(ref data, ref position, limit, lastIndex, ref scores, ref states, ref best, ref mode)) {
								position++;
							}
							else { // 中断する場合も結果は変わらない
								if(this.strictDetection==true&&best!=-1) {
									break;
								}
							}
						}
					}
					else {
						// 予定通り終了
						position++;
					}
				}
			}
		
			if(best==-1) {
				if(mode>-1) {
					best = mode;
				}
				best = 0;
				// When no kind was fixed, the highest score wins and ties go to the lower index:
				// scores {0, 3, 3, -1} pick 1, shift_jis, and an empty buffer leaves all zeros and
				// picks iso-2022-jp.
				for(index=1;index<4;index++) {
					if(scores[index]>scores[best]) {
						best = index;
					}
				}
			}


			this.scoreStates = states;
			this.escapeScores = scores;
			this.BestIndex = best;
			switch(best) {
				case KindIso2022Jp:
					this.CharsetName = "iso-2022-jp";
					break;
				case KindShiftJis:
					this.CharsetName = "shift_jis";
					break;
				case KindEucJp:
					this.CharsetName = "euc-jp";
					break;
				case KindUtf8:
					this.CharsetName = "utf-8";
					break;
				default:
					this.CharsetName = "iso-2022-jp";
					break;
			}
			return;
		}

		/// <summary>
		/// 指定コードページで解析対象を設定する
		/// </summary>
		/// <param name="data">解析対象</param>
		/// <param name="charset">コードページ</param>
		public void Detect( byte[]data, string charset ) {
			// No scan runs here: the arrays from any earlier Detect stay as they were, and Charset
			// can convert from the given name at once.
			this.CharsetName = charset;
			this.RawBytes = data;
		}
		#endregion


		#region メソッド/非公開
		/// <summary>
		/// UTF-8を発見した場合、その内部を解析する
		/// </summary>
		protected bool TryUtf8Sequence( ref byte[]data, ref int position, int limit, int lastIndex, ref int[] scores, ref int[] states, ref int current, ref int mode  ) {
			int length = 0, i;
			bool invalid = false;

			// 中途エンコード以外が指定されている場合は終わる。
			if(current!=-1&&current!=KindUtf8||scores[KindUtf8]==-1) {
				// The UTF-8 path never sets current itself, so once another kind is fixed or the
				// UTF-8 score is -1, this returns false.
				return false;
			}
			// 始まりがUTF-8かどうかをチェック
			if(data[position]>0xbf&&data[position]<0xfe) {
				// BOMが付いている場合の処理
				if((data[position]&0xfc)==0xfc) {
					// length counts the continuation bytes after the lead: 0xFC and up expect 5
					// and 0xF8 and up expect 4, and both are flagged 8 in states.
					length = 5;
					states[KindUtf8]|=8;
				}
				else if((data[position]&0xf8)==0xf8) {
					length = 4;
					states[KindUtf8]|=8;
				}
				else if((data[position]&0xf0)==0xf0) {
					length = 3;
				}
				else if((data[position]&0xe0)==0xe0) {
					// Example: for E3 81 82, E3 & 0xF0 is 0xE0, so two continuation bytes follow;
					// both lie in 0x80 to 0xBF, so the score rises by 1 and position moves on by
					// 3.
					length = 2;
					// 念のためBOM判定を入れておく
					if(position+2<=lastIndex && data[position]==0xef && data[position+1]==0xbb && data[position+2]==0xbf) {
						// ここはUTF-8フラグ有りデータ
						states[KindUtf8] |= 2; //0x00000010;
						// The three mark bytes add three to the score, while mode and current are
						// left unchanged.
						scores[KindUtf8] = scores[KindUtf8]+3; // バイト数3 を足しておく
						position=position+3;
						return true;
					}
				}
				else if(data[position]==0xc0||data[position]==0xc1) {
					// 変則BOM
					states[KindUtf8]|=4;
					// 0xC0 and 0xC1 are flagged 4 and then checked like any other two-byte lead.
					length = 1;
				}
				else if((data[position]&0xc0)==0xc0) {
					length = 1;
				} 

				// A sequence that runs past the last byte fails without advancing, and any flags
				// set above stay set.
				if(position+length>lastIndex) {
					return false;
				}
				for(i=position+1;i<=position+length;i++) {
					if(data[i]<0x80||data[i]>0xbf) {
						// A lead byte in the first continuation slot is tolerated unless the
						// previous call just matched (mode -2); in that case it flags 1 and sets
						// mode to UTF-8 instead of scoring.
						if(data[i]>0xbf && data[i]<0xfe && i==position+1 && mode!=-2) {
							invalid = true;
						}
						else {
							// 3byte目が文字境界ではないので異常
							return false;
						}
					}
				}
				// バイトチェックなので顕在コードとは相謝る
				if(invalid) {
					states[KindUtf8] |= 1;
					mode = KindUtf8;
				}
				else {
					scores[KindUtf8]++;
					mode = -2;
				}
				// 進めておく、処理的には-1多く進められている
				position = position + (length+1);
				return true;
			}
			return false;
		}
		/// <summary>
		/// ISO-2022-JP開始と判定した場合、その内部を解析する
		/// </summary>
		protected bool TryIso2022Escape( ref byte[]data, ref int position, int limit, int lastIndex, ref int[] scores, ref int[] states, ref int current, ref int mode  ) {
			// 中途エンコード以外が指定されている場合は終わる。
			if(current!=-1&&current!=KindIso2022Jp||scores[KindIso2022Jp]==-1) {
				return false;
			}
			// ISO-2022-JP開始を発見
			if(data[position]==14||data[position]==15) {
				// SO and SI only set flag 1 and still return false; Detect calls this only on ESC.
				states[KindIso2022Jp]|=1;
			}
			else if(data[position]==0x1b&&lastIndex>=position+2) {
				// Every recognized sequence adds 1 to the score, sets its own flag bit, fixes
				// current to ISO-2022-JP, sets mode to -2 and steps past the whole sequence; the
				// length checks keep each lookahead inside the buffer.
				if(data[position+1]==0x24) {
					// ESC $ @ = JIS X 0208-1978
					if(data[position+2]==0x40) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=2; //0x00000010;
						current = KindIso2022Jp;
						mode = -2;
						position=position+3;
						return true;
					}
					// ESC $ B = JIS X 0208-1983
					else if(data[position+2]==0x42) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=4; //0x00000100;
						current = KindIso2022Jp;
						mode = -2;
						// Example: 1B 24 42 at offset 10 adds flag 4 and leaves position at 13.
						position=position+3;
						return true;
					}
					else if(lastIndex>=position+3&&data[position+2]==0x28) {
						// ESC $ ( D = JIS X 0212-1990
						if(data[position+3]==0x44) {
							scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
							states[KindIso2022Jp]|=8; //0x00001000;
							current = KindIso2022Jp;
							mode = -2;
							position=position+4;
							return true;
						}
						// ESC $ ( O = JIS X 0213:2000 1plane
						else if(data[position+3]==0x4f) {
							scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
							states[KindIso2022Jp]|=0x10; //0x00010000;
							current = KindIso2022Jp;
							mode = -2;
							position=position+4;
							return true;
						}
						// ESC $ ( Q = JIS X 0213:2004 1plane
						else if(data[position+3]==0x50) {
							scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
							states[KindIso2022Jp]|=0x20; //0x00100000;
							current = KindIso2022Jp;
							mode = -2;
							position=position+4;
							return true;
						}
					}
				}
				else if(data[position+1]==0x28) {
					// ESC ( I = JIS X 0201 半角カナ
					if(data[position+2]==0x49) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=0x40;
						current = KindIso2022Jp;
						mode = -2;
						position=position+3;
						return true;
					}
					// ESC ( B = ASCII
					else if(data[position+2]==0x42) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=0x80;
						current = KindIso2022Jp;
						mode = -2;
						position=position+3;
						return true;
					}
					// ESC ( J = JIS X 0201-1976
					else if(data[position+2]==0x4a) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=0x100;
						current = KindIso2022Jp;
						mode = -2;
						position=position+3;
						return true;
					}
					// ESC ( H
					else if(data[position+2]==0x48) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=0x200;
						current = KindIso2022Jp;
						mode = -2;
						position=position+3;
						return true;
					}
				}
				// ESC &@ ESC $ B = JIS X 0208-1990
				else if(lastIndex>=position+5) {
					if(data[position+1]==0x26&&data[position+2]==0x40 && data[position+3]==0x1b && data[position+4]==0x24 && data[position+5]==0x42) {
						scores[KindIso2022Jp] = scores[KindIso2022Jp]+1;
						states[KindIso2022Jp]|=0x400;
						current = KindIso2022Jp;
						mode = -2;
						position=position+6;
						return true;
					}
				}
			}
			// Anything unrecognized, or a sequence cut off by the end of the buffer, returns
			// false, so Detect skips only the ESC byte.
			return false;
		}

		/// <summary>
		/// SJISかEUCと推測できる日本語がファイル中に発見された場合、その内部を解析する。
		/// </summary>
		protected bool TrySjisOrEucSequence( ref byte[]data, ref int position, int limit, int lastIndex, ref int[] scores, ref int[] states, ref int current, ref int mode  ) {

			// 中途エンコード以外が指定されている場合は終わる。
			if(current!=-1&&current!=KindShiftJis&&current!=KindEucJp||scores[KindShiftJis]==-1&&scores[KindEucJp]==-1) {
				// Refuses when ISO-2022-JP is fixed or when both Shift_JIS and EUC-JP are ruled
				// out.
				return false;
			}
			// 半角カタ仮名1バイト目発見
			if(data[position]==0x8e&&position+1<=lastIndex) {
				// 0x8E followed by 0xA1 to 0xDF scores EUC-JP only when the previous call did not
				// just match, and it advances by one so the kana byte is examined again on its
				// own; a following byte of 0x80 to 0xA0 instead fixes Shift_JIS and skips both
				// bytes, and anything else returns false.
				if(current==KindEucJp||current==-1) {
					if(scores[KindEucJp]!=-1) {
						// 半角カタ仮名2バイト目発見
						if(data[(position)+1]>0xA0&&data[(position)+1]<0xe0) {
							if(mode!=-2||mode==KindEucJp) {
								scores[KindEucJp]++;
								mode = -2;
								position=position+1;
								// 半角カタ仮名
								return true;
							}
						}
						// EUC-JP半角カナ以外の処理：
						// SJISではそのコードに何を採用しても2バイト目の可能性があるのでSJISの2バイト目判定に進む
						if(data[(position)+1]>0x7f&&data[(position)+1]<0xa1&&scores[KindShiftJis]!=-1) {
							// SJIS 2byte目
							scores[KindShiftJis]+=1;
							current = KindShiftJis;
							mode = -2;
							position=position+2;
							return true;
						}
							// 適合しない場合は違反コードとしておく
						else {
							return false;
						}
					}
				}
			}
			// 全角3byte目発見
			if(data[position]==0x8f && position+2<=lastIndex) {
				// 0x8F with two following bytes in 0xA1 to 0xFE scores EUC-JP: if either is 0xFD
				// or 0xFE, EUC-JP is fixed and two bytes are skipped, otherwise one; a second byte
				// of 0x80 to 0xA0 fixes Shift_JIS instead.
				if(current==KindEucJp||current==-1) {
					if (scores[KindEucJp] != -1) {
						if(data[position+1]>0xA0&&data[position+1]<0xff&&data[position+2]>0xA0&&data[position+2]<0xff) {
							scores[KindEucJp] = scores[KindEucJp]+1;
							mode = -2;
							if(data[position+1]==0xfd|data[position+1]==0xfe|data[position+2]==0xfd|data[position+2]==0xfe) {
								// SJISその他のその他(IBM外字、NEC特殊文字、NEC選定IBM拡張文字)
								position=position+2;
								current = KindEucJp;
								return true;
							}
							// SJISその他記号
							position=position+1;
							return true;
						}
							// SJIS 2byte目
						else if(data[position+1]>0x7f&&data[position+1]<0xa1&&scores[KindShiftJis]!=-1) {
							scores[KindShiftJis]+=1;
							current = KindShiftJis;
							mode = -2;
							position=position+2;
							// SJIS 2byte目
							return true;
						}
							// 適合しない場合は違反コードとしておく
						else {
							return false;
						}
					}
				}
			}
			// SJIS1byte目
			if(data[position]>0x7f&&data[position]<0xA1) {
				// While Shift_JIS is possible, any byte from 0x80 to 0xA0 that reaches here fixes
				// it; for example, a first non-ASCII byte of 0x82 gives shift_jis and, in strict
				// mode, ends the scan at once.
				if(current==KindShiftJis||current==-1) {
					if(scores[KindShiftJis]!=-1) {
						scores[KindShiftJis]++;
						current = KindShiftJis;
						mode = -2;
						position=position+1;
						// SJIS 2byte目候補
						return true;
					}
				}
			}
			// EUC-JP2byte目発見
			if(data[position]>0xA0&&data[position]<0xe0) {
				if(current==KindShiftJis||current==-1) {
					// A byte from 0xA1 to 0xDF that does not follow a match is tested as a pair
					// with the next byte against EUC-JP patterns before Shift_JIS scores it.
					if(mode!=-2||mode==KindShiftJis) {
						if(scores[KindShiftJis]!=-1) {
							if(position+1<=lastIndex) {
								// EUC-JP非漢字2byte目コード発見
								if(data[position]==0xA4&&(data[position+1]>0xA0&&data[position+1]<0xf4)||data[position]==0xA5&&(data[position+1]>0xA0&&data[position+1]<0xf7)&&scores[KindEucJp]!=-1) {
									scores[KindEucJp]=scores[KindEucJp]+1;
									mode = KindEucJp;
									position=position+2;
									return true;
								}
									// EUC-JP半角カタ仮名のはず
								else if(data[position+1]>0xdf&&data[position+1]<0xff&&scores[KindEucJp]!=-1) {
									// A next byte of 0xE0 to 0xFE counts for EUC-JP; a 0xFD or
									// 0xFE in either of the two next bytes fixes EUC-JP and skips
									// two bytes, otherwise one.
									scores[KindEucJp] = scores[KindEucJp]+1;
									mode = -2;
									// position+2 is read only when it is inside the data.
									if(data[position+1]==0xfd|data[position+1]==0xfe||position+2<=lastIndex&&(data[position+2]==0xfd|data[position+2]==0xfe)) {
										position=position+2;
										// SJISその他のその他(IBM外字、NEC特殊文字、NEC選定IBM拡張文字)
										current = KindEucJp;
										return true;
									}
									position=position+1;
									return true;
								}
									// それ以外ならSJISで決定
								else {
									// Any other next byte leaves the first byte as half-width kana
									// and scores Shift_JIS without fixing it.
									scores[KindShiftJis] = scores[KindShiftJis]+1;
									mode = -2;
									position=position+1;
									return true;
								}
							}
								// コードが続かないのでSJIS決定
							else {
								scores[KindShiftJis] = scores[KindShiftJis]+1;
								mode = -2;
								position=position+1;
								return true;
							}
						}
					}
				}
			}
			// EUC-JP1byte目発見
			if(data[position]>0xa0&&data[position]<0xff) {
				// Any remaining byte from 0xA1 to 0xFE is read as an EUC-JP lead, and if the byte
				// after it is 0xFD or 0xFE, EUC-JP is fixed.
				if(current==KindEucJp||current==-1) {
					if(scores[KindEucJp]!=-1) {
						scores[KindEucJp]++;
						mode = -2;
						position=position+1;
						// EUC-JP 2byte目候補
						if(data[position]==0xfd|data[position]==0xfe) {
							// SJISその他のその他(IBM外字、NEC特殊文字、NEC選定IBM拡張文字)候補
							current = KindEucJp;
						}
						return true;
					}
				}
			}
			return false;
		}
		#endregion
	}
}
