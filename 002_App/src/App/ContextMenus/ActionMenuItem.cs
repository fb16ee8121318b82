/*
 * Provides a menu item whose dropdown holds a refresh command, and keeps that command's enabled
 * state in step with the attached session. Setting Session moves the SessionChanged and
 * StateChanged subscriptions from the old session to the new one, then recomputes the state. Those
 * two events and the application-wide SettingsChanged event all end in ApplyChanges. Clicking
 * refresh asks the session to update with reload, and raises Triggered only when the session
 * accepts the request.
 */
namespace App.ContextMenus
{
	internal partial class ActionMenuItem : System.Windows.Forms.ToolStripMenuItem
	{
		private System.EventHandler selectedHandler;
		private IconMenuItem refreshItem;
		private IconMenuItem menuItem2;
		private IconMenuItem menuItem3;
		private IconMenuItem menuItem4;
		/// <summary>
		/// The session whose events drive this item; while it is null, refresh stays disabled.
		/// </summary>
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
		/// 対象のセッション
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public App.Session.SyncSession Session
		{
			get
			{
				return session;
			}
			set
			{
				// Handlers are taken off the previous session first, so a replaced session no
				// longer updates this item; removing with a new delegate works because delegates
				// compare equal by target and method.
				if ( session != null )
				{
					session.SessionChanged -= new App.Session.SyncSession.SessionChangedHandler( OnSettingChanged );
					session.StateChanged -= new System.EventHandler( OnStateChanged );
				}
				session = value;
				if ( session != null )
				{
					session.SessionChanged += new App.Session.SyncSession.SessionChangedHandler( OnSettingChanged );
					session.StateChanged += new System.EventHandler( OnStateChanged );
				}
				// Runs even when value is null, which disables refresh.
				ApplyChanges();
			}
		}

		/// <summary>
		/// 項目を作る。各項目の状態はセッションと設定が変わるたびに ApplyChanges で決める。
		/// </summary>
		private void InitializeItems()
		{
			refreshItem = new IconMenuItem( "接続先の更新(&R)" );
			refreshItem.Click += new System.EventHandler( OnRefreshClick );
			// Starts disabled; ApplyChanges enables it once a session that has settings is
			// attached.
			refreshItem.IsActionable = false;
			DropDownItems.Add( refreshItem );
			// Application-wide settings changes also recompute the item state.
			App.Config.AppContext.Settings.SettingsChanged += new System.EventHandler( OnOptionChanged );
		}

		/// <summary>
		/// 接続先の更新は、アカウントがあって転送していない時だけ使える。
		/// </summary>
		private void ApplyChanges()
		{
			// Example: a session with settings that is running gives false, and the same session
			// when idle gives true; a null session or null settings gives false.
			refreshItem.IsActionable = session != null && session.Settings != null && ! session.IsRunning;
		}

		/// <summary>
		/// 接続先を更新する。
		/// </summary>
		private void OnRefreshClick( object sender, System.EventArgs e )
		{
			// Reached only while the item is enabled, which needs a non-null session; UpdateState
			// returns false without an account or during a transfer, and then no Triggered is
			// raised.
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
