// A stand-in for the Iocomp plotting component (not to be had here), drawing through ZedGraph.
// The enums the log analyser sets, with the members it names.
namespace Iocomp.Types
{
    public enum BorderStyleControl
    {
        HalfView
    }

    public enum TextFormatDoubleStyle
    {
        Number,
        DateTimePrecise
    }

    public enum PlotAutoRotation
    {
        TowardTop
    }

    public enum PlotToolBarCommandStyle
    {
        Empty,
        ZoomPanView,
        ZoomInX,
        ZoomOutX,
        AutoZoomInX,
        AutoZoomOutX,
        ZoomInY,
        AutoZoomInY,
        AutoZoomOutY,
        ResetView,
        ShowPropertyPages,
        ShowDialogFind,
        CaptureImageFile,
        PrintPage,
        PreviewPage
    }
}
