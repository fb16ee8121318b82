namespace App.ContextMenus
{
	internal partial class ActionMenuItem : System.Windows.Forms.ToolStripMenuItem
	{
		private System.EventHandler selectedHandler;
		private IconMenuItem menuItem1;
		private IconMenuItem menuItem2;
		private IconMenuItem menuItem3;
		private IconMenuItem menuItem4;
		private App.Session.SyncSession session;

		/// <summary>
		/// 接続先を更新した時
		/// </summary>
		public event System.EventHandler Triggered;


		private void OnTriggered( System.EventArgs e )
		{
			if ( Triggered != null )
			{
				Triggered( this, e );
			}
		}

		public event System.EventHandler Dismissed;


		private void OnDismissed( System.EventArgs e )
		{
			if ( Dismissed != null )
			{
				Dismissed( this, e );
			}
		}

		public ActionMenuItem()
		{
			InitializeItems();
		}

		/// <summary>
		/// 接続先を更新する。
		/// </summary>
		private void OnRefreshClick( object sender, System.EventArgs e )
		{
			// Triggered is raised only when UpdateState reports success.
			if ( session.UpdateState( true ) )
				OnTriggered( System.EventArgs.Empty );
		}

		private void OnChangeClick( object sender, System.EventArgs e )
		{
			ApplyChanges();
		}

		#region 各プロパティが変更された時のイベント処理

		private void OnSettingChanged( object sender, System.EventArgs e )
		{
			ApplyChanges();
		}

		private void OnOptionChanged( object sender, System.EventArgs e )
		{
			ApplyChanges();
		}

		private void OnStateChanged( object sender, System.EventArgs e )
		{
			ApplyChanges();
		}

		#endregion
	}
}
