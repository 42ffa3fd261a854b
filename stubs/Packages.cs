// Stand-in for the render pipeline's camera components (UnityEngine.Rendering.Universal) and the 2D
// Animation package's sprite library (UnityEngine.U2D.Animation): they keep what is set on them.
namespace UnityEngine.Rendering.Universal
{
    public class UniversalAdditionalCameraData : Behaviour
    {
        public bool renderPostProcessing;
        public int rendererIndex { get; private set; }

        public void SetRenderer(int index) { rendererIndex = index; }
    }

    public class PixelPerfectCamera : Behaviour
    {
        public enum CropFrame { None, Windowbox, StretchFill }

        public CropFrame cropFrame;
    }
}

namespace UnityEngine.U2D.Animation
{
    public class SpriteLibraryAsset : Object { }

    public class SpriteLibrary : Behaviour
    {
        public SpriteLibraryAsset spriteLibraryAsset;
    }
}
