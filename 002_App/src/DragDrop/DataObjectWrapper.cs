/*
 * Lets remote FTP items be dragged out as ordinary files by routing them through a new local
 * temporary folder. The constructor creates that folder and publishes a FileDrop list naming where
 * each item will appear inside it. It then starts asyncState copying the items there and also
 * stores asyncState in the inner data object. Every IDataObject member delegates to innerData. The
 * one exception is the GetDataPresent overload with autoConvert, which blocks for the format
 * "Format0" until the transfer reports completion.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Utilities;

namespace DragDrop
{
    /// <summary>
    /// FTP サーバー上の項目を一時フォルダ経由でドロップさせるデータオブジェクトです。
    /// </summary>
    public class DataObjectWrapper : IDataObject
    {
        /// <summary>
        /// The remote entries being dragged; each one's Name becomes one path in the FileDrop list,
        /// in the same order.
        /// </summary>
        private MELVALOR.IO.FileSystemInfo[] items;
        private System.IO.DirectoryInfo tempDirectory;
        private IDataObject innerData;
        private DropTransferState asyncState;

        public DataObjectWrapper(MELVALOR.IO.FileSystemInfo[] items, IDataObject innerData, DropTransferState asyncState)
        {
            this.items = items;
            this.innerData = innerData;
            // The folder name joins this prefix, a timestamp to the second and
            // Environment.TickCount, so two wrappers created within the same second still get
            // different folders.
            string prefix = "mm";
            string stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            int tick = Environment.TickCount;
            string name = string.Concat(prefix, stamp, tick.ToString());
            tempDirectory = new System.IO.DirectoryInfo(
                string.Concat(System.IO.Path.GetTempPath(), PathChars.LocalSeparator, name));
            tempDirectory.Create();
            // These paths name where each item will land, not files that already exist; they are
            // filled in as asyncState copies into tempDirectory.
            List<string> paths = new List<string>();
            foreach (MELVALOR.IO.FileSystemInfo item in this.items)
            {
                paths.Add(string.Concat(tempDirectory.FullName, PathChars.LocalSeparator, item.Name));
            }
            this.innerData.SetData(DataFormats.FileDrop, paths.ToArray());
            this.asyncState = asyncState;
            // Starting the transfer in the constructor means creating the wrapper already begins
            // writing into tempDirectory.
            this.asyncState.Start(this.items, tempDirectory);
            // Storing the state under its own type lets a holder of the data object fetch it with
            // GetData(typeof(DropTransferState)).
            this.innerData.SetData(typeof(DropTransferState), this.asyncState);
        }

        public bool GetDataPresent(Type format)
        {
            return innerData.GetDataPresent(format);
        }

        bool IDataObject.GetDataPresent(string format)
        {
            return innerData.GetDataPresent(format);
        }

        bool IDataObject.GetDataPresent(string format, bool autoConvert)
        {
            // ドロップ先の問い合わせ時はダウンロードの完了を待ちます。
            if (format == "Format0")
            {
                // This overload waits only for this format, polling every 100 ms with no timeout;
                // it returns once IsCompleted is true, and every other query passes straight
                // through.
                while (!asyncState.IsCompleted)
                {
                    Thread.Sleep(100);
                }
            }
            return innerData.GetDataPresent(format, autoConvert);
        }

        public object GetData(Type format)
        {
            return innerData.GetData(format);
        }

        object IDataObject.GetData(string format)
        {
            return innerData.GetData(format);
        }

        object IDataObject.GetData(string format, bool autoConvert)
        {
            return innerData.GetData(format, autoConvert);
        }

        public string[] GetFormats()
        {
            return innerData.GetFormats();
        }

        string[] IDataObject.GetFormats(bool autoConvert)
        {
            return innerData.GetFormats(autoConvert);
        }

        public void SetData(object data)
        {
            innerData.SetData(data);
        }

        void IDataObject.SetData(Type format, object data)
        {
            innerData.SetData(format, data);
        }

        void IDataObject.SetData(string format, object data)
        {
            innerData.SetData(format, data);
        }

        void IDataObject.SetData(string format, bool autoConvert, object data)
        {
            innerData.SetData(format, autoConvert, data);
        }
    }
}
