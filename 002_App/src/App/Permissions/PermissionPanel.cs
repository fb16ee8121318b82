	/*
	 * Panel for one permission class, holding read, write and execute check boxes in a group box.
	 * The boxes are a nested CheckBox subclass that turns off automatic toggling and sets its next
	 * CheckState itself on each click, so a box can also pass through Indeterminate.
	 */
	using System;
	using System.Windows.Forms;

	namespace App.Permissions
	{		
		/// <summary>
		/// パーミッションを設定するパネルです。
		/// </summary>
		public partial class PermissionPanel : System.Windows.Forms.UserControl
		{
			private System.Windows.Forms.GroupBox _GroupBox;
			/// <summary>
			/// 必要なデザイナ変数です。
			/// </summary>
			private System.ComponentModel.Container components = null;
			private TriStateCheckBox _ReadCheck;
			private TriStateCheckBox _WriteCheck;
			private TriStateCheckBox _ExecuteCheck;

			public PermissionPanel()
			{
				//
				// Windows フォーム デザイナ サポートに必要です。
				//
				InitializeComponent();
			}

			/// <summary>
			/// 使用されているリソースに後処理を実行します。
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if(components != null )
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			#region TriStateCheckBox

			/// <summary>
			/// パーミッションを制御する項目です。
			/// </summary>
			private partial class TriStateCheckBox : System.Windows.Forms.CheckBox
			{
				/// <summary>
				/// Not read or written anywhere past construction here.
				/// </summary>
				private System.Collections.Generic.List<bool> _States;

				private bool _3StateCheck;

				/// <summary>
				/// インスタンスを初期化します。
				/// </summary>
				public TriStateCheckBox()
				{
					_States = new System.Collections.Generic.List<System.Boolean>();
					_3StateCheck = false;
					// With AutoCheck off, the base class does not toggle on click, so only OnClick
					// below advances the state and a click never moves it twice.
					this.AutoCheck = false;
				}
				
				/// <summary>
				/// クリックイベントの手動制御
				/// </summary>
				/// <param name="e"></param>
				protected override void OnClick(EventArgs e)
				{
					// The base call raises Click before the state changes, so Click handlers see
					// the old CheckState.
					base.OnClick (e);
			
					// The cycle is Unchecked, Checked, Unchecked while _3StateCheck is false, and
					// Unchecked, Checked, Indeterminate, Unchecked when it is true. Indeterminate
					// always goes to Unchecked.
					switch( this.CheckState )
					{
						case CheckState.Unchecked:
							this.CheckState = CheckState.Checked;
							break;
						case CheckState.Checked:
							if( _3StateCheck )
							{
								this.CheckState = CheckState.Indeterminate;
							}
							else
							{
								this.CheckState = CheckState.Unchecked;
							}							
							break;
						case CheckState.Indeterminate:
							this.CheckState = CheckState.Unchecked;
							break;
					}
					
				}

			}

			#endregion
		}
	}
