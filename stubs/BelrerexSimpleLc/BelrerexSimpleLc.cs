// Stand-in for the licence library BelrerexSimpleLc (the maker's, not to be had here).
// It verifies no key: every key is refused, nothing is licensed, and the revoked-list download always refuses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BelrerexSimpleLc
{
    public class License
    {
        public delegate long[] PkLongArray(List<long> values);

        public delegate bool Validator(License license);

        public string Key { get; }

        public override string ToString() => Key;
    }

    public class LicenseList : BindingList<License>
    {
        public LicenseList(DateTime buildDate, License.PkLongArray pkLongArray, License.Validator validator)
        {
        }

        /// <summary>Refuses every key: this stand-in cannot verify one.</summary>
        public void FromKeyArray(string[] keys)
        {
            if (keys != null && keys.Length > 0)
            {
                throw new ArgumentException($"{keys.Length} licence key(s) refused: this build cannot verify licence keys.");
            }
        }

        public bool IsLicensed(string product) => false;

        public bool IsLicensed(string[] products) => false;
    }

    public class LicenseUserControl : UserControl
    {
        public ListBox LicenseListBox { get; } = new ListBox { Dock = DockStyle.Fill };

        public LicenseUserControl()
        {
            Controls.Add(LicenseListBox);
        }
    }

    /// <summary>The revoked licence keys (setting KEYS2).</summary>
    public class revoked
    {
        public List<string> Keys { get; set; } = new List<string>();
    }

    public static class Utils
    {
        /// <summary>Always refuses, as a revoked-list server that answers no request.</summary>
        public static Task<revoked> GetRevokedLicenses(string url)
        {
            return Task.FromException<revoked>(new System.Net.WebException("The revoked-list server refused: " + url));
        }
    }
}
