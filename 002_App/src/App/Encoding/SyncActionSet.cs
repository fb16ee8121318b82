/*
 * Groups the five rule collections of one site: permissions, upload and download charset rules,
 * the file filter and the transfer types, all created for the same settings object. ApplyAll and
 * EvaluateAll pass the same binder and index to each collection in a fixed order, so a caller
 * handles every rule with one call.
 */
namespace App.Encoding
{
	/// <summary>
	/// サイトごとのファイルのルールをまとめて扱うクラス
	/// </summary>
	internal partial class SyncActionSet
	{
		private PermissionRule permissions;
		private CharsetRule uploadCharsets;
		private CharsetRule downloadCharsets;
		private FileFilter fileFilter;
		private TransferTypeResolver transferTypes;

		/// <summary>
		/// アップロード時のパーミッションのルール
		/// </summary>
		public PermissionRule Permissions { get { return permissions; } }
		/// <summary>
		/// アップロード時の文字コード変換のルール
		/// </summary>
		public CharsetRule UploadCharsets { get { return uploadCharsets; } }
		/// <summary>
		/// ダウンロード時の文字コード変換のルール
		/// </summary>
		public CharsetRule DownloadCharsets { get { return downloadCharsets; } }
		/// <summary>
		/// 同期しないファイルのルール
		/// </summary>
		public FileFilter FileFilter { get { return fileFilter; } }
		/// <summary>
		/// 転送モード（アスキー／バイナリ）のルール
		/// </summary>
		public TransferTypeResolver TransferTypes { get { return transferTypes; } }

		public SyncActionSet( FtpSiteSettings owner )
		{
			permissions = new PermissionRule( owner );
			// The boolean tells the upload instance (true) apart from the download instance
			// (false) of the same rule type.
			uploadCharsets = new CharsetRule( true, owner );
			downloadCharsets = new CharsetRule( false, owner );
			fileFilter = new FileFilter( owner );
			transferTypes = new TransferTypeResolver( owner );
		}

		public void ApplyAll( App.Binding.SettingsBinder item, int index )
		{
			permissions.Apply( item, index );
			uploadCharsets.Apply( item, index );
			downloadCharsets.Apply( item, index );
			fileFilter.Apply( item, index );
			transferTypes.Apply( item, index );
		}

		public void EvaluateAll( App.Binding.SettingsBinder item, int index )
		{
			permissions.Evaluate( item, index );
			uploadCharsets.Evaluate( item, index );
			downloadCharsets.Evaluate( item, index );
			fileFilter.Evaluate( item, index );
			transferTypes.Evaluate( item, index );
		}
	}
}
