/*
 * Turns a shell-style pattern into regular expressions that test slash-separated paths. Pattern
 * normalises separators and makes patterns with an inner separator absolute. It then builds two
 * regexes: one that, with subtree matching, also takes anything below the matched path, and a root
 * one that takes only the path itself. IsMatch uses the first; IsRootMatch uses the second, and
 * only for literal absolute patterns.
 */
using System.Text.RegularExpressions;
using App.Config;

namespace App.Encoding {
  public class GlobMatcher {
    private Regex regex, rootRegex;

    string wildcard = string.Empty;
    public string Pattern
    {
      get
      {
        return this.wildcard;
      }
      set
      {
        this.wildcard = value;
        this.wildcard = this.wildcard.Replace(AppConstants.SystemSeparator, AppConstants.RemoteSeparator);

        if (1 < this.wildcard.Length
            && this.wildcard[0] != AppConstants.RemoteSeparator
            && this.wildcard.IndexOf(AppConstants.RemoteSeparator, 1) != -1)
        {
          this.wildcard = AppConstants.RemoteSeparator + this.wildcard;
        }

        // An empty pattern becomes "." and matches only a name that is a single dot.
        if (this.wildcard.Length == 0)
        {
          this.wildcard = ".";
        }
        
        // Relies on m_use_subtree, which the constructor sets before it assigns Pattern.
        this.regex = makeRegex(this.wildcard, this.m_use_subtree);
        if (this.m_use_subtree)
        {
          this.rootRegex = makeRegex(this.wildcard, false);
        }
        else
        {
          this.rootRegex = this.regex;
        }
      }
    }

    bool m_use_subtree = false;

    public GlobMatcher(string wildcard, bool use_subtree)
    {
      this.m_use_subtree = use_subtree;
      this.Pattern = wildcard.Replace(AppConstants.SystemSeparator, AppConstants.RemoteSeparator);
    }

    public bool IsMatch(string str)
    {
      return this.regex.IsMatch(str);
    }

    public bool IsRootMatch(string str)
    {
      // wildcard is never empty after the setter, so index 0 always exists. A pattern containing *
      // or ? never root-matches.
      return this.wildcard[0] == AppConstants.RemoteSeparator
          && -1 == this.wildcard.IndexOf('*')
          && -1 == this.wildcard.IndexOf('?')
          && this.rootRegex.IsMatch(str);
    }

    Regex makeRegex(string wc, bool use_subtree)
    {
      string pattern = string.Empty;

      foreach (char currentChar in wc)
      {
        switch (currentChar)
        {
        // Wildcards exclude '/', so "*" matches within one path segment only.
        case '*':
          pattern += "[^/]*";
          break;
        case '?':
          pattern += "[^/]";
          break;
        case '$':
        case '(':
        case ')':
        case '+':
        case '-':
        case '.':
        case '[':
        case '\\':
        case ']':
        case '^':
        case '{':
        case '|':
        case '}':
          pattern += @"\" + currentChar;
          break;
        default:
          pattern += currentChar;
          break;
        }
      }

      // A pattern without a separator matches a whole name at any depth, so "*.txt" matches
      // "/a/b.txt" while "a.txt" does not match "/d/data.txt".
      if (wc.IndexOf(AppConstants.RemoteSeparator) == -1)
      {
        pattern = @"(^|" + AppConstants.RemoteSeparator + @")" + pattern + "$";
      }
      else
      {
        pattern = "^" + pattern;

        if (use_subtree)
        {
          if (pattern.EndsWith(AppConstants.RemoteSeparator.ToString()))
          {
            pattern += ".*$";
          }
          else
          {
            // Example: "/src" gives "^/src(/?|/.*)$", which matches "/src", "/src/" and "/src/a/b"
            // but not "/srcx".
            pattern += @"(" + AppConstants.RemoteSeparator + @"?|" + AppConstants.RemoteSeparator + @".*)$";
          }
        }
        else
        {
          if (pattern.EndsWith(AppConstants.RemoteSeparator.ToString()))
          {
            pattern += "$";
          }
          else
          {
            // Without subtree matching a trailing separator is still allowed, so "/src" gives
            // "^/src/?$".
            pattern += AppConstants.RemoteSeparator + @"?$";
          }
        }
      }

      return new Regex(pattern, RegexOptions.Compiled);
    }
  }
}
