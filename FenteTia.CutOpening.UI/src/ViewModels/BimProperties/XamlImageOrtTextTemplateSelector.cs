/*
 * Chooses, per grid row, between two cell templates that display the same parameter value. Rows
 * wrapping an insert show it through a XamlImage whose Template is bound to the value, and other
 * rows show it as centered text. Both templates are built once in the constructor and share a
 * single one-way binding to the row's ParameterValues indexer keyed by the parameter Uid.
 */
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.Wpf.Styles.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FenteTia.CutOpening.UI.ViewModels.BimProperties
{
    public class XamlImageOrtTextTemplateSelector : DataTemplateSelector
    {
        public DataTemplate XamlImageTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }

        public XamlImageOrtTextTemplateSelector(IParamInfo pI)
        {
            // The parameter must implement IParamInfoFilter, since its Uid becomes the indexer
            // key; a Uid of abc yields the path ParameterValues[abc].
            var binding = new Binding
            {
                Path = new System.Windows.PropertyPath($"ParameterValues[{(pI as IParamInfoFilter).Uid}]"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                NotifyOnSourceUpdated = true,
                NotifyOnTargetUpdated = true,
                NotifyOnValidationError = true
            };

            CreateXamlImageTemplate(pI, binding);
            CreateTextTemplate(pI, binding);
        }

        private void CreateXamlImageTemplate(IParamInfo pI, BindingBase binding)
        {
            XamlImageTemplate = new DataTemplate();
            
            var xamlVisual = new FrameworkElementFactory(typeof(XamlImage));
            // The binding targets the control's Template property, so for inserts the stored value
            // has to be usable as a ControlTemplate.
            xamlVisual.SetBinding(Control.TemplateProperty, binding);
            
            XamlImageTemplate.VisualTree = xamlVisual;
        }

        private void CreateTextTemplate(IParamInfo pI, BindingBase binding)
        {
            TextTemplate = new DataTemplate();

            var textVisual = new FrameworkElementFactory(typeof(TextBlock));
            textVisual.SetBinding(TextBlock.TextProperty, binding);
            textVisual.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);

            TextTemplate.VisualTree = textVisual;
        }

        /// <summary>
        /// Inserts get the image template and any other BimElementDisplayModel the text template;
        /// null, other item types or an exception while checking fall back to the base selector,
        /// which returns no template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if (item != null)
                {
                    if (item is BimElementDisplayModel bimElement)
                    {
                        if (bimElement.Value is IInsert)
                            return XamlImageTemplate;
                        else
                            return TextTemplate;
                    }
                }
            }
            catch
            {
            }

            return base.SelectTemplate(item, container);
        }
    }
}
