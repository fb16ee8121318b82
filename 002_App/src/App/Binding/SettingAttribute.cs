/*
 * Names the stored key of a setting member and an optional default value. When UseDefault is true,
 * the binder ignores Value on save and always writes the member. ApplyDefaults still uses any
 * non-null Value.
 */
using System;
namespace App.Binding {
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  class SettingAttribute : Attribute {
    public readonly string Key;
    public readonly object Value;
    public readonly bool UseDefault;

    public SettingAttribute(string key) {
      this.Key = key;
      this.Value = null;
      this.UseDefault = true;
    }
    public SettingAttribute(string key, object def) {
      this.Key = key;
      this.Value = def;
      this.UseDefault = false;
    }
    public SettingAttribute(string key, object def, bool useDefault) {
      this.Key = key;
      this.Value = def;
      this.UseDefault = useDefault;
    }
  }
}
