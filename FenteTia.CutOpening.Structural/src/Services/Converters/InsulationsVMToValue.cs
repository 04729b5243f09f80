/*
 * Multi-value WPF converter that takes an insulation view-model collection, a Revit document and a
 * category, and returns a list of the same items with their insulation lengths formatted as
 * display text. The collection's element type picks one of four branches; the duct and pipe
 * branches also write the category onto each item, while the cable tray and conduit branches never
 * read the third value. Any unmet check, empty collection or exception ends in an empty duct list.
 * ProvideValue returns the instance itself so it can be used inline as a XAML markup extension.
 */
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FenteTia.CutOpening.Structural.Services.Converters
{
    public class InsulationsVMToValue : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Exactly three bound values are needed; WPF passes UnsetValue for a binding that
                // has no value, and such a call returns the empty list.
                if (values.Length == 3 && values[0] != null && values[0] != DependencyProperty.UnsetValue)
                {
                    // Only these four insulation collection types are handled; any other type of
                    // first value skips to the empty list.
                    if (values[0] is ObservableCollectionWithItemChangeEvent<InsulationDuctVM> ||
                        values[0] is ObservableCollectionWithItemChangeEvent<InsulationPipeVM> ||
                        values[0] is ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM> ||
                        values[0] is ObservableCollectionWithItemChangeEvent<InsulationConduitVM>)
                    {
                        // The second value must be a Revit Document, because it is passed to every
                        // length formatting call below.
                        if (values[1] != null && values[1] != DependencyProperty.UnsetValue && values[1] is Document)
                        {
                            Document doc = values[1] as Document;

                            if (doc != null)
                            {
                                if (values[0] is ObservableCollectionWithItemChangeEvent<InsulationDuctVM>)
                                {
                                    // ToList builds a new list, so the binding receives this list
                                    // rather than the bound collection itself.
                                    List<InsulationDuctVM> ret = (values[0] as ObservableCollectionWithItemChangeEvent<InsulationDuctVM>).ToList();

                                    if (ret != null && ret.Count > 0)
                                    {
                                        ret.ForEach(x =>
                                        {
                                            // Each item's stored Insulation length is turned into
                                            // display text through the document.
                                            x.InsulationDisplay = x.Insulation.ConvertLengthFromApiToVisibleStringValue(doc);
                                        });

                                        ret.ForEach(x =>
                                        {
                                            // The unbox to ElementCategory throws if the third
                                            // value is not one; the first ForEach has already set
                                            // every InsulationDisplay by then, and the catch still
                                            // returns the empty list.
                                            x.ElementCat = (ElementCategory)values[2];
                                        });

                                        return ret;
                                    }
                                }
                                else
                                if (values[0] is ObservableCollectionWithItemChangeEvent<InsulationPipeVM>)
                                {
                                    List<InsulationPipeVM> ret = (values[0] as ObservableCollectionWithItemChangeEvent<InsulationPipeVM>).ToList();

                                    if (ret != null && ret.Count > 0)
                                    {
                                        ret.ForEach(x =>
                                        {
                                            x.InsulationDisplay = x.Insulation.ConvertLengthFromApiToVisibleStringValue(doc);
                                        });

                                        ret.ForEach(x =>
                                        {
                                            x.ElementCat = (ElementCategory)values[2];
                                        });

                                        return ret;
                                    }
                                }
                                else
                                if (values[0] is ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>)
                                {
                                    // Cable tray and conduit items get only the display text; the
                                    // third value is not read here, so any value there passes.
                                    List<InsulationCableTrayVM> ret = (values[0] as ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>).ToList();

                                    if (ret != null && ret.Count > 0)
                                    {
                                        ret.ForEach(x =>
                                        {
                                            x.InsulationDisplay = x.Insulation.ConvertLengthFromApiToVisibleStringValue(doc);
                                        });

                                        return ret;
                                    }
                                }
                                else
                                if (values[0] is ObservableCollectionWithItemChangeEvent<InsulationConduitVM>)
                                {
                                    List<InsulationConduitVM> ret = (values[0] as ObservableCollectionWithItemChangeEvent<InsulationConduitVM>).ToList();

                                    if (ret != null && ret.Count > 0)
                                    {
                                        ret.ForEach(x =>
                                        {
                                            x.InsulationDisplay = x.Insulation.ConvertLengthFromApiToVisibleStringValue(doc);
                                        });

                                        return ret;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached on any unmet check, empty collection or caught exception; the type does not
            // follow the input, e.g. an empty pipe collection also yields an empty
            // List<InsulationDuctVM>.
            return new List<InsulationDuctVM>();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Sends the edited value unchanged to every source; with three targets the array holds
            // the same object three times.
            return Enumerable.Repeat(value, targetTypes.Length).ToArray();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
