namespace App.Config 
{
	using System;
	using System.Net.Sockets;
	/// <summary>
	/// ExceptionStore の概要の説明です。
	/// </summary>
	public class ExceptionStore
	{
			/// <summary>
			/// Logs with an empty message.
			/// </summary>
			public static void LogError( System.Exception ex) { LogErrorMessage( ex , String.Empty ); }							//簡易版

			/// <summary>
			/// Records the error in the status log and the trace output; callers continue.
			/// </summary>
			public static void LogErrorMessage( System.Exception ex , string errMessage )
			{
				MessageDialogs.StatusLog.WriteEntry( errMessage + ex.Message );
				System.Diagnostics.Trace.WriteLine( ex.ToString() );
			}

	}
}
