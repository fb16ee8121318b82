/*
 * An immutable record of section, key and value, the form in which a binder lists the entries of a
 * section.
 */
namespace App.Binding {
  class FileInfoRecord {
    public readonly string Section;
    public readonly string Key;
    public readonly string Value;
    public FileInfoRecord(
        string p_section,
        string p_key,
        string p_value) {
      this.Section = p_section;
      this.Key = p_key;
      this.Value = p_value;
    }
  }
}
