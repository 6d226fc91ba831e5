/*
 * Declares a callback that takes one untyped state object and returns nothing.
 */
namespace Common.Privileges
{
    public delegate void PrivilegedCallback(object state);
}
