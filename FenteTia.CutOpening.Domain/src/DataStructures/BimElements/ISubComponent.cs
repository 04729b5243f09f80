/*
 * Lets a component store, replace and resolve its owning master object.
 */
namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    public interface ISubComponent<T>
    {
        T GetMaster();
        void SetMaster(T master);
        T GetTopMostMaster();
    }
}
