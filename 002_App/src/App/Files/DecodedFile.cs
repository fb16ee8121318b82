/*
 * Reads a whole file or stream into memory, detects its character set with CharsetDetector, and
 * re-encodes the content into a caller-chosen encoding. Text holds the detected character-set
 * name, and ContentStream holds the re-encoded bytes in a new MemoryStream. Both constructors read
 * every byte first, then detect the character set, then convert.
 */
namespace App.Files
{
    /// <summary>
    /// ファイル読み込みユーティリティ
    /// </summary>
    public partial class DecodedFile
    {
        /// <summary>
        ///文字コード優先指定のファイル読み込み
        /// </summary>
        /// <param name="file">読み込むファイル名</param>
        /// <param name="priority">優先する文字コード</param>
        public DecodedFile(string file, System.Text.Encoding priority)
        {
            // For a missing file, both Text and ContentStream stay null.
            if (!System.IO.File.Exists(file))
            {
                Text = null;
                return;
            }
            System.IO.FileStream stream = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            // The whole file is read into one array before anything is detected.
            byte[] data = reader.ReadBytes((int)stream.Length);
            reader.Close();
            stream.Close();

            Text = Decode(data);
            ContentStream = Decode(data, Text, priority);
        }
        /// <summary>
        ///文字コード優先指定のストリーム読み込み
        /// </summary>
        /// <param name="stream">読み込むストリーム</param>
        /// <param name="priority">優先する文字コード</param>
        public DecodedFile(System.IO.Stream stream, System.Text.Encoding priority)
        {
            // A seekable stream is rewound so that reading starts at the first byte. The reader is
            // not closed, so the caller's stream is left open.
            if (stream.CanSeek) { stream.Position = 0; }
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            byte[] data = reader.ReadBytes((int)stream.Length);

            Text = Decode(data);
            ContentStream = Decode(data, Text, priority);
        }
        /// <summary>
        /// データの文字コードを調べる
        /// </summary>
        /// <param name="data">調べるデータ</param>
        /// <returns>文字コードの名前</returns>
        private static string Decode(byte[] data)
        {
            // A new detector on each call carries no state from one input to the next.
            CharsetDetector detector = new CharsetDetector();
            detector.Detect(data);
            return detector.Charset;
        }
        /// <summary>
        /// データを優先する文字コードに変換する
        /// </summary>
        /// <param name="data">変換するデータ</param>
        /// <param name="charset">データの文字コード</param>
        /// <param name="priority">優先する文字コード</param>
        /// <returns>変換したデータのストリーム</returns>
        private static System.IO.Stream Decode(byte[] data, string charset, System.Text.Encoding priority)
        {
            CharsetDetector detector = new CharsetDetector();
            // The detector is given the charset found earlier. Its Charset is then set to the
            // priority encoding's web name, and its Text is encoded with the priority encoding
            // into a stream positioned at its start.
            detector.Detect(data, charset);
            detector.Charset = priority.WebName;
            return new System.IO.MemoryStream(priority.GetBytes(detector.Text));
        }
        /// <summary>
        /// 設定された文字コード
        /// </summary>
        public readonly string Text;
        /// <summary>
        /// 設定された文字コードを指定して読み込んだファイルのストリーム
        /// </summary>
        public readonly System.IO.Stream ContentStream;
    }
}
