/*
 * Persists a list of opening-to-support element pairs inside a Revit document by XML-serializing
 * them into string fields of extensible storage entities on DataStorage elements. A save reads
 * every stored chunk back and merges the incoming pairs into that list by pair GUID. It then
 * deletes all DataStorage elements for the schema and writes the merged list again in chunks, one
 * new DataStorage element per chunk. Reading concatenates the pairs from every valid entity of the
 * schema. A static flag records whether the last read threw, and the save checks it right after
 * its own read so that stored data it could not read is left in place.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.ElementUtils.ExtensibleStorageUtils;
using FenteTia.CutOpening.Structural.Enums;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.Models.Collections
{
    /// <summary>
    /// Class contains serializable collection of element pairs (window | door supporting element)
    /// Such a collection is stored directly to the Revit document to track element pairs
    /// </summary>
    public class StructuralElementPairCollection
    {
        /// <summary>
        /// The static schema settings carry XmlIgnore so they stay out of the XML written for each
        /// chunk, and only the pair list is serialized.
        /// </summary>
        [XmlIgnore]
        public static string Schema_Name = "CutOpeningStructuralOpeningsDataSchema";

        [XmlIgnore]
        public static string FieldName = "CutOpeningStructuralOpeningsDataField";

        [XmlIgnore]
        public static string Schema_Documentation = @"Schema for structural Openings and accosiated Element Support";

        [XmlIgnore]
        public static string Schema_GUID = "757CC49F-1D88-42C9-B2FE-C5C208EF94E1";

        /// <summary>
        /// Element pairs: pairs of Window | Door --> supporting element
        /// </summary>
        private List<ElementPair> _elementPairs;

        // Set when the last read of stored pairs threw, so a save does not replace data it could not read.
        private static bool _readFailed;

        /// <summary>
        /// The getter creates an empty list on first access, so callers and the serializer never
        /// see null, even after the setter has stored null.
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
            set
            {
                _elementPairs = value;
            }
        }

        /// <summary>
        /// Public parameterless constructor, which XmlSerializer needs to rebuild the collection
        /// when a stored entity is read.
        /// </summary>
        public StructuralElementPairCollection()
        {

        }

        public StructuralElementPairCollection(List<ElementPair> elementPairs)
        {
            ElementPairs = elementPairs;
        }

        /// <summary>
        /// Must run inside an open Revit transaction, because it deletes and creates DataStorage
        /// elements. Incoming pairs marked Delete remove stored pairs with the same GUID, and other
        /// pairs replace or append.
        /// </summary>
        public static void SaveElementPairs(Document doc, List<ElementPair> elementPairs)
        {
            //existing element pairs list which we will add new pairs to, or update it,
            //if new pairs are the same as existing ones by window id
            List<ElementPair> existingPairs = ReadElementPairCollectionForDocument(doc);
            // Returning here leaves existing storage untouched. The flag is static, but
            // ReadElementPairCollectionForDocument resets it, so here it reflects the read just
            // made on this document.
            if (_readFailed)
            {
                return;
            }

            // When nothing was stored, existingPairs is null and is replaced by the incoming list
            // itself.
            UpdateElementPairEntries(elementPairs, ref existingPairs);

            if (CollectionUtils.IsNullOrEmptyIList(existingPairs))
            {
                //if for some reasons there are no pairs, continue with an empty collection
                existingPairs = new List<ElementPair>();
            }

            try
            {
                Schema oSchema = GetOrCreateSchema();
                if (oSchema != null)
                {
                    // All previous chunks are removed before rewriting, so the full merged list
                    // has to be written below. Any exception here is ignored and writing
                    // continues.
                    DataStorageUtils.DeleteDataStorageElementsForSchema(doc, oSchema);
                }
            }
            catch
            {

            }

            // An empty merged list still produces one DataStorage element that holds an empty
            // collection.
            if (CollectionUtils.IsNullOrEmptyIList(existingPairs))
            {
                //create new instance with the resulting list of pairs and write the list to Revit document storage
                StructuralElementPairCollection structuralPairsCollection = new StructuralElementPairCollection(existingPairs);
                structuralPairsCollection.WriteElementPairCollectionForDocument(doc);
            }
            else
            {
                //split element pairs on collections with 100 items and store each of the resulting collections
                //to the Revit project document. We need that because of Revit Level of detail exceptions:
                //Revit can't store big sets of data on one data storage
                //Thus we store element pairs in a set of data storage elements
                List<ElementPair> resultPairs = new List<ElementPair>();
                for (int i = 0; i < existingPairs.Count; i++)
                {
                    resultPairs.Add(existingPairs[i]);

                    // A chunk is written when i is a multiple of 100 or is the last index. With
                    // 250 pairs, writes happen at i = 0 (pair 0 only), i = 100 (pairs 1..100), i =
                    // 200 (pairs 101..200) and i = 249 (pairs 201..249), so every pair is written
                    // exactly once.
                    if (i == (existingPairs.Count - 1) || (i % 100) == 0)
                    {
                        StructuralElementPairCollection structuralPairsCollection = new StructuralElementPairCollection(resultPairs);
                        structuralPairsCollection.WriteElementPairCollectionForDocument(doc);

                        resultPairs = new List<ElementPair>();
                    }
                }
            }
        }

        /// <summary>
        /// Matching is by PairGuid, ignoring case through ToLower. A Delete pair removes every
        /// stored match, and any other pair replaces the first match or is appended. existingPairs
        /// is passed by ref so the null case can hand back the incoming list; in that case the list
        /// is taken as is, including pairs marked Delete. A null or empty incoming list leaves
        /// existingPairs unchanged.
        /// </summary>
        public static void UpdateElementPairEntries(List<ElementPair> elementPairs, ref List<ElementPair> existingPairs)
        {
            if (!CollectionUtils.IsNullOrEmpty(elementPairs))
            {
                if (existingPairs == null)
                {
                    existingPairs = elementPairs;
                    return;
                }

                foreach (ElementPair pair in elementPairs)
                {
                    if (pair.PairStateType == ElementChangeType.Delete)
                    {
                        existingPairs.RemoveAll(x => x.PairGuid.ToLower() == pair.PairGuid.ToLower());
                    }
                    else
                    {
                        int pairIndex = existingPairs.FindIndex(x => x.PairGuid.ToLower() == pair.PairGuid.ToLower());
                        if (pairIndex > -1)
                        {
                            existingPairs[pairIndex] = pair;
                        }
                        else
                        {
                            existingPairs.Add(pair);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns a new list holding each non-null pair that is either marked Delete or has an
        /// element whose Id is not InvalidElementId. A pair whose check throws is dropped, and a
        /// null or empty input gives an empty list rather than null.
        /// </summary>
        public static List<ElementPair> CheckPairsForInvalidAfterTransactionCommit(List<ElementPair> elementPairsForCheck)
        {
            List<ElementPair> checkedPairs = new List<ElementPair>();

            if(!CollectionUtils.IsNullOrEmptyIList(elementPairsForCheck))
            {
                foreach(ElementPair pair in elementPairsForCheck)
                {
                    try
                    {
                        if(pair != null)
                        {
                            if(pair.PairStateType == ElementChangeType.Delete || (pair.oElement != null && pair.oElement.Id != ElementId.InvalidElementId))
                            {
                                checkedPairs.Add(pair);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }

            return checkedPairs;
        }

        /// <summary>
        /// Resets the static flag first so that it describes only this call. Null is returned both
        /// when nothing valid is stored and when reading throws. Callers tell these two cases apart
        /// only through _readFailed, which SaveElementPairs checks.
        /// </summary>
        public static List<ElementPair> ReadElementPairCollectionForDocument(Document doc)
        {
            _readFailed = false;
            try
            {
                List<Entity> ents = DataStorageUtils.GetSchemaEntities(doc, GetOrCreateSchema());
                if (!CollectionUtils.IsNullOrEmptyIList(ents))
                {
                    List<ElementPair> resultPairs = new List<ElementPair>();

                    foreach(Entity ent in ents)
                    {
                        if(ent != null && ent.IsValid())
                        {
                            // Each entity holds one chunk's XML in the FieldName string field. A
                            // chunk that deserializes to null or holds no pairs adds nothing to
                            // the result.
                            StructuralElementPairCollection structuralPairsCollection = Utilities.SerializationUtils.Serializer.DeserializeXml(ent.Get<string>(FieldName).ToString(), typeof(StructuralElementPairCollection), true) as StructuralElementPairCollection;
                            if (structuralPairsCollection != null && !CollectionUtils.IsNullOrEmptyIList(structuralPairsCollection.ElementPairs))
                            {
                                resultPairs.AddRange(structuralPairsCollection.ElementPairs);
                            }
                        }
                    }

                    if(!CollectionUtils.IsNullOrEmptyIList(resultPairs))
                    {
                        return resultPairs;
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
        /// Reads the single entity returned by GetSchemaEntity instead of concatenating all stored
        /// chunks. Any exception yields null without touching _readFailed.
        /// </summary>
        public static List<ElementPair> ReadElementPairCollectionForDocument1(Document doc)
        {
            try
            {
                Entity ent = GetSchemaEntity(doc);
                if (ent == null || !ent.IsValid())
                {
                    return null;
                }
                StructuralElementPairCollection structuralPairsCollection = Utilities.SerializationUtils.Serializer.DeserializeXml(ent.Get<string>(FieldName).ToString(), typeof(StructuralElementPairCollection), true) as StructuralElementPairCollection;
                if (structuralPairsCollection != null)
                {
                    return structuralPairsCollection.ElementPairs;
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Every schema lookup in this class goes through this call with the same name, GUID, field
        /// and documentation, so reads, writes and deletes all target one schema.
        /// </summary>
        public static Schema GetOrCreateSchema()
        {
            return SchemaUtils.GetOrCreateSchema(Schema_Name, new Guid(Schema_GUID), FieldName, Schema_Documentation);
        }

        /// <summary>
        /// Each call creates a new DataStorage element, so writing chunk by chunk leaves one
        /// element per chunk. It must run inside an open transaction.
        /// </summary>
        public void WriteElementPairCollectionForDocument(Document doc)
        {
            // Create a data storage element to store the element pairs
            Element existingDataStorage = DataStorage.Create(doc);
            

            // Create an entity for the data storage element
            Entity entity = new Entity(GetOrCreateSchema());
            entity.Set<string>(FieldName, Revit.Extentions.Utilities.Serializer.SerializeXml(this));

            // Set the entity to the data storage element
            existingDataStorage.SetEntity(entity);
        }

        /// <summary>
        /// Returns null when the schema cannot be obtained; otherwise the entity lookup is left to
        /// DataStorageUtils.
        /// </summary>
        public static Entity GetSchemaEntity(Document doc)
        {
            Schema oSchema = GetOrCreateSchema();
            if (oSchema != null)
            {
                return DataStorageUtils.GetSchemaEntity(doc, oSchema);
            }

            return null;
        }

        /// <summary>
        /// Removes all stored chunks for the schema. Exceptions are swallowed, so the caller gets
        /// no signal that deletion failed.
        /// </summary>
        public static void DeleteElementPairsData(Document doc)
        {
            try
            {
                Schema oSchema = GetOrCreateSchema();
                if (oSchema != null)
                {
                    DataStorageUtils.DeleteDataStorageElementsForSchema(doc, oSchema);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Drops stored pairs for which the manager's GetWindowDoor returns null. Null passes
        /// straight through when nothing is stored or when reading failed.
        /// </summary>
        public static List<ElementPair> ExtractExistingStructuralPairsFromDocument(CutDocumentManager docH)
        {
            List<ElementPair> existingPairs = ReadElementPairCollectionForDocument(docH.CurrentProjectDocument);
            if(!CollectionUtils.IsNullOrEmpty(existingPairs))
            {
                existingPairs.RemoveAll(x => docH.GetWindowDoor(x) == null);
            }

            return existingPairs;
        }
    }
}
