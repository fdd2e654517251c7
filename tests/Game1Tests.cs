/*
 * Runs Game1 through the stub Game.Run loop for a set number of frames, then checks its particles,
 * effect parameters, full-screen quad and exit time by reading private fields through reflection.
 * TestGame copies the Content folder beside the tests into a fresh temporary directory and writes
 * a song.wav there at one steady level. Its Update calls the BeforeUpdate hook first, so a test
 * can inspect or change state before Game1's Update runs. It then shifts the real time by Added
 * and hands that time on. Its Draw counts Frames down and calls Exit on reaching zero, so Run ends
 * after that frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NAudio.Wave;
using Xunit;

namespace Sound.Tests
{
    public class Game1Tests
    {
        // Game1 as Run drives it, with a song of one steady level; it exits after Frames frames.
        class TestGame : Game1
        {
            public Action<TestGame> BeforeUpdate = g => { };
            public int Frames = 1;
            public TimeSpan Added;
            public List<TimeSpan> Times = new List<TimeSpan>();

            public TestGame(float level)
            {
                // Each game gets a new directory, so the song.wav written below belongs to this
                // game alone.
                Content.RootDirectory = Directory.CreateTempSubdirectory().FullName;
                foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Content")))
                {
                    File.Copy(file, Path.Combine(Content.RootDirectory, Path.GetFileName(file)));
                }
                using WaveFileWriter writer = new WaveFileWriter(Path.Combine(Content.RootDirectory, "song.wav"),
                                                                 WaveFormat.CreateIeeeFloatWaveFormat(8000, 1));
                // At 8000 samples a second, 40000 samples last five seconds, each one equal to
                // level.
                writer.WriteSamples(Enumerable.Repeat(level, 40000).ToArray(), 0, 40000);
            }

            /// <summary>
            /// This reads a private instance field by name, from Game1 when owner is null or else
            /// from owner's type; an unknown name makes GetField return null, and the GetValue call
            /// on it then throws NullReferenceException.
            /// </summary>
            public T Field<T>(string name, object owner = null)
            {
                return (T)(owner?.GetType() ?? typeof(Game1)).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)
                                                             .GetValue(owner ?? this);
            }

            internal List<Particle> Particles { get { return Field<List<Particle>>("Particles"); } }

            protected override void Update(GameTime gameTime)
            {
                BeforeUpdate(this);
                // The shifted time is recorded and is also the time Game1 receives, so the exit
                // test checks exactly what Game1 saw.
                Times.Add(gameTime.TotalRealTime + Added);
                base.Update(new GameTime(Times.Last()));
            }

            protected override void Draw(GameTime gameTime)
            {
                base.Draw(gameTime);
                // With Frames at -1, the countdown never reaches zero, so Run ends only if Game1
                // calls Exit itself.
                if (--Frames == 0)
                {
                    Exit();
                }
            }
        }

        [Fact]
        public void Start_Makes200ParticlesAtTheStart()
        {
            TestGame game = new TestGame(0);
            game.BeforeUpdate = g =>
            {
                Assert.Equal(200, g.Particles.Count);
                // Before the first Update, every particle is expected at (50, 50) and to use the
                // sprite texture.
                Assert.All(g.Particles, p => Assert.Equal((50f, 50f, g.Field<Texture2D>("sprite")),
                                                          (p.Position.X, p.Position.Y, p.Texture)));
            };
            game.Run();
        }

        [Fact]
        public void Particles_MoveByVelocityAndWeightAndWrapAtTheEdges()
        {
            TestGame game = new TestGame(0);
            game.BeforeUpdate = g =>
            {
                g.Particles[0].Position = new Vector2(500, 400);
                g.Particles[1].Position = new Vector2(1100, 850);
                g.Particles[2].Position = new Vector2(-60, -60);
                // back is screen-sized, so not yet wholly past the edges.
                g.Particles[3].Texture = g.Field<Texture2D>("back");
                g.Particles[3].Position = new Vector2(-500, -400);
            };
            game.Run();

            Particle[] p = game.Particles.ToArray();
            // One Update should move the particle by its velocity, plus its own _weight field
            // downward in Y.
            Assert.Equal((500 + p[0].Velocity.X, 400 + p[0].Velocity.Y + game.Field<float>("_weight", p[0])),
                         (p[0].Position.X, p[0].Position.Y));
            // A particle past the right and bottom edges should come back at 0, and one wholly
            // past the left and top should go to 1024 and 768.
            Assert.Equal((0f, 0f, 1024f, 768f), (p[1].Position.X, p[1].Position.Y, p[2].Position.X, p[2].Position.Y));
            Assert.True(p[3].Position.X < 0 && p[3].Position.Y < 0);
        }

        /// <summary>
        /// At level 0.5 the expected offset is 0.5 × 0.7 − 0.013 = 0.337, and split is 0.0007 +
        /// 0.337 / 3 ≈ 0.11303; in silence, offset is 0 and split is 0.0007.
        /// </summary>
        [Theory]
        [InlineData(0.5f, 0.5f * 0.7f - 0.013f)]
        [InlineData(0f, 0f)]
        public void Draw_PutsTheFrameOnScreenThroughTheEffectThatLoudnessDrives(float level, float offset)
        {
            TestGame game = new TestGame(level);
            game.Run();

            Effect effect = game.Field<Effect>("noiseFx");
            Assert.Same(effect.Techniques["PerlinNoise"], effect.CurrentTechnique);
            Assert.Equal(offset, effect.Parameters["offset"].GetValueSingle(), 5);
            Assert.Equal(0.0007f + offset / 3, effect.Parameters["split"].GetValueSingle(), 5);
            // The quad's top-left corner samples the frame's top-left, its bottom-right the bottom-right.
            Assert.All(game.Field<VertexPositionTexture[]>("fullScreenVerts"),
                       v => Assert.Equal(((1 + v.Position.X) / 2, (1 - v.Position.Y) / 2),
                                         (v.TextureCoordinate.X, v.TextureCoordinate.Y)));
        }

        [Fact]
        public async Task Exit_RunEndsOnceTotalRealTimeReaches42Seconds()
        {
            // Added makes the first frame's time about 41.5 s, so 42 s comes after roughly half a
            // second of real running.
            TestGame game = new TestGame(0) { Added = TimeSpan.FromSeconds(41.5), Frames = -1 };

            // Run goes on a worker task so that the test gives up after ten seconds, rather than
            // hanging, if Game1 never exits.
            Task run = Task.Run(game.Run);
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(10))));
            // Every time except the last should be under 42 s and the last at or above it, so Run
            // should end on the first frame whose time reaches 42 s.
            Assert.True(game.Times.SkipLast(1).All(t => t.TotalSeconds < 42) && game.Times.Last().TotalSeconds >= 42);
        }
    }
}
