/*
 * Declares an empty internal Template class in the Office namespace, with no members or behavior.
 */
#region Using
using System.Security;

#endregion

namespace PrinoVex.Office
{
    internal class Template
    {
    }
}
