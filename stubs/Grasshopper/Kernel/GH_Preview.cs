// Stand-in for Grasshopper (Grasshopper.Kernel: the viewport preview of components and variable parameters), written from the project's calls.
using Rhino.Display;

namespace Grasshopper.Kernel
{
    /// <summary>What a component draws its viewport preview with.</summary>
    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
        RhinoViewport Viewport { get; }
    }

    /// <summary>The preview arguments Grasshopper hands to DrawViewportWires for one viewport.</summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public GH_PreviewArgs(DisplayPipeline display, RhinoViewport viewport)
        {
            Display = display;
            Viewport = viewport;
        }

        public DisplayPipeline Display { get; }
        public RhinoViewport Viewport { get; }
    }

    public enum GH_ParameterSide { Input = 0, Output = 1 }

    /// <summary>A component whose inputs and outputs the user can add and remove.</summary>
    public interface IGH_VariableParameterComponent
    {
        bool CanInsertParameter(GH_ParameterSide side, int index);
        bool CanRemoveParameter(GH_ParameterSide side, int index);
        IGH_Param CreateParameter(GH_ParameterSide side, int index);
        bool DestroyParameter(GH_ParameterSide side, int index);
        void VariableParameterMaintenance();
    }
}
