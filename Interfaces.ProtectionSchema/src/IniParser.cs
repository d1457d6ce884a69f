/*
 * Parses INI text into a series of events: Parse reads the reader to its end, remembers the latest
 * section name from line to line, and passes each key/value pair to any handler subscribed to
 * NextParamHandler.
 */
using System;
using System.IO;

namespace Interfaces.ProtectionSchema
{
    /// <summary>
    /// Reads INI text: "[Section]" lines open a section, "name=value" lines raise NextParamHandler
    /// with both trimmed; blank lines and lines starting with ';' or '#' are skipped.
    /// </summary>
    internal class IniParser
    {
        public class NextParamEventArgs : EventArgs
        {
            public string SectionName;
            public string ParamName;
            public string ParamValue;
        }

        public delegate void NextParamEventHandler(object sender, NextParamEventArgs args);

        public event NextParamEventHandler NextParamHandler;

        public void Parse(TextReader reader)
        {
            // Pairs that come before any section header get an empty section name.
            string section = string.Empty;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;

                // For "[ Net ]" the section becomes "Net". A line starting with '[' but not ending
                // with ']' falls through and throws unless it holds '='.
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }

                // Only the first '=' splits the line, so "Key=a=b" gives the name "Key" and the
                // value "a=b".
                int pos = line.IndexOf('=');
                if (pos == -1)
                    throw new FormatException("Invalid INI line: " + line);

                NextParamEventArgs args = new NextParamEventArgs();
                args.SectionName = section;
                args.ParamName = line.Substring(0, pos).Trim();
                args.ParamValue = line.Substring(pos + 1).Trim();
                // With no subscriber, each pair is parsed and then discarded.
                if (NextParamHandler != null)
                    NextParamHandler(this, args);
            }
        }
    }
}
