/*
 * Chooses the FTP transfer type for an entry from per-path rules kept by the base rule collection.
 * It falls back to binary when the rules are turned off or no rule matches. AddTransferTypes
 * replaces the rules for the given entries with new ones placed at the front of the list. Apply
 * and Evaluate load and save the rules through a settings binder under the keys below.
 */
using System;
using MELVALOR.Net;

namespace App.Encoding
{
    internal class TransferTypeResolver : RuleCollection<FtpSettings>
    {
        // Keys of the rule paths and their transfer names, in the style of the AutoTransferTypeDisable flag.
        private const string PathsKey = "AutoTransferTypePaths";
        private const string CodesKey = "AutoTransferTypeCodes";

        public TransferTypeResolver(FtpSiteSettings settings)
            : base(settings)
        { }

        public TransferTypes GetTransferType(MELVALOR.IO.FileSystemInfo entry)
        {
            // Binary is the answer both when automatic typing is disabled and, below, when no rule
            // matches.
            if (context.AutoTransferTypeDisable)
                return TransferTypes.Binary;

            FtpSettings rule = FindRule(entry);

            if (rule == null)
                return TransferTypes.Binary;

            return rule.TransferType;
        }

        public TransferTypes GetTransferType(System.IO.FileSystemInfo entry)
        {
            if (context.AutoTransferTypeDisable)
                return TransferTypes.Binary;

            FtpSettings rule = FindRule(entry);

            if (rule == null)
                return TransferTypes.Binary;

            return rule.TransferType;
        }

        public FtpSettings GetEntry(MELVALOR.IO.FileSystemInfo entry)
        {
            // Returns what FindRootRule finds, or null, without checking the disabled flag.
            return FindRootRule(entry);
        }

        public FtpSettings GetEntry2(System.IO.FileSystemInfo entry)
        {
            return FindRootRule(entry);
        }

        public void AddTransferTypes(MELVALOR.IO.FileSystemInfo[] entries, TransferTypes type)
        {
            // Walking backwards while inserting at index 0 keeps the array order at the front. For
            // entries a, b, c, the rule for c goes in first, then b before it, then a, giving a,
            // b, c ahead of the older rules.
            for (int i = entries.Length - 1; 0 <= i; i--)
            {
                // Any existing rule for the entry is removed first, so each path keeps only its
                // newest rule.
                RemoveRule(entries[i]);

                FtpSettings rule = new FtpSettings(context.ToLocalPath(entries[i]), type);
                InsertRule(0, rule);
            }
        }

        public void AddTransferTypes(System.IO.FileSystemInfo[] entries, TransferTypes type)
        {
            for (int i = entries.Length - 1; 0 <= i; i--)
            {
                RemoveRule2(entries[i]);

                // For local entries, the path is rewritten with remote separators before the rule
                // is made.
                FtpSettings rule = new FtpSettings(context.ToLocalPath(entries[i]).Replace(App.Config.AppConstants.SystemSeparator, App.Config.AppConstants.RemoteSeparator), type);
                InsertRule(0, rule);
            }
        }

        public override void Apply(App.Binding.SettingsBinder item, int index)
        {
            ReadRules(item, PathsKey, CodesKey, (path, code) => new FtpSettings(path, code));
        }

        public override void Evaluate(App.Binding.SettingsBinder item, int index)
        {
            // Rules are saved by transfer name and read back through the FtpSettings constructor
            // that takes that code.
            WriteRules(item, PathsKey, CodesKey, rule => rule.TransferName);
        }
    }
}
