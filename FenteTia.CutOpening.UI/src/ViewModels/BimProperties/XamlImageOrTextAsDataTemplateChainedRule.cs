/*
 * Column factory rule for the group-member-description parameter, producing a template column
 * whose cells show either a XAML image or text. Predicate decides whether the rule applies to a
 * parameter. Construct then builds the column, and the per-row choice of cell content is left to
 * XamlImageOrtTextTemplateSelector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.Factories.ModelPropertiesColumns;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.Wpf.Styles.Controls;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.ElementExtentions;
using FenteTia.Common.Excecutors.Interfaces;

namespace FenteTia.CutOpening.UI.ViewModels.BimProperties
{
    public class XamlImageOrTextAsDataTemplateChainedRule : IColumnFactoryRule
    {
        public string Uid { get; set; } = "1B4BD20F-E28A-4969-BEE1-CAA957160542";

        public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }

        public IExecutor<Action> TaskExecutor { get; set; }

        public DocumentContainer DocH { get; set; }
        public Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }

        public Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }

        public Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }

        public XamlImageOrTextAsDataTemplateChainedRule() { }

        public XamlImageOrTextAsDataTemplateChainedRule(DocumentContainer docH, IValueProvider<IParamInfo, BindingMode> bindingModeProvider
            , IExecutor<Action> taskExecutor)
        {
            DocH = docH;
            BindingModeProvider = bindingModeProvider;
            TaskExecutor = taskExecutor;
        }

        /// <summary>
        /// The view model serves as the header and its Pi feeds the selector, so each column gets
        /// its own binding path; user resizing is disabled.
        /// </summary>
        public DataGridColumn Construct(ParamInfoViewModel pIVm)
        {
            var column = new DataGridTemplateColumn
            {
                CellTemplateSelector = new XamlImageOrtTextTemplateSelector(pIVm.Pi),
                Header = pIVm,
                CanUserResize = false
            };

            return column;
        }

        /// <summary>
        /// Matches when the parameter's Uid equals or is an alternative of the factory Uid, as
        /// decided by SameOrAlternativeUid.
        /// </summary>
        public bool Predicate(IParamInfo pI)
        {
            return pI.SameOrAlternativeUid(GroupMemberDescriptionParamFactory.Uid);
        }
    }
}
