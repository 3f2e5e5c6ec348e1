using System.Collections.Generic;

namespace AzureScanner.CommonLibraries.Generics
{
    /// <summary>
    /// A tree node that has child nodes. Covariant, so a node of any reference type is also an
    /// IParentNode of object.
    /// </summary>
    public interface IParentNode<out T>
    {
        IEnumerable<T> GetChildrenNodes();
    }
}
