/*
 * Runs a timed, full-screen music visual. A song plays while 200 tinted sprites drift and wrap
 * around the screen. Each frame the scene is drawn into an off-screen render target, then redrawn
 * through a shader onto a full-screen quad. Update advances state that Draw and ApplyPostProcess
 * read: shift and rotation cycle steadily, and offset follows the song's visualization samples, so
 * the shader inputs pulse with the music. The game exits on the Back button or once 42 seconds of
 * real time have passed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Sound
{
    internal static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }

    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D sprite, back, shade, logo;
        Random random;

        List<Particle> Particles = new List<Particle>();
        float rotation = 0.004f;

        Effect noiseFx;
        RenderTarget2D postProcessTarget;
        DepthStencilBuffer postProcessDepthStencil;
        float shift = 0;
        float elapsed = 0;

        float offset;

        Song music;
        VertexPositionTexture[] fullScreenVerts;
        VertexDeclaration fullScreenVertsDecl;

        /// <summary>
        /// Requests 1024x768 full screen; Initialize later sizes the render target from these
        /// preferred values, not from the actual back buffer.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferHeight = 768;
            graphics.PreferredBackBufferWidth = 1024;
            graphics.IsFullScreen = true;

            random = new Random();

        }

        protected override void Initialize()
        {
            noiseFx = Content.Load<Effect>("postfx");

            music = Content.Load<Song>("song");
            // Visualization must be enabled here, or the GetVisualizationData call in Update has
            // no samples to report.
            MediaPlayer.IsVisualizationEnabled = true;
            MediaPlayer.Play(music);

            base.Initialize();

            // These objects need a live graphics device, so they are built only after
            // base.Initialize, which also runs LoadContent.
            fullScreenVerts = SetupQuadRender();

            fullScreenVertsDecl = new VertexDeclaration(graphics.GraphicsDevice,
                                                       VertexPositionTexture.VertexElements);

            postProcessTarget = new RenderTarget2D(graphics.GraphicsDevice,
                                                    graphics.PreferredBackBufferWidth,
                                                    graphics.PreferredBackBufferHeight, 1,
                                                    graphics.GraphicsDevice.DisplayMode.Format);
            // The scene is drawn into the target with this buffer bound, so it is sized and
            // multisampled to match the target rather than the back buffer.
            postProcessDepthStencil = CreateDepthStencil(postProcessTarget);
        }

        /// <summary>
        /// Binds the captured scene texture and the current shift and offset to the PerlinNoise
        /// technique, then, for each pass, draws the four-vertex strip as two triangles covering
        /// the screen.
        /// </summary>
        private void ApplyPostProcess()
        {
            graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer,
                                          Color.Black, 1.0f, 0);

            noiseFx.CurrentTechnique = noiseFx.Techniques["PerlinNoise"];
            noiseFx.Parameters["xTexture"].SetValue(postProcessTarget.GetTexture());
            noiseFx.Parameters["xShift"].SetValue(shift);
            noiseFx.Parameters["offset"].SetValue(offset);
            // Grows with the music level, e.g. offset 0.057 gives 0.0007 + 0.019 = 0.0197.
            noiseFx.Parameters["split"].SetValue(0.0007f+(offset/3));
            noiseFx.Begin();

            foreach (EffectPass pass in noiseFx.CurrentTechnique.Passes)
            {
                pass.Begin();

                graphics.GraphicsDevice.VertexDeclaration = fullScreenVertsDecl;
                graphics.GraphicsDevice.DrawUserPrimitives(
                          PrimitiveType.TriangleStrip, fullScreenVerts, 0, 2);

                pass.End();
            }

            noiseFx.End();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            sprite = Content.Load<Texture2D>("sprite");
            back = Content.Load<Texture2D>("back");
            shade = Content.Load<Texture2D>("shil");
            logo = Content.Load<Texture2D>("logo");
            for (int i = 0; i < 200; i++)
            {
                Particle partcl;
                // Every particle starts at (50,50) with a weight of 10..49 divided by 50, i.e. 0.2
                // to 0.98, and a random colour with each channel from 0 to 254.
                partcl = new Particle(sprite, new Vector2(50, 50), (random.Next(10, 50) / 50.0f), new Color((byte)(random.Next(255)), (byte)(random.Next(255)), (byte)(random.Next(255))));
                partcl.Velocity = new Vector2(random.Next(40)/40, random.Next(40)/40);
                Particles.Add(partcl);
            }
        }

        protected override void UnloadContent()
        {

        }

        /// <summary>
        /// Vertices are already in clip space, so no transform is needed; (-1,1) is the top-left
        /// corner and gets texture coordinate (0,0), so the texture appears upright.
        /// </summary>
        private VertexPositionTexture[] SetupQuadRender()
        {
            VertexPositionTexture[] verts = new VertexPositionTexture[4];

            verts[0] = new VertexPositionTexture(
                    new Vector3(-1, 1, 0), new Vector2(0, 0));
            verts[1] = new VertexPositionTexture(
                    new Vector3(1, 1, 0), new Vector2(1, 0));
            verts[2] = new VertexPositionTexture(
                        new Vector3(-1, -1, 0), new Vector2(0,1));
            verts[3] = new VertexPositionTexture(
                        new Vector3(1, -1, 0), new Vector2(1, 1));

            return verts;
        }

        public static DepthStencilBuffer CreateDepthStencil(RenderTarget2D target)
        {
            return new DepthStencilBuffer(target.GraphicsDevice, target.Width,
               target.Height, target.GraphicsDevice.DepthStencilBuffer.Format,
               target.MultiSampleType, target.MultiSampleQuality);
        }

        protected override void Update(GameTime gameTime)
        {
            // Advances by 0.003 plus a random 0 to 0.09 and wraps into [0,1), e.g. 0.98 + 0.003 +
            // 0.05 = 1.033 becomes 0.033.
            shift += 0.003f;
            shift += random.Next(10) / 100.0f;
            if (shift >= 1)
            {
                shift -= 1;
            }
            // Steps one degree per update and wraps, e.g. 359.004 becomes 360.004, which wraps to
            // 0.004.
            rotation++;
            rotation %= 360;

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            foreach (Particle partcl in Particles)
            {
                // Velocity is rebuilt every frame: each axis is 5 to 24.5, turned about the Y axis
                // by rotation plus 0 to 19 degrees so the drift direction sweeps round over time.
                partcl.Velocity = new Vector2(random.Next(10, 50) * 0.5f, random.Next(10, 50) * 0.5f);

                // The 2D velocity is treated as X and Z so a Y rotation turns it in the plane,
                // e.g. (10,10) at 90 degrees becomes (10,-10).
                Matrix matrix = Matrix.CreateRotationY(MathHelper.ToRadians(random.Next(20) + rotation));
                Vector3 velocity3D = new Vector3(partcl.Velocity.X, 0, partcl.Velocity.Y);
                velocity3D = Vector3.Transform(velocity3D, matrix);
                partcl.Velocity = new Vector2(velocity3D.X, velocity3D.Z);

                partcl.Update();

                // A particle past the bottom or right edge reappears at the top or left edge.
                if (partcl.Position.Y >= this.Window.ClientBounds.Height)
                {
                    partcl.Position = new Vector2(partcl.Position.X, 0);
                }
                if (partcl.Position.X >= this.Window.ClientBounds.Width)
                {
                    partcl.Position = new Vector2(0, partcl.Position.Y);
                }

                // A particle is moved to the far edge only once it is fully off the left or top
                // edge, by its texture size.
                if (partcl.Position.X + partcl.Texture.Width < 0)
                {
                    partcl.Position = new Vector2(this.Window.ClientBounds.Width, partcl.Position.Y);
                }
                if (partcl.Position.Y + partcl.Texture.Height < 0)
                {
                    partcl.Position = new Vector2(partcl.Position.X, this.Window.ClientBounds.Height);
                }
            }

            // Seconds is the seconds component, which first reaches 42 at 42 seconds after start.
            if (gameTime.TotalRealTime.Seconds >= 42)
            {
                this.Exit();
            }

            VisualizationData visualizationData = new VisualizationData();
            MediaPlayer.GetVisualizationData(visualizationData);
            float sum = 0.0f;
            // Averages 50 samples taken at every fifth index, 0 through 245.
            for (int i = 0; i < 50; i++)
            {
                sum += visualizationData.Samples[5 * i];
            }

            sum /= 50;
            offset = sum * 0.7f;
            elapsed += 0.06f;
            if (elapsed >= 3)
            {
                elapsed = 0;
            }
            // A constant floor is subtracted and the result clamped at zero, e.g. an average of
            // 0.1 gives 0.07 - 0.013 = 0.057, while quiet passages drive offset to 0.
            offset -= 0.013f;
            if (offset <= 0)
            {
                offset = 0;
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.GraphicsDevice.Clear(Color.Black);

            // Draw order fixes layering: background, particles, shade overlay, then logo on top.
            graphics.GraphicsDevice.SetRenderTarget(0, postProcessTarget);
            // The device's own buffer is saved so it can be restored once the target is released.
            DepthStencilBuffer depthStencilBuffer = graphics.GraphicsDevice.DepthStencilBuffer;
            graphics.GraphicsDevice.DepthStencilBuffer = postProcessDepthStencil;

            spriteBatch.Begin();

            spriteBatch.Draw(back, new Vector2(0, 0), Color.White);

            foreach (Particle partcl in Particles)
            {
                spriteBatch.Draw(partcl.Texture, partcl.Position, partcl.Color);
            }

            spriteBatch.Draw(shade, new Vector2(0, 0), Color.White);
            spriteBatch.Draw(logo, new Vector2(15, 15), Color.White);
            
            spriteBatch.End();

            // The target is unbound before ApplyPostProcess reads its texture and draws to the
            // back buffer.
            graphics.GraphicsDevice.SetRenderTarget(0, null);
            graphics.GraphicsDevice.DepthStencilBuffer = depthStencilBuffer;

            ApplyPostProcess();

            base.Draw(gameTime);
        }



    }
}
