/*
 * Expands placeholder tokens in snippet text: four fixed $(AS_...) identifiers become the company
 * name, user name, long date and short time, then %NAME% references are resolved from environment
 * variables. The string overload edits a StringBuilder copy of the input. The literal overload
 * runs it on each literal's Default and, when the text changes, returns an edited non-editable
 * clone in place of the original. The company name comes from WMI, with a registry fallback.
 * Environment values are searched in process, user and machine scope in turn.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using VelneNo.Syntax.CodeCompletion;

namespace VelneNo.Editor
{
    internal static class GlobalAutomationStudioLiterals
    {
        #region Constants

        private const string IdUserName = "$(AS_USER_NAME)";
        private const string IdCompanyName = "$(AS_COMPANY_NAME)";
        private const string IdDate = "$(AS_DATE)";
        private const string IdTime = "$(AS_TIME)";

        #endregion


        #region Properties

        private static string ValueCompanyName
        {
            get
            {
                string companyName = TryGetCompanyName();
                // An empty or failed lookup yields a single space rather than an empty string.
                return string.IsNullOrEmpty(companyName) ? " " : companyName;
            }
        }

        private static string ValueDate
        {
            get
            {
                string date;
                date = DateTime.Now.ToLocalTime().ToString("D", Thread.CurrentThread.CurrentUICulture.DateTimeFormat);
                // Drops everything up to and including the first comma, so a long date shaped
                // "Weekday, Month Day, Year" keeps only "Month Day, Year". With no comma, IndexOf
                // gives -1, plus 1 is 0, and Remove(0, 0) leaves the text unchanged.
                date = date.Remove(0, date.IndexOf(",", StringComparison.Ordinal) + 1);
                return date.Trim();
            }
        }

        private static string ValueTime
        {
            get
            {
                return DateTime.Now.ToLocalTime().ToString("t", Thread.CurrentThread.CurrentUICulture.DateTimeFormat);
            }
        }

        private static string ValueUserName
        {
            get
            {
                return Environment.UserName;
            }
        }

        #endregion


        #region Methods

        internal static string ReplaceConstantIds(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var sb = new StringBuilder(text);

            // Each value is computed before Replace runs, even when its token is absent, so every
            // call queries WMI for the company name.
            sb.Replace(IdCompanyName, ValueCompanyName);
            sb.Replace(IdUserName, ValueUserName);
            sb.Replace(IdDate, ValueDate);
            sb.Replace(IdTime, ValueTime);

            // Percent positions are scanned in the original text, not in sb. The matching tokens
            // are then replaced in sb, after the fixed tokens are expanded.
            ReplaceEnvironmentVariable(sb, text);

            return sb.ToString();
        }

        internal static IEnumerable<ICodeSnippetLiteral> ReplaceConstantIds(
            IEnumerable<ICodeSnippetLiteral> snippetLiterals)
        {
            var literals = new List<ICodeSnippetLiteral>();
            foreach (var literal in snippetLiterals)
            {
                string text = literal.Default;
                string processedText = ReplaceConstantIds(text);

                // no any change in literal
                if (string.Equals(processedText, text, StringComparison.Ordinal))
                {
                    literals.Add(literal);
                    continue;
                }

                // must work with the clone object to not change persistent data in code snippet
                var clone = ((ICloneable)literal).Clone() as ICodeSnippetLiteral;
                // If Clone yields something that is not an ICodeSnippetLiteral, the original
                // literal is kept and the expanded text is discarded.
                if (clone == null)
                {
                    literals.Add(literal);
                    continue;
                }

                clone.Default = processedText;
                // Expanded literals are locked against editing.
                clone.Editable = false;

                literals.Add(clone);
            }

            // The list is filled eagerly, so every literal is processed before this returns.
            return literals;
        }

        private static string TryGetCompanyName()
        {
            string organization = string.Empty;
            try
            {
                using (var searcher = new ManagementClass("Win32_OperatingSystem"))
                using (var instances = searcher.GetInstances())
                foreach (var item in instances)
                {
                    // Each WMI object is disposed after reading. A null Organization throws inside
                    // the try, which gives an empty result without trying the registry.
                    using (item)
                        organization = item["Organization"].ToString();

                    if (!string.IsNullOrEmpty(organization))
                        break;
                }

                // The registry is consulted only when WMI produced no name.
                if (string.IsNullOrEmpty(organization))
                    organization = TryGetCompanyNameFromRegistry();
            }
            catch
            {
                organization = string.Empty;
            }
            return organization;
        }

        private static string TryGetCompanyNameFromRegistry()
        {
            string organization = string.Empty;
            // The path is opened one level at a time. Each parent is disposed once its child is
            // opened, so only the deepest key is left for the finally block to close.
            RegistryKey registryKey = Registry.LocalMachine;

            try
            {
                if (registryKey != null)
                    registryKey = registryKey.OpenSubKey("SOFTWARE", false);

                if (registryKey != null)
                    using (RegistryKey parent = registryKey)
                        registryKey = parent.OpenSubKey("Microsoft", false);

                if (registryKey != null)
                    using (RegistryKey parent = registryKey)
                        registryKey = parent.OpenSubKey("Windows NT", false);

                if (registryKey != null)
                    using (RegistryKey parent = registryKey)
                        registryKey = parent.OpenSubKey("CurrentVersion", false);

                if (registryKey != null)
                    organization = registryKey.GetValue("RegisteredOrganization").ToString();
            }
            catch
            {
                organization = string.Empty;
            }
            finally
            {
                if (registryKey != null)
                    registryKey.Close();
            }

            return organization;
        }

        private static void ReplaceEnvironmentVariable(StringBuilder stringBuilder, string text)
        {
            // "%PATH%" takes the single-variable path below. Text such as "a %X% b" or "%A%%B%"
            // goes to the pairwise scanner.
            if (!text.StartsWith("%") || text.Trim(new[] { '%' }).Contains("%"))
            {
                ReplaceInSnippetCode(stringBuilder, text);
                return;
            }

            // Text starting with '%' and holding no other '%' inside is treated as one variable
            // name as a whole, with '%' trimmed from both ends. A lookup that finds nothing returns
            // null, which StringBuilder.Replace treats as empty, so the token is removed.
            stringBuilder.Replace(text, GetEnvironmentVariable(text.Trim(new[] { '%' })));
        }

        private static void ReplaceInSnippetCode(StringBuilder stringBuilder, string text)
        {
            // Percent signs are paired left to right. For "%A%B%C%" (percents at 0, 2, 4, 6), the
            // pairs are %A% and %C%, and B stays as it is. An unpaired trailing % ends the loop.
            int index = 0;
            while (index >= 0)
            {
                index = text.IndexOf('%', index);
                if (index >= 0)
                {
                    int second = text.IndexOf('%', index + 1);
                    if (second < 0)
                    {
                        index = second;
                        break;
                    }
                    string v = text.Substring(index, second - index+1);
                    // Replace affects every occurrence in the builder, and a null lookup removes
                    // the token.
                    stringBuilder.Replace(v, GetEnvironmentVariable(v));
                    index = second + 1;
                }
            }
        }

        private static string GetEnvironmentVariable(string variable)
        {
            // An empty value counts as not found at each scope, so lookup moves from process to
            // user to machine. The last scope's result is returned even if it is null.
            string value = Environment.GetEnvironmentVariable(
                variable.Trim(new[] { '%' }),
                EnvironmentVariableTarget.Process);

            if (string.IsNullOrEmpty(value))
            {
                value = Environment.GetEnvironmentVariable(
                    variable.Trim(new[] { '%' }),
                    EnvironmentVariableTarget.User);

                if (string.IsNullOrEmpty(value))
                {
                    value = Environment.GetEnvironmentVariable(
                        variable.Trim(new[] { '%' }),
                        EnvironmentVariableTarget.Machine);
                }
            }

            return value;
        }

        #endregion
    }
}
