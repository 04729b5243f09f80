/*
 * Persists element pairs in a Revit document as XML split across several extensible-storage
 * entities, and reads or deletes them again. SaveElementPairsWithUpdateExisting reads the stored
 * pairs, stops if that read threw, merges the new pairs through
 * ModelDataAnalyzerOld.UpdateElementPairEntries and hands the result to SavePairs. SavePairs
 * deletes every DataStorage of this schema and writes the list back in chunks, each on a new
 * DataStorage element. ReadElementPairCollectionForDocument joins the pairs of every stored entity
 * and records in the static _readFailed flag whether it threw, so the flag describes only the
 * latest read. OpenXmlFile and ExtractExistingPairsFromDocument load pairs from a file or from the
 * current project.
 */
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils.ExtensibleStorageUtils;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;

namespace FenteTia.CutOpening.Structural.Models.Collections
{
    /// <summary>
    /// Saved collection of element pairs
    /// </summary>
    public class ElementPairCollection
    {
        #region Schema data fields

        /// <summary>
        /// Schema data fields
        /// </summary>
        [XmlIgnore]
        public static string Schema_Name = "CutOpeningOpeningsDataSchema";

        /// <summary>
        /// These static values define the schema. Changing the GUID or the field name would stop
        /// documents saved earlier from being read.
        /// </summary>
        [XmlIgnore]
        public static string FieldName = "CutOpeningOpeningsDataField";

        [XmlIgnore]
        public static string Schema_Documentation = "Schema for Openings and accosiated Element Support";

        [XmlIgnore]
        public static string Schema_GUID = "15EBBD59-67F6-4AA6-8A95-44DC0188ADCD";

        /// <summary>
        /// Property that contains the XML Schema version Information
        /// </summary>
        public string CutOpeningXMLVersion
        {
            // Unlike the static schema values, this is not marked XmlIgnore; a new collection
            // starts at "1.0".
            get => _cutOpeningXMLVersion;
            set => _cutOpeningXMLVersion = value;
        }

        #endregion



        /// <summary>
        /// XML Schema version
        /// </summary>
        private string _cutOpeningXMLVersion = "1.0";

        /// <summary>
        /// Def. constructor
        /// </summary>
        public ElementPairCollection()
        {

        }

        /// <summary>
        /// Constructor with element pairs
        /// </summary>
        /// <param name="elementPairs"></param>
        public ElementPairCollection(List<ElementPair> elementPairs)
        {
            ElementPairs = elementPairs;
        }

        /// <summary>
        /// The backing list is created on first read of ElementPairs, so the property never returns
        /// null.
        /// </summary>
        private List<ElementPair> _elementPairs;

        // Set when the last read of stored pairs threw, so a save does not replace data it could not read.
        private static bool _readFailed;

        /// <summary>
        /// Element pairs list
        /// </summary>
        public List<ElementPair> ElementPairs
        {
            get
            {
                if (_elementPairs == null)
                {
                    _elementPairs = new List<ElementPair>();
                }

                return _elementPairs;
            }
            set => _elementPairs = value;
        }

        /// <summary>
        /// Opens an XML file with serialized element pairs
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static List<ElementPair> OpenXmlFile(string filePath)
        {
            try
            {
                // First tries a file whose root is a whole ElementPairCollection. When that yields
                // null, the same file is read again as a bare List<ElementPair>.
                var pairCollection = FenteTia.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ElementPairCollection), filePath, false) as ElementPairCollection;

                if (pairCollection != null)
                {
                    return pairCollection.ElementPairs;
                }
                else
                {
                    return FenteTia.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(List<ElementPair>), filePath, false) as List<ElementPair>;
                }
            }
            catch { }

            // Any exception from either attempt ends in null, which callers cannot tell apart from
            // a file with no usable content.
            return null;
        }

        /// <summary>
        /// DO NOT SAVE ELEMENT PAIRS WHERE OPENING IS NULL
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elementPairs"></param>
        public static void SaveElementPairsWithUpdateExisting(Autodesk.Revit.DB.Document doc, List<ElementPair> elementPairs)
        {
            // The flag must be checked right after this read, since it is static and any later
            // read by any caller overwrites it.
            var existingPairs = ElementPairCollection.ReadElementPairCollectionForDocument(doc);
            if (_readFailed)
            {
                // A read that threw leaves the stored data untouched. Otherwise the merge would
                // start from null and SavePairs would delete pairs that were never read.
                return;
            }

            // existingPairs may be null here when nothing was stored; passing it by ref lets the
            // analyzer assign a new list.
            ModelDataAnalyzerOld.UpdateElementPairEntries(elementPairs, ref existingPairs);

            if (CollectionUtils.IsNullOrEmptyIList(existingPairs))
            {
                existingPairs = new List<ElementPair>();
            }

            SavePairs(doc, existingPairs);
        }

        /// <summary>
        /// Write Very edificant method to save element pairs for specific document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="existingPairs"></param>
        public static void SavePairs(Autodesk.Revit.DB.Document doc, List<ElementPair> existingPairs)
        {
            // Deleting first limits the document's data for this schema to what is written below.
            // A failed delete is swallowed and writing still goes ahead.
            try
            {
                //Delete Old Data First
                var schema = GetOrCreateSchema();

                if (schema != null)
                {
                    DataStorageUtils.DeleteDataStorageElementsForSchema(doc, schema);
                }
            }
            catch { }

            // A null or empty list still writes one entity holding an empty collection.
            if (CollectionUtils.IsNullOrEmptyIList(existingPairs))
            {
                var elementPairCollection = new ElementPairCollection(existingPairs);

                elementPairCollection.WriteElementPairCollectionForDocument(doc);
                return;
            }


            List<ElementPair> smallerEps = new List<ElementPair>();
            // A chunk is flushed at index 0, at every multiple of 100 and at the last index. For
            // 250 pairs that gives entities of 1 pair (index 0), 100 pairs (1 to 100), 100 pairs
            // (101 to 200) and 49 pairs (201 to 249).
            for (int i = 0; i < existingPairs.Count; i++)
            {
                smallerEps.Add(existingPairs[i]);

                if (i == existingPairs.Count - 1 || i % 100 == 0)
                {
                    var elementPairCollection = new ElementPairCollection(smallerEps);
                    elementPairCollection.WriteElementPairCollectionForDocument(doc);
                    smallerEps = new List<ElementPair>();
                }
            }
        }

        /// <summary>
        /// Attempts to retrieve Element Pair Collection if existing, for particular document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ElementPair> ReadElementPairCollectionForDocument(Autodesk.Revit.DB.Document doc)
        {
            // Reset on every call, so the flag reflects only this read.
            _readFailed = false;
            try
            {
                // Every entity of the schema is read, to match the chunked writes of SavePairs,
                // and their pairs are joined in enumeration order.
                var entities = DataStorageUtils.GetSchemaEntities(doc, GetOrCreateSchema());

                if (entities != null)
                {
                    var eps = new List<ElementPair>();

                    foreach (var entity in entities)
                    {
                        if (entity != null && entity.IsValid())
                        {
                            var serializedCollection = entity.Get<string>(FieldName);
                            var elementPairCollectionData = FenteTia.Utilities.SerializationUtils.Serializer.DeserializeXml(serializedCollection.ToString(), typeof(ElementPairCollection), true);

                            if (elementPairCollectionData is ElementPairCollection data)
                            {
                                // Entities that do not deserialize to an ElementPairCollection, or
                                // that hold no pairs, are skipped without error.
                                if (data != null && !data.ElementPairs.IsNullOrEmptyIList())
                                {
                                    eps.AddRange(data.ElementPairs);
                                }
                            }
                        }
                    }

                    // Null is returned both when nothing is stored and when every stored chunk is
                    // empty; only a thrown exception sets _readFailed.
                    if (!eps.IsNullOrEmptyIList())
                    {
                        return eps;
                    }
                }
            }
            catch
            {
                _readFailed = true;
            }

            return null;
        }

        /// <summary>
        /// Retrieves an existing one or creates a new EntitySchema
        /// </summary>
        /// <returns>EntitySchema</returns>
        public static Schema GetOrCreateSchema()
        {
            return SchemaUtils.GetOrCreateSchema(Schema_Name, new Guid(Schema_GUID), FieldName, Schema_Documentation);
        }

        /// <summary>
        /// Write element pair as data in internal revit document
        /// </summary>
        /// <param name="doc">Document</param>
        public void WriteElementPairCollectionForDocument(Autodesk.Revit.DB.Document doc)
        {
            // Always creates a new DataStorage element, so repeated calls add elements, and
            // SavePairs deletes the old ones before its writes. Must run inside an open
            // transaction.
            var settingsDataStorage = DataStorage.Create(doc);
            var entity = new Entity(GetOrCreateSchema());
            entity.Set<string>(FieldName, FenteTia.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
            settingsDataStorage.SetEntity(entity);
        }

        /// <summary>
        /// Delete ElementPairs DataStore for the current document
        /// </summary>
        /// <param name="doc"></param>
        public static void DeleteElementPairsData(Autodesk.Revit.DB.Document doc)
        {
            // Exceptions from the schema lookup or the deletion are swallowed, so the caller gets
            // no sign of failure.
            try
            {
                var schema = GetOrCreateSchema();

                if (schema != null)
                {
                    DataStorageUtils.DeleteDataStorageElementsForSchema(doc, schema);
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the stored pairs from docH's current project document and drops each pair for
        /// which docH.GetOpening returns null. The result is null when nothing is stored or the
        /// read threw.
        /// </summary>
        public static List<ElementPair> ExtractExistingPairsFromDocument(CutDocumentManager docH)
        {
            var existingPairs = ReadElementPairCollectionForDocument(docH.CurrentProjectDocument);
            //Remove not existing openings!
            if (!existingPairs.IsNullOrEmpty())
            {
                existingPairs.RemoveAll(x => docH.GetOpening(x) == null);
            }

            return existingPairs;
        }
    }
}
