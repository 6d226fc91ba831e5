namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// Marks a view model that a region can hold as its context.
    /// </summary>
    public interface IViewModel
    {
    }
}
