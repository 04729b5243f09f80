// Stand-in for the Revit API (Autodesk.Revit.DB, Autodesk.Revit.ApplicationServices): model files.
// Application.OpenDocumentFile reads, Document.SaveAs / Save write, a plain XML file of the stand-in document:
//
//   <Model Title="Project" DisplayUnitSystem="METRIC" ActiveView="1001" ActiveProjectLocation="1002">
//     <Schemas>                                  the extensible-storage schemas the elements' entities use
//       <Schema Guid="..." Name="..." Vendor="..." Documentation="..." ReadAccess="Public" WriteAccess="Public">
//         <Field Name="..." Type="System.String" Documentation="..."/>
//       </Schema>
//     </Schemas>
//     <Definitions>                              parameter definitions, shared by the parameters that name them
//       <Definition Key="1" Name="Mark" StorageType="String" BuiltIn="ALL_MODEL_MARK" Id="-1001203" Shared="false" Guid="..."/>
//     </Definitions>
//     <Element Id="1000" UniqueId="..." Kind="Wall" Category="OST_Walls" Name="Wall" Level="1001" Type="1002"
//              Group="-1" Pinned="false" ...kind attributes...>
//       <Location><Point At="x y z" Rotation="0"/></Location>       or <Location><Line .../></Location>, <Arc .../>
//       <Points>x y z; x y z; ...</Points>                         outlines (floors, roofs, openings)
//       <Transform Origin="x y z" BasisX="x y z" BasisY="x y z" BasisZ="x y z"/>     family instances
//       <Parameter Definition="1" ReadOnly="false" Value="..."/>  (computed parameters are not written)
//       <Geometry><Solid><Face Normal="x y z" Points="x y z; x y z; ..."/>...</Solid><Line .../></Geometry>
//       <InstanceParameter Definition="3" Value="..."/>           a family's instance parameters and defaults
//       <Entity Schema="guid"><Value Field="..." Value="..."/></Entity>
//     </Element>
//   </Model>
//
// Kinds and their attributes: Element, ElementType, DataStorage; Level (Elevation); View, View3D
// (ViewType, IsTemplate, ViewDirection, UpDirection); Family (FamilyPlacementType, IsInPlace, Box); FamilySymbol (Family,
// IsActive); WallType (WallKind, Width); HostObjAttributes; RoofType (StructureWidth); ProjectLocation (EastWest,
// NorthSouth, Elevation, Angle); MEPSystemType (Classification, Abbreviation); DimensionType;
// Wall (Width, Height, Flipped, StackedWallOwner); Floor, Ceiling, RoofBase (Thickness, Points); Duct, Pipe, CableTray,
// Conduit (Shape, Width, Height, HeightDirection; a pipe's or conduit's Width is its diameter);
// FamilyInstance (Host, SuperComponent, StructuralType, HandFlipped, FacingFlipped, Mirrored, CanFlipHand,
// CanFlipFacing, Transform, a location curve when curve-driven); Opening (Host, IsRectBoundary, Points);
// InsulationLiningBase (Host, Thickness); FaceWall (Width); DirectShape, Group, GroupType, RevitLinkType (their
// geometry and members through Geometry and Group). A family instance's MEP connectors are written as
// <MEPModel><Connector Id Shape Width Height Radius Domain ConnectorType Origin BasisX BasisY BasisZ/></MEPModel>, and
// every connection of an element's connectors as <Connection Connector="0" ToElement="1005" ToConnector="1"/>. A family
// type's connectors (its family's, in the type's own coordinates) are <Connector .../> elements of the type: every
// instance of it placed gets them, placed by its transform (read back, an instance without <MEPModel> too).
// An instance placed on a face keeps <HostFace Element="1002" Normal="x y z" Origin="x y z"/>: read back, it refers to
// the host's planar face of that normal and plane. Not kept: link instances (their linked document), swept profiles. Any other element class is written as its nearest kind above.
// Made by hand, a file may leave out an element's Id (it gets the next free one), UniqueId (a new one), Kind (a plain
// Element) and every attribute of its kind (zero or false), and may give a parameter its own definition:
// <Parameter Name="Mark" StorageType="String" BuiltIn="ALL_MODEL_MARK" Value="W1"/> (BuiltIn may be left out).
// Lengths are in feet, angles in radians, numbers in the invariant culture, round-trip precision; points are
// "x y z". Ids are kept: an element read back has the id and unique id it was written with.
using System.Globalization;
using System.Xml.Linq;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>Writes the model to <paramref name="path"/>, which becomes the document's path.</summary>
        public void SaveAs(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new Exceptions.ArgumentException("The path is empty.");
            }

            ModelFile.Write(this, path);
            PathName = path;
            Title = System.IO.Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>Writes the model to its file.</summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(PathName))
            {
                throw new Exceptions.InvalidOperationException("The document has never been saved: it has no file.");
            }

            ModelFile.Write(this, PathName);
        }
    }

    /// <summary>Reads and writes the stand-in's model files (the format is in the comment at the top of this file).</summary>
    internal static class ModelFile
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Write(Document document, string path)
        {
            var definitions = new Dictionary<Definition, int>();
            var schemas = new Dictionary<Guid, Schema>();
            var elements = document.Elements.OrderBy(e => e.Id.Value).Select(e => WriteElement(e, definitions, schemas)).ToList();

            var root = new XElement("Model",
                new XAttribute("Title", document.Title ?? string.Empty),
                new XAttribute("DisplayUnitSystem", document.DisplayUnitSystem),
                new XAttribute("ActiveView", document.ActiveView?.Id.Value ?? -1),
                new XAttribute("ActiveProjectLocation", document.ActiveProjectLocationIfAny?.Id.Value ?? -1),
                new XElement("Schemas", schemas.Values.Select(WriteSchema)),
                new XElement("Definitions", definitions.OrderBy(d => d.Value).Select(d => WriteDefinition(d.Key, d.Value))),
                elements);
            new XDocument(root).Save(path);
        }

        public static Document Read(string path, ApplicationServices.Application application)
        {
            XElement root = XDocument.Load(path).Root;
            if (root?.Name.LocalName != "Model")
            {
                throw new Exceptions.InvalidOperationException($"\"{path}\" is not a model file.");
            }

            var document = new Document((string)root.Attribute("Title") ?? System.IO.Path.GetFileNameWithoutExtension(path)) { PathName = path };
            if (Enum.TryParse((string)root.Attribute("DisplayUnitSystem"), out DisplayUnit units))
            {
                document.DisplayUnitSystem = units;
            }

            foreach (XElement schema in root.Element("Schemas")?.Elements("Schema") ?? Enumerable.Empty<XElement>())
            {
                ReadSchema(schema);
            }

            var definitions = new Dictionary<string, Definition>();
            foreach (XElement d in root.Element("Definitions")?.Elements("Definition") ?? Enumerable.Empty<XElement>())
            {
                var definition = new Definition((string)d.Attribute("Name"), Parse<StorageType>(d, "StorageType"), Parse<BuiltInParameter>(d, "BuiltIn"))
                {
                    IsShared = (bool?)d.Attribute("Shared") ?? false,
                    GUID = Guid.TryParse((string)d.Attribute("Guid"), out Guid guid) ? guid : Guid.Empty
                };
                if (d.Attribute("DataType") != null)
                {
                    definition.DataType = new ForgeTypeId((string)d.Attribute("DataType"));
                }

                if (d.Attribute("GroupType") != null)
                {
                    definition.GroupTypeId = new ForgeTypeId((string)d.Attribute("GroupType"));
                }

                long id = (long?)d.Attribute("Id") ?? -1;
                if (definition.BuiltInParameter == BuiltInParameter.INVALID)
                {
                    definition.Id = new ElementId(id);
                    document.ReserveParameterId(id);
                }

                definitions[(string)d.Attribute("Key")] = definition;
            }

            // Elements written without an id (by hand) get ids after those of the file.
            document.ReserveElementId(root.Elements("Element").Select(e => (long?)e.Attribute("Id") ?? 0).DefaultIfEmpty(0).Max());
            var read = new List<Tuple<Element, XElement>>();
            foreach (XElement e in root.Elements("Element"))
            {
                document.ReadingId = (long?)e.Attribute("Id");
                Element element = CreateElement(document, e, definitions);
                document.ReadingId = null;
                element.UniqueId = (string)e.Attribute("UniqueId") ?? element.UniqueId;
                read.Add(Tuple.Create(element, e));
            }

            // Second pass: what refers to other elements, and what a constructor may have set otherwise.
            foreach (Tuple<Element, XElement> pair in read)
            {
                Restore(document, pair.Item1, pair.Item2, definitions);
            }

            // Third pass: connections between connectors, once every element has its connectors.
            foreach (Tuple<Element, XElement> pair in read)
            {
                foreach (XElement c in pair.Item2.Elements("Connection"))
                {
                    Connector own = Connectors(pair.Item1).FirstOrDefault(k => k.Id == (int)c.Attribute("Connector"));
                    Element other = document.GetElement(new ElementId((long)c.Attribute("ToElement")));
                    Connector to = other == null ? null : Connectors(other).FirstOrDefault(k => k.Id == (int)c.Attribute("ToConnector"));
                    if (own != null && to != null && !own.IsConnectedTo(to))
                    {
                        own.ConnectTo(to);
                    }
                }
            }

            document.ActiveView = document.GetElement(new ElementId((long?)root.Attribute("ActiveView") ?? -1)) as View;
            if (document.GetElement(new ElementId((long?)root.Attribute("ActiveProjectLocation") ?? -1)) is ProjectLocation location)
            {
                document.ActiveProjectLocation = location;
            }

            application?.AddDocument(document);
            return document;
        }

        private static XElement WriteElement(Element element, Dictionary<Definition, int> definitions, Dictionary<Guid, Schema> schemas)
        {
            var x = new XElement("Element",
                new XAttribute("Id", element.Id.Value),
                new XAttribute("UniqueId", element.UniqueId ?? string.Empty),
                new XAttribute("Kind", KindOf(element)),
                new XAttribute("Category", element.Category?.BuiltInCategory.ToString() ?? string.Empty),
                new XAttribute("Name", element.Name ?? string.Empty),
                new XAttribute("Level", element.LevelId.Value),
                new XAttribute("Type", element.TypeId.Value),
                new XAttribute("Group", element.GroupId.Value),
                new XAttribute("Pinned", element.Pinned));

            switch (element)
            {
                case Level level:
                    x.Add(new XAttribute("Elevation", Num(level.Elevation)));
                    break;
                case View view:
                    x.Add(new XAttribute("ViewType", view.ViewType), new XAttribute("IsTemplate", view.IsTemplate),
                        new XAttribute("ViewDirection", Point(view.ViewDirection)), new XAttribute("UpDirection", Point(view.UpDirection)));
                    break;
                case Family family:
                    x.Add(new XAttribute("FamilyPlacementType", family.FamilyPlacementType), new XAttribute("IsInPlace", family.IsInPlace));
                    x.Add(family.BoxParameters == null ? null : new XAttribute("Box", string.Join(";", family.BoxParameters)));
                    x.Add(family.InstanceParameters.Select(p => new XElement("InstanceParameter",
                        new XAttribute("Definition", Key(p.Item1, definitions)), Value(p.Item2))));
                    break;
                case FamilySymbol symbol:
                    x.Add(new XAttribute("Family", symbol.Family.Id.Value), new XAttribute("IsActive", symbol.IsActive), symbol.Connectors.Select(WriteConnector));
                    break;
                case WallType wallType:
                    x.Add(new XAttribute("WallKind", wallType.Kind), new XAttribute("Width", Num(wallType.Width)));
                    break;
                case RoofType roofType when roofType.Structure != null:
                    x.Add(new XAttribute("StructureWidth", Num(roofType.Structure.Width)));
                    break;
                case ProjectLocation projectLocation:
                    ProjectPosition o = projectLocation.Origin;
                    x.Add(new XAttribute("EastWest", Num(o.EastWest)), new XAttribute("NorthSouth", Num(o.NorthSouth)),
                        new XAttribute("Elevation", Num(o.Elevation)), new XAttribute("Angle", Num(o.Angle)));
                    break;
                case MEPSystemType systemType:
                    x.Add(new XAttribute("Classification", systemType.SystemClassification), new XAttribute("Abbreviation", systemType.Abbreviation ?? string.Empty));
                    break;
                case Wall wall:
                    x.Add(new XAttribute("Width", Num(wall.Width)), new XAttribute("Height", Num(wall.Height)), new XAttribute("Flipped", wall.Flipped),
                        new XAttribute("StackedWallOwner", wall.StackedWallOwnerId.Value));
                    break;
                case CeilingAndFloor slab:
                    x.Add(new XAttribute("Thickness", Num(slab.Thickness)), new XElement("Points", Points(slab.Outline)));
                    break;
                case FaceWall faceWall:
                    x.Add(new XAttribute("Width", Num(faceWall.Width)));
                    break;
                case RoofBase roof:
                    x.Add(new XAttribute("Thickness", Num(roof.Thickness)), new XElement("Points", Points(roof.Outline)));
                    break;
                case MEPCurve curve:
                    x.Add(new XAttribute("Shape", curve.Shape), new XAttribute("Width", Num(curve.Width)), new XAttribute("Height", Num(curve.Height)));
                    if (curve.HeightDirection != null)
                    {
                        x.Add(new XAttribute("HeightDirection", Point(curve.HeightDirection)));
                    }

                    break;
                case FamilyInstance instance:
                    x.Add(new XAttribute("Host", instance.Host?.Id.Value ?? -1),
                        new XAttribute("SuperComponent", instance.SuperComponent?.Id.Value ?? -1),
                        new XAttribute("StructuralType", instance.StructuralType),
                        new XAttribute("HandFlipped", instance.HandFlipped), new XAttribute("FacingFlipped", instance.FacingFlipped),
                        new XAttribute("Mirrored", instance.Mirrored), new XAttribute("CanFlipHand", instance.CanFlipHand),
                        new XAttribute("CanFlipFacing", instance.CanFlipFacing));
                    x.Add(WriteTransform("Transform", instance.GetTransform()));
                    if (instance.HostFace?.GeometryObject is PlanarFace hostFace)
                    {
                        x.Add(new XElement("HostFace", new XAttribute("Element", instance.HostFace.ElementId.Value), new XAttribute("Normal", Point(hostFace.FaceNormal)),
                            new XAttribute("Origin", Point(hostFace.Origin))));
                    }

                    if (instance.MEPModel != null)
                    {
                        x.Add(new XElement("MEPModel", instance.MEPModel.ConnectorManager.Connectors.Select(WriteConnector)));
                    }

                    break;
                case Opening opening:
                    x.Add(new XAttribute("Host", opening.Host?.Id.Value ?? -1), new XAttribute("IsRectBoundary", opening.IsRectBoundary),
                        new XElement("Points", Points(opening.BoundaryRect)));
                    break;
                case InsulationLiningBase lining:
                    x.Add(new XAttribute("Host", lining.HostElementId.Value), new XAttribute("Thickness", Num(lining.Thickness)));
                    break;
            }

            // A family instance's location is its transform, but for the curve of a curve-driven one.
            Location location = element is FamilyInstance fi && !(fi.Location is LocationCurve) ? null : element.Location;
            switch (location)
            {
                case LocationPoint point:
                    x.Add(new XElement("Location", new XElement("Point", new XAttribute("At", Point(point.Point)), new XAttribute("Rotation", Num(point.Rotation)))));
                    break;
                case LocationCurve curve when WriteCurve(curve.Curve) is XElement c:
                    x.Add(new XElement("Location", c));
                    break;
            }

            foreach (Connector c in Connectors(element))
            {
                x.Add(c.AllRefs.Where(o => o.Owner?.Id != null).Select(o => new XElement("Connection", new XAttribute("Connector", c.Id),
                    new XAttribute("ToElement", o.Owner.Id.Value), new XAttribute("ToConnector", o.Id))));
            }

            foreach (Parameter parameter in element.Parameters.Where(p => p.Computed == null))
            {
                x.Add(new XElement("Parameter", new XAttribute("Definition", Key(parameter.Definition, definitions)),
                    new XAttribute("ReadOnly", parameter.IsReadOnly), Value(parameter.RawValue)));
            }

            if (element.Geometry.Count > 0)
            {
                x.Add(new XElement("Geometry", element.Geometry.Select(WriteGeometry).Where(g => g != null)));
            }

            foreach (Entity entity in element.Entities.Values.Where(e => e.Schema != null))
            {
                schemas[entity.SchemaGUID] = entity.Schema;
                x.Add(new XElement("Entity", new XAttribute("Schema", entity.SchemaGUID),
                    entity.Values.Select(v => new XElement("Value", new XAttribute("Field", v.Key), EntityValue(v.Value)))));
            }

            return x;
        }

        private static IEnumerable<Connector> Connectors(Element element) =>
            (element as MEPCurve)?.ConnectorManager?.Connectors ?? (element as FamilyInstance)?.MEPModel?.ConnectorManager?.Connectors ?? Enumerable.Empty<Connector>();

        private static XElement WriteConnector(Connector c)
        {
            XElement connector = WriteTransform("Connector", c.CoordinateSystem);
            connector.Add(new XAttribute("Id", c.Id), new XAttribute("Shape", c.Shape), new XAttribute("Width", Num(c.Width)), new XAttribute("Height", Num(c.Height)),
                new XAttribute("Radius", Num(c.Radius)), new XAttribute("Domain", c.Domain), new XAttribute("ConnectorType", c.ConnectorType));
            return connector;
        }

        private static IEnumerable<Connector> ReadConnectors(XElement x, Element owner) =>
            x.Elements("Connector").Select(c => new Connector(owner, (int)c.Attribute("Id"), ReadTransform(c),
                Parse<ConnectorProfileType>(c, "Shape"), (double)c.Attribute("Width"), (double)c.Attribute("Height"), Parse<Domain>(c, "Domain"))
            {
                Radius = (double?)c.Attribute("Radius") ?? 0,
                ConnectorType = Parse<ConnectorType>(c, "ConnectorType")
            });

        private static XElement WriteTransform(string name, Transform t) =>
            new XElement(name, new XAttribute("Origin", Point(t.Origin)), new XAttribute("BasisX", Point(t.BasisX)),
                new XAttribute("BasisY", Point(t.BasisY)), new XAttribute("BasisZ", Point(t.BasisZ)));

        private static Transform ReadTransform(XElement t)
        {
            Transform transform = Transform.Identity;
            transform.Origin = ParsePoint((string)t.Attribute("Origin"));
            transform.BasisX = ParsePoint((string)t.Attribute("BasisX"));
            transform.BasisY = ParsePoint((string)t.Attribute("BasisY"));
            transform.BasisZ = ParsePoint((string)t.Attribute("BasisZ"));
            return transform;
        }

        private static string KindOf(Element element) => element switch
        {
            Level _ => "Level",
            View3D _ => "View3D",
            View _ => "View",
            Family _ => "Family",
            FamilySymbol _ => "FamilySymbol",
            WallType _ => "WallType",
            RoofType _ => "RoofType",
            HostObjAttributes _ => "HostObjAttributes",
            MEPSystemType _ => "MEPSystemType",
            GroupType _ => "GroupType",
            RevitLinkType _ => "RevitLinkType",
            DimensionType _ => "DimensionType",
            ElementType _ => "ElementType",
            Wall _ => "Wall",
            Floor _ => "Floor",
            Ceiling _ => "Ceiling",
            RoofBase _ => "RoofBase",
            FaceWall _ => "FaceWall",
            DirectShape _ => "DirectShape",
            Group _ => "Group",
            Duct _ => "Duct",
            Pipe _ => "Pipe",
            CableTray _ => "CableTray",
            Conduit _ => "Conduit",
            FamilyInstance _ => "FamilyInstance",
            Opening _ => "Opening",
            InsulationLiningBase _ => "InsulationLiningBase",
            DataStorage _ => "DataStorage",
            ProjectLocation _ => "ProjectLocation",
            _ => "Element"
        };

        private static Element CreateElement(Document document, XElement x, Dictionary<string, Definition> definitions)
        {
            string name = (string)x.Attribute("Name");
            Category category = Enum.TryParse((string)x.Attribute("Category"), out BuiltInCategory bic) ? document.Settings.Categories.get_Item(bic) : null;
            Curve curve = ReadCurve(x.Element("Location")?.Elements().FirstOrDefault(e => e.Name.LocalName != "Point"));
            double D(string attribute) => (double?)x.Attribute(attribute) ?? 0;
            XYZ P(string attribute) => x.Attribute(attribute) == null ? null : ParsePoint((string)x.Attribute(attribute));
            IList<XYZ> outline = ParsePoints((string)x.Element("Points"));

            switch ((string)x.Attribute("Kind"))
            {
                case "Level":
                    return new Level(document, D("Elevation"), name);
                case "View3D":
                    return new View3D(document, name);
                case "View":
                    return new View(document, name, Parse<ViewType>(x, "ViewType"));
                case "Family":
                    var family = new Family(document, category, name);
                    foreach (XElement p in x.Elements("InstanceParameter"))
                    {
                        Definition definition = definitions[(string)p.Attribute("Definition")];
                        family.AddInstanceParameter(definition, ParseValue(p, definition.StorageType));
                    }

                    return family;
                case "FamilySymbol":
                    var type = new FamilySymbol((Family)document.GetElement(new ElementId((long)x.Attribute("Family"))), name);
                    ReadConnectors(x, type).ToList().ForEach(type.Connectors.Add);
                    return type;
                case "WallType":
                    return new WallType(document, name, Parse<WallKind>(x, "WallKind"), D("Width"));
                case "RoofType":
                    return new RoofType(document, name, x.Attribute("StructureWidth") == null ? null : new CompoundStructure(D("StructureWidth")));
                case "HostObjAttributes":
                    return new HostObjAttributes(document, category, name);
                case "MEPSystemType":
                    return new MEPSystemType(document, bic, name, Parse<MEPSystemClassification>(x, "Classification"))
                    {
                        Abbreviation = (string)x.Attribute("Abbreviation") ?? string.Empty
                    };
                case "GroupType":
                    return new GroupType(document, name);
                case "RevitLinkType":
                    return new RevitLinkType(document, name);
                case "DimensionType":
                    return new DimensionType(document, name);
                case "ElementType":
                    return new ElementType(document, category, name);
                case "FaceWall":
                    return new FaceWall(document, D("Width"), name);
                case "DirectShape":
                    return new DirectShape(document, category, name);
                case "Group":
                    return new Group(document, name);
                case "Wall":
                    return new Wall(document, curve, D("Width"), name);
                case "Floor":
                    return new Floor(document, outline, D("Thickness"), name);
                case "Ceiling":
                    return new Ceiling(document, outline, D("Thickness"), name);
                case "RoofBase":
                    return new RoofBase(document, outline, D("Thickness"), name);
                case "Duct":
                    return new Duct(document, (Line)curve, Parse<ConnectorProfileType>(x, "Shape"), D("Width"), D("Height"), P("HeightDirection"));
                case "Pipe":
                    return new Pipe(document, (Line)curve, D("Width"));
                case "CableTray":
                    return new CableTray(document, (Line)curve, D("Width"), D("Height"), P("HeightDirection"));
                case "Conduit":
                    return new Conduit(document, (Line)curve, D("Width"));
                case "FamilyInstance":
                    var symbol = document.GetElement(new ElementId((long)x.Attribute("Type"))) as FamilySymbol;
                    XElement t = x.Element("Transform");
                    return new FamilyInstance(document, symbol, t == null ? XYZ.Zero : ParsePoint((string)t.Attribute("Origin")));
                case "Opening":
                    return new Opening(document, document.GetElement(new ElementId((long)x.Attribute("Host"))), outline, (bool?)x.Attribute("IsRectBoundary") ?? true);
                case "InsulationLiningBase":
                    return new InsulationLiningBase(document, bic, document.GetElement(new ElementId((long)x.Attribute("Host"))), D("Thickness"));
                case "DataStorage":
                    return new DataStorage(document);
                case "ProjectLocation":
                    return new ProjectLocation(document, name) { Origin = new ProjectPosition(D("EastWest"), D("NorthSouth"), D("Elevation"), D("Angle")) };
                default:
                    return new Element(document, category, name);
            }
        }

        private static void Restore(Document document, Element element, XElement x, Dictionary<string, Definition> definitions)
        {
            ElementId Id(string attribute) => new ElementId((long?)x.Attribute(attribute) ?? -1);
            bool B(string attribute) => (bool?)x.Attribute(attribute) ?? false;

            element.Name = (string)x.Attribute("Name") ?? element.Name;
            element.LevelId = Id("Level");
            element.TypeId = Id("Type");
            element.GroupId = Id("Group");
            element.Pinned = B("Pinned");

            switch (element)
            {
                case View view:
                    view.IsTemplate = B("IsTemplate");
                    view.ViewDirection = ParsePoint((string)x.Attribute("ViewDirection")) ?? view.ViewDirection;
                    view.UpDirection = ParsePoint((string)x.Attribute("UpDirection")) ?? view.UpDirection;
                    break;
                case Family family:
                    family.FamilyPlacementType = Parse<FamilyPlacementType>(x, "FamilyPlacementType");
                    family.IsInPlace = B("IsInPlace");
                    family.BoxParameters = ((string)x.Attribute("Box"))?.Split(';');
                    break;
                case FamilySymbol symbol when B("IsActive"):
                    symbol.Activate();
                    break;
                case Wall wall:
                    wall.Height = (double?)x.Attribute("Height") ?? wall.Height;
                    wall.Flipped = B("Flipped");
                    wall.StackedWallOwnerId = Id("StackedWallOwner");
                    break;
                case FamilyInstance instance:
                    instance.Host = document.GetElement(Id("Host"));
                    instance.SuperComponent = document.GetElement(Id("SuperComponent")) as FamilyInstance;
                    instance.StructuralType = Parse<StructuralType>(x, "StructuralType");
                    instance.HandFlipped = B("HandFlipped");
                    instance.FacingFlipped = B("FacingFlipped");
                    instance.Mirrored = B("Mirrored");
                    instance.CanFlipHand = (bool?)x.Attribute("CanFlipHand") ?? true;
                    instance.CanFlipFacing = (bool?)x.Attribute("CanFlipFacing") ?? true;
                    Curve curve = ReadCurve(x.Element("Location")?.Elements().FirstOrDefault());
                    if (curve != null)
                    {
                        instance.Location = new LocationCurve(curve);
                    }

                    XElement t = x.Element("Transform");
                    if (t != null)
                    {
                        instance.Transform = ReadTransform(t);
                    }

                    XElement hostFace = x.Element("HostFace");
                    if (hostFace != null)
                    {
                        instance.HostFace = FindFace(document.GetElement(new ElementId((long)hostFace.Attribute("Element"))),
                            ParsePoint((string)hostFace.Attribute("Normal")), ParsePoint((string)hostFace.Attribute("Origin")));
                    }

                    XElement mepModel = x.Element("MEPModel");
                    if (mepModel != null)
                    {
                        instance.MEPModel = new MEPModel(instance);
                        ReadConnectors(mepModel, instance).ToList().ForEach(instance.MEPModel.ConnectorManager.Connectors.Insert);
                    }
                    else
                    {
                        // Made by hand without its connectors: those of its type, placed by the transform read.
                        instance.PlaceTypeConnectors();
                    }

                    break;
            }

            XElement point = x.Element("Location")?.Element("Point");
            if (point != null && !(element is FamilyInstance))
            {
                element.Location = new LocationPoint(ParsePoint((string)point.Attribute("At")), (double?)point.Attribute("Rotation") ?? 0);
            }

            foreach (XElement p in x.Elements("Parameter"))
            {
                if (p.Attribute("Definition") == null)
                {
                    // Written by hand: the parameter names its definition itself.
                    StorageType storageType = Parse<StorageType>(p, "StorageType");
                    BuiltInParameter builtIn = p.Attribute("BuiltIn") == null ? BuiltInParameter.INVALID : Parse<BuiltInParameter>(p, "BuiltIn");
                    Parameter own = element.AddParameter((string)p.Attribute("Name"), storageType, builtIn);
                    own.RawValue = ParseValue(p, storageType);
                    own.IsReadOnly = (bool?)p.Attribute("ReadOnly") ?? false;
                    continue;
                }

                Definition definition = definitions[(string)p.Attribute("Definition")];
                Parameter parameter = element.Parameters.FirstOrDefault(q => q.Definition == definition) ??
                                      element.Parameters.FirstOrDefault(q => q.Computed == null && SameDefinition(q.Definition, definition));
                object value = ParseValue(p, definition.StorageType);
                if (parameter == null)
                {
                    parameter = element.AddParameter(definition, value);
                }
                else
                {
                    parameter.RawValue = value;
                }

                parameter.IsReadOnly = (bool?)p.Attribute("ReadOnly") ?? false;
            }

            foreach (XElement g in x.Element("Geometry")?.Elements() ?? Enumerable.Empty<XElement>())
            {
                GeometryObject geometry = g.Name.LocalName == "Solid" ? ReadSolid(g) : ReadCurve(g);
                if (geometry != null)
                {
                    element.Geometry.Add(geometry);
                }
            }

            foreach (XElement e in x.Elements("Entity"))
            {
                Schema schema = Schema.Lookup(Guid.Parse((string)e.Attribute("Schema")));
                if (schema == null)
                {
                    continue;
                }

                var entity = new Entity(schema);
                foreach (XElement v in e.Elements("Value"))
                {
                    Field field = schema.GetField((string)v.Attribute("Field"));
                    if (field != null)
                    {
                        entity.Values[field.FieldName] = ParseEntityValue(v, field.ValueType);
                    }
                }

                element.Entities[schema.GUID] = entity;
            }
        }

        /// <summary>A reference to the planar face of <paramref name="host"/> with the normal, whose plane holds the point.</summary>
        private static Reference FindFace(Element host, XYZ normal, XYZ origin)
        {
            IEnumerable<Solid> solids = host?.get_Geometry(new Options())?.SelectMany(g => g is GeometryInstance gi ? gi.GetInstanceGeometry() : (IEnumerable<GeometryObject>)new[] { g })
                .OfType<Solid>() ?? Enumerable.Empty<Solid>();
            PlanarFace face = solids.SelectMany(s => s.Faces.Cast<Face>().OfType<PlanarFace>())
                .FirstOrDefault(f => f.FaceNormal.IsAlmostEqualTo(normal) && Math.Abs((origin - f.Origin).DotProduct(f.FaceNormal)) < 1e-9);
            return face == null ? null : new Reference(host.Id, ElementReferenceType.REFERENCE_TYPE_SURFACE, face);
        }

        private static bool SameDefinition(Definition a, Definition b) =>
            a.BuiltInParameter != BuiltInParameter.INVALID ? a.BuiltInParameter == b.BuiltInParameter : b.BuiltInParameter == BuiltInParameter.INVALID && a.Name == b.Name;

        private static int Key(Definition definition, Dictionary<Definition, int> definitions)
        {
            if (!definitions.TryGetValue(definition, out int key))
            {
                key = definitions.Count + 1;
                definitions.Add(definition, key);
            }

            return key;
        }

        private static XElement WriteDefinition(Definition d, int key) =>
            new XElement("Definition", new XAttribute("Key", key), new XAttribute("Name", d.Name ?? string.Empty), new XAttribute("StorageType", d.StorageType),
                new XAttribute("BuiltIn", d.BuiltInParameter), new XAttribute("Id", d.Id.Value), new XAttribute("Shared", d.IsShared), new XAttribute("Guid", d.GUID),
                d.DataType == null ? null : new XAttribute("DataType", d.DataType.TypeId), new XAttribute("GroupType", d.GroupTypeId?.TypeId ?? string.Empty));

        private static XElement WriteSchema(Schema schema) =>
            new XElement("Schema", new XAttribute("Guid", schema.GUID), new XAttribute("Name", schema.SchemaName ?? string.Empty),
                new XAttribute("Vendor", schema.VendorId ?? string.Empty), new XAttribute("Documentation", schema.Documentation ?? string.Empty),
                new XAttribute("ReadAccess", schema.ReadAccessLevel), new XAttribute("WriteAccess", schema.WriteAccessLevel),
                schema.ListFields().Select(f => new XElement("Field", new XAttribute("Name", f.FieldName), new XAttribute("Type", f.ValueType.FullName),
                    new XAttribute("Documentation", f.Documentation ?? string.Empty))));

        /// <summary>Registers a schema of the file that this run has not made yet.</summary>
        private static void ReadSchema(XElement x)
        {
            var guid = Guid.Parse((string)x.Attribute("Guid"));
            if (Schema.Lookup(guid) != null)
            {
                return;
            }

            var builder = new SchemaBuilder(guid)
                .SetSchemaName((string)x.Attribute("Name"))
                .SetVendorId((string)x.Attribute("Vendor"))
                .SetDocumentation((string)x.Attribute("Documentation"))
                .SetReadAccessLevel(Parse<AccessLevel>(x, "ReadAccess"))
                .SetWriteAccessLevel(Parse<AccessLevel>(x, "WriteAccess"));
            foreach (XElement f in x.Elements("Field"))
            {
                Type type = FieldType((string)f.Attribute("Type"));
                if (type != null)
                {
                    builder.AddSimpleField((string)f.Attribute("Name"), type).SetDocumentation((string)f.Attribute("Documentation"));
                }
            }

            builder.Finish();
        }

        private static Type FieldType(string name) => name == typeof(ElementId).FullName ? typeof(ElementId) : name == typeof(XYZ).FullName ? typeof(XYZ) : Type.GetType(name);

        private static XAttribute EntityValue(object value) => value switch
        {
            null => null,
            ElementId id => new XAttribute("Value", id.Value),
            XYZ p => new XAttribute("Value", Point(p)),
            double d => new XAttribute("Value", Num(d)),
            float f => new XAttribute("Value", f.ToString("R", Invariant)),
            IFormattable formattable => new XAttribute("Value", formattable.ToString(null, Invariant)),
            _ => new XAttribute("Value", value.ToString())
        };

        private static object ParseEntityValue(XElement x, Type type)
        {
            string text = (string)x.Attribute("Value");
            if (text == null)
            {
                return null;
            }

            if (type == typeof(ElementId))
            {
                return new ElementId(long.Parse(text, Invariant));
            }

            if (type == typeof(XYZ))
            {
                return ParsePoint(text);
            }

            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }

            return type == typeof(string) ? text : Convert.ChangeType(text, type, Invariant);
        }

        private static XAttribute Value(object value) => value switch
        {
            null => null,
            ElementId id => new XAttribute("Value", id.Value),
            double d => new XAttribute("Value", Num(d)),
            int i => new XAttribute("Value", i.ToString(Invariant)),
            _ => new XAttribute("Value", value.ToString())
        };

        private static object ParseValue(XElement x, StorageType storageType)
        {
            string text = (string)x.Attribute("Value");
            if (text == null)
            {
                return null;
            }

            switch (storageType)
            {
                case StorageType.Double:
                    return double.Parse(text, NumberStyles.Float, Invariant);
                case StorageType.Integer:
                    return int.Parse(text, NumberStyles.Integer, Invariant);
                case StorageType.ElementId:
                    return new ElementId(long.Parse(text, NumberStyles.Integer, Invariant));
                default:
                    return text;
            }
        }

        private static XElement WriteGeometry(GeometryObject geometry)
        {
            if (geometry is Solid solid)
            {
                List<PlanarFace> faces = solid.Faces.Cast<Face>().OfType<PlanarFace>().Where(f => f.Boundary.Count >= 3).ToList();
                return new XElement("Solid", faces.Select(f => new XElement("Face", new XAttribute("Normal", Point(f.FaceNormal)), new XAttribute("Points", Points(f.Boundary)))));
            }

            return geometry is Curve curve ? WriteCurve(curve) : null;
        }

        private static Solid ReadSolid(XElement x) =>
            new Solid(x.Elements("Face").Select(f => new PlanarFace(ParsePoints((string)f.Attribute("Points")), ParsePoint((string)f.Attribute("Normal")))));

        private static XElement WriteCurve(Curve curve)
        {
            switch (curve)
            {
                case Line line when line.IsBound:
                    return new XElement("Line", new XAttribute("Start", Point(line.GetEndPoint(0))), new XAttribute("End", Point(line.GetEndPoint(1))));
                case Line line:
                    return new XElement("Line", new XAttribute("Origin", Point(line.Origin)), new XAttribute("Direction", Point(line.Direction)));
                case Arc arc:
                    return new XElement("Arc", new XAttribute("Center", Point(arc.Center)), new XAttribute("Radius", Num(arc.Radius)),
                        new XAttribute("StartAngle", Num(arc.GetEndParameter(0))), new XAttribute("EndAngle", Num(arc.GetEndParameter(1))),
                        new XAttribute("XDirection", Point(arc.XDirection)), new XAttribute("YDirection", Point(arc.YDirection)));
                default:
                    return null;
            }
        }

        private static Curve ReadCurve(XElement x)
        {
            XYZ P(string attribute) => ParsePoint((string)x.Attribute(attribute));
            switch (x?.Name.LocalName)
            {
                case "Line" when x.Attribute("Start") != null:
                    return Line.CreateBound(P("Start"), P("End"));
                case "Line":
                    return Line.CreateUnbound(P("Origin"), P("Direction"));
                case "Arc":
                    return Arc.Create(P("Center"), (double)x.Attribute("Radius"), (double)x.Attribute("StartAngle"), (double)x.Attribute("EndAngle"), P("XDirection"), P("YDirection"));
                default:
                    return null;
            }
        }

        private static T Parse<T>(XElement x, string attribute) where T : struct =>
            Enum.TryParse((string)x.Attribute(attribute), out T value) ? value : default;

        private static string Num(double value) => value.ToString("R", Invariant);

        private static string Point(XYZ p) => $"{Num(p.X)} {Num(p.Y)} {Num(p.Z)}";

        private static string Points(IEnumerable<XYZ> points) => string.Join("; ", points.Select(Point));

        private static XYZ ParsePoint(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            double[] c = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, NumberStyles.Float, Invariant)).ToArray();
            return new XYZ(c[0], c[1], c[2]);
        }

        private static IList<XYZ> ParsePoints(string text) =>
            string.IsNullOrWhiteSpace(text) ? new List<XYZ>() : text.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)).Select(ParsePoint).ToList();
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>Opens a model file (see DB/ModelFile.cs) as a new document of this application.</summary>
        public DB.Document OpenDocumentFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !System.IO.File.Exists(fileName))
            {
                throw new Exceptions.ArgumentException($"The model file \"{fileName}\" does not exist.");
            }

            return DB.ModelFile.Read(fileName, this);
        }
    }
}
