namespace App.Binding {
  class FileInfoRecord {
    public readonly string Name;
    public readonly string Path;
    public readonly string Description;
    public FileInfoRecord(
        string p_name,
        string p_path,
        string p_description) {
      this.Name = p_name;
      this.Path = p_path;
      this.Description = p_description;
    }
  }
}
