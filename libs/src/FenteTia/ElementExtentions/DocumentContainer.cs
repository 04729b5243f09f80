using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenteTia.ElementExtentions
{
    /// <summary>
    /// The documents a command works on: the active project and the loaded links placed in it, each with the link
    /// instance it is seen through; and the one transaction, sub-transaction and transaction group the command has
    /// open on the project.
    /// </summary>
    public class DocumentContainer
    {
        private SubTransaction _subTransaction;
        private TransactionGroup _transactionGroup;

        /// <param name="uiApp">The host.</param>
        /// <param name="includeCopyPastedLinkInstances">
        /// Whether a link placed more than once (copy-pasted instances) counts once per instance; otherwise only its first
        /// instance is kept.
        /// </param>
        /// <param name="collectLinks">Whether the loaded links are collected at all.</param>
        public DocumentContainer(UIApplication uiApp, bool includeCopyPastedLinkInstances = false, bool collectLinks = true)
        {
            UiApp = uiApp;
            IncludeCopyPastedLinkInstances = includeCopyPastedLinkInstances;
            AllDocumentsInfo = new List<DocumentInfo>();
            Document doc = uiApp?.ActiveUIDocument?.Document;
            if (doc == null)
            {
                return;
            }

            AllDocumentsInfo.Add(new DocumentInfo(doc));
            if (!collectLinks)
            {
                return;
            }

            foreach (RevitLinkInstance link in new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>())
            {
                Document linked = link.GetLinkDocument();
                if (linked == null || !includeCopyPastedLinkInstances && AllDocumentsInfo.Any(i => i.Doc == linked))
                {
                    continue;
                }

                AllDocumentsInfo.Add(new DocumentInfo(linked, link));
            }
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc => UiApp?.ActiveUIDocument;
        public UIDocument ActiveUiDocument => UiDoc;
        public bool IncludeCopyPastedLinkInstances { get; }

        /// <summary>The active project.</summary>
        public Document Doc => UiDoc?.Document;
        public Document CurrentProjectDocument => Doc;
        public DocumentInfo CurrentProjectDocumentInfo => AllDocumentsInfo.FirstOrDefault(i => i.LinkDocInst == null);

        /// <summary>The project first, then each link instance's document.</summary>
        public List<DocumentInfo> AllDocumentsInfo { get; }

        /// <summary>The link instances' documents, without the project.</summary>
        public List<DocumentInfo> LinkedDocumentsInfo => AllDocumentsInfo.Where(i => i.LinkDocInst != null).ToList();

        /// <summary>The project and the linked documents, each once.</summary>
        public List<Document> AllDocuments => AllDocumentsInfo.Select(i => i.Doc).Distinct().ToList();

        /// <summary>The name of the project (its project information).</summary>
        public string ProjectInformationName => Doc?.ProjectInformation?.Name;

        public string CurrentProjectFileNameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(Doc?.PathName ?? string.Empty);

        public DisplayUnit DisplayUnitSystem => Doc?.DisplayUnitSystem ?? DisplayUnit.METRIC;

        public Autodesk.Revit.DB.View ActiveView => Doc?.ActiveView;

        /// <summary>The element of the project document with this id; null when there is none.</summary>
        public Element GetElement(long id) => Doc?.GetElement(new ElementId(id));

        /// <summary>The command's transaction on the project; null before the first start.</summary>
        public Transaction Transaction { get; private set; }

        /// <summary>
        /// Starts a transaction on the project, unless one is running already; its failures go to
        /// <paramref name="preprocessor"/> and are handled as <paramref name="options"/> says. False when none could start.
        /// </summary>
        public bool StartTransaction(string name, IFailuresPreprocessor preprocessor = null, FailureHandlingOptions options = null)
        {
            if (Transaction != null && Transaction.GetStatus() == TransactionStatus.Started)
            {
                return true;
            }

            try
            {
                Transaction = new Transaction(Doc, name);
                FailureHandlingOptions handling = options ?? Transaction.GetFailureHandlingOptions();
                if (preprocessor != null)
                {
                    handling.SetFailuresPreprocessor(preprocessor);
                }

                Transaction.SetFailureHandlingOptions(handling);
                return Transaction.Start() == TransactionStatus.Started;
            }
            catch (Exception e)
            {
                Report(e, true);
                return false;
            }
        }

        /// <summary>
        /// Commits the running transaction; when the commit fails it is rolled back (with
        /// <paramref name="rollBackOnFailure"/>) and the error is shown (with <paramref name="showErrors"/>). True when
        /// committed.
        /// </summary>
        public bool CommitTransaction(bool showErrors = true, bool rollBackOnFailure = true)
        {
            if (Transaction == null || Transaction.GetStatus() != TransactionStatus.Started)
            {
                return false;
            }

            try
            {
                return Transaction.Commit() == TransactionStatus.Committed;
            }
            catch (Exception e)
            {
                if (rollBackOnFailure && Transaction.GetStatus() == TransactionStatus.Started)
                {
                    Transaction.RollBack();
                }

                Report(e, showErrors);
                return false;
            }
        }

        /// <summary>Rolls the running transaction back; false when none is running.</summary>
        public bool RollBackTransaction()
        {
            if (Transaction == null || Transaction.GetStatus() != TransactionStatus.Started)
            {
                return false;
            }

            return Transaction.RollBack() == TransactionStatus.RolledBack;
        }

        /// <summary>Starts a sub-transaction inside the running transaction; false when none is running or one is open.</summary>
        public bool StartSubTransaction(string name = null)
        {
            if (Transaction == null || Transaction.GetStatus() != TransactionStatus.Started
                || _subTransaction != null && _subTransaction.GetStatus() == TransactionStatus.Started)
            {
                return false;
            }

            _subTransaction = new SubTransaction(Doc);
            return _subTransaction.Start() == TransactionStatus.Started;
        }

        /// <summary>As <see cref="CommitTransaction"/>, for the open sub-transaction.</summary>
        public bool CommitSubTransaction(bool showErrors = true, bool rollBackOnFailure = true)
        {
            if (_subTransaction == null || _subTransaction.GetStatus() != TransactionStatus.Started)
            {
                return false;
            }

            try
            {
                return _subTransaction.Commit() == TransactionStatus.Committed;
            }
            catch (Exception e)
            {
                if (rollBackOnFailure && _subTransaction.GetStatus() == TransactionStatus.Started)
                {
                    _subTransaction.RollBack();
                }

                Report(e, showErrors);
                return false;
            }
        }

        /// <summary>Rolls the open sub-transaction back; a failure is shown with <paramref name="showErrors"/>.</summary>
        public bool RollBackSubTransaction(bool showErrors = true)
        {
            if (_subTransaction == null || _subTransaction.GetStatus() != TransactionStatus.Started)
            {
                return false;
            }

            try
            {
                return _subTransaction.RollBack() == TransactionStatus.RolledBack;
            }
            catch (Exception e)
            {
                Report(e, showErrors);
                return false;
            }
        }

        /// <summary>Starts a transaction group, so that the transactions that follow undo as one step.</summary>
        public bool StartTransactionGroup(string name)
        {
            if (_transactionGroup != null && _transactionGroup.GetStatus() == TransactionStatus.Started)
            {
                return true;
            }

            _transactionGroup = new TransactionGroup(Doc, name);
            return _transactionGroup.Start() == TransactionStatus.Started;
        }

        /// <summary>
        /// Closes the group, keeping its changes: merged into one step when <paramref name="transactionCommited"/>, else
        /// committed as its transactions' own steps (callers pass false on paths that changed the model).
        /// </summary>
        public bool CommitTransactionGroup(bool transactionCommited = true)
        {
            if (_transactionGroup == null || _transactionGroup.GetStatus() != TransactionStatus.Started)
            {
                return false;
            }

            return transactionCommited
                ? _transactionGroup.Assimilate() == TransactionStatus.Committed
                : _transactionGroup.Commit() == TransactionStatus.Committed;
        }

        public void RegenerateDocument() => Doc?.Regenerate();        /// <summary>Regenerates the project and redraws the active view.</summary>
        public void RegenerateWithRefreshActiveView()
        {
            RegenerateDocument();
            UiDoc?.RefreshActiveView();
        }



        private static void Report(Exception e, bool show)
        {
            if (show)
            {
                TaskDialog.Show("Transaction", e.Message);
            }
        }
    }
}
