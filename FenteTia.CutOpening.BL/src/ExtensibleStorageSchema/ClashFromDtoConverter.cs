/*
 * Rebuilds interference results from persisted DTOs, either from the record stored on a model
 * element through an extensible-storage schema or from export data being imported. Instances are
 * assembled in a fixed order: Init, then Set with the schema, then Set with the parsing
 * controller, and each step's return type leads to the next call. Host, insert and cutter are
 * converted separately and handed to the result factory. The parsing controller then refreshes
 * insert and cutter dimensions from live elements where they exist, and sub-results are linked to
 * their parent one level deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.ExtensionMethods;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.CuttingElementGeometry;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils.PersistanceUtils;
using FenteTia.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.ExtensibleStorageSchema
{
    
    public class ClashFromDtoConverter: 
        ISetExternalStorageSchema<ISetMasterElementParsingController<ClashFromDtoConverter>>, 
        ISetMasterElementParsingController<ClashFromDtoConverter>
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Reads the stored InterferenceResultDto from an element, so it must be set before either
        /// public Convert path runs.
        /// </summary>
        private GeneralElementSchema<InterferenceResultDto> _externalStorageSchema;
        /// <summary>
        /// Supplies the insert dimension reader and the cutter dimension parser, which are needed
        /// whenever an insert has a live element or a result has a cutter.
        /// </summary>
        private MasterElementParsingController _masterParser;

        private ClashFromDtoConverter(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Starts the builder chain; because the constructor is private, instances only come from
        /// here.
        /// </summary>
        public static ISetExternalStorageSchema<ISetMasterElementParsingController<ClashFromDtoConverter>> Init(
            DocumentContainer docH)
        {
            return new ClashFromDtoConverter(docH);
        }
        
        public ISetMasterElementParsingController<ClashFromDtoConverter> Set(GeneralElementSchema<InterferenceResultDto> externalStorageSchema)
        {
            _externalStorageSchema = externalStorageSchema;
            return this;
        }

        public ClashFromDtoConverter Set(MasterElementParsingController masterParser)
        {
            _masterParser = masterParser;
            return this;
        }

        /// <summary>
        /// Returns null when the element carries no stored record. Sub-results are converted with a
        /// null source element, and each one points back to the top-level result through Parent.
        /// </summary>
        public InterferenceResult Convert(IBimElement item)
        {
            var result = _externalStorageSchema.GetInfo(item.E);
            if (result.IsEmpty())
                return null;

            var intRes = Convert(result, item);
            if (result.SubElements.IsNotEmpty())
            {
                var subElements = new List<IInterferenceResult>();
                foreach (var subResultDto in result.SubElements)
                {
                    var subResult = Convert(subResultDto, null);
                    subResult.Parent = intRes;
                    subElements.Add(subResult);
                }

                intRes.SubElements = subElements;
            }

            return intRes;
        }

        /// <summary>
        /// A lighter variant of Convert: the insert gets no property filling or dimension reading,
        /// no cutter is rebuilt, and sub-results are ignored.
        /// </summary>
        public InterferenceResult ConvertToGetHostAndInsertJustIBim(IBimElement item)
        {
            var result = _externalStorageSchema.GetInfo(item.E);
            if (result.IsEmpty())
                return null;

            var insPos = ConvertInsertBack(item, result.Insert,true);
           
            var hostPos = ConvertHostBack(result.Host);
            return InterferenceResult.CreateFromByPersisted(result, insPos, hostPos, null);
            
        }

        /// <summary>
        /// Host, insert and cutter are rebuilt independently and combined by the factory. Only
        /// after that are cutter dimensions parsed, because the parser works on the assembled
        /// result.
        /// </summary>
        private InterferenceResult Convert(InterferenceResultDto openingInformation, IBimElement item)
        {
            var insPos = ConvertInsertBack(item, openingInformation.Insert);
            var hostPos = ConvertHostBack(openingInformation.Host);
            var cutterPos = ConvertCutterBack(openingInformation.Cutter);
            var res = InterferenceResult.CreateFromByPersisted(openingInformation, insPos, hostPos, cutterPos);

            FillCutterDimensionsAndPosition(res);

            return res;
        }

        /// <summary>
        /// Follows the Parent chain recursively, so a host with two stored ancestors yields three
        /// linked HostElement objects; a null DTO ends the chain.
        /// </summary>
        public IHost ConvertHostBack(HostDto dto)
        {
            if (dto == null)
                return null;
            
            var posEl = HostElement.Create(dto.GetElementDto().Convert(_docH),dto);
            if (dto.Parent != null)
            {
                posEl.Parent = ConvertHostBack(dto.Parent);
            }

            return posEl;
           
        }
        
        /// <summary>
        /// Member hosts are added only when the created multi-host is not null; an empty or null
        /// member list leaves Members as created.
        /// </summary>
        public IMultiHost ConvertHostBack(MultiHostDto dto)
        {
            if (dto == null)
                return null;

            var posEl = MultiHostElement.Create(dto.ElementDto.Convert(_docH));
            if (posEl != null)
            {
                posEl.ElementDto = dto;
                if (dto.Members.IsNotEmpty())
                {
                    foreach (var pos in dto.Members)
                        posEl.Members.Add(SubHostElement.Create(pos.ElementDto.Convert(_docH), pos));
                }
            }

            return posEl;
        }

        /// <summary>
        /// With onlyElement true, the insert comes straight from the factory; otherwise stored data
        /// is applied and, for a live element, refreshed from the model.
        /// </summary>
        public IInsert ConvertInsertBack(
            IBimElement item, InsertDto dto, bool onlyElement=false)
        {
            var posEl = Insert.Create( item, dto);
            if (onlyElement)
                return posEl;

            return FillInsertPropertiesByDto(posEl, dto);
        }

        private IInsert FillInsertPropertiesByDto(IInsert posEl, InsertDto dto)
        {
            if (dto == null)
                return null;

            posEl.FamilyName = dto.FamilyName;
            posEl.TypeName = dto.TypeName;
            posEl.Shape = dto.Shape;
            posEl.ShapeInformation = dto.ShapeInformation.CloneObjectByXmlSerialization();
            posEl.ElevationInfo = dto.ElevationInfo.CloneObjectByXmlSerialization();
            posEl.ApprovalInfo = dto.ApprovalInfo.CloneObjectByXmlSerialization();
            posEl.Marking = dto.Marking;
            
            // Values read from a live element are assigned after the stored ones and overwrite
            // them.
            if (posEl.E!=null)
            {
                // Only family instances with a symbol supply type and family names; other elements
                // keep the stored names.
                if (posEl.E is FamilyInstance fi && fi.Symbol != null)
                {
                    posEl.TypeName = fi.Symbol.Name;
                    posEl.FamilyName = fi.Symbol.Family.Name;
                }

               
                posEl.Dimensions = _masterParser.InsertDimensionsReader.GetInsertDimensions(posEl.E);
                posEl.Shape= _masterParser.InsertDimensionsReader.GetOpeningShapeByDiameterParameter(posEl);
                
            }

            return posEl;
        }

        /// <summary>
        /// System info starts from the stored copy and is replaced by a fresh read when the cutter
        /// resolves to a live element.
        /// </summary>
        public ICutter ConvertCutterBack(CutterDto cutterDto)
        {
            if (cutterDto == null)
                return null;

            var cutEl = Cutter.Create(cutterDto.Convert(_docH), cutterDto);
            cutEl.SystemInfo = cutterDto?.SystemInfo?.CloneObjectByXmlSerialization();
            if (cutEl.E != null)
            {
                cutEl.SystemInfo = MepSystemInfoReadRule.Init(cutEl.E);
            }

            return cutEl;
        }


        /// <summary>
        /// When there is no cutter, or the parser returns InvalidCutterSizeInformation, the
        /// persisted cutter dimensions and position stay untouched; otherwise both are replaced
        /// from the parsed result.
        /// </summary>
        private void FillCutterDimensionsAndPosition(IInterferenceResult item)
        {
            if (item.Cutter == null)
                return;

            var res = _masterParser.CutterDimensionsParser.Construct(item);

            if (res is not InvalidCutterSizeInformation)
            {
                item.Cutter.Dimensions = res.Dimensions;
                item.Cutter.PositionInfo = PositionInformationDto.Create(res);
            }
        }

        /// <summary>
        /// This is the import counterpart of Convert: each export entry becomes an
        /// InterferenceImport, and sub entries one level deep are attached with Parent set to the
        /// top-level import.
        /// </summary>
        public InterferenceImport ConvertExportInterferenceResultDto(InterferenceResultExportDto exportDto)
        {
            var iImport = ConvertSingleIExportInterferenceResultDto(exportDto);
           
            if (exportDto.SubElements.IsNotEmpty())
            {
                var subElements = new List<IInterferenceResult>();
                foreach (var subResultDto in exportDto.SubElements)
                {
                    var subResult = ConvertSingleIExportInterferenceResultDto(subResultDto);
                    subResult.Parent = iImport;
                    subElements.Add(subResult);
                }

                iImport.SubElements = subElements;
            }

            return iImport;
        }

        private InterferenceImport ConvertSingleIExportInterferenceResultDto
            (InterferenceResultExportDto exportDto)
        {
            // Export entries must carry Host and Insert; only Cutter may be absent.
            var posEl = ConvertHostBack(exportDto.Host.Item);
            var iCut = ConvertCutterBack(exportDto.Cutter?.Item);
            
            var insPos = ConvertImportInsert(exportDto.Insert.Item.Convert(_docH),exportDto.Insert);
            
            var res = InterferenceImport.CreateFromByPersisted(ConvertExportDtoToInterferenceResultDto(exportDto), insPos, posEl, iCut);
          
            FillCutterDimensionsAndPosition(res);
            
            return res;
        }

        /// <summary>
        /// When the insert has no element, DocInfo is set to the first document found by priority
        /// for the stored document, falling back to the current project document.
        /// </summary>
        public IInsert ConvertImportInsert(IBimElement item, InsertExportDto dto)
        {
            var posEl = ImportInsert.Create(item,  dto);

            posEl = FillInsertPropertiesByDto(posEl, dto.Item);

            if (!posEl.HasElement())
                posEl.DocInfo = _docH.GetDocumentsToSearchInByPriority(dto.Item.Document).FirstOrDefault() ??
                                _docH.CurrentProjectDocumentInfo;
            
            return posEl;
        }

        /// <summary>
        /// Builds the persisted-form DTO handed to the factory. Sub entries are added one level
        /// deep, since ToInterferenceResultDto itself copies no sub elements.
        /// </summary>
        private InterferenceResultDto ConvertExportDtoToInterferenceResultDto(InterferenceResultExportDto exportDto)
        {
            var intRes = ToInterferenceResultDto(exportDto);

            if (exportDto.SubElements.IsNotEmpty())
            {
                intRes.SubElements = new List<InterferenceResultDto>();
                foreach (var interferResultExpDto in exportDto.SubElements)
                {
                    intRes.SubElements.Add(ToInterferenceResultDto(interferResultExpDto));
                }
            }

            return intRes;
        }

        /// <summary>
        /// A missing Cutter maps to null, and AppliedConfig goes through
        /// CloneObjectByXmlSerialization. The host, cutter and insert items are assigned as they
        /// are.
        /// </summary>
        private InterferenceResultDto ToInterferenceResultDto(InterferenceResultExportDto exportDto)
        {
            return new InterferenceResultDto()
            {
                InternalUid = exportDto.InternalUid,
                Uid = exportDto.Uid,
                AppliedConfig = exportDto.AppliedConfig.CloneObjectByXmlSerialization(),
                State = exportDto.State,
                Cutter = exportDto.Cutter?.Item,
                Host = exportDto.Host.Item,
                Insert = exportDto.Insert.Item
            };
        }
    }
}
