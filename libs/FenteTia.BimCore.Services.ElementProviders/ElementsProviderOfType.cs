/*
 * Adapts a collector helper to the generic value-provider interface, fetching a Revit document's
 * elements by a type fixed at construction.
 */
using System;
using System.Collections.Generic;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.ElementUtils;
using Autodesk.Revit.DB;

namespace FenteTia.BimCore.Services.ElementProviders
{
    public class ElementsProviderOfType : IValueProvider<Document, List<Element>>
    {
        private readonly Type _type;

        public ElementsProviderOfType(Type type)
        {
            _type = type;
        }

        public List<Element> Provide(Document doc)
        {
            // The stored type is passed on every call, so only the document argument changes the
            // result.
            return CollectorUtils.GetElementsOfCategoryClass(doc, _type);
        }
    }
}
