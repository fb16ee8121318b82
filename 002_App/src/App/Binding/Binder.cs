/*
 * Copies values between a settings object and Windows Forms controls by reflection. Each
 * BindingTarget pairs a key with one or more controls. When a target is added, the binder checks
 * that the public field or property whose SettingAttribute has that key is of a type the target
 * supports, and then keeps the target in its entry list. LoadValues pushes member values into the
 * controls, and SaveValues writes enabled controls back into the members, setting HasChanges when
 * a flagged entry's value differs. Members are looked up by key on every load and save, and the
 * nested target classes convert between control state and bool, string, char, numeric, Size and
 * typed-choice members.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using App.Config;
using App.Encoding;

namespace App.Binding
{
	/// <summary>
	/// ownControl の概要の説明です。
	/// </summary>
	partial class Binder
	{
		/// <summary>
		/// Written only by SaveValues and reset at the start of each save, so it reflects the most
		/// recent save alone.
		/// </summary>
		private bool _hasChanges;

		/// <summary>
		/// The exact runtime type that load and save accept; an instance of a derived type fails
		/// the equality check and throws.
		/// </summary>
		private System.Type _targetType;
		public bool HasChanges { get { return _hasChanges; } }

		//
		//	Attributeで対応させたメンバ変数毎に設定クラスを用意しておく。
		//
		private List<BindingEntry> _entries = new List<BindingEntry>();

		/// <summary>
		/// No member lookup happens here; a key that names no member only surfaces when a target
		/// using it is added.
		/// </summary>
		public Binder( System.Type targetType )
		{
			_targetType = targetType;
			_entries = new List<BindingEntry>();
		}

		//
		//	対応しているフィールドのデータをコントロールに反映する
		//
		//	obj1はReflectionする対象のオブジェクト
		//
		public void LoadValues( object obj1 )
		{
				// Exact type comparison: a null object throws NullReferenceException from GetType,
				// and an instance of a subclass throws the plain Exception.
				if( obj1.GetType() != _targetType ) throw new System.Exception();

				// Entries are applied in the order they were added; a member value a control
				// cannot take, such as null for a bool check box, throws from the cast in SetValue
				// and leaves earlier controls already updated.
				foreach( BindingEntry entry in _entries ) {
						BindingTarget ctrl = entry.Target;
						ctrl.SetValue( GetMemberValue( FindMember( ctrl.Name ) , obj1 ) );
				}
		}

		//
		//	対応しているフィールドのデータを指定したコントロールに反映する
		//
		//	obj1はReflectionする対象のオブジェクト
		//　controlsは、コントロールに値を反映させたいオブジェクト
		//
		public void LoadValuesFor( object obj1 , Binder.BindingTarget[] controls )
		{
				if( obj1.GetType() != _targetType ) throw new System.Exception();

				// The given targets need not have been added to this binder; each is resolved by
				// its own key, and no SupportsType check like the one in AddTargetWithFlag is
				// made.
				foreach( Binder.BindingTarget control in controls ) {
						control.SetValue( GetMemberValue( FindMember( control.Name ) , obj1 ) );
				}
		}

		//
		//	コントロールの変更状態を見て、対応しているフィールドのデータを変更する
		//
		//	objはReflectionする対象のオブジェクト
		//
		public void SaveValues( object obj1 )
		{
				if( obj1.GetType() != _targetType ) throw new System.Exception();

				// Cleared before the loop, so a save in which no flagged entry differs reports no
				// changes.
				_hasChanges = false;
				foreach( BindingEntry entry in _entries ) {
						BindingTarget ctrl = entry.Target;
						// Disabled targets are skipped entirely: their members keep their old
						// values and never count as changes.
						if( ctrl.IsEnabled ) {				//コントロールが有効になっていたとき

								System.Reflection.MemberInfo member = FindMember( ctrl.Name );
								// object.Equals compares boxed values, so int 5 against int 5
								// counts as unchanged, while arrays such as the string[] of
								// StringArrayBinding compare by reference.
								if( entry.CheckChanges && !object.Equals( GetMemberValue( member , obj1 ) , ctrl.GetValue() ) )
									_hasChanges = true;

								// The member is written whether or not the value changed or the
								// entry is flagged; only HasChanges depends on the comparison
								// above.
								SetMemberValue( ctrl.GetValue() , FindMember( ctrl.Name ) , obj1 );
						}
				}
		}

		//
		//	バインドしているすべてのControlを変更の判定なしで登録する
		//	
		public void AddTargets( Binder.BindingTarget[] controls )
		{
				// Every target is added without change checking; a type mismatch throws partway
				// through, leaving the targets before it registered.
				foreach( Binder.BindingTarget control in controls ) {
						AddTargetWithFlag( control , false );
				}
		}

		public void AddTarget( Binder.BindingTarget control )
		{
				this.AddTargetWithFlag( control , false );
		}

		//
		//	バインドするControlを登録する
		//	checkEnableがtrueなら、保存時に値の変更を判定する。
		//
		public void AddTargetWithFlag( Binder.BindingTarget control , bool checkEnable )
		{
				// Resolves the key to its member and asks the target whether it accepts the
				// member's declared type; an unknown key throws from FindMember, a mismatch throws
				// here, and nothing is added in either case. Duplicate keys are not rejected.
				if( control.SupportsType( GetMemberType( this.FindMember( control.Name ) ) ) == false ) throw new System.Exception();	//条件に合わない強制的なBind
				_entries.Add( new BindingEntry( control , checkEnable ) );
		}

		//
		//	Controlがバインドされているかの判定に使用する。
		//
		public Binder.BindingTarget FindTarget( object control )
		{
			// Linear search in registration order; the first target whose controls include the
			// object wins, and null means no registered target uses it.
			foreach( BindingEntry entry in _entries ) {
				if( entry.Target.IsBoundTo( control ) ) return entry.Target;		//対応するインスタンスが見つかりました
			}

			return null;
		}

		//
		//	Attributeで指定した名前から、メンバの情報を探索して取得する
		//
		private System.Reflection.MemberInfo FindMember( string name )
		{
				// GetMembers returns public members only, so a non-public member carrying the
				// attribute is never found; the first member whose SettingAttribute Key equals the
				// name is returned, with attributes read without inheritance.
				foreach( System.Reflection.MemberInfo member in _targetType.GetMembers() ) {

						foreach( SettingAttribute attr in member.GetCustomAttributes( typeof( SettingAttribute ) , false ) ) {
								if( attr.Key == name ) return member;
						}

				}

			throw new System.Exception();
		}

		//
		//	メンバのClassを取得
		//
		private static System.Type GetMemberType( System.Reflection.MemberInfo member )
		{
			// Only fields and properties are handled; any other member kind matched by key, such
			// as a method, throws.
			switch( member.MemberType ) {
				case System.Reflection.MemberTypes.Field:
					System.Reflection.FieldInfo fi = (System.Reflection.FieldInfo)member;
					return fi.FieldType;
				case System.Reflection.MemberTypes.Property:
					System.Reflection.PropertyInfo pi = (System.Reflection.PropertyInfo)member;
					return pi.PropertyType;
			}
			throw new System.Exception();
		}

		//
		//	データを取得
		//
		private static object GetMemberValue( System.Reflection.MemberInfo member , object obj )
		{
			// Property reads pass null index arguments, so only non-indexed properties can be
			// read.
			switch( member.MemberType ) {
				case System.Reflection.MemberTypes.Field:
					System.Reflection.FieldInfo fi = (System.Reflection.FieldInfo)member;
					return fi.GetValue( obj );
				case System.Reflection.MemberTypes.Property:
					System.Reflection.PropertyInfo pi = (System.Reflection.PropertyInfo)member;
					return pi.GetValue( obj , null );
			}
			throw new System.Exception();
		}

		//
		//	データを設定する
		//
		private static void SetMemberValue( object value , System.Reflection.MemberInfo mem , object obj )
		{
			// Writes go through FieldInfo.SetValue or the property setter; a property without a
			// setter makes PropertyInfo.SetValue throw.
			switch( mem.MemberType ) {
				case System.Reflection.MemberTypes.Field:
					System.Reflection.FieldInfo fi = (System.Reflection.FieldInfo)mem;
					fi.SetValue( obj , value );
					return;
				case System.Reflection.MemberTypes.Property:
					System.Reflection.PropertyInfo pi = (System.Reflection.PropertyInfo)mem;
					pi.SetValue( obj , value , null );
					return;
			}
			throw new System.Exception();
		}

		#region ownControl0

		// 
		//				RadioButtonの0なし要素のOwnControl
		// 
		//
		public class RadioButtonBinding : BindingTarget
		{
			private readonly RadioButton _trueButton;
			private readonly RadioButton _falseButton;

			/// <summary>
			/// Single-button form: false is shown only by unchecking the true button.
			/// </summary>
			public RadioButtonBinding( string name , RadioButton trueButton ) : this( name , trueButton , null )
			{
			}

			public RadioButtonBinding( string name , RadioButton trueButton , RadioButton falseButton ) : base( name )
			{
				_trueButton = trueButton;
				_falseButton = falseButton;
			}

			public override void SetValue( object value )
			{
				// The value is unboxed as bool, so a null or non-bool value throws.
				_trueButton.Checked = (bool) value;
				if( _falseButton != null ) _falseButton.Checked = !(bool) value;
			}

			/// <summary>
			/// Only the true button is read; the false button's state never affects the saved
			/// value.
			/// </summary>
			public override object GetValue() { return _trueButton.Checked; }
			public override bool SupportsType( System.Type type ) { return type == typeof( bool ); }
			public override bool IsBoundTo( object control ) { return _trueButton == control || _falseButton == control; }
		}

		// 
		//				CheckBoxのOwnControl
		// 
		public class CheckBoxBinding : BindingTarget
		{
			private System.Windows.Forms.CheckBox _checkBox;

			public CheckBoxBinding( string name , System.Windows.Forms.CheckBox checkBox ) : base( name )
			{
				_checkBox = checkBox;
			}

			/// <summary>
			/// Unboxes to bool; registration has already checked that the member is bool.
			/// </summary>
			public override void SetValue( object value ) { _checkBox.Checked = (bool) value; }
			public override object GetValue() { return _checkBox.Checked; }
			public override bool SupportsType( System.Type type ) { return type == typeof( bool ); }
			public override bool IsBoundTo( object control ) { return _checkBox == control; }
		}

		#endregion

		#region ownControl1

		// 
		//				TextBoxのOwnControl
		// 
		public class TextBoxBinding : BindingTarget
		{
			private TextBox _textBox;

			public TextBoxBinding( string name , System.Windows.Forms.TextBox textBox ) : base( name )
			{
				_textBox = textBox;
			}

			/// <summary>
			/// Assigning null to TextBox.Text leaves the box empty, so a load followed by a save
			/// turns a null member into an empty string.
			/// </summary>
			public override void SetValue( object value ) { _textBox.Text = (string) value; }
			public override object GetValue() { return _textBox.Text; }
			public override bool SupportsType( System.Type type ) { return type == typeof( string ); }
			public override bool IsBoundTo( object control ) { return _textBox == control; }
		}

		// 
		//				TextBoxのOwnControl (v1.6.6.0変更)
		//
		public class CharBinding : BindingTarget
		{
			private TextBox _textBox;

			public CharBinding( string name , System.Windows.Forms.TextBox textBox ) : base( name )
			{
				_textBox = textBox;
			}

			/// <summary>
			/// ToString of the boxed char, so after loading the box holds exactly one character.
			/// </summary>
			public override void SetValue( object value ) { _textBox.Text = value.ToString(); }

			public override object GetValue()
			{

				// An empty box saves as a space, and a box with more text saves only its first
				// character, so typing "ab" stores 'a'.
				if( _textBox.Text.Length == 0 ) {
						return ' ';
				}
				else {
						return _textBox.Text[ 0 ];
				}
			}
			
			public override bool SupportsType( System.Type type ) { return type == typeof( char ); }
			public override bool IsBoundTo( object control ) { return _textBox == control; }

		}

		#endregion

		#region ownControl2

		// 
		//				NumericUpDownのOwnControl
		// 
		public class NumericBinding<T> : BindingTarget
		{
			private System.Windows.Forms.NumericUpDown _numeric;
			private int _divide;

			public NumericBinding( string name , System.Windows.Forms.NumericUpDown numeric ) : this( name , numeric , 1 )
			{
			}

			public NumericBinding( string name , System.Windows.Forms.NumericUpDown numeric , int divide ) : base( name )
			{
				_numeric = numeric;
				_divide = divide;

				// Only int, long and float are accepted as T; any other type argument throws at
				// construction.
				if( typeof( T ) == typeof( int ) ) { return; }
				else if( typeof( T ) == typeof( long ) ) { return; }
				else if( typeof( T ) == typeof( float ) ) { return; }
				else throw new System.Exception();
			}

			public override void SetValue( object value )
			{
				// Dispatch is on the runtime type of the value, not on T.
				if( value.GetType() == typeof( int ) ) {
					// divide scales the stored value down for display, so with divide 1000 a
					// stored 5000 shows 5. The division is decimal, so 5500 is held as 5.5 and
					// saving writes back 5500.
					_numeric.Value = (decimal) (int) value / _divide;
					return;
				}

				if( value.GetType() == typeof( long ) ) {
					_numeric.Value = (decimal) (long) value / _divide;
					return;
				}

				if( value.GetType() == typeof( float ) ) {
					// For float the division is done in float before converting to decimal; a NaN
					// or infinite value throws OverflowException in that conversion.
					_numeric.Value = (decimal) ( (float) value / _divide );
					return;
				}

				throw new System.Exception();
			}

			public override object GetValue()
			{
				if( typeof( T ) == typeof( int ) ) {
					// Multiplies by divide and casts, truncating any fraction: with divide 1000
					// and a display of 1.2345 the saved int is 1234; a result outside the int
					// range throws OverflowException.
					return (int) ( _numeric.Value * _divide );
				}

				if( typeof( T ) == typeof( long ) ) {
					return (long) ( _numeric.Value * _divide );
				}

				if( typeof( T ) == typeof( float ) ) {
					return (float) ( _numeric.Value * _divide );
				}

				throw new System.Exception();
			}

			/// <summary>
			/// Exact match on T, so an int member cannot bind to NumericBinding&lt;long&gt;.
			/// </summary>
			public override bool SupportsType( System.Type type ) { return type == typeof( T ); }
			public override bool IsBoundTo( object control ) { return _numeric == control; }
		}

		#endregion

		#region ownControl3

		// 
		//				TrackBarのOwnControl
		// 
		public class TrackBarBinding : BindingTarget
		{
			private TrackBar _trackBar;

			public TrackBarBinding( string name , System.Windows.Forms.TrackBar trackBar ) : base( name )
			{
				_trackBar = trackBar;
			}

			public override void SetValue( object value ) { _trackBar.Value = (int) value; }
			public override object GetValue() { return _trackBar.Value; }
			public override bool SupportsType( System.Type type ) { return type == typeof( int ); }
			public override bool IsBoundTo( object control ) { return _trackBar == control; }
		}

		#endregion

		#region ownControl4

		// 
		//				CharArrayControlのOwnControl
		// 
		public class StringArrayBinding : BindingTarget
		{
			private App.Dialogs.PathListControl _pathList;

			public StringArrayBinding( string name , App.Dialogs.PathListControl pathList ) : base( name )
			{
				_pathList = pathList;
			}

			public override void SetValue( object value ) { _pathList.Paths = (string[]) value; }
			public override object GetValue() { return _pathList.Paths; }
			public override bool SupportsType( System.Type type ) { return type == typeof( string[] ); }
			public override bool IsBoundTo( object control ) { return _pathList == control; }
		}

		#endregion

		#region ownControl5
		// 
		//				NumericUpDownのOwnControl (2 value type)
		// 
		public partial class NumericRangeBinding : BindingTarget
		{
			private int _divide;
			private System.Windows.Forms.NumericUpDown _controlA;
			private System.Windows.Forms.NumericUpDown _controlB;

			public NumericRangeBinding( string name , System.Windows.Forms.NumericUpDown numericA , System.Windows.Forms.NumericUpDown numericB ) : this( name , numericA , numericB , 1 )
			{
			}

			public NumericRangeBinding( string name , System.Windows.Forms.NumericUpDown numericA , System.Windows.Forms.NumericUpDown numericB , int divide ) : base( name )
			{
				_controlA = numericA;
				_controlB = numericB;
				_divide = divide;
			}

			// 二つの値は Size の幅と高さとして扱う。
			public override void SetValue( object value )
			{
				System.Drawing.Size size = (System.Drawing.Size) value;
				_controlA.Value = (decimal) ( size.Width / _divide );
				_controlB.Value = (decimal) ( size.Height / _divide );
			}

			public override object GetValue()
			{
				// Each control value is multiplied by divide and truncated to int; with divide 10
				// and displays 6.4 and 4.8 the saved Size is 64 by 48.
				return new System.Drawing.Size( (int) ( _controlA.Value * _divide ) , (int) ( _controlB.Value * _divide ) );
			}

			public override bool SupportsType( System.Type type ) { return type == typeof( System.Drawing.Size ); }
			/// <summary>
			/// Either of the two controls identifies this target.
			/// </summary>
			public override bool IsBoundTo( object control ) { return _controlA == control || _controlB == control; }
		}
		#endregion

		#region ownControl6

		// 
		//				RadioButtonのOwnControl
		// 
		public class RadioGroupBinding<T> : BindingTarget
		{
			private RadioButton[] _buttons;
			private T[] _values;

			public RadioGroupBinding( string name , RadioButton[] buttons , T[] values )  : base( name )
			{
				// Buttons and values are paired by index, so the arrays must have the same length.
				if( buttons.Length != values.Length ) throw new System.Exception();

				_buttons = buttons;
				_values = values;
			}

			public override void SetValue( object value )
			{
				for( int i = 0 ; i < _buttons.Length ; i++ ) {
					// Compares with T.Equals against the boxed member value; the first match is
					// checked, and a value with no matching button throws without changing any
					// button.
					if( _values[ i ].Equals( value ) ) {
						_buttons[ i ].Checked = true;
						return;
					}
				}

				throw new System.Exception();
			}

			public override object GetValue()
			{
				// The first checked button in array order decides the value; if none is checked,
				// the save throws.
				for( int i = 0 ; i < _buttons.Length ; i++ ) {
					if( _buttons[ i ].Checked ) {
						return _values[ i ];
					}
				}

				throw new System.Exception();
			}
			public override bool SupportsType( System.Type type ) { return type == typeof( T ); }
			public override bool IsBoundTo( object control )
			{
				foreach( System.Windows.Forms.RadioButton radio in _buttons ) {
					if( radio == control ) return true;
				}
				return false;
			}
		}

		#endregion

		#region ownControl7

		// 
		//				ComboBoxのOwnControl
		// 
		public class ComboBoxBinding<T> : BindingTarget
		{
			/// <summary>
			/// Pairs a value with its display label; ToString supplies the text the ComboBox shows.
			/// </summary>
			internal class ComboItem
			{
				public readonly T Value;
				public readonly string label;

				public ComboItem( T value , string text )
				{
					Value = value;
					label = text;
				}

				public override string ToString() { return label; }
			}
			private ComboBox _comboBox;

			public ComboBoxBinding( string name , System.Windows.Forms.ComboBox comboBox , T[] values , string[] labels )  : base( name )
			{
				if( labels.Length != values.Length ) throw new System.Exception();

				_comboBox = comboBox;
				// Forces DropDownList so only listed items can be chosen, then replaces any
				// existing items with one ComboItem per value and label pair.
				_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				_comboBox.Items.Clear();
				for( int i = 0 ; i < values.Length ; ++i ) {
					_comboBox.Items.Add( new ComboItem( values[ i ] , labels[ i ] ) );
				}
			}

			public override void SetValue( object value )
			{
				// The first item whose value equals the member value by T.Equals is selected; a
				// value not in the list throws.
				foreach( ComboItem item in _comboBox.Items ) {
					T val = item.Value;
					if( val.Equals( value ) ) {
						_comboBox.SelectedItem = item;
						return;
					}
				}

				throw new System.Exception();
			}

			public override object GetValue()
			{
				// With nothing selected, for example before any load, the save throws.
				if( _comboBox.SelectedItem != null ) return ( (ComboItem) _comboBox.SelectedItem ).Value;

				throw new System.Exception();
			}

			public override bool SupportsType( System.Type type ) { return type == typeof( T ); }
			public override bool IsBoundTo( object control ) { return _comboBox == control; }
		}

		#endregion

		//
		//	内部クラス
		//		メンバの設定のために必要なデータを格納するクラス
		//
		private class BindingEntry
		{
			//バインドしているコントロール
			public readonly BindingTarget Target;

			//変更の判定を行うか
			public readonly bool CheckChanges;

			//
			//	コンストラクタ
			//
			public BindingEntry( BindingTarget con , bool chk )
			{
				// CheckChanges is true only when the target was added through AddTargetWithFlag
				// with checkEnable true.
				Target = con;
				CheckChanges = chk;
			}
		}

		//必要に応じて、プロパティページに存在するコントロールの制御はここに追加していくこと。

		//
		//	抽象クラス
		//		設定のために必要なコントロールを定義するクラスの基底型
		//
		public abstract partial class BindingTarget
		{
			//
			//	メンバの名前（Attributeで与えたもの）
			//
			public readonly string Name;

			//
			//	Controlが有効状態か
			//
			private bool _enabled;

			/// <summary>
			/// Subclasses convert between boxed member values and control state; SupportsType is
			/// consulted once at registration, and IsBoundTo answers FindTarget.
			/// </summary>
			public abstract void SetValue( object value );
			public abstract object GetValue();
			public abstract bool SupportsType( System.Type type );
			public abstract bool IsBoundTo( object control );

			public bool IsEnabled
			{
				get { return _enabled; }
			}

			//
			//	コンストラクタ
			//
			public BindingTarget( string name )
			{
				Name = name;
				// Targets start enabled; SaveValues writes a target back only while IsEnabled is
				// true.
				_enabled = true;
			}
		}
	}

}
