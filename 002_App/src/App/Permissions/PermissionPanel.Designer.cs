	using System;
	using System.Windows.Forms;
	using MELVALOR.IO;

	namespace App.Permissions
	{
		public partial class PermissionPanel
		{
			/// <summary>
			/// 枠に表示する題名
			/// </summary>
			public string Title
			{
				get { return this._GroupBox.Text; }
				set { this._GroupBox.Text = value; }
			}

			/// <summary>
			/// 項目ごとの許可。項目の間で違う許可は、チェックボックスが中間の状態になり、
			/// そのままなら項目ごとの許可を保ちます。
			/// </summary>
			public PermissionFlag[] Flags
			{
				get
				{
					PermissionFlag[] flags = new PermissionFlag[ this._ReadCheck.Count ];
					for( int i = 0 ; i < flags.Length ; i++ )
					{
						flags[i] = PermissionFlag.None;
						if( this._ReadCheck.GetState( i ) ) flags[i] |= PermissionFlag.Read;
						if( this._WriteCheck.GetState( i ) ) flags[i] |= PermissionFlag.Write;
						if( this._ExecuteCheck.GetState( i ) ) flags[i] |= PermissionFlag.Execute;
					}
					return flags;
				}
				set
				{
					this._ReadCheck.SetStates( value, PermissionFlag.Read );
					this._WriteCheck.SetStates( value, PermissionFlag.Write );
					this._ExecuteCheck.SetStates( value, PermissionFlag.Execute );
				}
			}

			#region コンポーネント デザイナで生成されたコード
			/// <summary>
			/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
			/// コード エディタで変更しないでください。
			/// </summary>
			private void InitializeComponent()
			{
				this._GroupBox = new System.Windows.Forms.GroupBox();
				this._ReadCheck = new TriStateCheckBox();
				this._WriteCheck = new TriStateCheckBox();
				this._ExecuteCheck = new TriStateCheckBox();
				this._GroupBox.SuspendLayout();
				this.SuspendLayout();
				// 
				// _GroupBox
				// 
				this._GroupBox.Controls.Add(this._ReadCheck);
				this._GroupBox.Controls.Add(this._WriteCheck);
				this._GroupBox.Controls.Add(this._ExecuteCheck);
				this._GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
				this._GroupBox.Name = "_GroupBox";
				this._GroupBox.TabIndex = 0;
				this._GroupBox.TabStop = false;
				// 
				// _ReadCheck
				// 
				this._ReadCheck.Location = new System.Drawing.Point(16, 24);
				this._ReadCheck.Name = "_ReadCheck";
				this._ReadCheck.Size = new System.Drawing.Size(104, 32);
				this._ReadCheck.TabIndex = 0;
				this._ReadCheck.Text = "読み込み";
				// 
				// _WriteCheck
				// 
				this._WriteCheck.Location = new System.Drawing.Point(16, 64);
				this._WriteCheck.Name = "_WriteCheck";
				this._WriteCheck.Size = new System.Drawing.Size(104, 32);
				this._WriteCheck.TabIndex = 1;
				this._WriteCheck.Text = "書き込み";
				// 
				// _ExecuteCheck
				// 
				this._ExecuteCheck.Location = new System.Drawing.Point(16, 104);
				this._ExecuteCheck.Name = "_ExecuteCheck";
				this._ExecuteCheck.Size = new System.Drawing.Size(104, 32);
				this._ExecuteCheck.TabIndex = 2;
				this._ExecuteCheck.Text = "実行";
				// 
				// PermissionPanel
				// 
				this.Controls.Add(this._GroupBox);
				this.Name = "PermissionPanel";
				this.Size = new System.Drawing.Size(128, 144);
				this._GroupBox.ResumeLayout(false);
				this.ResumeLayout(false);
			}
			#endregion

			private partial class TriStateCheckBox
			{
				/// <summary>
				/// 項目の数
				/// </summary>
				public int Count
				{
					get { return _States.Count; }
				}

				/// <summary>
				/// 項目ごとの状態を覚え、すべて同じならその状態を、違えば中間の状態を表示します。
				/// 中間の状態は、クリックで順に切り替えて戻すことができます。
				/// </summary>
				public void SetStates( PermissionFlag[] flags, PermissionFlag bit )
				{
					_States.Clear();
					foreach( PermissionFlag flag in flags )
					{
						_States.Add( ( flag & bit ) != PermissionFlag.None );
					}
					_3StateCheck = _States.Contains( true ) && _States.Contains( false );
					if( _3StateCheck )
						this.CheckState = CheckState.Indeterminate;
					else if( _States.Contains( true ) )
						this.CheckState = CheckState.Checked;
					else
						this.CheckState = CheckState.Unchecked;
				}

				/// <summary>
				/// index 番目の項目の状態。中間の状態なら、元の状態を返します。
				/// </summary>
				public bool GetState( int index )
				{
					switch( this.CheckState )
					{
						case CheckState.Checked:
							return true;
						case CheckState.Unchecked:
							return false;
						default:
							return _States[ index ];
					}
				}
			}
		}
	}
