/*
 * Builder step that sets cutting categories and returns the interference runner.
 */
using FenteTia.BimCore.Models.Categories;

namespace FenteTia.CutOpening.BL.Infrastructure;

public interface ISetCuttingCategories
{
    InterferenceRunner SetCuttingCategories(CategoriesModel categories);
}
