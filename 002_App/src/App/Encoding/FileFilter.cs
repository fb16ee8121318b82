/*
 * Decides which files a transfer includes, using per-path rules from the site settings held by the
 * base rule collection. Accepts first rejects names the settings guard against: those with
 * characters that take more than one byte in Shift-JIS, or characters invalid in file names.
 * Unless path rules are disabled, it then rejects any entry whose rule is true. AddFile and
 * AddFileConverted record a true rule for a path, and Apply and Evaluate load and save the rules
 * through a settings binder.
 */
using System;

namespace App.Encoding
{
    internal class FileFilter : RuleCollection<BooleanRule>
    {
        // Keys of the rule paths and their values, in the style of the AnsyncPathDisable flag.
        private const string PathsKey = "AnsyncPathPaths";
        private const string CodesKey = "AnsyncPathCodes";

        public FileFilter(FtpSiteSettings settings)
            : base(settings)
        { }

        public bool Accepts(MELVALOR.IO.FileSystemInfo entry)
        {
            // A name whose Shift-JIS byte count differs from its character count holds a
            // multi-byte character. "abc" is 3 characters and 3 bytes and passes; a 3-character
            // name with one two-byte character has 4 bytes and is rejected.
            if (context.MultibyteFileProtected && entry.Name.Length != System.Text.Encoding.GetEncoding("sjis").GetByteCount(entry.Name))
                return false;

            if (context.InvalidFileNameProtected && entry.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
                return false;

            // With path rules disabled, every name that passed the two checks above is accepted.
            if (context.AsyncPathDisable)
                return true;

            BooleanRule rule = FindRule(entry);

            if (rule == null)
                return true;

            // A rule value of true marks the path as excluded, and an entry with no rule is
            // accepted.
            return !rule.Value;
        }

        public bool Accepts(System.IO.FileSystemInfo entry)
        {
            if (context.MultibyteFileProtected && entry.Name.Length != System.Text.Encoding.GetEncoding("sjis").GetByteCount(entry.Name))
                return false;

            if (context.InvalidFileNameProtected && entry.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
                return false;

            if (context.AsyncPathDisable)
                return true;

            BooleanRule rule = FindRule(entry);

            if (rule == null)
                return true;

            return !rule.Value;
        }

        public void AddFile(MELVALOR.IO.FileSystemInfo entry)
        {
            string path = context.ToLocalPath(entry);

            // A rule is added only when FindRootRule finds none for the path, so repeated calls
            // for the same path add nothing more.
            if (FindRootRule(path) == null)
                AddRule(new BooleanRule(path, true));
        }

        public void AddFileConverted(System.IO.FileSystemInfo entry)
        {
            // Separators are rewritten to the remote form before both the lookup and the stored
            // rule.
            string path = context.ToLocalPath(entry).Replace(App.Config.AppConstants.SystemSeparator, App.Config.AppConstants.RemoteSeparator);

            if (FindRootRule(path) == null)
                AddRule(new BooleanRule(path, true));
        }

        public override void Apply(App.Binding.SettingsBinder item, int index)
        {
            ReadRules(item, PathsKey, CodesKey, (path, code) => new BooleanRule(path, code));
        }

        public override void Evaluate(App.Binding.SettingsBinder item, int index)
        {
            // Each rule value is saved as Boolean.ToString text, "True" or "False".
            WriteRules(item, PathsKey, CodesKey, rule => rule.Value.ToString());
        }
    }
}
