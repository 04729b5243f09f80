using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.Repository.Repositories.Interfaces;

namespace FenteTia.CommonControls.UI.RepositoriesUI.FileBased
{
    /// <summary>
    /// Keeps a <typeparamref name="T"/> in an XML file that the user picks in a file dialog each time: Load asks for the
    /// file to read, Save for the file to write. A cancelled dialog loads the cancel object given (default: none) and
    /// saves nothing.
    /// </summary>
    public class FileDialogXmlRepository<T> : IRepository<T>
    {
        private const string Filter = "XML files (*.xml)|*.xml";
        private T _onCancel;
        private IProgressReportService _progress = EmptyProgressReporter.Empty;

        private FileDialogXmlRepository()
        {
        }

        public static FileDialogXmlRepository<T> Create() => new FileDialogXmlRepository<T>();

        public FileDialogXmlRepository<T> SetOnCancelSelectionReturnObject(T onCancel)
        {
            _onCancel = onCancel;
            return this;
        }

        /// <summary>The progress hidden while a dialog is open.</summary>
        public void SetProgressReportService(IProgressReportService progress) => _progress = progress ?? EmptyProgressReporter.Empty;

        public T Load()
        {
            string path;
            _progress.Hide();
            using (var dialog = new OpenFileDialog { Filter = Filter, CheckFileExists = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return _onCancel;
                }

                path = dialog.FileName;
            }

            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public void Save(T item)
        {
            string path;
            _progress.Hide();
            using (var dialog = new SaveFileDialog { Filter = Filter })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                path = dialog.FileName;
            }

            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }
        }
    }
}
