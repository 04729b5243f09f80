/*
 * Turns an in-memory interference result into the InterferenceResultDto form used for persistence,
 * recursing through sub-results. Instances come from Create and need Set with the parsing
 * controller before conversion, because insert dimensions are read through it. Host, cutter and
 * insert are each converted on their own, and a cutter or insert with no live element falls back
 * to the DTO it already holds.
 */
using System;
using System.Collections.Generic;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementExtentions;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.BL.ExtensibleStorageSchema
{
    public class ClashToDtoConverter : ISetMasterElementParsingController<ClashToDtoConverter>
    {
        private DocumentContainer _docH;
        private MasterElementParsingController _masterParser;

        private ClashToDtoConverter(DocumentContainer docH)
        {
            _docH = docH;
           
        }

        public static ISetMasterElementParsingController<ClashToDtoConverter> Create(DocumentContainer docH)
        {
            return new ClashToDtoConverter(docH);
        }

        public ClashToDtoConverter Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        /// <summary>
        /// Reflection-copied properties come first; AppliedConfig and the three part DTOs are
        /// assigned afterwards, so they replace anything the copy set. Sub-results are converted
        /// recursively, so nesting of any depth is kept.
        /// </summary>
        public InterferenceResultDto Convert(IInterferenceResult item)
        {
            var externalStorageSchema = new InterferenceResultDto();
            ReflectionUtils.CopyPropertiesByMachParentAttribute(item, externalStorageSchema);
            externalStorageSchema.AppliedConfig = item.AppliedConfig;
            externalStorageSchema.Host = CreateHostDto(item.Host);
            externalStorageSchema.Cutter = CreateCuttingElementDto(item.Cutter);
            externalStorageSchema.Insert = CreateInsertedElementDto(item.Insert);
            
            if (item.SubElements.IsNotEmpty())
            {
                externalStorageSchema.SubElements = new List<InterferenceResultDto>();
                foreach (var subItem in item.SubElements)
                {
                    var subResult = Convert(subItem);
                    if(subResult!=null)
                        externalStorageSchema.SubElements.Add(subResult);
                }
            }

            return externalStorageSchema;
        }

        /// <summary>
        /// Unlike cutter and insert, the host is always rebuilt through HostDto.Create, whether or
        /// not it has an element.
        /// </summary>
        public HostDto CreateHostDto(IHostBase item)
        {
            var el = HostDto.Create(item);
            ReflectionUtils.CopyPropertiesByMachParentAttribute(item, el);

            return el;
        }

        public CutterDto CreateCuttingElementDto(ICutter item)
        {
            if (item == null)
                return null;

            // Without a live element there is nothing to read, so the DTO already stored on the
            // cutter is returned as is.
            if (!item.HasElement())
                return item.ElementDto;

            var cutEl = new CutterDto(item);
            ReflectionUtils.CopyPropertiesByMachParentAttribute(item, cutEl);
            return cutEl;
        }

        /// <summary>
        /// Geometry comes from the instance orientation and dimensions from the element. Because
        /// Dimensions is assigned after the reflection copy, the DTO keeps the value read from the
        /// element.
        /// </summary>
        public InsertDto CreateInsertedElementDto(IInsert item)
        {
            if (!item.HasElement())
                return item.ElementDto;

            var insEl = new InsertDto(item);
            insEl.GeometryInfo = GeometryInformationDto.CreateByInstanceOrientation(item.E);
            ReflectionUtils.CopyPropertiesByMachParentAttribute(item, insEl);

            insEl.Dimensions = _masterParser.InsertDimensionsReader.GetInsertDimensions(item.E);
            return insEl;
        }
    }
}
