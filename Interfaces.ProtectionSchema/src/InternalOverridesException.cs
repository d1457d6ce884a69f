/*
 * Exception that carries a link in HelpLink and optional string parameters; Parameters stays null
 * when the link-only constructor is used.
 */
using System;

namespace Interfaces.ProtectionSchema
{
    public class InternalOverridesException : ApplicationException
    {
        private string[] m_Parameters;

        public InternalOverridesException(string link)
        {
            HelpLink = link;
        }

        public InternalOverridesException(string link, params string[] parameters)
            : this(link)
        {
            m_Parameters = parameters;
        }

        public string[] Parameters
        {
            get { return m_Parameters; }
        }
    }

}
