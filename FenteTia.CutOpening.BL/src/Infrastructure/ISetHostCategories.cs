/*
 * Builder step that sets host categories, then leads to the cutting-categories step.
 */
using FenteTia.BimCore.Models.Categories;

namespace FenteTia.CutOpening.BL.Infrastructure
{
    public interface ISetHostCategories
    {
        ISetCuttingCategories SetHostCategories(CategoriesModel categories);
    }
}
