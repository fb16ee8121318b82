namespace MELVALOR.Net
{
	/// <summary>
	/// ファイル転送の種類(TYPE A / TYPE I)
	/// </summary>
	public enum TransferTypes
	{
		Ascii,
		Binary
	}
}
