namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// A screen bound to a view model.
    /// </summary>
    public interface IDataContext<T>
    {
        T ViewModel { get; }
    }
}
