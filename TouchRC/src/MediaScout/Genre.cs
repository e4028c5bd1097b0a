/*
 * Holds one genre name, serialized as the XML element's text.
 */
using System.Xml.Serialization;

namespace MediaScout
{
    public class Genre
    {
        [XmlTextAttribute]
        public string name;
    }

}
