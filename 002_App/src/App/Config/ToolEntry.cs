/*
 * Holds one external tool as a name, a program path and an argument template. It converts the tool
 * to and from a single tab-separated line, and it starts the program for a chosen file or folder.
 * Launch replaces every %1 in the arguments with the target's full path.
 */
namespace App.Config {
    using System;

    public class ToolEntry {
    
        public string Name;
    
        public string ProgramPath;
    
        public string Arguments;
    
        public ToolEntry(string name, string programPath, string arguments) {
            this.Name = name;
            this.ProgramPath = programPath;
            this.Arguments = arguments;
        }
    
        public ToolEntry() {
            this.Name = string.Empty;
            this.ProgramPath = string.Empty;
            this.Arguments = string.Empty;
        }
    
        /// <summary>
        /// Joins the three fields with tabs. For example, Name "Edit", ProgramPath "ed.exe" and
        /// Arguments "%1" give "Edit\ted.exe\t%1", and the setter splits that line back into the
        /// same three fields.
        /// </summary>
        public string Serialized {
            get {
                return string.Concat(new string[] {
                            this.Name,
                            "\t",
                            this.ProgramPath,
                            "\t",
                            this.Arguments});
            }
            // The setter clears all fields first, so a line with fewer than three parts leaves the
            // missing fields empty: "Edit" alone sets only Name. Parts after the third are
            // dropped. A tab inside any field would shift the later fields along.
            set {
                this.Name = string.Empty;
                this.ProgramPath = string.Empty;
                this.Arguments = string.Empty;
                string[] parts = value.Split(new char[] {
                            '\t'});
                if ((1 <= parts.Length)) {
                    this.Name = parts[0];
                }
                if ((2 <= parts.Length)) {
                    this.ProgramPath = parts[1];
                }
                if ((3 <= parts.Length)) {
                    this.Arguments = parts[2];
                }
            }
        }
    
        /// <summary>
        /// The working directory is the folder that contains a file, or the folder itself when the
        /// target is a directory. If Process.Start throws Win32Exception, for instance because the
        /// program cannot be found, the launch does nothing and reports nothing.
        /// </summary>
        public void Launch(System.IO.FileSystemInfo target) {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(this.ProgramPath);
            startInfo.Arguments = this.Arguments.Replace("%1", target.FullName);
            if ((target is System.IO.FileInfo)) {
                startInfo.WorkingDirectory = ((System.IO.FileInfo)(target)).Directory.FullName;
            }
            else {
                startInfo.WorkingDirectory = target.FullName;
            }
            try {
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception ) {
            }
        }
    }
}
