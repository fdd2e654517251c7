// A stand-in for the XNA Framework 3.1: it keeps what the calls set and draws nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        internal GraphicsDevice(int width, int height)
        {
            DepthStencilBuffer = new DepthStencilBuffer(this, width, height,
                DepthFormat.Depth24Stencil8, MultiSampleType.None, 0);
        }

        public DepthStencilBuffer DepthStencilBuffer { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public DisplayMode DisplayMode { get; } = new DisplayMode();

        public void Clear(Color color) { }
        public void Clear(ClearOptions options, Color color, float depth, int stencil) { }
        /// <summary>
        /// This call is ignored here, while XNA sends later drawing to the target, or back to the
        /// back buffer when it is null.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget) { }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData,
                                          int vertexOffset, int primitiveCount) { }
    }

    public class DisplayMode
    {
        /// <summary>
        /// This is always SurfaceFormat.Color, the enum's only value here, while XNA reports the
        /// display's actual format.
        /// </summary>
        public SurfaceFormat Format { get; }
    }

    public class Texture2D
    {
        internal Texture2D(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class RenderTarget2D
    {
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height,
                              int numberLevels, SurfaceFormat format)
        {
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
        }

        public GraphicsDevice GraphicsDevice { get; }
        public int Width { get; }
        public int Height { get; }
        public MultiSampleType MultiSampleType { get; }
        public int MultiSampleQuality { get; }

        /// <summary>
        /// Each call gives a new blank texture of the target's size, while XNA's gives the texture
        /// holding what was drawn into the target.
        /// </summary>
        public Texture2D GetTexture()
        {
            return new Texture2D(Width, Height);
        }
    }

    public class DepthStencilBuffer
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height,
                                  DepthFormat format, MultiSampleType multiSampleType,
                                  int multiSampleQuality)
        {
            Format = format;
        }

        public DepthFormat Format { get; }
    }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice) { }

        public void Begin() { }
        public void Draw(Texture2D texture, Vector2 position, Color color) { }
        public void End() { }
    }

    public struct VertexElement { }

    public struct VertexPositionTexture
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[2];

        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    [Flags]
    public enum ClearOptions { Target = 1, DepthBuffer = 2 }
    public enum SurfaceFormat { Color }
    public enum DepthFormat { Depth24Stencil8 }
    public enum MultiSampleType { None }
    public enum PrimitiveType { TriangleStrip }
}
