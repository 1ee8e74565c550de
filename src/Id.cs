using System;

namespace EnovaDoKspXml
{
    public class Id
    {
        public Guid guid;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild the class.
        /// </summary>
        public Id()
        {
        }

        public Id(Guid _guid)
        {
            guid = _guid;
        }
    }
}
