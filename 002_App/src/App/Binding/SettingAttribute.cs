using System;
namespace App.Binding {
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  class SettingAttribute : Attribute {
    public readonly string Key;
    public readonly object Value;
    public readonly bool UseDefault;

    public SettingAttribute(string section) {
      this.Key = section;
      this.Value = null;
      this.UseDefault = true;
    }
    public SettingAttribute(string section, object def) {
      this.Key = section;
      this.Value = def;
      this.UseDefault = false;
    }
    public SettingAttribute(string section, object def, bool adt) {
      this.Key = section;
      this.Value = def;
      this.UseDefault = adt;
    }
  }
}
