/*
 * Persists a list of damper element pairs in a Revit document as one XML string held in an
 * extensible-storage entity on a DataStorage element. SaveElementPairs reads what is already
 * stored through ReadElementPairCollectionForDocument, merges the new pairs in through
 * ModelDataAnalyzerOld.UpdateElementPairEntries, and writes the result back through
 * WriteElementPairCollectionForDocument. That write reuses the DataStorage that already holds this
 * schema, or creates one. GetOrCreateSchema builds the schema from the four static values, so the
 * name, field name and GUID must stay unchanged for documents saved earlier to be read again.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils.ExtensibleStorageUtils;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenteTia.CutOpening.Structural.Services.ModelAnylyzerForElementPair;

namespace FenteTia.CutOpening.Structural.Models.Collections
{
    /// <summary>
    /// Saved collections of dampers (hanger + fire damper)
    /// </summary>
    public class DampersCollection
    {
        #region Schema data fields

        /// <summary>
        /// The four static values below define the extensible-storage schema, and FieldName is its
        /// single string field, which holds the serialized collection.
        /// </summary>
        [XmlIgnore]
        public static string Schema_Name = "CutOpeningDampertsDataSchema";

        [XmlIgnore]
        public static string FieldName = "CutOpeningDampersDataField";

        [XmlIgnore]
        public static string Schema_Documentation = "Schema for Fire Dampers and accosiated Element Support";

        [XmlIgnore]
        public static string Schema_GUID = "24517C5D-5F06-42FE-A457-2FB035F7974D";

        
        #endregion



        /// <summary>
        /// The backing list is created lazily by the getter, so ElementPairs never returns null,
        /// even after a null is assigned through the setter or the constructor.
        /// </summary>
        private List<ElementPair> _elementPairs;

        /// <summary>
        /// Saved element pairs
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
        /// Def. constructor
        /// </summary>
        public DampersCollection() { }

        /// <summary>
        /// Def. Constructor
        /// </summary>
        /// <param name="elementPairs"></param>
        public DampersCollection(List<ElementPair> elementPairs)
        {
            this.ElementPairs = elementPairs;
        }

        /// <summary>
        /// Write Very edificant method to save element pairs for specific document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elementPairs"></param>
        public static void SaveElementPairs(Autodesk.Revit.DB.Document doc, List<ElementPair> elementPairs)
        {
            // A null or empty input list makes the whole call do nothing, so nothing is read or
            // written.
            if (!CollectionUtils.IsNullOrEmptyIList(elementPairs))
            {
                var existingPairs = DampersCollection.ReadElementPairCollectionForDocument(doc);

                // A null read means one of three things: there is no valid entity, the stored XML
                // did not deserialize to a DampersCollection, or an exception was thrown. The
                // stored-entity check below tells the first case apart from the others.
                if (existingPairs == null)
                {
                    var storedEntity = GetSchemaEntity(doc);

                    if (storedEntity != null && storedEntity.IsValid())
                    {
                        // Stored damper data that could not be read is not replaced.
                        return;
                    }
                }

                // existingPairs is passed by ref so the analyzer can assign a new list, including
                // when it starts as null for a document with no stored dampers.
                ModelDataAnalyzerOld.UpdateElementPairEntries(elementPairs, ref existingPairs);

                if (CollectionUtils.IsNullOrEmptyIList(existingPairs))
                {
                    existingPairs = new List<ElementPair>();
                }

                // When the merge leaves nothing, an empty collection is still written, so the
                // entity ends up holding no pairs.
                var elementPairCollection = new DampersCollection(existingPairs);

                // Must run inside an open transaction, because it may create a DataStorage element
                // and it sets an entity on it.
                elementPairCollection.WriteElementPairCollectionForDocument(doc);
            }
        }

        /// <summary>
        /// Attempts to retrieve Element Pair Collection if existing, for particular document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ElementPair> ReadElementPairCollectionForDocument(Autodesk.Revit.DB.Document doc)
        {
            // Every exception is swallowed and reported as null, including one from calling
            // ToString on a missing field value. This is the same result as when no entity exists.
            try
            {
                var entity = GetSchemaEntity(doc);

                if (entity == null || !entity.IsValid())
                {
                    return null;
                }

                var serializedCollection = entity.Get<string>(FieldName);
                var elementPairCollectionData = FenteTia.Utilities.SerializationUtils.Serializer.DeserializeXml(serializedCollection.ToString(), typeof(DampersCollection), true);

                if (elementPairCollectionData is DampersCollection data)
                {
                    // The getter never yields null, so a stored collection with no pairs returns
                    // an empty list rather than null.
                    return data.ElementPairs;
                }
            }
            catch { }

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
            // get data storage
            DataStorage settingsDataStorage = GetSettingsDataStorage(doc);

            // Storage is shared across saves. An existing DataStorage carrying this schema is
            // reused, so repeated saves keep one element, and SetEntity overwrites its previous
            // entity of the same schema.
            if (settingsDataStorage == null)
            {
                settingsDataStorage = DataStorage.Create(doc);
            }

            var entity = new Entity(GetOrCreateSchema());

            entity.Set<string>(FieldName, Serializer.SerializeXml(this));

            settingsDataStorage.SetEntity(entity);
        }

        /// <summary>
        /// Gets data storage for particular document
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private DataStorage GetSettingsDataStorage(Autodesk.Revit.DB.Document doc)
        {
            // Scans every DataStorage element in the document and returns the first whose entity
            // carries this schema's GUID, compared case-insensitively as text.
            foreach (DataStorage item in new Autodesk.Revit.DB.FilteredElementCollector(doc).OfClass(typeof(DataStorage)))
            {
                var entity = item.GetEntity(GetOrCreateSchema());

                if (entity != null && (entity == null || entity.IsValid()))
                {
                    if (entity.SchemaGUID.ToString().ToLower() == Schema_GUID.ToString().ToLower())
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves schema entity
        /// </summary>
        /// <returns></returns>
        public static Entity GetSchemaEntity(Autodesk.Revit.DB.Document doc)
        {
            // Returns null when GetOrCreateSchema yields no schema; the entity lookup itself is
            // left to DataStorageUtils.
            var schema = GetOrCreateSchema();

            if (schema != null)
            {
                return DataStorageUtils.GetSchemaEntity(doc, schema);
            }

            return null;
        }
    }
}
