using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenteTia.ElementExtentions;
using FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure;
using FenteTia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using FenteTia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using FenteTia.Revit.FramingDimensioning.DataAccess.Repositories;
using FenteTia.Revit.FramingDimensioning.Plugin.Starts;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// A measure configuration: the dimension type its dimensions take (by name; the document's first when it has
    /// none of the name) and how far from the openings' centres the dimension line between them stands.
    /// </summary>
    public class MeasureConfiguration
    {
        public string Name { get; set; } = "Default";
        public string DimensionTypeName { get; set; }
        public double Offset { get; set; }
    }

    /// <summary>
    /// The view model of the Smart Dimensions window. Its measure configurations are kept as XML files (one a
    /// configuration, named after it) in the backup folder, asked for when needed; it starts from them
    /// (<c>startWithBackups</c>) or from a default one, and reads them in on Load. Measure runs through an external
    /// event (the window is modeless): in the active view, each wall's openings (generic-model instances hosted in
    /// it) get a dimension between them along the wall, and each opening the dimension of its width.
    /// </summary>
    public class SmartDimensionsAsyncMainViewVM : BindableBase, IExternalEventHandler
    {
        private readonly Func<string> _backupFolderProvider;
        private readonly UIApplication _uiApp;
        private readonly ExternalEvent _measureEvent;
        private MeasureConfiguration _selectedConfiguration;

        public SmartDimensionsAsyncMainViewVM(bool startWithBackups, Func<string> backupFolderProvider, UIApplication uiApp)
        {
            _backupFolderProvider = backupFolderProvider;
            _uiApp = uiApp;
            _measureEvent = ExternalEvent.Create(this);
            MeasureCommand = new RelayCommand(_ => _measureEvent.Raise());
            SaveCommand = new RelayCommand(_ => Save());
            LoadCommand = new RelayCommand(_ => Load());
            Configurations.Add(new MeasureConfiguration());
            SelectedConfiguration = Configurations[0];
            if (startWithBackups)
            {
                Load();
            }
        }

        /// <summary>Shows the Smart Dimensions window, modeless, over the configurations of the folder given.</summary>
        public static Result ShowSmartDimensionsMovableMenu(Func<string> backupFolderProvider, UIApplication uiApp) =>
            new OpenAsyncCollapsableSubView(uiApp, null).Start(uiApp, new SmartDimensionsAsyncMainViewVM(false, backupFolderProvider, uiApp), false);

        public string BackupFolder => _backupFolderProvider?.Invoke();

        public ObservableCollection<MeasureConfiguration> Configurations { get; } = new ObservableCollection<MeasureConfiguration>();

        public MeasureConfiguration SelectedConfiguration
        {
            get => _selectedConfiguration;
            set => SetProperty(ref _selectedConfiguration, value);
        }

        public RelayCommand MeasureCommand { get; }
        public RelayCommand SaveCommand { get; }
        public RelayCommand LoadCommand { get; }

        /// <summary>Writes every configuration to its file in the backup folder.</summary>
        private void Save()
        {
            Directory.CreateDirectory(BackupFolder);
            foreach (MeasureConfiguration configuration in Configurations)
            {
                using (var writer = File.Create(Path.Combine(BackupFolder, configuration.Name + ".xml")))
                {
                    new XmlSerializer(typeof(MeasureConfiguration)).Serialize(writer, configuration);
                }
            }
        }

        /// <summary>Replaces the configurations with those of the backup folder's files, when it has any.</summary>
        private void Load()
        {
            string folder = BackupFolder;
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml") : new string[0];
            if (files.Length == 0)
            {
                return;
            }

            Configurations.Clear();
            foreach (string file in files.OrderBy(f => f))
            {
                using (var reader = File.OpenRead(file))
                {
                    Configurations.Add((MeasureConfiguration)new XmlSerializer(typeof(MeasureConfiguration)).Deserialize(reader));
                }
            }

            SelectedConfiguration = Configurations[0];
        }

        public string GetName() => "Smart Dimensions";

        /// <summary>
        /// Measures the openings of the active view of the view model's application under the selected configuration,
        /// in one transaction.
        /// </summary>
        public void Execute(UIApplication app)
        {
            var docH = new DocumentContainer(_uiApp, false, false);
            Document doc = docH.Doc;
            View view = docH.ActiveView;
            var rule = new ElementMeasureRule
            {
                DimensionType = new FilteredElementCollector(doc).OfClass(typeof(DimensionType)).Cast<DimensionType>()
                    .OrderBy(t => t.Name != SelectedConfiguration?.DimensionTypeName).FirstOrDefault()
            };
            var widthMeasurer = new SingleElementMeasurerGeneric(docH, rule, new DimensionTypesRepository(doc), view);
            IEnumerable<IGrouping<Element, FamilyInstance>> openingsByWall = new FilteredElementCollector(doc, view.Id)
                .OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_GenericModel).Cast<FamilyInstance>()
                .Where(o => o.Host is Wall).GroupBy(o => o.Host);
            using (var transaction = new Transaction(doc, GetName()))
            {
                transaction.Start();
                foreach (IGrouping<Element, FamilyInstance> openings in openingsByWall)
                {
                    MeasurementBase between = Between(openings.Key, openings);
                    if (between.References.Size >= 2)
                    {
                        doc.Create.NewDimension(view, between.MeasureLine, between.References, rule.DimensionType);
                    }

                    foreach (FamilyInstance opening in openings)
                    {
                        widthMeasurer.Measure(opening);
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>The openings in their order along the wall, on the wall's line moved to stand Offset across it from the first.</summary>
        private MeasurementBase Between(Element wall, IEnumerable<FamilyInstance> openings)
        {
            var wallLine = (Line)((LocationCurve)wall.Location).Curve;
            var measurement = new MeasurementBase { MeasureLine = wallLine, Direction = wallLine.Direction };
            List<FamilyInstance> ordered = openings.OrderBy(o => ((LocationPoint)o.Location).Point.DotProduct(measurement.Direction)).ToList();
            ordered.ForEach(o => measurement.References.Append(new Reference(o)));
            XYZ across = XYZ.BasisZ.CrossProduct(measurement.Direction).Normalize();
            measurement.MoveTo(((LocationPoint)ordered[0].Location).Point + across * (SelectedConfiguration?.Offset ?? 0));
            return measurement;
        }
    }
}
