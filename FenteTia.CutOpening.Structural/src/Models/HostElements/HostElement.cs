/*
 * Records a Revit element as XML-serializable data: its ids and unique ids captured at
 * construction, the source file name and the link instance unique id. The live Element and
 * DocumentInfo references are kept out of the XML. Equality and hashing combine GUID, RvtFileName
 * and LinkedDocInstancesGUID. As a result, the same element reached through different link
 * instances counts as distinct.
 */
using FenteTia.ElementExtentions;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.IO;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.Models.HostElements
{
    public class HostElement : IEquatable<HostElement>
    {
        public long Id;
        /// <summary>
        /// -1 means no element has been read; the element constructors overwrite it.
        /// </summary>
        public long OriginalId = -1;
        public string GUID;
        public string OriginalGUID;
        public string PairGuid;
        public string RvtFileName;
        public string LinkedDocInstancesGUID;
        public string CutCategoryName;

        [XmlIgnore]
        public Element oElement;
        [XmlIgnore]
        public DocumentInfo DocInfo;
        [XmlIgnore]
        public string RvtFileNameWithoutExtension
        {
            get
            {
                string fileName = RvtFileName;
                // A null or empty name is returned unchanged.
                if (!string.IsNullOrEmpty(fileName))
                {
                    fileName = Path.GetFileNameWithoutExtension(fileName);
                }
                return fileName;
            }
        }

        [XmlIgnore]
        public string UniqueGuidByLinkInstance => $"{DocInfo?.LinkDocInst?.UniqueId ?? "-1"} : {oElement?.UniqueId ?? "-1"}";

        public HostElement()
        {

        }
        public HostElement(Element el)
        {

            if (el != null)
            {
                try
                {
                    OriginalId = el.Id.IntOrLong();
                    OriginalGUID = el.UniqueId;

                    Id = el.Id.IntOrLong();
                    GUID = el.UniqueId;
                    oElement = el;
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs the single-element constructor first, then repeats the same assignments. It also
        /// adds the document and, when one exists, the link instance unique id. An exception in
        /// either constructor is swallowed and leaves the fields set before it in place.
        /// </summary>
        public HostElement(Element el, DocumentInfo hostDocument) : this(el)
        {
            if (el != null)
            {
                try
                {
                    OriginalId = el.Id.IntOrLong();
                    OriginalGUID = el.UniqueId;

                    Id = el.Id.IntOrLong();
                    GUID = el.UniqueId;
                    oElement = el;
                    DocInfo = hostDocument;
                    if (hostDocument?.LinkDocInst != null)
                    {
                        LinkedDocInstancesGUID = hostDocument.LinkDocInst.UniqueId;
                    }
                }
                catch { }
            }
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as HostElement);
        }

        public bool Equals(HostElement other)
        {
            // Compares by hash code only, so a null other gives false.
            return this.GetHashCode() == other?.GetHashCode();
        }

        public override int GetHashCode()
        {
            return $"{GUID}-{RvtFileName}-{LinkedDocInstancesGUID}".GetHashCode();
        }
    }
}
