// Part of the GLControl stand-in: the blend factor names of later OpenTK releases that the parts pass
// to GL.BlendFunc, turning into OpenTK 2.0.0's source and destination factors.
namespace OpenTK.Graphics.OpenGL
{
    public struct BlendingFactor
    {
        readonly int _Value;

        BlendingFactor(int value)
        {
            _Value = value;
        }

        public static readonly BlendingFactor SrcAlpha = new BlendingFactor((int)BlendingFactorSrc.SrcAlpha);
        public static readonly BlendingFactor OneMinusSrcAlpha = new BlendingFactor((int)BlendingFactorDest.OneMinusSrcAlpha);

        public static implicit operator BlendingFactorSrc(BlendingFactor factor) => (BlendingFactorSrc)factor._Value;

        public static implicit operator BlendingFactorDest(BlendingFactor factor) => (BlendingFactorDest)factor._Value;
    }
}
