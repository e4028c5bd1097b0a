/*
 * Int-backed codes naming how a buffer is released: none, GlobalFree, CoTaskMemFree or unmapping a
 * view.
 */
namespace Microsoft.Drawing
{
    public enum BufferDisposalFlag
    {
        BufferDisposalFlagNone = 0,
        BufferDisposalFlagGlobalFree = 1,
        BufferDisposalFlagCoTaskMemFree = 2,
        BufferDisposalFlagUnmapView = 3
    };
}
