/*
 * Marks a setting member whose stored text goes through the binder's codec.
 */
using System;
namespace App.Binding {
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  class BindFlagAttribute : Attribute {
    public readonly bool Enabled;
    public BindFlagAttribute(bool p_allows) {
      this.Enabled = p_allows;
    }
  }
}
