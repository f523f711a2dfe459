namespace GARVILIX.Infrastructure.Interfaces
{
    /// <summary>
    /// The companies list as other modules see it: the symbol currently selected there.
    /// </summary>
    public interface ICompaniesViewModel
    {
        string SelectedSymbol { get; }
    }
}
