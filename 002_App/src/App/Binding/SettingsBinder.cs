/*
 * Maps an object's public fields, and its public readable-and-writable properties, that carry a
 * SettingAttribute to key/value strings in one section of a store reached through the four
 * abstract members. SaveObject and LoadObject walk those members and wrap each one in an
 * AttributedMember. They then pass the value to the first TypeHandler in the list that accepts its
 * type. The handlers convert values to and from text and call back into GetString, WriteString and
 * ClearValue. Enums travel as int. CurrentSection and useWrapper are state shared by every
 * handler, so what a handler reads or writes depends on what the running call has set.
 */
using System.Collections.Generic;
using System.Reflection;

namespace App.Binding {
  abstract partial class SettingsBinder {
    /// <summary>
    /// This is the section used by every read, write and removal. It starts empty and is swapped by
    /// SaveObject and LoadObject.
    /// </summary>
    protected string CurrentSection;
    /// <summary>
    /// Handlers are searched front to back and the first match wins, so list order decides which
    /// handler gets a type.
    /// </summary>
    private List<TypeHandler> handlers;
    private IStringCodec wrapper;
    /// <summary>
    /// True only while one BindFlag member is being saved or loaded. It turns the codec on inside
    /// GetString and WriteString.
    /// </summary>
    private bool useWrapper;

    /// <summary>
    /// INIファイルから文字列を読み込みます。
    /// </summary>
    protected abstract string ReadValue(string key, string def, string section);
    /// <summary>
    /// INIファイルからキーを削除します。
    /// </summary>
    protected abstract void RemoveValue(string key, string section);
    /// <summary>
    /// INIファイルのセクションのキー とその値を列挙します。
    /// </summary>
    protected abstract List<FileInfoRecord> ReadEntries(string section);
    protected abstract void WriteValue(string key, string value, string section);

    /// <summary>
    /// ラッパへのアクセサ
    /// </summary>
    public IStringCodec Codec {
      get {
        return this.wrapper;
      }
      set {
        this.wrapper = value;
      }
    }

    /// <summary>
    /// INIファイルから文字列を読み込みます。
    /// </summary>
    private string GetString(string key, string def) {
      // Whatever text ReadValue returns is decoded, but only for a flagged member and only when a
      // codec is set.
      string str = this.ReadValue(key, def, this.CurrentSection);
      if (this.useWrapper && this.wrapper != null) {
        return this.wrapper.Decode(str);
      } else {
        return str;
      }
    }
    /// <summary>
    /// INIファイルのセクションのキー とその値を列挙します。
    /// </summary>
    private List<FileInfoRecord> GetKeys() {
      return this.ReadEntries(this.CurrentSection);
    }
    /// <summary>
    /// INIファイルに文字列を書き込みます。
    /// </summary>
    private void WriteString(string key, string val) {
      string str;
      // Encoding mirrors GetString, so a flagged value goes out through Encode and comes back
      // through Decode.
      if (this.useWrapper && this.wrapper != null) {
        str = this.wrapper.Encode(val);
      } else {
        str = val;
      }
      this.WriteValue(key, str, this.CurrentSection);
    }
    /// <summary>
    /// INIファイルからキーを消去します。
    /// </summary>
    public void ClearValue(string key) {
      this.RemoveValue(key, this.CurrentSection);
    }
    /// <summary>
    /// INIファイルのパスへのアクセサ
    /// </summary>
    public string Section {
      get {
        return this.CurrentSection;
      }
      set {
        // A null section is ignored, and the previous section is kept.
        if (value != null) {
          this.CurrentSection = value;
        }
      }
    }

    /// <summary>
    /// Saves the settings of an object.
    /// </summary>
    public void SaveObject(object thing, string section) {
      // Switches CurrentSection to the section for the duration of the save and restores it
      // afterwards, so the handlers' reads and writes all go to that section; an exception part
      // way through leaves it switched.
      string saved = this.CurrentSection;
      this.CurrentSection = section;
      // GetMembers with no binding flags returns public members only, so private fields are never
      // saved.
      foreach (MemberInfo info in thing.GetType().GetMembers()) {
        AttributedMember c = new AttributedMember(info, thing);
        if (!c.IsSetting) {
          continue;
        }
        if (c.IsFlagged) {
          this.useWrapper = true;
        }
        // When UseDefault is true, defval stays null and the handlers write every value instead of
        // removing one that equals the default.
        object defval = null;
        if (!c.IsDefaultOnly) {
          defval = c.AttributeValue;
        }
        // The enum is unboxed to int because PrimitiveHandler accepts only the exact type int, so
        // the enum needs int as its underlying type. With no default, the comparison default is 0,
        // so an enum member whose value is 0 has its key removed.
        if (c.ValueType.IsEnum) {
          if (defval == null) {
            defval = 0;
          }
          this.WriteValueS<int>(c.Key, (int)c.Value, (int)defval);
        } else if (c.Value == null) {
          this.ClearValue(c.Key);
        } else {
          // If no handler accepts the value's runtime type, nothing is written for that member.
          this.WriteValueS<object>(c.Key, c.Value, defval);
        }
        this.useWrapper = false;
      }
      this.CurrentSection = saved;
    }

    /// <summary>
    /// Loads the settings of an object.
    /// </summary>
    public void LoadObject(object thing, string section) {
      // The mirror of SaveObject: each member's current value is the default for a missing key,
      // so what the constructor set stays where the file is silent.
      string saved = this.CurrentSection;
      this.CurrentSection = section;
      foreach (MemberInfo info in thing.GetType().GetMembers()) {
        AttributedMember c = new AttributedMember(info, thing);
        if (!c.IsSetting) {
          continue;
        }
        if (c.IsFlagged) {
          this.useWrapper = true;
        }
        if (c.ValueType.IsEnum) {
          // The current int value is the read default, and SetValue turns the parsed int back into
          // the enum. Text that fails to parse yields 0.
          c.SetValue(this.ReadValueS<int>(c.Key, (int)c.Value));
        } else if (this.FindHandler(c.ValueType) != null) {
          c.SetValue(this.ReadValueOf(c.ValueType, c.Key, c.Value));
        }
        this.useWrapper = false;
      }
      this.CurrentSection = saved;
    }

    /// <summary>
    /// Applies default values to the given object.
    /// </summary>
    public static object ApplyDefaults(object thing) {
      // Needs no store. It copies each non-null attribute default into its member whatever
      // UseDefault says, and returns the same object.
      foreach (MemberInfo info in thing.GetType().GetMembers()) {
        AttributedMember c = new AttributedMember(info, thing);
        if (!c.IsSetting) {
          continue;
        }
        if (c.AttributeValue != null) {
          c.SetValue(c.AttributeValue);
        }
      }
      return thing;
    }

    protected SettingsBinder() {
      // Each built-in handler matches one exact type. Handlers registered later are placed in
      // front of these.
      this.handlers = new List<TypeHandler>();
      this.handlers.Add(new StringHandler(this));
      this.handlers.Add(new CharHandler(this));
      this.handlers.Add(new IntHandler(this));
      this.handlers.Add(new LongHandler(this));
      this.handlers.Add(new FloatHandler(this));
      this.handlers.Add(new DoubleHandler(this));
      this.handlers.Add(new BoolHandler(this));
      this.handlers.Add(new DateTimeHandler(this));
      this.handlers.Add(new StringArrayHandler(this));
      // The section name is empty until Section, SaveObject or LoadObject sets one.
      this.CurrentSection = string.Empty;
    }
    public void RegisterHandler<T>()
      where T : IHandlerProvider, new() {
      // InsertRange at index 0 puts the provider's handlers ahead of all existing ones, so they
      // win over a built-in handler for the same type. The provider's own order is kept.
      this.handlers.InsertRange(0, new T().CreateHandlers(this));
    }

    /// <summary>
    /// Writes a value to the current section through the first handler that accepts it.
    /// </summary>
    public void WriteValueS<T>(string key, T value, T dvalue) {
      // Matching uses the runtime type of value, not T, so WriteValueS<object> still finds the
      // string or int handler. With no match the call does nothing.
      foreach (TypeHandler handler in this.handlers) {
        if (handler.Accepts(value)) {
          handler.WriteValue(key, value, dvalue);
          return;
        }
      }
    }

    /// <summary>
    /// Reads a value of type T from the current section; defvalue is returned for a missing key.
    /// </summary>
    public T ReadValueS<T>(string key, T defvalue) {
      // This goes through ReadValueOf, so a null default, possible for reference types, falls back
      // to the handler's own DefaultValue.
      return (T)this.ReadValueOf(typeof(T), key, defvalue);
    }

    private object ReadValueOf(System.Type type, string key, object defvalue) {
      TypeHandler handler = this.FindHandler(type);
      // Example: a string member that is null reads with StringHandler's default "", so a missing
      // key gives "" instead of null.
      if (defvalue == null) {
        return handler.ReadDefault(key);
      }
      return handler.ReadValue(key, defvalue);
    }

    /// <summary>
    /// Types match exactly. The method returns null when no handler takes the type, which
    /// LoadObject checks before reading.
    /// </summary>
    private TypeHandler FindHandler(System.Type type) {
      foreach (TypeHandler handler in this.handlers) {
        if (handler.AcceptsType(type)) {
          return handler;
        }
      }
      return null;
    }

    /// <summary>
    /// Converts one value type to and from the text stored by its Owner. WriteValue takes the
    /// default so it can remove the key instead of storing a value equal to it.
    /// </summary>
    public abstract class TypeHandler {
      protected readonly SettingsBinder Owner;

      public TypeHandler(SettingsBinder owner) {
        this.Owner = owner;
      }

      public abstract void WriteValue(string key, object value, object dvalue);
      public abstract object ReadValue(string key, object defvalue);
      /// <summary>
      /// Used when the caller has no default of its own.
      /// </summary>
      public object ReadDefault(string key) {
        return this.ReadValue(key, this.DefaultValue);
      }
      public abstract bool Accepts(object obj);
      public abstract bool AcceptsType(System.Type type);

      protected abstract object DefaultValue {
        get;
      }
    }

    private partial class AttributedMember {
      public readonly bool IsSetting;
      public readonly bool IsFlagged;
      public readonly string Key;
      public readonly object AttributeValue;
      public readonly bool IsDefaultOnly;
      public readonly object Value;
      public readonly MemberTypes MemberKind;
      public readonly System.Type ValueType;

      private object Owner;
      private MemberInfo Member;

      /// <summary>
      /// A member counts as a setting only if it has a non-empty key, and a property also needs
      /// both a getter and a setter. Events, methods and other member kinds are skipped. The
      /// current value is read here once; SaveObject writes it and LoadObject uses it as the
      /// default.
      /// </summary>
      public AttributedMember(MemberInfo info, object owner) {
        this.IsSetting = false;
        this.Key = string.Empty;
        this.Owner = owner;

        // Inherited attributes are not looked at. Key starts empty, so a SettingAttribute whose
        // key is empty leaves the member unbound.
        foreach (SettingAttribute attr in info.GetCustomAttributes(typeof(SettingAttribute), false)) {
          this.Key += attr.Key;
          this.AttributeValue = attr.Value;
          this.IsDefaultOnly = attr.UseDefault;
        }
        if (this.Key.Length == 0) {
          return;
        }

        // Without a BindFlag attribute, IsFlagged stays false, and BindFlag(false) also leaves it
        // off.
        foreach (BindFlagAttribute attr in info.GetCustomAttributes(typeof(BindFlagAttribute), false)) {
          this.IsFlagged = attr.Enabled;
        }

        this.Member = info;
        this.MemberKind = info.MemberType;

        switch (this.MemberKind) {
          case MemberTypes.Property: {
              PropertyInfo prop = (PropertyInfo)this.Member;
              // Read-only and write-only properties are skipped, because loading needs the setter
              // and saving needs the getter.
              if (!(prop.CanRead & prop.CanWrite)) {
                return;
              }
              this.ValueType = prop.PropertyType;
              this.Value = prop.GetValue(this.Owner, null);
              break;
            }
          case MemberTypes.Field: {
              FieldInfo field = (FieldInfo)this.Member;
              this.ValueType = field.FieldType;
              this.Value = field.GetValue(this.Owner);
              break;
            }
          default: {
              return;
            }
        }
        // IsSetting is set last, so any early return above leaves the member ignored by
        // SaveObject, LoadObject and ApplyDefaults.
        this.IsSetting = true;
      }

      /// <summary>
      /// Sets the member to the given value; an enum member also takes its int value.
      /// </summary>
      public void SetValue(object value) {
        // LoadObject passes an int for an enum member. Enum.ToObject converts it, so 2 becomes the
        // enum member whose value is 2, and an int with no named member is accepted as well.
        if (this.ValueType.IsEnum && value != null && value.GetType() != this.ValueType) {
          value = System.Enum.ToObject(this.ValueType, value);
        }
        if (this.MemberKind == MemberTypes.Property) {
          ((PropertyInfo)this.Member).SetValue(this.Owner, value, null);
        } else {
          ((FieldInfo)this.Member).SetValue(this.Owner, value);
        }
      }
    }

    private class StringHandler : TypeHandler {
      public StringHandler(SettingsBinder owner)
        : base(owner) {
      }
      public override object ReadValue(string key, object defvalue) {
        return this.Owner.GetString(key, (string)defvalue);
      }
      public override void WriteValue(string key, object value, object dvalue) {
        // A value equal to the default removes the key, so the store holds only values that differ
        // from it. CharHandler and PrimitiveHandler follow the same rule.
        if (dvalue != null) {
          if (value.Equals(dvalue)) {
            this.Owner.ClearValue(key);
            return;
          }
        }
        this.Owner.WriteString(key, (string)value);
      }
      public override bool Accepts(object obj) {
        return obj is string;
      }
      public override bool AcceptsType(System.Type type) {
        return type == typeof(string);
      }
      protected override object DefaultValue {
        get {
          // Used when the member's current value is null.
          return "";
        }
      }
    }

    private class CharHandler : TypeHandler {
      public CharHandler(SettingsBinder owner)
        : base(owner) {
      }
      public override object ReadValue(string key, object defvalue) {
        // A char is stored as a one-character string, and only the first character is read back.
        return this.Owner.GetString(key, defvalue.ToString())[0];
      }
      public override void WriteValue(string key, object value, object dvalue) {
        if (dvalue != null) {
          if (value.Equals(dvalue)) {
            this.Owner.ClearValue(key);
            return;
          }
        }
        this.Owner.WriteString(key, value.ToString());
      }
      public override bool Accepts(object obj) {
        return obj is char;
      }
      public override bool AcceptsType(System.Type type) {
        return type == typeof(char);
      }
      protected override object DefaultValue {
        get {
          // A space is the default when no default is given.
          return ' ';
        }
      }
    }

    /// <summary>
    /// Base class for value types that are written with ToString and read back with Parse. Each
    /// subclass accepts only its exact T.
    /// </summary>
    public abstract class PrimitiveHandler<T> : TypeHandler
        where T : struct {
      protected abstract T Parse(string str);
      public PrimitiveHandler(SettingsBinder owner)
        : base(owner) {
      }
      public override object ReadValue(string key, object defvalue) {
        // The default is passed down as text, so its ToString must be readable by Parse. For
        // example, LongHandler's boxed int 0 becomes "0" and parses as a long.
        return this.Parse(this.Owner.GetString(key, defvalue.ToString()));
      }
      public override void WriteValue(string key, object value, object dvalue) {
        if (dvalue != null) {
          // dvalue must be a boxed T for this unboxing cast.
          if (((T)value).Equals((T)dvalue)) {
            this.Owner.ClearValue(key);
            return;
          }
        }
        this.Owner.WriteString(key, value.ToString());
      }
      public override bool Accepts(object obj) {
        // The exact type comparison means an enum is not taken here, which is why SaveObject
        // converts enums to int before writing.
        return obj.GetType() == typeof(T);
      }
      public override bool AcceptsType(System.Type type) {
        return type == typeof(T);
      }
    }

    private class IntHandler : PrimitiveHandler<int> {
      public IntHandler(SettingsBinder owner)
        : base(owner) {
      }
      protected override int Parse(string str) {
        int val;
        // A failed parse leaves 0 in val, so bad text reads as 0, not as the default.
        int.TryParse(str, out val);
        return val;
      }
      protected override object DefaultValue {
        get {
          return 0;
        }
      }
    }

    private class LongHandler : PrimitiveHandler<long> {
      public LongHandler(SettingsBinder owner)
        : base(owner) {
      }
      protected override long Parse(string str) {
        long val;
        // As with int, unreadable text reads as 0.
        long.TryParse(str, out val);
        return val;
      }
      protected override object DefaultValue {
        get {
          return 0;
        }
      }
    }

    private class FloatHandler : PrimitiveHandler<float> {
      public FloatHandler(SettingsBinder owner)
        : base(owner) {
      }
      protected override float Parse(string str) {
        float val;
        // Unreadable text reads as 0.
        float.TryParse(str, out val);
        return val;
      }
      protected override object DefaultValue {
        get {
          return 0F;
        }
      }
    }

    private partial class DoubleHandler : PrimitiveHandler<double> {
      public DoubleHandler(SettingsBinder owner)
        : base(owner) {
      }
      protected override double Parse(string str) {
        double val;
        // Unreadable text reads as 0.
        double.TryParse(str, out val);
        return val;
      }
      protected override object DefaultValue {
        get {
          return 0D;
        }
      }
    }

    /// <summary>
    /// A string array is kept as its length under the key and each element under the key followed
    /// by "_" and its index, so no value grows with the array; elements past a shorter new array
    /// are removed.
    /// </summary>
    private class StringArrayHandler : TypeHandler {
      public StringArrayHandler(SettingsBinder owner)
        : base(owner) {
      }
      public override object ReadValue(string key, object defvalue) {
        int count;
        // A missing or non-numeric count returns defvalue unchanged, and missing elements read as
        // empty strings. Example: key "Paths" stored as "2" reads "Paths_0" and "Paths_1".
        if (!int.TryParse(this.Owner.GetString(key, string.Empty), out count)) {
          return defvalue;
        }
        string[] values = new string[count];
        for (int i = 0; i < count; i++) {
          values[i] = this.Owner.GetString(key + "_" + i, string.Empty);
        }
        return values;
      }
      public override void WriteValue(string key, object value, object dvalue) {
        string[] values = (string[])value;
        int count;
        // The old count is read first, so going from 3 elements to 1 removes Paths_1 and Paths_2
        // before the new values are written.
        int.TryParse(this.Owner.GetString(key, string.Empty), out count);
        for (int i = values.Length; i < count; i++) {
          this.Owner.ClearValue(key + "_" + i);
        }
        // dvalue is not consulted, so arrays are always written, even an empty one as count 0.
        this.Owner.WriteString(key, values.Length.ToString());
        for (int i = 0; i < values.Length; i++) {
          this.Owner.WriteString(key + "_" + i, values[i]);
        }
      }
      public override bool Accepts(object obj) {
        return obj is string[];
      }
      public override bool AcceptsType(System.Type type) {
        return type == typeof(string[]);
      }
      protected override object DefaultValue {
        get {
          // A new empty array is returned each time, for members that are null.
          return new string[0];
        }
      }
    }

    private class BoolHandler : PrimitiveHandler<bool> {
      public BoolHandler(SettingsBinder owner)
        : base(owner) {
      }
      protected override bool Parse(string str) {
        bool val;
        // bool.TryParse accepts "True" and "False" in any letter case; bad text reads as false.
        bool.TryParse(str, out val);
        return val;
      }
      protected override object DefaultValue {
        get {
          return false;
        }
      }
    }

    private class DateTimeHandler : PrimitiveHandler<System.DateTime> {
      public DateTimeHandler(SettingsBinder owner)
        : base(owner) {
      }
      protected override System.DateTime Parse(string str) {
        System.DateTime val;
        // A failed parse gives DateTime.MinValue. Both ToString and TryParse use the current
        // culture.
        System.DateTime.TryParse(str, out val);
        return val;
      }
      protected override object DefaultValue {
        get {
          return System.DateTime.MinValue;
        }
      }
    }
  }
}
