/*
 * Defines the root object of one export run, which is serialized to XML: an info header plus one
 * list per document kind. DokExport fills the lists and then serializes the whole object. Each
 * list names its items dokument and declares one concrete item type. After serialization DokExport
 * removes each list's wrapper tags from the text, so all dokument elements end up side by side
 * under the root.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace EnovaDoKspXml
{
    [Serializable]
    public class Eksport
    {
        [XmlElement(ElementName = "info")]
        public Info info { get; set; }

        /// <summary>
        /// Each list declares only its own subtype, so a list should hold only documents of that
        /// kind; read and read_zap add to these lists.
        /// </summary>
        [XmlArrayItem("dokument", Type = typeof(Dokument_Fak))]
        public List<Dokumenty> dokumenty_Fak { get; set; }

        [XmlArrayItem("dokument", Type = typeof(Dokument_Fam))]
        public List<Dokumenty> dokumenty_Fam { get; set; }

        [XmlArrayItem("dokument", Type = typeof(Dokument_SDN))]
        public List<Dokumenty> dokumenty_Sdn { get; set; }

        [XmlArrayItem("dokument", Type = typeof(Dokument_WDT))]
        public List<Dokumenty> dokumenty_Wdt { get; set; }

        [XmlArrayItem("dokument", Type = typeof(Dokument_EX))]
        public List<Dokumenty> dokumenty_EX { get; set; }

        /// <summary>
        /// Neither constructor creates this list, so it stays null until read_zap creates it when
        /// payments are exported; a null list produces no element.
        /// </summary>
        [XmlArrayItem("dokument", Type = typeof(Dokument_KPKW))]
        public List<Dokumenty> dokuemnty_KPKW { get; set; }

        [XmlArrayItem("dokument", Type = typeof(Dokument_ZAKF))]
        public List<Dokumenty> dokumenty_ZAKF { get; set; }

        [XmlArrayItem("dokument", Type = typeof(Dokument_ZAKR))]
        public List<Dokumenty> dokumenty_ZAKR { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to handle the type; this one
        /// leaves info empty.
        /// </summary>
        public Eksport()
        {
            dokumenty_Fak = new List<Dokumenty>();
            dokumenty_Fam = new List<Dokumenty>();
            dokumenty_Sdn = new List<Dokumenty>();
            dokumenty_Wdt = new List<Dokumenty>();
            dokumenty_EX = new List<Dokumenty>();
            dokumenty_ZAKR = new List<Dokumenty>();
            dokumenty_ZAKF = new List<Dokumenty>();
            info = new Info();
        }
        /// <summary>
        /// DokExport uses this constructor, passing the company name, the period bounds as strings
        /// and the operator name to the info header.
        /// </summary>
        public Eksport(string firma, string okres_od, string okres_do, string osoba)
        {
            dokumenty_Fak = new List<Dokumenty>();
            dokumenty_Fam = new List<Dokumenty>();
            dokumenty_Sdn = new List<Dokumenty>();
            dokumenty_Wdt = new List<Dokumenty>();
            dokumenty_EX = new List<Dokumenty>();
            dokumenty_ZAKR = new List<Dokumenty>();
            dokumenty_ZAKF = new List<Dokumenty>();
            info = new Info(firma, okres_od, okres_do, osoba);
        }
    }
}
