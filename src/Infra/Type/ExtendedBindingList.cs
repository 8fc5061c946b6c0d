/*
 * A generic BindingList subclass that adds no members of its own.
 */
using System.ComponentModel;

namespace Infra.Type
{
    public class ExtendedBindingList<T> : BindingList<T>
    {
    }
}
