using System.Threading;
namespace App.Instance
{
	/// <summary>
	/// プロセスのシングルトン状態を管理するクラスです。
	/// </summary>
	public class SingleInstanceGuard
	{
		/// <summary>
		/// ミューテックスを設定／取得。
		/// </summary>
		private static Mutex _mutex;

		/// <summary>
		/// シングルトン状態のロックを表すクラスです。
		/// </summary>
		public class InstanceLock
		{
		}
	}
}
