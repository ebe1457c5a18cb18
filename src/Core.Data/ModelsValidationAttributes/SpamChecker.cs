/*
 * A validation attribute that rejects text containing forbidden symbols, the link words http or
 * ftp, or Cyrillic or CJK ideograph characters; a caller-supplied pattern replaces these checks.
 * BuildRegEx creates the regex on the first validation call, so constructor arguments take effect
 * only then. IsValid(object) checks a single string, and IsValid<T> checks every string field of a
 * model, optionally skipping fields by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Zalrador.Core.Data.ModelsValidationAttributes
{
    /// <summary>
    /// SPAM RegEx Validator
    /// </summary>
    public sealed class SpamChecker : ValidationAttribute
    {
        private Regex _regex;
        private string _customRegExValidation;
        /// <summary>
        /// Default "<>@"
        /// </summary>
        private string _badSymbols = "<>@";
        /// <summary>
        /// The pattern is built without options, so matching is case-sensitive, and "http" or "ftp"
        /// matches anywhere in the text, even inside longer words.
        /// </summary>
        private string _defaultBadSequences = @"(?:http)|(?:ftp)|\p{IsCyrillic}|\p{IsCJKUnifiedIdeographs}";
        private IList<string> _ignoreFields;
        private IList<char> _ignoreChars;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="customRegExValidation">Custom regex</param>
        /// <param name="ignoreFields">Field names to skip</param>
        /// <param name="ignoreChars">Chars removed from the forbidden chars</param>
        public SpamChecker(string customRegExValidation = null, IList<string> ignoreFields = null, IList<char> ignoreChars = null)
        {
            this._customRegExValidation = customRegExValidation;
            this._ignoreFields = ignoreFields;
            this._ignoreChars = ignoreChars;
        }

        /// <summary>
        /// Costructor with no param
        /// </summary>
        public SpamChecker() : this(null)
        {
        }

        /// <summary>
        /// Build Regular Expression
        /// </summary>
        private void BuildRegEx()
        {
            // A custom pattern is compiled again on every call, while the default pattern is built
            // once and then cached in _regex.
            if (!String.IsNullOrWhiteSpace(this._customRegExValidation))
            {
                this._regex = new Regex(this._customRegExValidation);
            }
            else
            {
                if (this._regex == null)
                {
                    if(this._ignoreChars != null && this._ignoreChars.Count() > 0)
                    {
                        foreach(char ch in this._ignoreChars)
                        {
                            // Each ignored char becomes '^', and then every '^' is removed. For
                            // example, ignoring '@' turns "<>@" into "<>".
                            this._badSymbols = this._badSymbols.Replace(ch, '^');
                        }

                        this._badSymbols = this._badSymbols.Replace("^", "");
                    }

                    // If every symbol was ignored, the character class is left out and only the
                    // default sequences are checked.
                    this._regex = new Regex((this._badSymbols.Length > 0 ? "[" + this._badSymbols + "]|" : "") + this._defaultBadSequences);
                }
            }
        }

        /// <summary>
        /// Implementation of IsValid
        /// </summary>
        /// <param name="value">Client input value</param>
        /// <returns>True if valid, else false</returns>
        public override bool IsValid(object value)
        {
            this.BuildRegEx();

            // Null and non-string values count as valid, and a string fails when the pattern
            // matches any part of it.
            if (value is String && (value as String) != null && this._regex.IsMatch(value as String))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overload of IsValid(object value) checking every string field of a model
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="value">Model object</param>
        /// <returns>Bool</returns>
        public bool IsValid<T>(T value)
        {
            if (value == null || value is String)
            {
                // The cast selects the non-generic overload, which still dispatches to the
                // IsValid(object) override above.
                return ((ValidationAttribute)this).IsValid(value);
            }

            this.BuildRegEx();

            var fields = new List<FieldInfo>();
            // Walks from the runtime type up through each base type, using DeclaredOnly, so
            // private fields of base classes are included once each.
            for (Type type = value.GetType(); type != null; type = type.BaseType)
            {
                fields.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly));
            }

            if (this._ignoreFields == null || this._ignoreFields.Count() == 0)
            {
                // Only fields declared as String are tested, and values inside nested objects or
                // collections are not inspected.
                return !fields.Any(fieldInfo => fieldInfo.FieldType == typeof(String) && (fieldInfo.GetValue(value) as String) != null && this._regex.IsMatch(fieldInfo.GetValue(value) as String));
            }
            else
            {
                bool ok = true;
                foreach (var fieldInfo in fields)
                {
                    // A field is skipped when its name contains any ignore entry as a substring.
                    // For example, the entry "Mail" skips both "Mail" and "EmailAddress".
                    if (!this._ignoreFields.Any(el => fieldInfo.Name.Contains(el)))
                    {
                        if (fieldInfo.FieldType == typeof(String) && (fieldInfo.GetValue(value) as String) != null && this._regex.IsMatch(fieldInfo.GetValue(value) as String))
                        {
                            ok = false;
                            break;
                        }
                    }
                }

                return ok;
            }
        }
    }
}
