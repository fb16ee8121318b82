namespace App.Encoding
{
	/// <summary>
	/// 真偽値を持つルールのクラス
	/// </summary>
	public class BooleanRule : GlobMatcher
	{
		private bool value;
		/// <summary>
		/// ルールの値
		/// </summary>
		public bool Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <param name="name">ルールの名前</param>
		/// <param name="value">ルールの値</param>
		public BooleanRule( string name, string value ) : base( name, true )
		{
			// Only "true", ignoring case and surrounding spaces, gives true. Any other text leaves
			// the value false. A null string throws.
			if ( value.Trim().ToLower().Equals( "true" ) )
			{
				this.value = true;
			}
		}
		/// <param name="name">ルールの名前</param>
		/// <param name="value">ルールの値</param>
		public BooleanRule( string name, bool value ) : base( name, true )
		{
			this.value = value;
		}
	}
}
