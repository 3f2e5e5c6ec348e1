// Stand-in for Microsoft Office's shared interop types, which no package registry here serves: only
// what ObjectHolder uses. Office itself is not rebuilt; nothing implements these types.

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1
    }
}
