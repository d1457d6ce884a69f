/*
 * Base for messages that convert themselves to and from XML with XmlSerializer on their runtime
 * type.
 */
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace TeltaTix.SharedData
{
    public class XmlMessage
    {
        [XmlIgnore]
        public string Xml
        {
            // Serializes the whole object using the derived type, so properties declared in
            // subclasses are included.
            get
            {
                string res = null;
                using (StringWriter stringWriter = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(this.GetType());
                    serializer.Serialize(stringWriter, this);
                    res = stringWriter.ToString();
                }
                return res;
            }
            // Deserializes into a new instance, then copies onto this one each public property
            // that lacks XmlIgnore. Xml itself is skipped because it is XmlIgnore, which keeps the
            // copy from recursing. Properties marked XmlIgnore keep their current values.
            set
            {

                object deserialized;
                using (StringReader stringReader = new StringReader(value))
                {
                    XmlSerializer serializer = new XmlSerializer(this.GetType());
                    deserialized = serializer.Deserialize(stringReader);
                }

                foreach (PropertyInfo property in this.GetType().GetProperties())
                {
                    if (property.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length == 0)
                        property.SetValue(this, property.GetValue(deserialized, null), null);
                }
            }
        }
    }
}
