using Autodesk.Revit.DB;
using FenteTia.BimCore.Services.ElementProviders;
using FenteTia.Common.Model;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.BimTreeCore.Models.Categories
{
    /// <summary>A category in a selection list, with where its elements are found.</summary>
    public class CategoryVM : BindableBase, ISelectableItem
    {
        private bool _isSelected;

        public Category Cat { get; set; }
        public ElementsProviderByCategories ElementsByCategoriesProvider { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public override string ToString() => Cat?.Name;
    }
}
