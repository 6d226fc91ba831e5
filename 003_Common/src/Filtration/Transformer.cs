namespace Common.Filtration
{
    /// <summary>
    /// Gives the value a filter tests for a key, e.g. a property, dictionary entry or registry
    /// value of the item being filtered.
    /// </summary>
    public delegate object Transformer(object key);
}
